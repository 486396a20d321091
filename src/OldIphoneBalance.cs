using UnityEngine;

/// <summary>
/// sgn[だいがくかよう] リバランス開始前の iPhone4S でメンバ数の表記位置を微調整する。
/// </summary>
public class OldIphoneBalance : MonoBehaviour
{
    /// <summary>
    /// sgn[だいがくかよう] リバランス後の PC, 現行の iPhone4S でのメンバ数位置座標
    /// </summary>
    public Vector3 newPosition;

    /// <summary>
    /// 位置調整の対象オブジェクト
    /// </summary>
    public GameObject iPhoneBalanceObject;

    /// <summary>
    /// グループ第1階層に対してのメンバ数位置の高さ
    /// </summary>
    public float balancePosY;
}
