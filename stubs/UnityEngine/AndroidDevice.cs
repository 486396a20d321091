// Stand-in for the device behind Unity's Android bridge, for the game's own Java plug-ins that answer through
// UnitySendMessage (no Unity class of its own). The native dialog they show (com.obveza.utility.Dialog.show,
// com.obveza.unityplugin.DialogManager.openDialog) stays on screen as AndroidDevice.dialog until one of its buttons is
// pressed (NativeDialog.Positive/Neutral/Negative, as a person taps it), which sends that button's message to its
// GameObject. A runtime-permission request (com.obveza.runtimepermissions.RuntimePermissions.requestPermissions) is
// answered as a device would: every permission is granted except those that GAME_DENIED_PERMISSIONS names (comma-separated,
// e.g. WRITE_EXTERNAL_STORAGE); when one is not granted, the plug-in's explanation dialog is shown first if the game asks for
// it, and the answer comes when its button is pressed, else on the next frame. The ad networks' plug-ins
// (com.obveza.ad.*, AdMobVideoMediation among them) have no ad: each load and show is answered OnLoadFailure/OnShowFailure.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class AndroidDevice
	{
		/// The native dialog on screen; null when none.
		public static NativeDialog dialog;

		/// The receiver and id of each ad network's last load.
		static readonly Dictionary<string, string[]> s_AdLoads = new Dictionary<string, string[]>();

		/// A call from C# into the bridge: the plug-ins that answer are served here, every other call is accepted silently.
		internal static void Called(string className, string methodName, object[] args)
		{
			switch (className + "." + methodName)
			{
				case "com.obveza.utility.Dialog.show":
					// icon, title, message, then text, object, method and value of the positive, neutral and negative buttons
					Show(new NativeDialog(Arg(args, 1), Arg(args, 2),
						Arg(args, 3), Message(Arg(args, 4), Arg(args, 5), Arg(args, 6)),
						Arg(args, 7), Message(Arg(args, 8), Arg(args, 9), Arg(args, 10)),
						Arg(args, 11), Message(Arg(args, 12), Arg(args, 13), Arg(args, 14))));
					break;
				case "com.obveza.unityplugin.DialogManager.openDialog":
					// title, text, then text, object and method of the positive, neutral and negative buttons, icon, parameter
					Show(new NativeDialog(Arg(args, 0), Arg(args, 1),
						Arg(args, 2), Message(Arg(args, 3), Arg(args, 4), Arg(args, 12)),
						Arg(args, 5), Message(Arg(args, 6), Arg(args, 7), Arg(args, 12)),
						Arg(args, 8), Message(Arg(args, 9), Arg(args, 10), Arg(args, 12))));
					break;
				case "com.obveza.unityplugin.DialogManager.closeDialog":
				case "com.obveza.unityplugin.DialogManager.closeAllDialog":
					dialog = null;
					break;
				case "com.obveza.runtimepermissions.RuntimePermissions.requestPermissions":
					// useDialog, receiver object, title, message, button, permissions
					RequestPermissions(args.Length > 0 && args[0] is bool b && b, Arg(args, 1), Arg(args, 2), Arg(args, 3), Arg(args, 4), args.Length > 5 ? args[5] as string[] : null);
					break;
				default:
					// the ad networks (com.obveza.ad.*) have no ad: a load, and a show after it, answer failure to the receiver
					// object that the load named (receiver, id, …), with the ad's id
					if (!className.StartsWith("com.obveza.ad.")) break;
					if (methodName == "load") s_AdLoads[className] = new[] { Arg(args, 0), Arg(args, 1) };
					if ((methodName == "load" || methodName == "show") && s_AdLoads.TryGetValue(className, out string[] ad))
						Later(Message(ad[0], methodName == "load" ? "OnLoadFailure" : "OnShowFailure", ad[1]));
					break;
			}
		}

		static void RequestPermissions(bool useDialog, string receiver, string title, string message, string button, string[] permissions)
		{
			string[] denied = (Environment.GetEnvironmentVariable("GAME_DENIED_PERMISSIONS") ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
			permissions = permissions ?? new string[0];
			if (!permissions.Any(p => denied.Any(d => p == d || p.EndsWith("." + d))))
			{
				Later(Message(receiver, "OnAlreadyPermissionsRoot", ""));
				return;
			}
			// the system's question, which the user answers: each permission with 0 (granted) or -1 (denied)
			Action answer = Message(receiver, "OnRequestPermissionsResultRoot",
				string.Join(";", permissions.Select(p => p + "," + (denied.Any(d => p == d || p.EndsWith("." + d)) ? -1 : 0))));
			if (useDialog) Show(new NativeDialog(title, message, button, answer, "", null, "", null));
			else Later(answer);
		}

		static void Show(NativeDialog shown)
		{
			dialog = shown;
			Debug.Log("Android dialog: " + shown);
		}

		static string Arg(object[] args, int i) { return args != null && i < args.Length && args[i] != null ? args[i].ToString() : ""; }

		/// UnitySendMessage: the method of the named active GameObject, with the string value.
		static Action Message(string objectName, string method, string value)
		{
			if (string.IsNullOrEmpty(method)) return null;
			return () =>
			{
				GameObject go = GameObject.Find(objectName);
				if (go == null) Debug.Log("SendMessage: object " + objectName + " not found!");
				else go.SendMessage(method, value);
			};
		}

		static void Later(Action action) { AndroidDeviceAnswers.Later(action); }
	}

	/// A native dialog on screen: its title, message and buttons' texts; pressing a button closes it and sends its message.
	public class NativeDialog
	{
		public readonly string title, message, positive, neutral, negative;
		readonly Action onPositive, onNeutral, onNegative;

		internal NativeDialog(string title, string message, string positive, Action onPositive, string neutral, Action onNeutral, string negative, Action onNegative)
		{
			this.title = title; this.message = message;
			this.positive = positive; this.onPositive = onPositive;
			this.neutral = neutral; this.onNeutral = onNeutral;
			this.negative = negative; this.onNegative = onNegative;
		}

		public void Positive() { Press(positive, onPositive); }
		public void Neutral() { Press(neutral, onNeutral); }
		public void Negative() { Press(negative, onNegative); }

		void Press(string text, Action action)
		{
			if (string.IsNullOrEmpty(text) || AndroidDevice.dialog != this) return;
			AndroidDevice.dialog = null;
			if (action != null) action();
		}

		public override string ToString()
		{
			return title + " / " + message.Replace("\r", "").Replace("\n", " ") + " " + string.Concat(new[] { positive, neutral, negative }.Where(t => !string.IsNullOrEmpty(t)).Select(t => "[" + t + "]"));
		}
	}

	/// Runs the device's answers on the next frame, as Java calls back after the call that asked.
	internal class AndroidDeviceAnswers : MonoBehaviour
	{
		static AndroidDeviceAnswers runner;
		static readonly Queue<Action> queue = new Queue<Action>();

		internal static void Later(Action action)
		{
			if (action == null) return;
			queue.Enqueue(action);
			if (runner == null)
			{
				GameObject go = new GameObject("AndroidDeviceAnswers");
				DontDestroyOnLoad(go);
				runner = go.AddComponent<AndroidDeviceAnswers>();
			}
		}

		void Update()
		{
			for (int n = queue.Count; n > 0; n--) queue.Dequeue()();
		}
	}
}
