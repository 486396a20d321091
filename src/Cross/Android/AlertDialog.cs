/*
 * Shows a native Android dialog with up to three buttons by handing its data to a Java class
 * through the AndroidBase singleton. Callers either fill a serializable Paramater, whose nested
 * Button entries hold a target GameObject, a method name and a value, or pass every field
 * directly. The Paramater overload flattens the three buttons into plain fields and calls the flat
 * overload. The flat overload turns each GameObject into its name, joins the extra params into one
 * delimited string and makes a single "show" call on the Java object. Any failure is swallowed,
 * and then no dialog appears.
 */
using UnityEngine;

namespace Cross.Android
{
	/// <summary>
	/// AlertDialog.
	/// </summary>
	public class AlertDialog : AndroidBase<AlertDialog>
	{
		/// <summary>
        /// className.
        /// </summary>
        protected override string ClassName
        {
            get
            {
                // Fully qualified Java class name. AndroidBase reads it through the singleton
                // instance to build the AndroidJavaObject on first use. If no such class exists in
                // the build, that construction throws, the throw is caught, and Show returns
                // without doing anything.
                return "com.obveza.utility.Dialog";
            }
        }
		
		/// <summary>
		/// 表示.
		/// </summary>
		/// <param name="paramater">Paramater.</param>
		public static void Show(Paramater paramater)
		{
			// A null Paramater is ignored instead of throwing, so nothing reaches the Java side.
			if (paramater == null)
			{
				return;
			}

			// Every button field starts as an empty string or null. A missing button is therefore
			// sent as empty text, an empty object name, an empty method and an empty value, never
			// as null.
			string positiveText = string.Empty;
			string neutralText = string.Empty;
			string negativeText = string.Empty;
			GameObject positiveGameObject = null;
			GameObject neutralGameObject = null;
			GameObject negativeGameObject = null;
			string positiveMethod = string.Empty;
			string neutralMethod = string.Empty;
			string negativeMethod = string.Empty;
			string positiveValue = string.Empty;
			string neutralValue = string.Empty;
			string negativeValue = string.Empty;

			// One local is reused for the three slots, and each slot is copied only when its
			// Button is set. For example, a Paramater with only PositiveButton set sends empty
			// neutral and negative fields.
			Paramater.Button button = null;
			button = paramater.PositiveButton;
			if (button != null)
			{
				positiveText = button.Text;
				positiveGameObject = button.GameObject;
				positiveMethod = button.Method;
				positiveValue = button.Value;
			}
			button = paramater.NeutralButton;
			if (button != null)
			{
				neutralText = button.Text;
				neutralGameObject = button.GameObject;
				neutralMethod = button.Method;
				neutralValue = button.Value;
			}
			button = paramater.NegativeButton;
			if (button != null)
			{
				negativeText = button.Text;
				negativeGameObject = button.GameObject;
				negativeMethod = button.Method;
				negativeValue = button.Value;
			}

			// The icon enum is cast to its underlying int, so the Java call gets a plain number.
			// Params is passed as the params array itself and may be null.
			Show((int)paramater.Icon,
				paramater.Title, paramater.Message,
				positiveText, positiveGameObject, positiveMethod, positiveValue,
				neutralText, neutralGameObject, neutralMethod, neutralValue,
				negativeText, negativeGameObject, negativeMethod, negativeValue,
				paramater.Params
			);
		}
		
		/// <summary>
		/// 表示.
		/// </summary>
		/// <param name="icon">Icon.</param>
		/// <param name="title">Title.</param>
		/// <param name="message">Message.</param>
		/// <param name="positiveText">PositiveTextTitle.</param>
		/// <param name="positiveGameObject">PositiveGameObject.</param>
		/// <param name="positiveMethod">PositiveMethod.</param>
		/// <param name="positiveValue">PositiveValue.</param>
		/// <param name="neutralText">NeutralTextTitle.</param>
		/// <param name="neutralGameObject">NeutralGameObject.</param>
		/// <param name="neutralMethod">NeutralMethod.</param>
		/// <param name="neutralValue">NeutralValue.</param>
		/// <param name="negativeText">NegativeTextTitle.</param>
		/// <param name="negativeGameObject">NegativeGameObject.</param>
		/// <param name="negativeMethod">NegativeMethod.</param>
		/// <param name="negativeValue">NegativeValue.</param>
		/// <param name="params">Params.</param>
		public static void Show(
			int icon, string title, string message,
			string positiveText, GameObject positiveGameObject, string positiveMethod, string positiveValue,
			string neutralText, GameObject neutralGameObject, string neutralMethod, string neutralValue,
			string negativeText, GameObject negativeGameObject, string negativeMethod, string negativeValue,
			params object[] @params
			)
		{
			// As shown, Skip returns false, so this guard does not return. The next check builds
			// the Java object lazily and returns early when that fails.
			if (Skip)
			{
				return;
			}
			if (!ExistAndroidJavaObject)
			{
				return;
			}

			// Joins the extra arguments with the base Split string, putting the separator before
			// every element except the first. For params {3, null, "a"} the result is "3", then
			// "_" and nothing for the null, then "_a", giving "3__a". A null element keeps its
			// slot as an empty segment. A null or empty array leaves the string empty.
			string paramator = string.Empty;
			if (@params != null && @params.Length > 0)
			{
				for (int index = 0, length = @params.Length; index < length; index++)
				{
					if (index > 0)
					{
						paramator += Split;
					}
					if (@params[index] != null)
					{
						paramator += @params[index].ToString();
					}
				}
			}

			try
			{
				// Sends sixteen arguments in a fixed order: icon, title and message; then text,
				// object name, method and value for the positive, neutral and negative buttons in
				// turn; then the joined params. Each GameObject is reduced to its name, or to an
				// empty string when it is null.
				Call("show",
					icon, title, message,
					positiveText, positiveGameObject == null ? string.Empty : positiveGameObject.name, positiveMethod, positiveValue,
					neutralText, neutralGameObject == null ? string.Empty : neutralGameObject.name, neutralMethod, neutralValue,
					negativeText, negativeGameObject == null ? string.Empty : negativeGameObject.name, negativeMethod, negativeValue,
					paramator
				);
			}
			catch
			{
			}
		}
		
