/*
 * Stores a serialized move flag and a target position, and defines no methods.
 */
using UnityEngine;

public class iOSMoveObject : MonoBehaviour
{
    [SerializeField]
    private bool move;
    [SerializeField]
    private Vector3 newPos = Vector3.zero;
}
