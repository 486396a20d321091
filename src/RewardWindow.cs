using UnityEngine;

/// <summary>
/// リワードウィンドウ
/// </summary>
public class RewardWindow : MonoBehaviour {
}
