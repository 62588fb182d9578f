// Stand-in for RageSpline, a third-party vector shape: the level only needs it to be there.
using UnityEngine;

public class RageSpline : MonoBehaviour {
}
