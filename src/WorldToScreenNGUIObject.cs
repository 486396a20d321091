/*
 * Places this object over the target by taking the target's viewport position from the main camera
 * and converting it to world space through uiCamera, so the UI camera's projection decides where
 * it lands.
 */
using UnityEngine;

public class WorldToScreenNGUIObject : WorldToScreenObject
{
    public Camera uiCamera;

    protected override void LateUpdate()
    {
        if( target == null ) return;

        if( Camera.main != null )
        {
            // 3D空間での座標を2D(Viewport)上に変換する。
            screenPoint = Camera.main.WorldToViewportPoint( target.position );

            SetPosition();
        }
    }

    protected override void SetPosition()
    {
        // 2D(Viewport)から座標を作成。
        screenPoint = uiCamera.ViewportToWorldPoint( screenPoint );
        // Z is set to 0 before offset is added, so only offset sets the depth.
        transform.position = new Vector3( screenPoint.x, screenPoint.y, 0 ) + offset;
    }
}
