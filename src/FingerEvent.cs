/*
 * Data holder for one finger event: the detector that raised it, the finger, and any selected
 * object with its raycast hit. Setters are internal, so only code in the same assembly fills them
 * in.
 */
using UnityEngine;


public class FingerEvent
{
    string name = string.Empty;
	FingerEventDetector detector ;
	FingerGestures.Finger finger ;
	GameObject selection ;
	RaycastHit hit = new RaycastHit();

    public string Name
    {
        get { return name; }
        internal set { name = value; }
    }

	// Detector that generated this event
	public FingerEventDetector Detector
	{
		get { return detector; }
        internal set { detector = value; }
	}

	// Finger that triggered this event
	public FingerGestures.Finger Finger
	{
		get { return finger; }
        internal set { finger = value; }
	}

	// Current finger position
	public virtual Vector2 Position
	{
		get { return finger.Position ; }
        // This base always reads the finger's live position, and setting it always throws unless a
        // subclass overrides the property.
        internal set { throw new System.NotSupportedException("Setting position is not supported on " + GetType()); }
	}

	// Current selection (if any)
	public GameObject Selection
	{
		get { return selection; }
        internal set { selection = value; }
	}

	// Information about the impact point, if any selection is set
	public RaycastHit Hit
	{
		get { return hit; }
        internal set { hit = value; }
	}
}
