/*
 * Declares empty handlers for the common Unity lifecycle, application, mouse, trigger and
 * collision messages. Every body is empty, so attaching this component adds no behaviour of its
 * own even though Unity still invokes these methods.
 */
using UnityEngine;

public class CommonBase : MonoBehaviour
{
  void Awake()
  {
  }

  void Start()
  {
  }

  void Update()
  {
  }
  void LateUpdate()
  {
  }
  void FixedUpdate()
  {
  }
  void OnDestroy()
  {
  }
  void OnEnable()
  {
  }

  void OnDisable()
  {
  }
  void OnApplicationPause(bool pause)
  {
  }
  void OnApplicationFocus(bool focus)
  {
  }
  void OnApplicationQuit()
  {
  }
  void OnMouseEnter()
  {

  }
  void OnMouseOver()
  {

  }
  void OnMouseExit()
  {

  }
  void OnMouseDown()
  {

  }
  void OnMouseUp()
  {

  }
  void OnMouseUpAsButton()
  {
  }
  void OnMouseDrag()
  {

  }
  void OnTriggerEnter()
  {

  }
  void OnTriggerExit()
  {

  }
  void OnTriggerStay()
  {

  }
  void OnCollisionEnter()
  {

  }
  void OnCollisionExit()
  {

  }
  void OnCollisionStay()
  {

  }
  void OnControllerColliderHit()
  {

  }
}
