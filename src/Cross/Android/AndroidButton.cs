/*
 * AndroidButton is the base for components that run Execute on Android when the configured key is
 * pressed or ForceExecute was called. After each run, a one-second cooldown ignores further
 * presses and forced requests.
 */
namespace Cross.Android
{
	using UnityEngine;
	
	/// <summary>
	/// AndroidのBackキーで動作させる場合
	/// KeyCode.Backにして使用します(Editor上での動作確認は backspace に設定すれば可能)
	/// </summary>
	public abstract class AndroidButton : MonoBehaviour
	{
		public const float Span = 1.0f;
	
		[SerializeField]
		private KeyCode keyCode;
		protected KeyCode KeyCode
		{
			get { return this.keyCode; }
			set { this.keyCode = value; }
		}

		private float span = 0.0f;
		private bool execute;
		
		public void ForceExecute()
		{
			this.execute = true;
		}
		
		
		protected virtual void OnApplicationPause(bool pause)
		{
			if (pause) {
				return;
			}

			// Resuming from pause clears the cooldown, so the first press after returning is
			// handled.
			this.span = 0.0f;
		}

		protected virtual void LateUpdate()
		{
			if (Application.platform != RuntimePlatform.Android) {
				return;
			}

			if (0.0f < this.span) {
				this.span -= Time.deltaTime;
			}
			
			if (this.span <= 0.0f) {
				if (this.execute || Input.GetKeyDown(this.KeyCode)) {
					this.execute = false;
					this.span = AndroidButton.Span;
					
					this.Execute();
				}
			}
		}


		protected abstract void Execute();
	}
}
