using UnityEngine;

public class GoogleAnalyticsUse : MonoBehaviour {
    /// <summary>
    /// 計測スクリーン名
    /// </summary>
    public string screenName;
}
