/*
 * Spins this object about its z axis at SPEED turns per second while start is true; -1 gives one
 * full turn per second in the negative direction. Stop and Finish halt the spin, and ReStart and
 * InitStart resume it from the current angle.
 */
using UnityEngine;

public class ProgressBar : MonoBehaviour
{
	bool start;
	public const float SPEED = -1;
	// Use this for initialization
	void Awake(){
	}
	void Start ()
	{
		start = true;
	}

	// Update is called once per frame
	void Update ()
	{
		if (start) {
			gameObject.transform.eulerAngles = new Vector3 (0, 0, gameObject.transform.eulerAngles.z + Time.deltaTime * 360 * SPEED);
		}
	}

	void OnEnable(){
	}

	public void Stop(){
		start = false;
	}

	public void ReStart(){
		start = true;
	}
	public void InitStart(){
		start = true;
	}
	public void Finish(){
		start = false;
	}

}
