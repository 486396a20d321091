/*
 * Camera controller for the showcase view that adds a timed zoom toward a chosen point on top of
 * the base touch movement. While a zoom is running, touch handling is skipped.
 */
using UnityEngine;

public class TouchMoveExhibitionSale : TouchMove {
  private const float MaxSize = 7f;
  
  /// <summary>
  /// The base class's MinSize is reported as 7, the same size that SetZoom zooms to.
  /// </summary>
  protected override float MinSize
  {
      get { return MaxSize; }
  }
  
  private float zoomTime
  {
    get { return 0.5f; }
  }
  
  private Vector3 zoomStartPos = Vector3.zero;
  private Vector3 zoomFinishPos = Vector3.zero;
  public bool isZoom = false;
  private float zoomCount = 0;
  private float startSize = 0;
  private float finishSize = 0;

  public void SetZoom(Vector3 pos)
  {
    isZoom = true;
    zoomCount = 0;
    zoomStartPos = camera.transform.localPosition;
    zoomFinishPos = pos;
    startSize = camera.orthographicSize;
    finishSize = MaxSize;
  }

  /// <summary>
  /// Relies on the start position and size saved by the last SetZoom, which become the new target
  /// so the camera returns to where it was.
  /// </summary>
  public void ReturnZoom()
  {
    isZoom = true;
    zoomCount = 0;
    zoomFinishPos = zoomStartPos;
    zoomStartPos = camera.transform.localPosition;
    finishSize = startSize;
    startSize = camera.orthographicSize;
  }

  private void UpdateZoom()
  {
    zoomCount += Time.deltaTime;
    // Clamping to 0.5 seconds makes the last frame land exactly on the target size and position
    // before zooming ends.
    if(zoomCount >= zoomTime) 
    {
      zoomCount = zoomTime;
      isZoom = false;
    }
    
    camera.orthographicSize = Mathf.Lerp(startSize, finishSize, zoomCount / zoomTime);
    camera.transform.localPosition = Vector3.Lerp(zoomStartPos, zoomFinishPos, zoomCount / zoomTime);
  }
  
  protected override void Update ()
  {
    if(stop)
    {
      return;
    }
    
    if(isZoom)
    {
      UpdateZoom();
    }else{
      if(!CanTouch())
      {
        return;
      }

      UpdateCatch();
    }
    
    CheckDisplay();

    UpdateChaseCamera();
  }
}
