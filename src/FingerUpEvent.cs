/*
 * Finger-up event that adds the hold duration to the shared FingerEvent data.
 */
using UnityEngine;

public class FingerUpEvent : FingerEvent
{
    // How long was the finger held down (in seconds)
    float timeHeldDown;
    public float TimeHeldDown
    {
        get { return timeHeldDown; }
        internal set { timeHeldDown = value; }
    }
}
