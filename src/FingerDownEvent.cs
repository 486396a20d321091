/*
 * Finger-down event carrying only the fields shared by every FingerEvent.
 */
using UnityEngine;

public class FingerDownEvent : FingerEvent
{
}
