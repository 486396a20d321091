/*
 * Generic singleton base for wrappers around one Java class. Each subclass supplies ClassName, and
 * the base lazily builds an AndroidJavaObject or AndroidJavaClass for it and stores it on the
 * singleton instance. The Exist checks create the handle on first use and report whether it is
 * available. The Call and CallStatic helpers run those checks first, then invoke the named Java
 * method and swallow any exception.
 */
using UnityEngine;

namespace Cross.Android
{
	/// <summary>
	/// BaseAndroid.
	/// </summary>
	public abstract class AndroidBase<T> : Singleton<T> where T : AndroidBase<T>
	{
		/// <summary>
		/// ClassName.
		/// </summary>
		protected abstract string ClassName
		{
			get;
		}

		/// <summary>
		/// 分割用文字.
		/// </summary>
		protected const string Split = "_";

		/// <summary>
		/// AndroidJavaObject
		/// </summary>
		private AndroidJavaObject ajo;

		/// <summary>
		/// AndroidJavaObject
		/// </summary>
		private static AndroidJavaObject AJO
		{
			get
			{
				if (Singleton<T>.Instance == null)
				{
					return null;
				}
				return Singleton<T>.Instance.ajo;
			}
		}

		/// <summary>
		/// AndroidJavaObjectが存在するか.
		/// </summary>
		protected static bool ExistAndroidJavaObject
		{
			get
			{
				if (Singleton<T>.Instance == null)
				{
					return false;
				}
				// Returns false while no singleton instance exists. Otherwise the Java object is
				// built once from ClassName. If construction throws, the field stays null, so
				// every later check tries to build it again.
				if (Singleton<T>.Instance.ajo == null)
				{
					try
					{
						Singleton<T>.Instance.ajo = new AndroidJavaObject(Singleton<T>.Instance.ClassName);
					}
					catch
					{
						return false;
					}
				}
				return Singleton<T>.Instance.ajo != null;
			}
		}

		/// <summary>
		/// AndroidJavaClass
		/// </summary>
		private AndroidJavaClass ajc;

		/// <summary>
		/// AndroidJavaClass
		/// </summary>
		private static AndroidJavaObject AJC
		{
			get
			{
				if (Singleton<T>.Instance == null)
				{
					return null;
				}
				return Singleton<T>.Instance.ajc;
			}
		}

		/// <summary>
		/// AndroidJavaClassが存在するか.
		/// </summary>
		protected static bool ExistAndroidJavaClass
		{
			get
			{
				if (Singleton<T>.Instance == null)
				{
					return false;
				}
				if (Singleton<T>.Instance.ajc == null)
				{
					try
					{
						// AndroidJavaClass derives from AndroidJavaObject, which is why AJC can
						// expose this field as AndroidJavaObject and still serve CallStatic.
						Singleton<T>.Instance.ajc = new AndroidJavaClass(Singleton<T>.Instance.ClassName);
					}
					catch
					{
						return false;
					}
				}
				return Singleton<T>.Instance.ajc != null;
			}
		}

		/// <summary>
		/// Call.
		/// </summary>
		/// <param name="methodName">メソッド名.</param>
		/// <param name="args">引数.</param>
		protected static void Call(string methodName, params object[] args)
		{
			if (!ExistAndroidJavaObject)
			{
				return;
			}

			try
			{
				AJO.Call(methodName, args);
			}
			catch
			{
			}
		}

		/// <summary>
		/// Call.
		/// </summary>
		/// <param name="methodName">メソッド名.</param>
		/// <param name="args">引数.</param>
		protected static U Call<U>(string methodName, params object[] args)
		{
			if (!ExistAndroidJavaObject)
			{
				return default(U);
			}

			try
			{
				// When the object is missing or the Java call throws, the caller gets default(U):
				// for example 0 for int, false for bool and null for string. A genuine zero result
				// therefore looks the same as a failure.
				return AJO.Call<U>(methodName, args);
			}
			catch
			{
				return default(U);
			}
		}

		/// <summary>
		/// CallStatic.
		/// </summary>
		/// <param name="methodName">メソッド名.</param>
		/// <param name="args">引数.</param>
		protected static void CallStatic(string methodName, params object[] args)
		{
			if (!ExistAndroidJavaClass)
			{
				return;
			}

			try
			{
				AJC.CallStatic(methodName, args);
			}
			catch
			{
			}
		}

		/// <summary>
		/// Call.
		/// </summary>
		/// <param name="methodName">メソッド名.</param>
		/// <param name="args">引数.</param>
		protected static U CallStatic<U>(string methodName, params object[] args)
		{
			if (!ExistAndroidJavaClass)
			{
				return default(U);
			}

			try
			{
				return AJC.CallStatic<U>(methodName, args);
			}
			catch
			{
				return default(U);
			}
		}

		/// <summary>
		/// スキップ.
		/// </summary>
		protected static bool Skip
		{
			get
			{
				// Fixed at false, so the Skip guard in callers such as AlertDialog.Show never
				// stops a call.
				return false;
			}
		}
	}
}
