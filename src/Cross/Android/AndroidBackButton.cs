using UnityEngine;

namespace Cross.Android
{
	/// <summary>
	/// AndroidBackButton.
	/// </summary>
	public abstract class AndroidBackButton : MonoBehaviour
	{
		/// <summary>
		/// 間隔.
		/// </summary>
		public const float Span = 1.0f;

		/// <summary>
		/// 間隔.
		/// </summary>
		private float span = 0f;

		/// <summary>
		/// 押下された.
		/// </summary>
		protected abstract void Execute();

		/// <summary>
		/// フォーカスが失われたのか.
		/// </summary>
		/// <param name="pause">フォーカスが失われた.</param>
		protected void OnApplicationPause(bool pause)
		{
			if (pause)
			{
			}
			else
			{
				span = 0f;
			}
		}

		/// <summary>
		/// 後に呼び出し.
		/// </summary>
		protected void LateUpdate()
		{
			if (Application.platform != RuntimePlatform.Android)
			{
				return;
			}

			//Back ボタン
			if (span > 0f) {
				span -= Time.deltaTime;
			}
			if ((span <= 0f) && Input.GetKeyDown (KeyCode.Escape))
			{
				span = Span;
				Execute ();
			}
		}
	}
}
