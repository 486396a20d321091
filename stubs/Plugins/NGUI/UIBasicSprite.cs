// Stand-in for NGUI's UIBasicSprite, UISprite, UITexture and UIAtlas: sprites keep their spriteName and atlas, textures their mainTexture.
using UnityEngine;

public abstract class UIBasicSprite : UIWidget
{
	public enum Flip { Nothing, Horizontally, Vertically, Both }

	[SerializeField] protected float mFillAmount = 1f;

	public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
}

public class UISprite : UIBasicSprite
{
	[SerializeField] UIAtlas mAtlas;
	[SerializeField] string mSpriteName = "";

	/// A sprite that nothing gave an atlas draws from the blank one, as every sprite of a scene has an atlas.
	public UIAtlas atlas { get { if (mAtlas == null) mAtlas = UIAtlas.blank; return mAtlas; } set { mAtlas = value; } }
	public string spriteName { get { return mSpriteName; } set { mSpriteName = value ?? ""; } }
	/// The atlas stand-in holds every name, so any named sprite is found.
	public bool isValid { get { return !string.IsNullOrEmpty(mSpriteName) && atlas != null; } }
}

public class UITexture : UIBasicSprite
{
	[SerializeField] Texture mTexture;
	public override Texture mainTexture { get { return mTexture; } set { mTexture = value; } }
}

/// The atlas holds no images here; sprites only name theirs.
public class UIAtlas : MonoBehaviour
{
	static UIAtlas sBlank;

	/// A blank atlas kept as an asset (atlases are prefabs): not in any scene, so it outlives scene loads.
	internal static UIAtlas blank
	{
		get
		{
			if (sBlank == null)
			{
				EngineLoop.BeginAsset();
				sBlank = new GameObject("BlankAtlas").AddComponent<UIAtlas>();
				EngineLoop.EndAsset();
			}
			return sBlank;
		}
	}
}
