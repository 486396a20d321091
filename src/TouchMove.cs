using UnityEngine;

/// <summary>
/// 街（飼育小屋）で使っているタッチスクロールのクラス
/// ドラッグでカメラを移動、ピンチで拡大縮小し、移動範囲の外に出ないよう戻す
/// </summary>
public class TouchMove : MonoBehaviour
{
	private const float Ineritia = 0.2f;			//補間値
	private const float LocalScale = 0.025f;		//ピンチの距離からサイズへの倍率
	private const float OrthographicHeight = 80.0f;	//orthographicSize 1 あたりの表示の縦幅

	/// <summary>
	/// 縮小の最小サイズ（これより小さいと戻す）
	/// </summary>
	protected virtual float MinSize
	{
		get { return 10.0f; }
	}

	/// <summary>
	/// 操作するカメラ
	/// </summary>
	public Camera camera;

	/// <summary>
	/// 同じ位置・サイズに追従させるカメラ
	/// </summary>
	[SerializeField]
	private Camera chaseCamera;

	/// <summary>
	/// 他の物（動物や家具）をつかんでいる（カメラは動かさない）
	/// </summary>
	public static bool OtherCatch = false;

	/// <summary>
	/// 停止中
	/// </summary>
	public bool stop;

	/// <summary>
	/// 拡大の最大サイズ
	/// </summary>
	[SerializeField]
	private float maxSize = 35.0f;

	/// <summary>
	/// 移動範囲
	/// </summary>
	[SerializeField]
	private float limitTop = 960.0f;
	[SerializeField]
	private float limitBottom = -960.0f;
	[SerializeField]
	private float limitRight = 1600.0f;
	[SerializeField]
	private float limitLeft = -1600.0f;

	private bool pinchFlag = false;
	private Vector3 catchPos;
	private Vector3 touchPos;
	private float distance;
	private Vector3 pos;
	private Touch touch;
	private Touch touch2;

	private int pinchStopFrame = 0;		//ピンチの最初のフレームは位置がおかしいので止める
	private MessageWindow[] messageWindowList;
	private bool prevMessageFlag;

	/// <summary>
	/// 初期のカメラ位置・サイズ（SetDefaultで戻す）
	/// </summary>
	private Vector3 defaultPosition;
	private float defaultSize;
	private bool initDefault;

	protected virtual void Start()
	{
		messageWindowList = Resources.FindObjectsOfTypeAll(typeof(MessageWindow)) as MessageWindow[];
		InitDefault();
	}

	protected virtual void Update()
	{
		if (stop)
		{
			return;
		}

		if (!CanTouch())
		{
			CheckDisplay();
			UpdateChaseCamera();
			return;
		}

		UpdateCatch();

		CheckDisplay();

		UpdateChaseCamera();
	}

	/// <summary>
	/// 初期のカメラ位置・サイズを覚える
	/// </summary>
	private void InitDefault()
	{
		if (initDefault || camera == null)
		{
			return;
		}
		initDefault = true;
		defaultPosition = camera.transform.localPosition;
		defaultSize = camera.orthographicSize;
	}

	/// <summary>
	/// タッチ操作できるか（メッセージウィンドウが開いていたらそちらを優先）
	/// </summary>
	protected bool CanTouch()
	{
		if (camera == null)
		{
			return false;
		}

		if (messageWindowList != null)
		{
			for (int i = 0, max = messageWindowList.Length; i < max; ++i)
			{
				if (messageWindowList[i] == null)
				{
					continue;
				}

				if (messageWindowList[i].GetWindowActiveInHierarchy() && messageWindowList[i].enabled
						&& messageWindowList[i].isStopCamera)
				{
					prevMessageFlag = true;
					return false;
				}
			}
		}
		return true;
	}

