/*
 * Pre-builds pools of block effects so they need not be created mid-game. Start picks the prefab
 * to copy for the two effect kinds that keep it in a static field, falling back to the first
 * matching object found including assets. Update then clones one of each of seven effect kinds per
 * frame until 99 rounds are done, parenting every clone under this object. The clones go into the
 * same lists that the effects' Create methods search for inactive instances, so later requests
 * reuse them.
 */
using UnityEngine;

public class BlockEffectManager : MonoBehaviour {
	/// <summary>
	/// Number of rounds to pre-create; at one round per frame, the pools fill over 99 frames.
	/// </summary>
	private const int CreateCount = 99;
	private const int OneFrameCreate = 1;
	public BlockManager blockManager;
	private int createNumCount;

	void Start () {
		// The static lists outlive scene objects, so they are emptied before this scene refills
		// them.
		ReleaseEffect.effectList.Clear ();
		ReleaseEffect.original = blockManager.releaseEffect;
		if (ReleaseEffect.original == null) {
			ReleaseEffect.original = GameObject.FindObjectsOfTypeIncludingAssets (typeof(ReleaseEffect))[0] as ReleaseEffect;
		}
		TypeChangeEffect.effectList.Clear ();
		TypeChangeEffect.original = blockManager.typeChangeEffect;
		if (TypeChangeEffect.original == null) {
			TypeChangeEffect.original = GameObject.FindObjectsOfTypeIncludingAssets (typeof(TypeChangeEffect))[0] as TypeChangeEffect;
		}
	}

	void Update () {
		if (createNumCount >= CreateCount) {
			return;
		}
		int oneFrameCreate = OneFrameCreate;
		// Caps the last batch at what is left: with 98 already created, 99 - 98 = 1 is made and
		// every later Update returns early.
		if (oneFrameCreate > CreateCount - createNumCount) {
			oneFrameCreate = CreateCount - createNumCount;
		}
		createNumCount += oneFrameCreate;

		for(int i = 0 ; i < oneFrameCreate ; ++i) {
			ReleaseEffect.effectList.Add (Object.Instantiate (ReleaseEffect.original) as ReleaseEffect);
			ReleaseEffect.effectList[ReleaseEffect.effectList.Count - 1].transform.parent = transform;
			
			blockManager.lineXReleaseEffect.effectList.Add (Object.Instantiate (blockManager.lineXReleaseEffect) as LineReleaseEffect);
			blockManager.lineXReleaseEffect.effectList[blockManager.lineXReleaseEffect.effectList.Count - 1].transform.parent = transform;
			blockManager.lineYReleaseEffect.effectList.Add (Object.Instantiate (blockManager.lineYReleaseEffect) as LineReleaseEffect);
			blockManager.lineYReleaseEffect.effectList[blockManager.lineYReleaseEffect.effectList.Count - 1].transform.parent = transform;
			blockManager.nineReleaseEffect.effectList.Add (Object.Instantiate (blockManager.nineReleaseEffect) as NineReleaseEffect);
			blockManager.nineReleaseEffect.effectList[blockManager.nineReleaseEffect.effectList.Count - 1].transform.parent = transform;
			blockManager.rainbowBlockEffect.effectList.Add (Object.Instantiate (blockManager.rainbowBlockEffect) as RainbowBlockEffect);
			blockManager.rainbowBlockEffect.effectList[blockManager.rainbowBlockEffect.effectList.Count - 1].transform.parent = transform;
			blockManager.timeBombBlockEffect.effectList.Add (Object.Instantiate (blockManager.timeBombBlockEffect) as TimeBombBlockEffect);
			blockManager.timeBombBlockEffect.effectList[blockManager.timeBombBlockEffect.effectList.Count - 1].transform.parent = transform;
			
			TypeChangeEffect.effectList.Add (Object.Instantiate (TypeChangeEffect.original) as TypeChangeEffect);
			TypeChangeEffect.effectList[TypeChangeEffect.effectList.Count - 1].transform.parent = transform;
		}
	}

}
