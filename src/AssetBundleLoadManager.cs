/*
 * Runs in an intermediate scene. A static call stores the target scene and bundle list, then
 * switches here through SceneManager2. Each bundle is then downloaded or loaded from cache, and
 * the target loads once every bundle has reported success or failure. The fade panel is held fully
 * opaque on every frame while this scene runs.
 */
using UnityEngine;
using JALNEDOR.AssetBundle;
using System.Collections.Generic;

public class AssetBundleLoadManager : MonoBehaviour, IAssetBundleLoadEvent
{
	public class Param
	{
		public string AssetBundleName { get; private set; }
		public int Version { get; private set; }


		public Param(string assetBundleName, int version)
		{
			AssetBundleName = assetBundleName;
			Version = version;
		}
	}


	private static Param[] _params;

	private static string _nextScene = string.Empty;

	public bool IsComplete { get; private set; }

	private int _initialize = 3;

	private int count;


	/// <summary>
	/// Static fields carry the request into this component's Update in the loading scene.
	/// </summary>
	public static void LoadScene(string sceneName, params Param[] @params)
	{
		_nextScene = sceneName;
		_params = @params;
		SceneManager2.instance.Load("AssetBundleLoad");
	}

	public static void LoadSceneToTitle()
	{
		var cats = new List<Param>();

		// Skips null entries, item_id 1 and any cat with state03 above zero; each remaining cat
		// becomes bundle chara_<item_id> at version 2.
		for (int i = 0, count = SaveData.instance.tbl_user_catList.Count; i < count; i++)
		{
			var userCat = SaveData.instance.tbl_user_catList[i];
			if (userCat == null
				|| userCat.item_id == 1
				|| userCat.state03 > 0)
				continue;
			cats.Add(new Param("chara_" + userCat.item_id, 2));
		}

		LoadScene("Title", cats.ToArray());
	}

    void Update()
    {
        SceneManager2.instance.fadeSprite.alpha = 1.0f;

		// _initialize starts at 3, so Update passes through at 3, 2 and 1, starts loading at 0,
		// and returns here on every later frame.
		if (_initialize < 0)
			return;

		SceneManager2.instance.FadeinFinish += () =>
		{
			SceneManager2.instance.loading.SetActive(true);
		};

		if (_initialize == 0)
		{
			count = _params.Length;

			// With no bundles, the target scene loads at once.
			if (count > 0)
			{
				var parameters = new AssetBundleLoadParameter[_params.Length];
				for (int i = 0, iMax = _params.Length; i < iMax; i++)
				{
					parameters[i] = new AssetBundleLoadParameter(this, ObveZa.MonoBehaviour.WWW.Json.URL.AssetBundle + _params[i].AssetBundleName, _params[i].Version, new string[0]);
				}
				AssetBundleLoaderManager.LoadAssetBundleFromCacheOrDownload(parameters);
			}
			else
			{
				Complete();
			}
		}

		_initialize--;
    }

	void LateUpdate()
	{
		SceneManager2.instance.fadeSprite.alpha = 1.0f;
	}

	public void OnStart(AssetBundleLoader assetBundleLoader)
	{
	}

	public void OnStop(AssetBundleLoader assetBundleLoader)
	{
	}

	public void OnLoading(AssetBundleLoader assetBundleLoader, float currentProgress, float deltaProgress, float time)
	{
	}

	public void OnSuccess(AssetBundleLoader assetBundleLoader)
	{
		CommonResult();
	}

	public void OnFailure(AssetBundleLoader assetBundleLoader, string error)
	{
		CommonResult();
	}


	private void CommonResult()
	{
		// Success and failure count alike, so with 3 bundles the third callback of either kind
		// calls Complete.
		count--;
		if (count <= 0)
		{
			Complete();
		}
	}

	private void Complete()
	{
		IsComplete = true;
		SceneManager2.instance.Load(_nextScene);
	}
}
