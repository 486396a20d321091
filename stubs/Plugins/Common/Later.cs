// Helper of the plug-in stand-ins (no plug-in of its own): runs a service's answer on the next frame, as the
// native SDKs call back later rather than inside the call that asked.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PluginStandIns
{
	internal class Later : MonoBehaviour
	{
		static Later runner;
		static readonly Queue<Action> queue = new Queue<Action>();

		public static void Call(Action action)
		{
			queue.Enqueue(action);
			if (runner == null)
			{
				GameObject go = new GameObject("PluginCallbacks");
				DontDestroyOnLoad(go);
				runner = go.AddComponent<Later>();
			}
		}

		void Update()
		{
			for (int n = queue.Count; n > 0; n--)
			{
				queue.Dequeue()();
			}
		}
	}
}
