using UnityEngine;

/// <summary>
/// Gestureフレームワークにおいて利用される列挙型
/// </summary>
#region GestureFramework
/// <summary>
/// 認識ステートを表す
/// </summary>
public enum GestureRecognitionState
{
    /// <summary>
    /// 準備完了状態
    /// </summary>
    Ready,
    /// <summary>
    /// 認識開始状態
    /// </summary>
    Started,
    /// <summary>
    /// 継続認識中状態
    /// </summary>
    InProgress,
    /// <summary>
    /// 認識失敗状態
    /// </summary>
    Failed,
    /// <summary>
    /// 認識終了状態
    /// </summary>
    Ended,
    /// <summary>
    /// 認識終了状態
    /// </summary>
    Recognized = Ended,
}
/// <summary>
/// どのタイミングで認識ステートをリセットするかを表す
/// </summary>
public enum GestureResetMode
{
    /// <summary>
    /// 認識ステートをリセットしない
    /// </summary>
    Default,
    /// <summary>
    /// フレーム経過後にリセットする
    /// </summary>
    NextFrame,
    /// <summary>
    /// タッチ一連の流れが終わるタイミングでリセットする
    /// </summary>
    EndOfTouchSequence,
}

/// <summary>
/// どのタイミングで発行されたかを表す
/// </summary>
public enum ContinuousGesturePhase
{
    None,
    /// <summary>
    /// 連続ジェスチャー期間開始
    /// </summary>
    Started,
    /// <summary>
    /// 連続ジェスチャー継続中
    /// </summary>
    Updated,
    /// <summary>
    /// 連続ジェスチャー期間終了
    /// </summary>
    Ended,
}
/// <summary>
/// FingerGestureフレームワークにおいて利用される列挙型
/// </summary>
/// <summary>
/// 指の移動ステートを表す
/// </summary>
public enum FingerMotionPhase
{
    /// <summary>
    /// ジェスチャー無効状態
    /// </summary>
    None,
    /// <summary>
    /// 開始状態
    /// </summary>
    Started,
    /// <summary>
    /// 移動中状態
    /// </summary>
    Updated,
    /// <summary>
    /// 終了状態
    /// </summary>
    Ended,
}
/// <summary>
/// 指のホバーステートを表す
/// </summary>
public enum FingerHoverPhase
{
    /// <summary>
    /// ジェスチャー無効状態
    /// </summary>
    None,
    /// <summary>
    /// 開始状態
    /// </summary>
    Enter,
    /// <summary>
    /// 終了状態
    /// </summary>
    Exit
}
#endregion GestureFramework
