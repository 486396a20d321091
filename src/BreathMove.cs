/*
 * Makes the object's local position, scale and rotation swing back and forth on a sine wave around
 * the values it had at Start. Start records those values and picks one delegate for each of the
 * nine axes: a sine update if that axis has a non-zero speed, or a pass-through that keeps the
 * current value. Each frame, Update calls the chosen update delegate. If startTime is non-zero,
 * that delegate first waits out the delay and then switches to the movement. All axes share one
 * phase value, curve, so they move in step at their own speeds.
 */
using UnityEngine;

public class BreathMove : MonoBehaviour
{
	public float startTime = 0;
	public Vector3 posMoveRadius;
	public Vector3 posMoveSpeed;
	public Vector3 sclMoveRadius;
	public Vector3 sclMoveSpeed;
	public Vector3 rotMoveRadius;
	public Vector3 rotMoveSpeed;
	
	public Vector3 posDef;
	public Vector3 sclDef;
	public Vector3 rotDef;
	
	/// <summary>
	/// Shared phase in radians. It climbs by deltaTime each frame and drops back to -PI once it
	/// reaches PI.
	/// </summary>
	private float curve;
	private float timer;
	private Vector3 tempVec;
	
	/// <summary>
	/// Points to UpdateTime during the start delay, then to UpdateMove for good.
	/// </summary>
	private System.Action	update;
	private System.Func<float, float, float, float, float>	updatePosX;
	private System.Func<float, float, float, float, float>	updatePosY;
	private System.Func<float, float, float, float, float>	updatePosZ;
	
	private System.Func<float, float, float, float, float>	updateSclX;
	private System.Func<float, float, float, float, float>	updateSclY;
	private System.Func<float, float, float, float, float>	updateSclZ;
	
	private System.Func<float, float, float, float, float>	updateRotX;
	private System.Func<float, float, float, float, float>	updateRotY;
	private System.Func<float, float, float, float, float>	updateRotZ;
	
	private void Start()
	{
		// The base values are captured here, so moving the object before Start changes the centre
		// of the swing.
		posDef = transform.localPosition;
		sclDef = transform.localScale;
		rotDef = transform.localEulerAngles;
		
		// A negative startTime also goes through UpdateTime, but the check timer >= startTime
		// passes on the first frame.
		if(startTime != 0) {
			update = UpdateTime;
		} else {
			update = UpdateMove;
		}
		
		if(posMoveSpeed.x != 0) {
			updatePosX = UpdateValue;
		} else {
			updatePosX = UpdateValueDummy;
		}
		if(posMoveSpeed.y != 0) {
			updatePosY = UpdateValue;
		} else {
			updatePosY = UpdateValueDummy;
		}
		if(posMoveSpeed.z != 0) {
			updatePosZ = UpdateValue;
		} else {
			updatePosZ = UpdateValueDummy;
		}
		
		if(sclMoveSpeed.x != 0) {
			updateSclX = UpdateValue;
		} else {
			updateSclX = UpdateValueDummy;
		}
		if(sclMoveSpeed.y != 0) {
			updateSclY = UpdateValue;
		} else {
			updateSclY = UpdateValueDummy;
		}
		if(sclMoveSpeed.z != 0) {
			updateSclZ = UpdateValue;
		} else {
			updateSclZ = UpdateValueDummy;
		}
		
		if(rotMoveSpeed.x != 0) {
			updateRotX = UpdateValue;
		} else {
			updateRotX = UpdateValueDummy;
		}
		if(rotMoveSpeed.y != 0) {
			updateRotY = UpdateValue;
		} else {
			updateRotY = UpdateValueDummy;
		}
		if(rotMoveSpeed.z != 0) {
			updateRotZ = UpdateValue;
		} else {
			updateRotZ = UpdateValueDummy;
		}
	}
	
	private void Update()
	{
		update();
	}
	
	private void UpdateTime()
	{
		timer += Time.deltaTime;
		if(timer >= startTime) {
			update = UpdateMove;
		}
	}
	
	private void UpdateMove()
	{
		// The phase steps from below PI to past it by one deltaTime, then jumps straight to -PI.
		// The range stays about [-PI, PI + deltaTime).
		curve =  (curve < Mathf.PI) ? (curve + Time.deltaTime) : -Mathf.PI;
		
		// The transform is read fresh each time, so the pass-through delegates keep any value set
		// elsewhere on axes with zero speed.
		tempVec = transform.localPosition;
		
		tempVec.x = updatePosX(tempVec.x, posDef.x, posMoveRadius.x, posMoveSpeed.x);
		tempVec.y = updatePosY(tempVec.y, posDef.y, posMoveRadius.y, posMoveSpeed.y);
		tempVec.z = updatePosZ(tempVec.z, posDef.z, posMoveRadius.z, posMoveSpeed.z);
		
		transform.localPosition = tempVec;
		
		tempVec = transform.localScale;
		
		tempVec.x = updateSclX(tempVec.x, sclDef.x, sclMoveRadius.x, sclMoveSpeed.x);
		tempVec.y = updateSclY(tempVec.y, sclDef.y, sclMoveRadius.y, sclMoveSpeed.y);
		tempVec.z = updateSclZ(tempVec.z, sclDef.z, sclMoveRadius.z, sclMoveSpeed.z);
		
		transform.localScale = tempVec;
		
		tempVec = transform.localEulerAngles;
		
		tempVec.x = updateRotX(tempVec.x, rotDef.x, rotMoveRadius.x, rotMoveSpeed.x);
		tempVec.y = updateRotY(tempVec.y, rotDef.y, rotMoveRadius.y, rotMoveSpeed.y);
		tempVec.z = updateRotZ(tempVec.z, rotDef.z, rotMoveRadius.z, rotMoveSpeed.z);
		
		transform.localEulerAngles = tempVec;
	}
	
	private float UpdateValue(float floatValue, float defValue, float radius, float speed)
	{
		// Worked example: curve = PI/2, speed 1, radius 0.1 and defValue 1 give 1 + 1 * 0.1 = 1.1.
		float value = Mathf.Sin(curve * speed);
		
		return defValue + value * radius;
	}
	
	/// <summary>
	/// Used for zero-speed axes. It returns the value just read from the transform unchanged.
	/// </summary>
	private float UpdateValueDummy(float floatValue, float defValue, float radius, float speed)
	{
		return floatValue;
	}
}
