/*
 * Loads a background texture from a Resources text asset named by bgName plus bgNo and shows it on
 * this object's renderer through a new copy of the template material. Set frees the previous
 * asset, texture and material copy before loading, and hides the object when no asset is found.
 */
using UnityEngine;

public class BackgroundLoader : MonoBehaviour {

	public bool init;
	public int bgNo = 0;
	public string bgName;
	public Material material;

	public TextAsset bytes;

	private Material materialInstance;

	private void Start(){
		if(init) {
			init = false;
			Set();
		} 
	}

	public void Set(){

		if(bytes != null) {
			Resources.UnloadAsset(bytes);
			DestroyImmediate(gameObject.GetComponent<Renderer>().sharedMaterial.mainTexture);
		}
		if(materialInstance != null) {
			DestroyImmediate(materialInstance);
		}

		// For bgName "bg" and bgNo 3 the asset path is "bg3".
		bytes = Resources.Load(bgName + bgNo, typeof(TextAsset), true) as TextAsset;
		if (bytes != null) {
			gameObject.GetComponent<Renderer>().sharedMaterial = materialInstance = Instantiate (material) as Material;
			gameObject.GetComponent<Renderer>().sharedMaterial.mainTexture = Cross.TextureCustom.ToTexture2D(bytes, FilterMode.Bilinear);

			gameObject.SetActive(true);
		} else {
			gameObject.SetActive(false);
		}

	}

	public void Set(int bgNo){
		this.bgNo = bgNo;
		Set();
	}

}
