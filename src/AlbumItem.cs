/*
 * Loads an image file from disk into the item's texture widget, scales it so its longer side
 * matches the widget's first height, and hands the shown texture to the album manager when
 * clicked.
 */
using UnityEngine;
using System.IO;

public class AlbumItem : MonoBehaviour {

	[SerializeField]
	private UITexture uiTexture;
	[SerializeField]
	private AlbumManager albumManager;
	/// <summary>
	/// Recorded once, on the first Initialize, so every later image is sized against the widget's
	/// starting height rather than the previous image's size.
	/// </summary>
	private float textureHeight;
	private bool isInitial;

	public void Initialize(string path) {
		if(!isInitial) {
			textureHeight = uiTexture.height;
			isInitial = true;
		}
		byte[] buf = File.ReadAllBytes (path);
		Texture2D loadTexture = new Texture2D(0,0,TextureFormat.RGB24, false);
		loadTexture.Apply(true, true);
		loadTexture.LoadImage(buf);
		buf = null;
		// Destroys the old texture before the new one is assigned, so repeated loads don't keep
		// earlier textures alive.
		TextureRelease();
		uiTexture.mainTexture = loadTexture;
		uiTexture.MakePixelPerfect();
		// MakePixelPerfect first sets the widget to the image's native size, then the longer side
		// is fitted to textureHeight; with textureHeight 200, a 400x100 image becomes 200x50 and a
		// 100x400 image 50x200.
		if(uiTexture.width > uiTexture.height) {
			float width = textureHeight * uiTexture.height / uiTexture.width;
			uiTexture.SetDimensions((int)textureHeight, (int)width);
		}else{
			float height = textureHeight * uiTexture.width / uiTexture.height;
			uiTexture.SetDimensions((int)height, (int)textureHeight);
		}	
	}

	private void TextureRelease() {
		if(uiTexture.mainTexture != null) {
			Destroy(uiTexture.mainTexture);
		}
	}

	public void Click() {
		albumManager.ClickItem(uiTexture.mainTexture);
	}
}
