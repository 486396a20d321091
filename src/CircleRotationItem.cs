/*
 * Makes one item of a rotating circle respond to touch. Editor validation wires its references and
 * adds any missing sprite or touch component. Clicks run the attached touch action, and press and
 * drag events go straight to the circle, so dragging any item turns the whole ring.
 */
using System;
using UnityEngine;

[Serializable]
public class CircleRotationItem : MonoBehaviour
{
    [SerializeField]
    private CircleRotation circleRotation;

    public int index;
    public UIPanel panel;
    public GameObject scaleObject;
    public UISprite sprite;
    public UISprite frontDisp;

    [SerializeField]
    private bool set;

    [SerializeField]
    private TouchMessage touchMessage;

    private void OnValidate()
    {
        // Resetting the flag lets the checkbox act as a button that reruns this wiring each time
        // it is ticked.
        if (set)
            set = false;

        circleRotation = gameObject.GetComponentInParent<CircleRotation>();

        panel = gameObject.GetComponentInParent<UIPanel>();

        // The direct parent is used as the scale object; with no parent it stays null.
        scaleObject = gameObject.transform.parent != null ? gameObject.transform.parent.gameObject : null;

        sprite = gameObject.GetComponent<UISprite>();
        if (sprite== null)
        {
            gameObject.AddComponent<UISprite>();
            sprite = gameObject.GetComponent<UISprite>();
        }

        touchMessage = gameObject.GetComponent<TouchMessage>();
        if(touchMessage == null)
        {
            gameObject.AddComponent<TouchMessage>();
            touchMessage = gameObject.GetComponent<TouchMessage>();
        }
        if(touchMessage != null)
        {
            touchMessage.onClickFlag =false;
        }
    }

    private void OnClick()
    {

        Debug.Log("押されましたー" +this.name);
       if(touchMessage != null)
       {
            touchMessage.OnClickExecute();
       }
    }

    private void OnPress(bool isDown)
    {
        // If no CircleRotation was found during validation, press and drag are ignored.
        if (circleRotation == null)
            return;

        circleRotation.OnPress(isDown);
    }

    private void OnDrag(Vector2 delta)
    {
        if (circleRotation == null)
            return;

        circleRotation.OnDrag(delta);
    }
}
