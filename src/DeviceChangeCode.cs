/*
 * Drives moving an account between devices through two server requests. DeviceLoadChangeCode first
 * saves user status; only after that save succeeds does it ask Service for a change code, then
 * shows the code, the saved registered id and the expiry in codeWindow. DeviceExecuteDeviceChange
 * sends the typed invitation and change codes; on success it forces a data reload, otherwise it
 * shows a localized error chosen by errorCode. The load and execute flags block a second request
 * of each kind until a callback clears them.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ObveZa.MonoBehaviour.WWW.Json;

public class DeviceChangeCode : MonoBehaviour {

	public UIInput uiInputChangeCode;
	public UIInput uiInputInvitationCode;
	public MessageWindow changeWindow;
	public MessageWindow codeWindow;
	public MessageWindow errorWindow;
	public UILabel changeCodeLabel;
	public UILabel invitationCodeLabel;
	public UILabel expirationDateLabel;
	public UILabel errorLabel;
	public List<UILabel> changeDesLabelList;
	public List<UILabel> invitaionDesLabelList;
	public UILabel exampleChangeLabel;
	public UILabel exampleInvitationLabel;
	public UILabel expirationDateDesLabel;

	/// <summary>
	/// True from the start of a change-code fetch until its success or failure callback runs;
	/// repeated taps meanwhile return early.
	/// </summary>
	private bool load;

	/// <summary>
	/// Same guard as load, for the device-change request.
	/// </summary>
	private bool execute;

	/// <summary>
	/// JSON shape read by GetJson from the change-code response; both strings must be non-empty to
	/// count as success.
	/// </summary>
	public class ChangeCode {

		public string newDeviceChangeCode;
		public string expirationDatetime;
		public bool eof;
	}

	public class IsComplete {

		public bool isComplete;
		public int errorCode;
		public bool eof;
	}

	/// <summary>
	/// Fills the description and example labels from localization keys; runs before the change
	/// window opens and before each fetch.
	/// </summary>
	private void Init() {

		//有効期限
		expirationDateDesLabel.text = LocalizationCustom.Get ("454", LocalizationCustom.LocalizeType.Normal);

		//引継ぎコード
		for (int i = 0, max = changeDesLabelList.Count; i < max; i++) {
			
			changeDesLabelList [i].text = LocalizationCustom.Get ("455", LocalizationCustom.LocalizeType.Normal);
		}

		//招待コード
		for (int i = 0, max = invitaionDesLabelList.Count; i < max; i++) {

			invitaionDesLabelList [i].text = LocalizationCustom.Get ("456", LocalizationCustom.LocalizeType.Normal);
		}

		//例 XXXXXXXXX
		exampleChangeLabel.text = LocalizationCustom.Get ("627", LocalizationCustom.LocalizeType.Normal) + "123456789";
		exampleInvitationLabel.text = LocalizationCustom.Get ("627", LocalizationCustom.LocalizeType.Normal) + "987654321";
	}

	/// <summary>
	/// 引継ぎコード入力ウィンドウを開く
	/// </summary>
	private void OpenChangeWindow() {

		Init ();

		changeWindow.Open ();
	}

	/// <summary>
	/// 取得した引継ぎコード表示ウィンドウを開く
	/// </summary>
	private void OpenCodeWindow() {

		codeWindow.Open ();
	}

	/// <summary>
	/// 他のスマホに引き継ぐ「引継ぎコード」を取得する通信を開始する
	/// </summary>
	public void DeviceLoadChangeCode() {

		if (load) {

			return;
		}

		// ユーザー登録前は SaveUserStatus が通信せず、成功も失敗も返さない
		if (MainManager.instance.LoadUserStatusFirst) {

			// Failure ignores its argument, so passing null only shows the error window and clears
			// load.
			DeviceLoadChangeCodeFailure (null);
			return;
		}

		load = true;

		Init ();

		MainManager.instance.SaveUserStatus (SaveUserStatusSuccess, SaveUserStatusFailure);
	}

	private void SaveUserStatusSuccess(JsonOperation jo) {

		MainManager.instance.SaveUserStatusFinish (jo);

		// The code is requested only after the status save completes.
		Service.DeviceLoadChangeCode (DeviceLoadChangeCodeSuccess, DeviceLoadChangeCodeFailure, null, Global.deviceId);
	}

	private void SaveUserStatusFailure(JsonOperation jo) {

		MainManager.instance.SaveUserStatusFailure (jo);

		Debug.Log ("セーブ失敗");

		// A failed save opens no error window; clearing load lets the user try again.
		load = false;
	}

	private void DeviceLoadChangeCodeSuccess(JsonOperation jo) {

		ChangeCode json = jo.GetJson<ChangeCode> ();

		if (json != null && !String.IsNullOrEmpty(json.newDeviceChangeCode) && !String.IsNullOrEmpty(json.expirationDatetime)) {

			Debug.Log("引き継ぎコード取得成功 = ");
			Debug.Log("有効期限 = " + json.expirationDatetime);

			changeCodeLabel.text = json.newDeviceChangeCode;

			// The invitation code shown comes from local save data, not from this response.
			invitationCodeLabel.text = SaveData.instance.data.resisteredId;

			expirationDateLabel.text = json.expirationDatetime;

			codeWindow.Open ();

		} else {

			// A response missing either field is handled like a network failure.
			DeviceLoadChangeCodeFailure (jo);
		}

		load = false;
	}

	private void DeviceLoadChangeCodeFailure(JsonOperation jo) {

		//error
		Debug.Log ("引き継ぎコード取得失敗");

		errorLabel.text = LocalizationCustom.Get ("457", LocalizationCustom.LocalizeType.Normal);

		errorWindow.Open ();

		load = false;
	}

	/// <summary>
	/// 引継ぎを実行する通信を開始する。「招待コード」、「引継ぎコード」が入力されていない場合は何も行わずにreturn。
	/// </summary>
	public void DeviceExecuteDeviceChange() {

		if (execute) {

			return;
		}

		if (uiInputInvitationCode == null || string.IsNullOrEmpty (uiInputInvitationCode.text) ||
			uiInputChangeCode == null || string.IsNullOrEmpty(uiInputChangeCode.text)) {

			return;
		}

		execute = true;

		Service.DeviceExecuteDeviceChange (DeviceExecuteDeviceChangeSuccess, DeviceExecuteDeviceChangeFailure, null, Global.deviceId, uiInputInvitationCode.text, uiInputChangeCode.text);
	}

	private void DeviceExecuteDeviceChangeSuccess(JsonOperation jo) {

		IsComplete json = jo.GetJson<IsComplete> ();

		// errorCode of zero or below means no error; for example isComplete true with errorCode 3
		// still takes the error branch.
		if (json != null && json.isComplete && json.errorCode <= 0) {

			Debug.Log ("き引継ぎ成功");

			MainManager.instance.LoadDataForcing ();

		} else {

			Debug.Log ("引き継ぎ失敗");

			// A null response maps to 0 and so to the default message; only errorCode 2 gets its
			// own text.
			switch (json != null ? json.errorCode : 0) {
			case 2:
				errorLabel.text = LocalizationCustom.Get ("458", LocalizationCustom.LocalizeType.Normal);
				break;
			default:
				errorLabel.text = LocalizationCustom.Get ("459", LocalizationCustom.LocalizeType.Normal);
				break;
			}

			errorWindow.Open ();
		}

		execute = false;
	}

	private void DeviceExecuteDeviceChangeFailure(JsonOperation jo) {

		//error
		Debug.Log ("引き継ぎ失敗");

		// Only logs and clears execute, so another attempt can start.
		execute = false;
	}
}