	/// <summary>
	/// タッチでカメラ移動・ピンチで拡大縮小
	/// </summary>
	protected void UpdateCatch()
	{
		touchPos = Vector3.zero;
		bool touchFlag = false;
		float tmpDistance = 0;

		if (Input.touchCount > 0)
		{
			touch = Input.GetTouch(0);
			touchPos = touch.position;
			touchFlag = true;

			//タッチ位置保持
			if (touch.phase == TouchPhase.Began)
			{
				catchPos = touch.position;
			}
			else if (touch.phase == TouchPhase.Canceled || touch.phase == TouchPhase.Ended)
			{
				touchFlag = false;
			}

			//ウィンドウを閉じた直後は位置を取り直す
			if (prevMessageFlag)
			{
				prevMessageFlag = false;
				pinchStopFrame = 2;
				catchPos = touch.position;
			}

			//タッチ2か所目
			if (Input.touchCount > 1)
			{
				touch2 = Input.GetTouch(1);
				float length = Vector2.Distance(touchPos, touch2.position);

				if ((touch.phase == TouchPhase.Canceled) || (touch.phase == TouchPhase.Ended)
					|| (touch2.phase == TouchPhase.Canceled) || (touch2.phase == TouchPhase.Ended)
					|| (touch.phase == TouchPhase.Began) || (touch2.phase == TouchPhase.Began))
				{
					pinchStopFrame = 2;
				}

				if (pinchStopFrame > 0)
				{
					pinchStopFrame--;
					pinchFlag = false;
				}

				tmpDistance = pinchFlag ? distance - length : 0;

				distance = length;
				pinchFlag = true;
			}
			else
			{
				if (pinchFlag)	//ピンチからタッチの切り替えフレーム
				{
					catchPos = touchPos;
				}
				pinchFlag = false;
			}
		}

		if (OtherCatch)
		{
			touchFlag = false;
		}

		if (!touchFlag)
		{
			pinchFlag = false;
			return;
		}

		if (pinchFlag)
		{
			if (tmpDistance != 0)
			{
				camera.orthographicSize = Mathf.Clamp(camera.orthographicSize + tmpDistance * LocalScale, MinSize * 0.5f, maxSize);
			}
		}
		else
		{
			Vector3 camToWorldTouchPos = camera.ScreenToWorldPoint(touchPos);
			Vector3 camToWorldCatchPos = camera.ScreenToWorldPoint(catchPos);

			camera.transform.position -= (camToWorldTouchPos - camToWorldCatchPos);

			catchPos = touchPos;
		}
	}

	/// <summary>
	/// 表示範囲の補正（最小サイズへ戻す、移動範囲の外に出ない）
	/// </summary>
	protected void CheckDisplay()
	{
		if (camera == null)
		{
			return;
		}

		//Min値より小さかったら少しずつ戻す
		if (!pinchFlag && camera.orthographicSize < MinSize)
		{
			float dis = (MinSize - camera.orthographicSize) * Ineritia;
			camera.orthographicSize = camera.orthographicSize + dis;

			if (0.00001f > dis)
			{
				camera.orthographicSize = MinSize;
			}
		}

		pos = camera.transform.localPosition;

		float height = OrthographicHeight * camera.orthographicSize;
		float width = height * camera.aspect;

		float left = pos.x - (width * 0.5f);
		float right = pos.x + (width * 0.5f);
		float top = pos.y + (height * 0.5f);
		float bottom = pos.y - (height * 0.5f);

		if (left < limitLeft)
		{
			pos.x += limitLeft - left;
		}
		else if (right > limitRight)
		{
			pos.x += limitRight - right;
		}

		if (bottom < limitBottom)
		{
			pos.y += limitBottom - bottom;
		}
		else if (top > limitTop)
		{
			pos.y += limitTop - top;
		}

		camera.transform.localPosition = pos;
	}

	/// <summary>
	/// 追従カメラを合わせる
	/// </summary>
	protected void UpdateChaseCamera()
	{
		if (camera == null || chaseCamera == null)
		{
			return;
		}

		chaseCamera.transform.localPosition = camera.transform.localPosition;
		chaseCamera.orthographicSize = camera.orthographicSize;
	}

	/// <summary>
	/// 初期のカメラ位置・サイズに戻す
	/// </summary>
	public void SetDefault()
	{
		InitDefault();
		if (camera == null)
		{
			return;
		}

		pinchFlag = false;
		camera.transform.localPosition = defaultPosition;
		camera.orthographicSize = defaultSize;
		UpdateChaseCamera();
	}
}
