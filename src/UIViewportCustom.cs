/*
 * Each late frame, fits this camera's viewport to the screen rectangle spanned by two marker
 * transforms as seen by the source camera. It scales the orthographic size by the same height
 * fraction.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
[ExecuteInEditMode]
public class UIViewportCustom : MonoBehaviour {
    public Camera sourceCamera;
    public Transform topLeft;
    public Transform bottomRight;
    public float fullSize = 1f;

    Camera mCam;

    void Start() {
        mCam = GetComponent<Camera>();
        if (sourceCamera == null) sourceCamera = Camera.main;
    }

    void LateUpdate() {
        if (topLeft != null && bottomRight != null) {
            Vector3 tl = sourceCamera.WorldToScreenPoint(topLeft.position);
            Vector3 br = sourceCamera.WorldToScreenPoint(bottomRight.position);
            // Screen y grows upward, so the rect's y comes from the bottom-right corner. For
            // example, tl (100,500) and br (300,200) on a 1000x1000 screen give (0.1, 0.2, 0.2,
            // 0.3).
            var rect = new Rect(
                (tl.x) / Screen.width,
                (br.y) / Screen.height,
                (br.x - tl.x) / Screen.width,
                (tl.y - br.y) / Screen.height);

            float size;
            // When the source viewport is landscape, its pixel height is used. When it is
            // portrait, the full screen height is used.
            if (sourceCamera.rect.height <= sourceCamera.rect.width) {
                size = Screen.height * sourceCamera.rect.height;
            } else {
                size = Screen.height;
            }
            // For example, a 300 px tall rectangle over a 600 px size gives a ratio of 0.5, so
            // fullSize 1 becomes 0.5.
            float ratio = (tl.y - br.y) / size;
            float orthographicSize = fullSize * ratio;

            // Values are assigned only when they change.
            if (rect != mCam.rect) mCam.rect = rect;
            if (mCam.orthographicSize != orthographicSize) mCam.orthographicSize = orthographicSize;
        }
    }
}
