/*
 * Declares an empty component with no fields, methods or behavior defined.
 */
using UnityEngine;

public class AndroidOnlyObject : MonoBehaviour {
}
