/// <summary>
/// Saved as LevelScore_n; Max shows three stars, Medium two, Lowest one.
/// </summary>
public enum WinRank {
	Max,
	Medium,
	Lowest
}
