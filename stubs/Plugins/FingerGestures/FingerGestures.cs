// Stand-in for FingerGestures' types that the game's FingerEvent names (the event classes are the game's own):
// the detector base and the finger with its position. No gesture is ever detected.
using UnityEngine;

public abstract class FingerEventDetector : MonoBehaviour
{
}

public class FingerGestures : MonoBehaviour
{
	public class Finger
	{
		public Vector2 Position { get; internal set; }
	}
}
