// Stand-in for Unity's Android bridge: AndroidJavaObject, AndroidJavaClass, AndroidJavaProxy, AndroidJNI helpers.
// There is no Java side: every call is accepted, and a call or field read answers the plain default of the asked type
// (0, false, "", a blank Java object). Nothing is logged. The game's plug-ins that answer back are served by AndroidDevice.
using System;

namespace UnityEngine
{
	public delegate void AndroidJavaRunnable();

	public sealed class AndroidJavaException : Exception
	{
		public AndroidJavaException(string message, string javaStackTrace) : base(message) { JavaStackTrace = javaStackTrace; }
		public string JavaStackTrace { get; private set; }
	}

	public class AndroidJavaObject : IDisposable
	{
		internal string m_ClassName;

		public AndroidJavaObject(string className, params object[] args) { m_ClassName = className; }
		internal AndroidJavaObject() { }

		internal static T Default<T>()
		{
			if (typeof(T) == typeof(string)) return (T)(object)"";
			if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject();
			return default(T);
		}

		public void Call(string methodName, params object[] args) { AndroidDevice.Called(m_ClassName, methodName, args); }
		public T Call<T>(string methodName, params object[] args) { return Default<T>(); }
		public void CallStatic(string methodName, params object[] args) { AndroidDevice.Called(m_ClassName, methodName, args); }
		public T CallStatic<T>(string methodName, params object[] args) { return Default<T>(); }
		public T Get<T>(string fieldName) { return Default<T>(); }
		public void Set<T>(string fieldName, T val) { }
		public T GetStatic<T>(string fieldName) { return Default<T>(); }
		public void SetStatic<T>(string fieldName, T val) { }
		public IntPtr GetRawObject() { return IntPtr.Zero; }
		public IntPtr GetRawClass() { return IntPtr.Zero; }
		public override string ToString() { return m_ClassName ?? ""; }
		public void Dispose() { GC.SuppressFinalize(this); }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) { m_ClassName = className; }
	}

	/// A C# object that Java would call through an interface; here nothing calls it unless the code does.
	public class AndroidJavaProxy
	{
		public readonly AndroidJavaClass javaInterface;
		public AndroidJavaProxy(string javaInterface) : this(new AndroidJavaClass(javaInterface)) { }
		public AndroidJavaProxy(AndroidJavaClass javaInterface) { this.javaInterface = javaInterface; }

		/// Calls the C# method of that name on this proxy, as Java's call would.
		public virtual AndroidJavaObject Invoke(string methodName, object[] args)
		{
			var m = GetType().GetMethod(methodName, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
			if (m == null) return null;
			return m.Invoke(this, args) as AndroidJavaObject;
		}
		public virtual AndroidJavaObject Invoke(string methodName, AndroidJavaObject[] javaArgs) { return Invoke(methodName, (object[])javaArgs); }
		public virtual bool equals(AndroidJavaObject obj) { return false; }
		public virtual int hashCode() { return GetHashCode(); }
		public virtual string toString() { return ToString(); }
	}

	public static class AndroidJNI
	{
		public static int AttachCurrentThread() { return 0; }
		public static int DetachCurrentThread() { return 0; }
		public static int GetVersion() { return 0x00010006; }
		public static IntPtr FindClass(string name) { return IntPtr.Zero; }
		public static IntPtr ExceptionOccurred() { return IntPtr.Zero; }
		public static void ExceptionClear() { }
		public static void DeleteLocalRef(IntPtr obj) { }
		public static void DeleteGlobalRef(IntPtr obj) { }
		public static IntPtr NewGlobalRef(IntPtr obj) { return IntPtr.Zero; }
		public static IntPtr NewStringUTF(string bytes) { return IntPtr.Zero; }
		public static string GetStringUTFChars(IntPtr str) { return ""; }
	}

	public static class AndroidJNIHelper
	{
		public static bool debug { get; set; }
		public static IntPtr GetMethodID(IntPtr javaClass, string methodName, string signature = "", bool isStatic = false) { return IntPtr.Zero; }
		public static IntPtr GetFieldID(IntPtr javaClass, string fieldName, string signature = "", bool isStatic = false) { return IntPtr.Zero; }
		public static IntPtr CreateJavaRunnable(AndroidJavaRunnable jrunnable) { return IntPtr.Zero; }
		public static IntPtr CreateJavaProxy(AndroidJavaProxy proxy) { return IntPtr.Zero; }
	}
}
