/*
 * Tracks a block's remaining hit points and how they are shown. An ordinary multi-hit type uses a
 * per-block bar scaled horizontally, while a boss type fills a BossGauge shared by all blocks of
 * the type and slides the remaining gauges into place when one is emptied. UpdateParticle
 * re-applies the explosion material between bursts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class Block : MonoBehaviour
{
	public void AddLife(int point)
	{
		SetLife(lifePoint + point);
	}

	/// <summary>
	/// The bar is shown only when the type needs more than one hit and is not a boss. With a
	/// maximum of 3 and 2 points left, the fill is 2/3, about 0.67.
	/// </summary>
	public void SetLife(int point)
	{
		bool stateFlag = blockManager.blockAttributeList[type].lifePoint > 1 && !blockManager.blockAttributeList[type].bossFlag;
		if (life.activeSelf != stateFlag)
		{
			life.SetActive(stateFlag);
		}
		lifePoint = point;
		if (blockManager.blockAttributeList[type].bossFlag)
		{
            if(blockManager.blockAttributeList[type].bossGauge == null)
            {
                blockManager.CreateBossGauge(sprite.spriteName, this);
            }
            BossGauge bossGauge = blockManager.blockAttributeList[type].bossGauge;
            try
            {
                // Any exception while filling the gauge is logged with the cell position and type
                // instead of propagating.
                bossGauge.gauge.fillAmount = (float)lifePoint / (float)blockManager.blockAttributeList[type].lifePoint;
            }
            catch
            {
                Debug.Log(string.Empty + indexX + "," + indexY + "," + (BlockManager.Type)type);
            }
			// An emptied boss gauge shrinks over 2 s and leaves the list, and the remaining gauges
			// move to x = index × 90; with two left they sit at 0 and 90.
			if (lifePoint <= 0)
			{
				GameObject gObject = bossGauge.gameObject;
				Hashtable tweenTable = new Hashtable();
				tweenTable.Add("islocal", true);
				tweenTable.Add("scale", Vector3.one * 0.01f);
				tweenTable.Add("time", 2.0f);
				iTween.ScaleTo(gObject, tweenTable);
				blockManager.bossGauges.Remove(bossGauge);
				for (int i = 0; i < blockManager.bossGauges.Count; i++)
				{
					GameObject damageGaugeGObject = blockManager.bossGauges[i].gameObject;
					tweenTable = new Hashtable();
					tweenTable.Add("islocal", true);
					tweenTable.Add("position", Vector3.right * i * 90);
					tweenTable.Add("time", 2.0f);
					iTween.MoveTo(damageGaugeGObject, tweenTable);
				}
			}
		}
		else
		{
			lifeValue.transform.localScale = new Vector3((float)lifePoint / (float)blockManager.blockAttributeList[type].lifePoint, 1, 1);
		}
	}
	public bool particleFlag
	{
		get
		{
			return particleFlagValue;
		}
		set
		{
			particleFlagValue = value;
		}
	}

	/// <summary>
	/// Changes the material only while the system is stopped, so a burst in progress keeps its
	/// look. The type's explosion material wins over the color-indexed default.
	/// </summary>
	public void UpdateParticle()
	{
		if (particle.isStopped)
		{
			if (blockManager.blockAttributeList[type].explosionMaterial != null)
			{
				particle.GetComponent<Renderer>().material = blockManager.blockAttributeList[type].explosionMaterial;
			}
			else
			{
				particle.GetComponent<Renderer>().material = blockManager.particleMaterials[blockColor];
			}
		}
	}
}
