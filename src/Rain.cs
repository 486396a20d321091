/*
 * Spawns falling raindrops as copies of a hidden template: ten at start, then one each time the
 * timer reaches CreateTime. Update moves each drop down at its own speed and destroys it once it
 * falls below y = -250. OnDisable destroys the remaining drops and empties the list.
 */
using UnityEngine;
using System.Collections.Generic;

public class Rain : MonoBehaviour 
{
	[SerializeField]
	private RainDrop dropBase;
	[SerializeField]
	private List<RainDrop> rainDropList = new List<RainDrop>(); 

	private const int DefaultCreateNum = 10;
	private const float RangeX = 700f;
	private const float RangeY = 100f;
	private float DropSpeed = 250f;
	private float DropSpeedRange = 300f;
	private const float CreateTime = 0.02f;
	private float createTime;
	private float timer;
	private Vector3 pos;

	void Start()
	{
		createTime = CreateTime;
		timer = 0f;

		// The template is hidden so only copies are seen. Copy activates each new copy.
		dropBase.gameObject.SetActive(false);

		for (int i = 0,iMax = DefaultCreateNum; i < iMax; i++)
		{
			Copy();
		}
	}

	void OnDisable()
	{
		for (int i = 0,iMax = rainDropList.Count; i < iMax; i++)
		{
			if (rainDropList[i] == null)
				continue;
			
			Destroy(rainDropList[i].gameObject);
		}
		
		rainDropList.Clear();
	}

	void Update()
	{
		// Iterates backward so RemoveAt does not skip the element after a removed one.
		for (int i = rainDropList.Count - 1; i >= 0; i--)
		{
			if (rainDropList[i] == null)
				continue;

			rainDropList[i].transform.localPosition += Vector3.down * rainDropList[i].speed * Time.deltaTime;

			//落下点に到着したら削除
			if (rainDropList[i].transform.localPosition.y < -250f)
			{
				Destroy(rainDropList[i].gameObject);
				rainDropList.RemoveAt(i);
			}
		}

		timer += Time.deltaTime;
		// At most one drop is created per frame, and the reset to 0 discards any leftover time.
		if (timer >= createTime)
		{
			Copy ();
			timer = 0f;
		}
	}

	private void Copy()
	{
		RainDrop copyRainDrop = null;

		copyRainDrop = (RainDrop)Instantiate(dropBase);
		copyRainDrop.transform.parent = dropBase.transform.parent;
		copyRainDrop.transform.localScale = dropBase.transform.localScale;
		copyRainDrop.transform.localEulerAngles = dropBase.transform.localEulerAngles;
		pos = dropBase.transform.localPosition;
		// x is spread from -350 to 350 across the 700-unit range, and y is raised by up to 100
		// above the template.
		pos.x = Random.value * RangeX - 350f;
		pos.y += Random.value * RangeY;
		copyRainDrop.transform.localPosition = pos;
		copyRainDrop.transform.localScale *= Random.Range (0.5f,1f);
		// Fall speed lands between 250 and 550 units per second.
		copyRainDrop.speed = DropSpeed + Random.value * DropSpeedRange;
		copyRainDrop.gameObject.SetActive(true);
		rainDropList.Add(copyRainDrop);
	}
}
