/*
 * SmokeEnd passes on to ExtensionManager.Set when one is assigned. FinishAnime hides this object.
 */
using UnityEngine;

public class ExtensionAnime : MonoBehaviour
{
	[SerializeField] private ExtensionManager extensionManager;
	
	public void SmokeEnd()
	{
		if(extensionManager != null) {
			extensionManager.Set();
		}
	}
	
	public void FinishAnime()
	{
		gameObject.SetActive(false);
	}
}
