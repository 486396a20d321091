/*
 * Pans and pinch-zooms an orthographic camera from touch input and keeps its view inside
 * rectangular limits. Each frame Update does one of three things: it yields to any open
 * MessageWindow flagged isStopCamera, runs touch handling in UpdateCatch, or advances a timed
 * zoom-out started by SetZoomOut. CheckDisplay then eases the size up to the minimum and shifts
 * the camera back into bounds. UpdateChaseCamera copies the camera's position and size to a second
 * camera, even when stop is set.
 */
using UnityEngine;

/// <summary>
/// ショールーム、ショップで使っているタッチスクロールのクラス
/// </summary>
public class ShowroomTouchMove : MonoBehaviour
{
	private const float FirstSize = 12.0f;
	private const float	InitSize = 12.0f;
	private const float	MinSize = 15.0f;
    private const float MinSizeMinus = -1.0f;
	private const float Ineritia = 0.2f ;          //補間値
	private const float DisplaySizeX = 480.0f;
	private const float DisplaySizeY = 800.0f;
    private const float LocalScale = 0.025f;
    private const float OffsetUnderY = 300.0f;

	private bool pinchFlag = false;
	private Vector3 catchPos;
    private Vector3 touchPos;
	private float distance;

	private Vector3 pos;
    private Touch touch;
    private Touch touch2;
    private Vector3 defaultScale;

    public Camera camera;

	private int pinchStopFrame = 0 ; //ピンチインアウトは最初に、タッチとその後最初のタッチムーブのposをヘンな値拾うので止める値
    private float maxSize;

    private MessageWindow[] messageWindowList;

    private bool prevMessageFlag;

    public static bool OtherCatch = false;

    public bool stop;

    private bool isZoomOut = false;

    [SerializeField]
    private Camera chaseCamera;

    private float limitTop;
    private float limitBottom;
    private float limitRight;
    private float limitLeft;

    private Vector3 zoomStartPos = Vector3.zero;
    private Vector3 zoomOutPos = Vector3.zero;

    private float zoomOutCount = 0.0f;
    private float startSize = 0.0f;

    /// <summary>
    /// Duration of the zoom-out in seconds; UpdateZoomOut divides by it to get the interpolation
    /// factor.
    /// </summary>
    private float zoomOutTime
    {
        get
        {
            return 1.0f;
        }
    }

	void Start()
	{
        // The windows are gathered once, so windows created after Start are never checked; null
        // entries for destroyed windows are skipped in Update.
        messageWindowList = Resources.FindObjectsOfTypeAll(typeof(MessageWindow)) as MessageWindow[];
        // SetMoveLimit reads camera.aspect, so camera must be assigned before Start runs.
        SetMoveLimit(960.0f, -2160.0f, 2500.0f, -2500.0f);
	}

    void Update()
	{
        if (!stop)
        {
            if (!isZoomOut)
            {

                if (messageWindowList != null)
                {
                    for (int i = 0, max = messageWindowList.Length; i < max; ++i)
                    {
                        if (messageWindowList[i] == null)
                        {
                            continue;
                        }

                        //メッセージが何か開いてたら、そちらを優先して、こちらの処理は弾く
                        if (messageWindowList[i].GetWindowActiveInHierarchy() && messageWindowList[i].enabled
                                && messageWindowList[i].isStopCamera)
                        {
                            prevMessageFlag = true;
                            // Bounds are still enforced while a window blocks input.
                            // prevMessageFlag makes the next touch restart from its own point
                            // instead of jumping.
                            CheckDisplay();
                            //こちらを通すと、画面操作を確定してしまうので、やらない
                            return;
                        }
                    }
                }

                UpdateCatch();
            }
            else
            { 
                UpdateZoomOut();
            }
            // Runs after either touch handling or zoom-out, so both results are clamped to the
            // limits in the same frame.
            CheckDisplay();

        }

        UpdateChaseCamera();
    }

