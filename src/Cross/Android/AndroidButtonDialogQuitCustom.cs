/*
 * Dialog button subclass whose Positive handler quits the app through MainManager.
 */
using UnityEngine;
using Cross.Android.Dialog;

namespace Cross.Android {

	[ExecuteInEditMode]
	public class AndroidButtonDialogQuitCustom : AndroidButtonDialogQuit {

		//ここからOnClickMenu用の関数
		private void Positive() {

			MainManager.instance.ApplicationQuit ();
		}
	}
}
