using UnityEngine;

/// <summary>
/// リワードのBox
/// </summary>
public class RewardBox : MonoBehaviour {
}