    private void UpdateCatch()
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
                catchPos = Vector3.zero;
                catchPos = touch.position;
            }
            else if (touch.phase == TouchPhase.Canceled || touch.phase == TouchPhase.Ended)
            {
                // On the ending frame the touch is not applied, so lifting a finger never moves
                // the camera.
                touchFlag = false;
            }

            if (prevMessageFlag)
            {
                prevMessageFlag = false;

                //だめ。数珠繋がりにムーブしていっちゃう
                pinchStopFrame = 2;
                // This also makes the first two-finger frames record distance only, if a second
                // finger is down.
                catchPos = Vector3.zero;
                catchPos = touch.position;
            }

            //タッチ2か所目
            if (Input.touchCount > 1)
            {
                touch2 = Input.GetTouch(1);
                //２フィンガー間の距離を計測
                float length = Vector2.Distance(touchPos, touch2.position);

                //フレーム飛ばし
                if ((touch.phase == TouchPhase.Canceled) || (touch.phase == TouchPhase.Ended)
                    || (touch2.phase == TouchPhase.Canceled) || (touch2.phase == TouchPhase.Ended)
                    || (touch.phase == TouchPhase.Began) || (touch2.phase == TouchPhase.Began))
                {
                    //タッチを始めた時とピンチ始めた時に値拾っておかしくなるのでとめる
                    pinchStopFrame = 2;
                }

                // While frames are being skipped, pinchFlag is cleared, so only the distance is
                // stored. After a Began, frames one and two just record the distance and frame
                // three is the first to zoom.
                if (pinchStopFrame > 0)
                {
                    pinchStopFrame--;
                    pinchFlag = false;
                }

                if (!pinchFlag)
                {
                    tmpDistance = 0;
                }
                else
                {
                    // This is positive when the fingers move together. A distance of 300 last
                    // frame and 280 now gives 20, which raises the size by 20*0.075 = 1.5 and
                    // zooms out.
                    tmpDistance = distance - length;
                }

                distance = length;
                pinchFlag = true;
            }
            else
            {
                if (pinchFlag)  //ピンチからタッチの切り替えフレーム
                {
                    // When a pinch ends with one finger still down, the drag anchor moves to that
                    // finger so the view does not jump.
                    catchPos = touchPos;
                }
                pinchFlag = false;
            }
        }

        if (OtherCatch)
        {
            touchFlag = false;
        }

        if (touchFlag)
        {
            if (pinchFlag)
            {
                //0除算
                if (tmpDistance != 0)
                {
                    // The result is clamped between 14 and maxSize. CheckDisplay later eases
                    // anything below 15 back up.
                    camera.orthographicSize += tmpDistance * LocalScale*3;

                    if (camera.orthographicSize > maxSize)
                    {
                        camera.orthographicSize = maxSize;
                    }
                    else if (camera.orthographicSize < 14)
                    {
                        camera.orthographicSize = 14;
                    }
                }
            }
            else
            {
                Vector3 camToWorldTouchPos = camera.ScreenToWorldPoint(touchPos);
                Vector3 camToWorldCatchPos = camera.ScreenToWorldPoint(catchPos);

                // The world-space offset between the previous and current touch is subtracted so
                // the content follows the finger. catchPos then advances, so the next frame
                // measures only new movement.
                camera.transform.position -= (camToWorldTouchPos - camToWorldCatchPos);

                catchPos = touchPos;
            }
        }
        else
        {
            pinchFlag = false;
        }
    }

    private void CheckDisplay()
    {
        float dis;
        //Min値より小さかったら
        if (!pinchFlag && camera.orthographicSize < MinSize)
        {
            dis = ((MinSize - camera.orthographicSize) * Ineritia);
            camera.orthographicSize = camera.orthographicSize + dis;

            if (0.00001f > dis)
            {
                camera.orthographicSize = MinSize;
            }
        }

        pos = camera.transform.localPosition;

        //縦
		float tmpOrthGraphicsSizeHeight = 80.0f;
		// The view height is taken as 80 local units per unit of size, and the width comes from
		// the aspect. Size 15 gives a height of 1200, and an aspect of 0.6 gives a width of 720.
		tmpOrthGraphicsSizeHeight *= camera.orthographicSize;

		//本来は(DisplaySizeX*camera.orthographicSize)/DisplaySizeYだが
		//縦の値を参照にして、横の横さを算出する
		float tmpOrthGraphicsSizeWidth = tmpOrthGraphicsSizeHeight * camera.aspect;

		float left = camera.transform.localPosition.x - ( tmpOrthGraphicsSizeWidth*0.5f );
		float right = camera.transform.localPosition.x + ( tmpOrthGraphicsSizeWidth*0.5f );
		float top = (camera.transform.localPosition.y + (tmpOrthGraphicsSizeHeight*0.5f));
		float bottom = camera.transform.localPosition.y - ( tmpOrthGraphicsSizeHeight*0.5f);


        // Left is checked before right and bottom before top. A view larger than the limits is
        // therefore aligned to the left or bottom edge.
        if (left < limitLeft)
        {
            pos.x += ((limitLeft) - left);
        } 
        else if (right > limitRight)
        {
            pos.x += ((limitRight) - right );
        }
       
        if (bottom < limitBottom)
        {
            pos.y += ((limitBottom) - bottom);
        }
        else if (top > limitTop)
        {
            pos.y += ((limitTop) -top);
        }

        camera.transform.localPosition = pos;
	}

	void Test()
	{
		Debug.Log("タッチ！");
	}

    private void UpdateChaseCamera()
    {
        if (camera == null || chaseCamera == null)
        {
            return;
        }

        chaseCamera.transform.localPosition = camera.transform.localPosition;
        chaseCamera.orthographicSize = camera.orthographicSize;
    }

    public void SetMoveLimit(float t, float b, float r ,float l)
    {
        limitTop = t;
        limitBottom = b;
        limitRight = r;
        limitLeft = l;

        maxSize = 1.0f;
		float tmpOrthGraphicsSizeHeight = 80.0f;
		float tmpOrthGraphicsSizeWidth = tmpOrthGraphicsSizeHeight *camera.aspect;


        //縦と横どちらのサイズを基準に横幅を決めるか
        float disX = Mathf.Abs(limitTop) + Mathf.Abs(limitBottom);
        disX /= tmpOrthGraphicsSizeHeight;

        float disY = Mathf.Abs(limitRight) +Mathf.Abs(limitLeft);
        disY /= tmpOrthGraphicsSizeWidth;

        maxSize = (disX < disY) ? disX : disY;

        maxSize = 35;

        // maxSize ends as 35, which is both the pinch upper bound and the zoom-out target.
        if (camera.orthographicSize > maxSize)
        {
            camera.orthographicSize = maxSize;
        }

    }

    public void SetZoomOut(Vector3 pos)
    {
        // While isZoomOut is set, Update skips touch and message-window handling.
        isZoomOut = true;
        zoomOutCount = 0.0f;

        zoomStartPos = camera.transform.localPosition;
        zoomOutPos = pos;
        startSize = camera.orthographicSize;
    }

    private void UpdateZoomOut()
    {
        zoomOutCount += Time.deltaTime;

        // The count is clamped to exactly one second on the last frame, so the end size and
        // position are reached exactly. After 0.25 s both are a quarter of the way there.
        if (zoomOutCount >= zoomOutTime)
        {
            zoomOutCount = zoomOutTime;
            isZoomOut = false;
        }

        camera.orthographicSize = Mathf.Lerp(startSize, maxSize, zoomOutCount / zoomOutTime);
        camera.transform.localPosition = Vector3.Lerp(zoomStartPos,zoomOutPos, zoomOutCount / zoomOutTime );
    }

}
