// Stand-in for NGUI's UICamera and drag helpers (UIDragCamera, UIDraggableCamera, UIDragScrollView): components the game only holds and switches on and off.
using UnityEngine;

public class UICamera : MonoBehaviour
{
}

public class UIDraggableCamera : MonoBehaviour
{
}

public class UIDragCamera : MonoBehaviour
{
}

public class UIDragScrollView : MonoBehaviour
{
}
