/// <summary>
/// The order matters: Pause and every state after it stop input.
/// </summary>
public enum GameState {
	Idle,
	Drag,
	Pause,
	Win
}