		/// <summary>
		/// パラメータ.
		/// </summary>
		[System.Serializable]
		public class Paramater
		{
			/// <summary>
			/// ポジティブボタン.
			/// </summary>
			[SerializeField]
			private Button positiveButton;

			/// <summary>
			/// ニュートラルボタン.
			/// </summary>
			[SerializeField]
			private Button neutralButton;

			/// <summary>
			/// ネガティブボタン.
			/// </summary>
			[SerializeField]
			private Button negativeButton;

			/// <summary>
			/// アイコン.
			/// </summary>
			[SerializeField]
			private R.drawable icon = R.drawable.ic_dialog_alert;
			
			/// <summary>
			/// タイトル.
			/// </summary>
			[SerializeField]
			private string title = string.Empty;
			
			/// <summary>
			/// メッセージ.
			/// </summary>
			[SerializeField]
			private string message = string.Empty;
			
			/// <summary>
			/// Params.
			/// </summary>
			private object[] @params = null;

			/// <summary>
			/// 生成.
			/// </summary>
			public Paramater(){}

			/// <summary>
			/// 生成.
			/// </summary>
			/// <param name="icon">Icon.</param>
			/// <param name="title">Title.</param>
			/// <param name="message">Message.</param>
			/// <param name="positiveButton">ポジティブボタン.</param>
			/// <param name="neutralButton">ニュートラルボタン.</param>
			/// <param name="negativeButton">ネガティブボタン.</param>
			/// <param name="params">Params.</param>
			public Paramater(R.drawable icon, string title, string message, Button positiveButton, Button neutralButton, Button negativeButton, params object[] @params)
			{
				// Stores the references exactly as passed, with no copying or null checks. An
				// array the caller changes later shows those changes when Show reads Params.
				this.icon = icon;
				this.title = title;
				this.message = message;
				this.positiveButton = positiveButton;
				this.neutralButton = neutralButton;
				this.negativeButton = negativeButton;
				this.@params = @params;
			}

			/// <summary>
			/// Icon.
			/// </summary>
			public R.drawable Icon
			{
				get
				{
					return icon;
				}
			}

			/// <summary>
			/// Title.
			/// </summary>
			public string Title
			{
				get
				{
					return title;
				}
			}

			/// <summary>
			/// Message.
			/// </summary>
			public string Message
			{
				get
				{
					return message;
				}
			}

			/// <summary>
			/// PositiveButton.
			/// </summary>
			public Button PositiveButton
			{
				get
				{
					return positiveButton;
				}
			}

			/// <summary>
			/// NeutralButton.
			/// </summary>
			public Button NeutralButton
			{
				get
				{
					return neutralButton;
				}
			}

			/// <summary>
			/// NegativeButton.
			/// </summary>
			public Button NegativeButton
			{
				get
				{
					return negativeButton;
				}
			}

			/// <summary>
			/// Params.
			/// </summary>
			public object[] Params
			{
				get
				{
					return @params;
				}
			}
			
			/// <summary>
			/// ボタン.
			/// </summary>
			[System.Serializable]
			public class Button
			{
				/// <summary>
				/// タイトル.
				/// </summary>
				[SerializeField]
				private string text = string.Empty;

				/// <summary>
				/// 送信先オブジェクト名.
				/// </summary>
				[SerializeField]
				private GameObject gameObject;

				/// <summary>
				/// メソッド名.
				/// </summary>
				[SerializeField]
				private string method = string.Empty;
				
				/// <summary>
				/// 値.
				/// </summary>
				[SerializeField]
				private string value = string.Empty;

				/// <summary>
				/// 生成.
				/// </summary>
				public Button(){}
				
				/// <summary>
				/// 生成.
				/// </summary>
				/// <param name="text">タイトル.</param>
				/// <param name="gameObject">送信先オブジェクト名.</param>
				/// <param name="method">メソッド名.</param>
				/// <param name="value">値.</param>
				public Button(string text, GameObject gameObject, string method, string value)
				{
					// Keeps the GameObject reference itself. Only its name is read, when the
					// dialog is shown, so renaming the object before Show changes the name that is
					// sent.
					this.text = text;
					this.gameObject = gameObject;
					this.method = method;
					this.value = value;
				}

				/// <summary>
				/// Caption.
				/// </summary>
				public string Text
				{
					get
					{
						return text;
					}
				}

				/// <summary>
				/// GameObject.
				/// </summary>
				public GameObject GameObject
				{
					get
					{
						return gameObject;
					}
				}

				/// <summary>
				/// Method.
				/// </summary>
				public string Method
				{
					get
					{
						return method;
					}
				}

				/// <summary>
				/// Value.
				/// </summary>
				public string Value
				{
					get
					{
						return value;
					}
				}
			}
		}
	}
}
