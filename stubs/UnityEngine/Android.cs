// Stand-in for UnityEngine.AndroidJavaObject/AndroidJavaClass: answers the device calls the game makes with this machine's values (the Unity engine is not here; see README).
using System;

namespace UnityEngine
{
	/// <summary>
	/// Unlike Unity's AndroidJavaObject, nothing here reaches a Java VM: an object holds only its
	/// class name, the void Call and CallStatic overloads do nothing, and Dispose frees nothing.
	/// </summary>
	public class AndroidJavaObject : IDisposable
	{
		internal string mClass;
		public AndroidJavaObject(string className, params object[] args) { mClass = className; }

		public T Call<T>(string methodName, params object[] args) { return Answer<T>(methodName, args); }
		public void Call(string methodName, params object[] args) { }
		public T CallStatic<T>(string methodName, params object[] args) { return Answer<T>(methodName, args); }
		public void CallStatic(string methodName, params object[] args) { }
		public T GetStatic<T>(string fieldName) { return Answer<T>(fieldName, new object[0]); }
		public void Dispose() { }

		// UnityPlayer.currentActivity, getContentResolver, Settings$Secure.getString(cr, "android_id"),
		// getSystemService("wifi").getConnectionInfo().getMacAddress(); anything else gets a default value.
		T Answer<T>(string name, object[] args)
		{
			object r = null;
			switch (name)
			{
				case "currentActivity": r = new AndroidJavaObject("android.app.Activity"); break;
				case "getContentResolver": r = new AndroidJavaObject("android.content.ContentResolver"); break;
				case "getSystemService": r = new AndroidJavaObject("service:" + (args.Length > 0 ? args[0] : "")); break;
				case "getConnectionInfo": r = new AndroidJavaObject("android.net.wifi.WifiInfo"); break;
				case "getMacAddress": r = Device.Mac(); break;
				case "getString":
					if (args.Length > 1 && "android_id".Equals(args[1])) { string id = Device.MachineId(); r = id.Length > 16 ? id.Substring(0, 16) : id; }
					break;
			}
			return r is T ? (T)r : default(T);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
