/*
 * Turns the current touch into one event per frame and sends it to the object the camera's ray
 * hits. GetEvent picks the first touch that is not canceled, then tries JudgeDown, JudgeUp,
 * JudgeStationary and JudgeMove in that order; the first result other than None wins, and its
 * raycast leaves the hit in the shared field that UpdateEvent targets. The managed flag decides
 * whether the component drives itself from Update or waits for TouchEventCameraManager.
 */
using UnityEngine;

/// <summary>
/// 触ったかどうかの判定(カメラを使用)
/// </summary>
namespace ObveZa.MonoBehaviour.Touch
{
	public class TouchEventCamera : UnityEngine.MonoBehaviour
	{
		public const string MethodName = "TouchEvent";
		
		[SerializeField]
		bool managed;
		
		public const float StationaryAdjust = .05f;
		
		Camera targetCamera;
		Vector3 oldScreenPosition = Vector3.zero;
		Event _event;
		RaycastHit hit;
		
		bool admit;

		UnityEngine.Touch touch;
		
		void Start()
		{
			targetCamera = gameObject.GetComponent<Camera>();
		}
		
		void Update()
		{
			UpdateEvent(false);
		}

		public void UpdateEvent(bool manage)
		{			
			// Update passes false and the manager passes true, so a camera with managed set is
			// driven only by the manager, one without it only by itself, never both.
			if(managed != manage)
			{
				return;
			}
			
			_event = GetEvent();			
			if(_event == Event.None || _event == Event.Wait || hit.collider == null || hit.collider.gameObject == null)
			{
				return;
			}			
			// The message name joins the prefix and the enum name, such as "TouchEventDown" or
			// "TouchEventUp".
			hit.collider.gameObject.SendMessage(MethodName + _event, SendMessageOptions.DontRequireReceiver);
		}		

		Event GetEvent()
		{			
			if(Input.touches != null && Input.touches.Length > 0 && Input.touchCount > 0)
			{
                bool objFlag = false;
                for (int i = 0, max = Input.touches.Length; i < max; i++)
                {
                    // キャンセルされた指は無視する
                    if (Input.touches[i].phase == TouchPhase.Canceled)
				    {
					    continue;
				    }

                    // マルチタッチ用、複数指のうちどの指を見るか決める
                    touch = Input.touches[i];
                    objFlag = true;
                    break;
				}

                // If every touch was canceled, no event is reported this frame.
                if (!objFlag)
                {
                    return Event.Wait;
                }				
			}

			// With no touches each judge fails its touchCount check, so this ends in Wait.
			if(targetCamera == null)
			{
				return Event.Wait;
			}			

			// 上から順に判断			
			
			_event = JudgeDown();
			if(_event != Event.None)
			{
				return _event;
			}
			_event = JudgeUp();
			if(_event != Event.None)
			{
				return _event;
			}
			_event = JudgeStationary();
			if(_event != Event.None)
			{
				return _event;
			}
			_event = JudgeMove();
			if(_event != Event.None)
			{
				return _event;
			}
			return Event.Wait;
		}
		
		Event JudgeDown()
		{
			admit = Input.touchCount > 0 && touch.phase == TouchPhase.Began && Physics.Raycast(targetCamera.ScreenPointToRay(touch.position), out hit);
			if(admit)
			{
				// The press position is the origin that JudgeStationary measures drift from.
				oldScreenPosition = touch.position;
			}
			return admit ? Event.Down : Event.None;
		}
		
		Event JudgeUp()
		{
			admit = Input.touchCount > 0 && touch.phase == TouchPhase.Ended && Physics.Raycast(targetCamera.ScreenPointToRay(touch.position), out hit);
			return admit ? Event.Up : Event.None;
		}
		
		Event JudgeStationary()
		{
			float length = 0f;
			admit = Input.touchCount > 0 && (touch.phase == TouchPhase.Stationary || touch.phase == TouchPhase.Moved) && Physics.Raycast(targetCamera.ScreenPointToRay(touch.position), out hit);
			if(admit)
			{
				length = Vector2.Distance(touch.position, oldScreenPosition);
			}
			// Drift is measured as a share of screen height: on a 1920-pixel-tall screen, 80
			// pixels (0.042) stays Stationary while 120 pixels (0.0625) becomes Move.
			return admit ? Mathf.Abs(length) / Screen.height <= StationaryAdjust ? Event.Stationary : Event.Move : Event.None;
		}

		Event JudgeMove()
		{
			admit = Input.touchCount > 0 && touch.phase == TouchPhase.Moved && Physics.Raycast(targetCamera.ScreenPointToRay(touch.position), out hit);
			return admit ? Event.Move : Event.None;
		}
		
		public enum Event
		{
			None = 0,
			Wait,
			Down,
			Stationary,
			Move,
			Up,
		}
	}
}
