using UnityEngine;
using Cross;

/// <summary>
/// Resources の同期/非同期ロードの状態管理を行う。
/// </summary>
public class ResourcesManager : MonoBehaviour
{
	/// <summary>
	/// 初回呼び出し。
	/// </summary>
	void Awake()
	{
		Resources.LoadStop = false;
	}
}
