/*
 * Drives every listed TouchEventCamera each frame with manage true, in list order, skipping null
 * entries; only cameras with managed set respond.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ObveZa.MonoBehaviour.Touch
{
	public class TouchEventCameraManager : UnityEngine.MonoBehaviour
	{
		[SerializeField]
		List<TouchEventCamera> touchEventCameraList = new List<TouchEventCamera>();

		void Update()
		{
			for(int i = 0, max = touchEventCameraList.Count; i < max; i++)
			{
				if(touchEventCameraList[i] == null)
				{
					continue;
				}
				touchEventCameraList[i].UpdateEvent(true);
			}
		}
	}
}
