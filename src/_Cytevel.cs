/*
 * Development tool that captures the screen to a PNG and loads it back into a UITexture preview.
 * It can also cycle through PNGs already saved. OnClick blocks repeat presses and calls
 * SaveScreenShot, which builds a time-stamped file name, hides the preview, deletes any file of
 * that name and starts Capture. Capture crops the screen to a 3:5 region and writes the file.
 * CaptureWait polls until the file exists, then CaptureEnd shows it and releases the click guard.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// screenshots フォルダに スクリーンショットを保存
/// （開発用）
/// </summary>
public class _Cytevel : MonoBehaviour 
{
	const string folderName = "HamsterRestaurant";
	const string ssName = "";
	const string extension = ".png";
	const float PanelOffsetY = 10000f;
    const string AndroidURL = "http://store.example/android";
    const string iOSURL = "https://store.example/ios";
    public const string Tag = "#hamsterrestaurant_game";
	[SerializeField]
	private UITexture targetTexture;
	private bool click;
	private float textureHeight;
	private int pathIdx;
	[SerializeField]
	private UILabel label;

	private string path = string.Empty;
    private string folderPath = string.Empty;
	private string fileName = string.Empty;
	private List<string> pathList = new List<string>();

    string Line1{get{return LocalizationCustom.Get("273", LocalizationCustom.LocalizeType.Normal);}}
    string Line2{get{return LocalizationCustom.Get("274", LocalizationCustom.LocalizeType.Normal);}}
    string Line3{get{return LocalizationCustom.Get("275", LocalizationCustom.LocalizeType.Normal);}}

    /// <summary>
    /// All file operations go through this property. The field path is only checked for emptiness
    /// and logged.
    /// </summary>
    string AbsoluteFolderPath{get{return Cross.Android.UserData.ExternalStorageDirectory + folderPath;}}
    string AbsoluteFilePath{get{return AbsoluteFolderPath + "/" + fileName;}}

	void Start()
	{
		// folderPath is set here, so the path properties depend on Start having run.
		folderPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyPictures) + "/" + folderName;
		// The preview's original height is kept as the size for the longer side of every image
		// loaded later.
		textureHeight = targetTexture.height;
	}

	public void GetImagePath()
	{
		CreateFolderPath();
		// A missing folder yields an empty list. Only entries containing ".png" anywhere in the
		// path are kept.
		string[] files = Directory.Exists(AbsoluteFolderPath) ? Directory.GetFiles(AbsoluteFolderPath, "*", SearchOption.TopDirectoryOnly) : new string[0];
		pathList.Clear();
		for (int i = 0, max = files.Length; i < max; ++i)
		{
			if (!string.IsNullOrEmpty(files[i]) && files[i].Contains(extension))
			{
				pathList.Add(files[i]);
			}
		}
		// NextImage increments before loading, so its first call shows the second file when there
		// are several.
		pathIdx = 0;
		Debug.Log("GetImagePath");
	}
	
	void OnClick()
	{
		//ボタンを１回しか押せないように設定
		if (click)
		{
			return;
		}
		click = true;
		
		SaveScreenShot();
	}
	
	public void SaveScreenShot() 
	{
		if (targetTexture == null)
		{
			//画像を取れないので終了
			return;
		}
		string nowStr = System.DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss");
		fileName = ssName + nowStr + extension;
		CreateFilePath();
		// If no path could be built, the click guard is released so the button works again.
		if (string.IsNullOrEmpty(path))
		{
			click = false;
			return;
		}
		// The preview is hidden before the end-of-frame capture so it is not in the screenshot;
		// CaptureEnd shows it again.
		targetTexture.gameObject.SetActive(false);
		try
		{
			// A file with the same name is removed so CaptureWait's existence check waits for the
			// new write. Delete errors are ignored.
			if (File.Exists(AbsoluteFilePath))
			{
				File.Delete(AbsoluteFilePath);
			}
		}
		catch{}
		StartCoroutine(Capture());		
	}
	
	/// <summary>
	/// スクリーンショット用 
	/// </summary>
	/// <returns>The capture.</returns>
	private IEnumerator Capture()
	{
		//1フレーム分待つ
		yield return new WaitForEndOfFrame();
		
		// This is the target region in width and height. For both the target and the screen, z
		// holds the short side divided by the long side.
		float width = 3.0f;
		float height = 5.0f;
		
		Vector3 inner = Vector3.zero;
		if (width > height)
		{
			inner.Set(width, height, height / width);
		}
		else
		{
			inner.Set(width, height, width / height);
		}
		Vector3 outer = Vector3.zero;
		if (Screen.width > Screen.height)
		{
			outer.Set(Screen.width, Screen.height, (float)Screen.height / (float)Screen.width);
		}
		else
		{
			outer.Set(Screen.width, Screen.height, (float)Screen.width / (float)Screen.height);
		}
		
		//黒帯を変更
		Vector2 changeAspect = Vector2.zero;
		// changeAspect is the centred fraction of screen width and height kept. For a 1080x1920
		// screen, 0.6 > 0.5625 and the screen is portrait, so it is (1, 0.9375). The capture is
		// then 1080x1800, starting 60 pixels up.
		if (inner.z > outer.z)
		{
			if (outer.x > outer.y)
			{
				changeAspect.Set(((outer.y / inner.y) * (inner.x / outer.x)), 1f);
			}
			else
			{
				changeAspect.Set(1f, ((outer.x / inner.x) * (inner.y / outer.y)));
			}
		}
		else
		{
			if (inner.x > inner.y)
			{
				//横画面
				changeAspect.Set(1f, ((outer.x / inner.x) * (inner.y / outer.y)));
			}
			else if (inner.x < inner.y)
			{
				//縦画面
				changeAspect.Set(((outer.y / inner.y) * (inner.x / outer.x)), 1f);
			}
		}
		
		//スクリーンショット
		Texture2D tex = new Texture2D((int)(Screen.width * changeAspect.x), (int)(Screen.height * changeAspect.y));
		tex.ReadPixels(new Rect((1f - changeAspect.x) * 0.5f * Screen.width, (1f - changeAspect.y) * 0.5f * Screen.height, 
			Screen.width * changeAspect.x, Screen.height * changeAspect.y), 0, 0);
		tex.Apply();
		
		byte[] bytes = tex.EncodeToPNG();
		Destroy(tex);
		// The folder is also created here, because CreateFilePath only creates it on Android.
		Directory.CreateDirectory(AbsoluteFolderPath);
		File.WriteAllBytes(AbsoluteFilePath, bytes);
		
		Debug.Log("path:" + path);
		StartCoroutine(CaptureWait());
	}
	
	void CreateFolderPath()
	{
		path = string.Empty;
		switch (Application.platform)
		{
		case RuntimePlatform.IPhonePlayer:
			//iPhone端末
			break;
		case RuntimePlatform.Android:
			//Android端末
			if(Directory.Exists(AbsoluteFolderPath) == false)
			{
                try{
                    var dirInfo = Directory.CreateDirectory(AbsoluteFolderPath);
                }catch{}
			}
            string absPath = "../../../.." + folderPath;
			path = absPath;
            break;

		default:
			//いろいろ
			path = Application.persistentDataPath;
			break;
		}
	}
	
	void CreateFilePath()
	{
		path = string.Empty;
		switch (Application.platform)
		{
		case RuntimePlatform.IPhonePlayer:
			//iPhone端末
			path = fileName;
			break;
		case RuntimePlatform.Android:
			//Android端末
			if(Directory.Exists(AbsoluteFolderPath) == false)
			{
				try{
					var dirInfo = Directory.CreateDirectory(AbsoluteFolderPath);
				}catch{}
			}
			string absPath = "../../../.." + folderPath;
			path = absPath + "/" + fileName;	
			break;
		default:
			//いろいろ
			path = Application.persistentDataPath + "/" + fileName;
			break;
		}
	}
	
	/// <summary>
	/// スクリーンショット撮影を待つためのCorutine
	/// </summary>
	/// <returns>The wait.</returns>
	IEnumerator CaptureWait()
	{
		// Polls once per frame until the file exists, then waits three more frame ends before
		// reading it back.
		while (File.Exists(AbsoluteFilePath) == false)
		{
			yield return null;
		}
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		
		CaptureEnd();
	}
	
	private void CaptureEnd()
	{
        if (Application.platform == RuntimePlatform.Android)
        {
            ScanMedia(folderPath + "/" + fileName); //不明だがFullパスにしてもダメだった。
        }

		byte[] fileData = File.ReadAllBytes(AbsoluteFilePath);
		
		// LoadImage resizes the empty texture to the PNG's dimensions. The old preview texture is
		// destroyed before the new one is assigned, so repeated captures do not pile up textures.
		Texture2D tex = new Texture2D(0, 0, TextureFormat.RGB24, false);
		tex.Apply(true, true);
		tex.LoadImage(fileData);
		fileData = null;
		TextureRelease();
		targetTexture.mainTexture = tex;
		targetTexture.MakePixelPerfect();
		// The longer side is set to textureHeight. A 1080x1800 image with textureHeight 600
		// becomes 360x600.
		if (targetTexture.width > targetTexture.height)
		{
			float wParH = (float)textureHeight * targetTexture.height / targetTexture.width;
			targetTexture.SetDimensions((int)textureHeight, (int)wParH);
		}
		else
		{
			float hParW = (float)textureHeight * targetTexture.width / targetTexture.height;
			targetTexture.SetDimensions((int)hParW, (int)textureHeight);
		}
		targetTexture.gameObject.SetActive(true);
		click = false;
	}
	
	private void ScanMedia(string fileName)
	{
		// Asks Android's MediaScannerConnection to index the PNG as image/png. The argument is
		// appended to the external storage directory, and each Java proxy is disposed by its using
		// block.
		using (AndroidJavaClass activityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
			using (AndroidJavaObject activity = activityClass.GetStatic<AndroidJavaObject>("currentActivity")){				
				using (AndroidJavaObject context = activity.Call<AndroidJavaObject>("getApplicationContext")){									
					using (AndroidJavaClass msc = new AndroidJavaClass("android.media.MediaScannerConnection")){						
						using (AndroidJavaClass environment = new AndroidJavaClass("android.os.Environment")) {							
							using (AndroidJavaObject o = environment.CallStatic<AndroidJavaObject>("getExternalStorageDirectory")) {
								string path = o.Call<string>("toString") + fileName;
								Debug.Log("search path : " + path);
								msc.CallStatic("scanFile", context, new string[]{path}, new string[]{"image/png"}, null);
							}
						}
					}
				}
			}
		}
	}
	
	private void TextureRelease()
	{
		if (targetTexture.mainTexture != null)
		{
			Destroy(targetTexture.mainTexture);
		}
	}
	
	void Update()
	{
		label.text = System.DateTime.Now.ToString();
	}
	
	public void NextImage()
	{
		if (pathList.Count == 0)
		{
			return;
		}
		// Wraps back to the first file after the last.
		pathIdx = (pathIdx + 1) % pathList.Count;
		
		byte[] fileData = File.ReadAllBytes(pathList[pathIdx]);
		
		Texture2D tex = new Texture2D(0, 0, TextureFormat.RGB24, false);
		tex.Apply(true, true);
		tex.LoadImage(fileData);
		fileData = null;
		TextureRelease();
		targetTexture.mainTexture = tex;
		targetTexture.MakePixelPerfect();
		if (targetTexture.width > targetTexture.height)
		{
			float wParH = (float)textureHeight * targetTexture.height / targetTexture.width;
			targetTexture.SetDimensions((int)textureHeight, (int)wParH);
		}
		else
		{
			float hParW = (float)textureHeight * targetTexture.width / targetTexture.height;
			targetTexture.SetDimensions((int)hParW, (int)textureHeight);
		}
		targetTexture.gameObject.SetActive(true);
	}
}
