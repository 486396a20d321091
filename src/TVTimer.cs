/*
 * Keeps one persistent timer object, created at startup, that adds each frame's scaled deltaTime
 * to the static Time until Reset sets it back to zero; TVManager compares Time against its On and
 * Off durations.
 */
using UnityEngine;

/// <summary>
/// TVタイマー。
/// </summary>
public class TVTimer : MonoBehaviour
{
    private static TVTimer _instance = null;

    /// <summary>
    /// 時間。
    /// </summary>
    public static float Time { get; private set; }

    /// <summary>
    /// 起動時実行関数。
    /// </summary>
    [RuntimeInitializeOnLoadMethod]
    public static void RuntimeInitializeOnLoad()
    {
        if (_instance == null) {
            GameObject gameObject = new GameObject("TVTimer");
            DontDestroyOnLoad(gameObject);
            _instance = gameObject.AddComponent<TVTimer>();
        }
    }

    private void Update()
    {
        Time += UnityEngine.Time.deltaTime;
    }

    /// <summary>
    /// リセット。
    /// </summary>
    public static void Reset()
    {
        Time = 0f;
    }
}
