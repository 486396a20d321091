/*
 * Each LateUpdate moves this object to the target's screen-pixel position from the main camera,
 * plus offset; subclasses override both methods to change this mapping.
 */
using UnityEngine;

public class WorldToScreenObject : MonoBehaviour
{
    public Transform target;
    public Vector3 offset = Vector3.zero;

    protected Vector3 screenPoint;

    protected virtual void LateUpdate()
    {
        if( target == null ) return;

        // 3D空間での座標を2D(Screen)上に変換する。
        screenPoint = Camera.main.WorldToScreenPoint( target.position );

        SetPosition();
    }

    protected virtual void SetPosition()
    {
        // The screen-space depth is dropped, so z comes only from offset.
        transform.position = new Vector3( screenPoint.x, screenPoint.y, 0 ) + offset;
    }
}
