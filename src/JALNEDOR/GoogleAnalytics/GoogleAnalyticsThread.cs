using UnityEngine;

namespace JALNEDOR.GoogleAnalytics
{
	/// <summary>
	/// GoogleAnalyticsManagerの送信コルーチンを動かすためだけのコンポーネント
	/// </summary>
	public class GoogleAnalyticsThread : MonoBehaviour
	{
	}
}
