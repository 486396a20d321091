/*
 * Captures the screen on click, waits for the file to appear, then loads it into an NGUI texture
 * scaled to a fixed long side and fills the share window and share button. SaveScreenShot hides
 * the texture and moves frontPanel far down so neither is in the shot, and CaptureEnd moves the
 * panel back. The click flag blocks a second capture until CaptureEnd or an empty path clears it.
 * TextureZoom toggles between two tweened poses, and zoomAnim holds off new toggles until the
 * move's completion callback runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class ScreenShotButton : MonoBehaviour
{
	private const string folderName = "HamsterRestaurant";	// ファイル保存先のフォルダ名
	private const string ssName = "";	// ファイルネームのサフィックス
	private const string extension = ".png";	// 拡張子
	/// <summary>
	/// Subtracted from frontPanel's local y before the capture and added back in CaptureEnd. The
	/// two steps must stay paired or the panel stays displaced.
	/// </summary>
	private const float PanelOffsetY = 10000f;	// Panelを一時的に移動させる座標

	// シェアする情報
	private const string AndroidURL = "http://links.example/UK/S/android";
	private const string iOSURL = "http://links.example/UK/S/ios";
	public const string Tag = "#hamsterrestaurant_game";

	[SerializeField()] private UITexture targetTexture = null;

	[SerializeField()] private UIPanel frontPanel = null; //一時的にPanelが消える

	// 表示する文言
	[SerializeField()] private MessageWindow screenShotWindow = null;	// ウィンドウ
	[SerializeField()] private ScreenShotShareButton screenShotShareButton = null;	// シェアボタン
	[SerializeField()] private UILabel screenShotShareButtonLabel = null;	// ボタンの文言

	private bool click;

	private string path = string.Empty;
	private string fileName = string.Empty;
	private string folderPath = string.Empty;

	/// <summary>
	/// Read once in Start. It becomes the longer side of every loaded photo.
	/// </summary>
	private float textureHeight;

	private bool zoom;
	private bool zoomAnim;
	[SerializeField()] private GameObject zoomFilter;

	private string Line1
	{
		get
		{
			return LocalizationCustom.Get("273", LocalizationCustom.LocalizeType.Normal);
		}
	}

	private string Line2
	{
		get
		{
			return LocalizationCustom.Get("274", LocalizationCustom.LocalizeType.Normal);
		}
	}

	private string Line3
	{
		get
		{
			return LocalizationCustom.Get("275", LocalizationCustom.LocalizeType.Normal);
		}
	}

	private string AbsoluteFolderPath
	{
		get
		{
			// The existence checks, the deletion, the read and the shared texture path all go
			// through this absolute path, while CaptureScreenshot receives path.
			if(Application.platform != RuntimePlatform.Android)
			{
				return Application.persistentDataPath;
			}
			return Cross.Android.UserData.ExternalStorageDirectory + folderPath;
		}
	}

	private string AbsolutePath
	{
		get
		{
			return AbsoluteFolderPath + "/" + fileName;
		}
	}

	private void Start()
	{
		// 保存先のフォルダ名
		folderPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyPictures) + "/" + folderName;

		// Mainの高さを固定
		textureHeight = targetTexture.height;
	}

	private void OnClick()
	{
		if(click)
		{
			return;
		}
		click = true;

		SaveScreenShot();
	}

	public void SaveScreenShot()
	{
		if(targetTexture == null)
		{
			// 撮る写真がないので抜ける
			return;
		}

		// The name has one-second resolution, so two captures within the same second share a name,
		// and the older file is deleted below.
		string time = DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss");

		fileName = ssName + time + extension;
		path = string.Empty;

		// パスの設定
		switch(Application.platform)
		{
			case RuntimePlatform.IPhonePlayer:
				path = fileName;
				break;
			case RuntimePlatform.Android:
				if(!Directory.Exists(AbsoluteFolderPath))
				{
					try
					{
						DirectoryInfo info = Directory.CreateDirectory(AbsoluteFolderPath);
					}
					catch(System.Exception)
					{
						// 保存先フォルダ作成失敗
						click = false;
						return;
					}
				}

				{
					var GetTopDirPath = "../../../..";
					var dirPath = GetTopDirPath + folderPath;
					path = dirPath + "/" + fileName;
				}
				break;
			default:
				path = Application.persistentDataPath + "/" + fileName;
				break;
		}

		if(string.IsNullOrEmpty(path))
		{
			// ファイルパスが取得できていなければ抜ける
			click = false;
			return;
		}

		// スクショにTextureが写らないように1回消す
		targetTexture.gameObject.SetActive(false);

		// すでに存在していたら消す
		try
		{
			if(File.Exists(AbsolutePath))
			{
				File.Delete(AbsolutePath);
			}
		}
		catch(System.Exception e)
		{
			// 削除失敗
		}

		if(frontPanel != null)
		{
			// panelを削除。
			frontPanel.transform.localPosition += Vector3.down * PanelOffsetY;
		}

		// スクショ
		Application.CaptureScreenshot(path);
		Debug.Log("path:" + path);

		// 保存され待ち
		StartCoroutine(CaptureWait());
	}

	private IEnumerator CaptureWait()
	{
		// ファイル保存待ち
		while(!File.Exists(AbsolutePath))
		{
			yield return null;
		}

		// Android専用？すぐに読み込むと2回に1回は読み込めないので数フレームWaitをはさむ
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();

		CaptureEnd();
	}

	private void CaptureEnd()
	{
		if(frontPanel != null)
		{
			// panelをキャプのあとに戻す
			frontPanel.transform.localPosition += Vector3.up * PanelOffsetY;
		}

		// パスを登録
		if(Application.platform == RuntimePlatform.Android)
		{
			ScanMedia(folderPath + "/" + fileName);
		}

		// パスからデータを取ってきてTexutreにする
		var imageData = File.ReadAllBytes(AbsolutePath);
		// Starts as a zero-size texture. LoadImage replaces both its size and its pixels with
		// those of the PNG.
		var temp_tex = new Texture2D(0, 0, TextureFormat.RGB24, false);
		temp_tex.Apply(true, true);
		temp_tex.LoadImage(imageData);
		imageData = null; // メモリが無くなったりしない

		// 前の奴は消す
		TextureRelease();

		targetTexture.mainTexture = temp_tex;

		// MakePixelPerfect sets the widget to the image's pixel size, and the branch then scales
		// it so the longer side equals textureHeight. For example, a 1280x720 shot with
		// textureHeight 400 becomes 400 by 400*720/1280 = 225.
		targetTexture.MakePixelPerfect();

		{   // サイズ調整（写真に合わせる）
			if(targetTexture.width > targetTexture.height) {
				var imageHeight = textureHeight * targetTexture.height / targetTexture.width;
				targetTexture.SetDimensions((int)textureHeight, (int)imageHeight);
			}
			else {
				var imageWidth = textureHeight * targetTexture.width / targetTexture.height;
				targetTexture.SetDimensions((int)imageWidth, (int)textureHeight);
			}
		}

		// 表示
		targetTexture.gameObject.SetActive(true);

		// WIndow
		screenShotWindow.openFlag = true;

		// シェアボタン
		screenShotShareButton.url = string.Empty;
		// No link is attached. The image shared is the saved file at its absolute path.
		screenShotShareButton.textureUrl = AbsolutePath;

		// On画面の表示文言
		screenShotWindow.text = (Line1 + '\n' + Line2);
		// The share text is Line1 and Line2, then Line3 with the registered id if saved data has
		// one, then both store URLs and the tag, all separated by blank lines. The window shows
		// only Line1 and Line2.
		screenShotShareButton.text = (Line1 + "\n\n" + Line2);
		if((SaveData.instance != null) && (SaveData.instance.data != null) && (!string.IsNullOrEmpty(SaveData.instance.data.resisteredId)))
		{
			screenShotShareButton.text += ("\n\n" + Line3 + SaveData.instance.data.resisteredId);
		}

		screenShotShareButton.text += "\n\n" +
										"Android" + "\n" + AndroidURL +
										(!string.IsNullOrEmpty(iOSURL) ? ("\n\n" + "iOS" + "\n" + iOSURL) : string.Empty) + "\n\n" +
										Tag;

		screenShotShareButtonLabel.text = LocalizationCustom.Get("53", LocalizationCustom.LocalizeType.Button);

		// Cleared here, after the texture and text are set, so the next click can start a new
		// capture.
		click = false;
	}

	// 保存したパスの登録
	private void ScanMedia(string fileName)
	{
		// 以下はandroid専用
		using(var systemClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using(var activity = systemClass.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				using(var context = activity.Call<AndroidJavaObject>("getApplicationContext"))
				{
					// ユーザーのギャラリーパスを取得
					using(var scancls = new AndroidJavaClass("android.media.MediaScannerConnection"))
					{
						// 保存した時に書いていたパス
						using(var contentcls = new AndroidJavaClass("android.os.Environment"))
						{
							using(var sauFilePath = contentcls.CallStatic<AndroidJavaObject>("getExternalStorageDirectory"))
							{
								// Appends the given relative path to the external storage root,
								// which yields the same file that AbsolutePath names.
								string imagePath = sauFilePath.Call<string>("toString") + fileName;

								Debug.Log("search path : " + imagePath); // 念のためImageViewerに存在しているかどうか、バグ調査用

								// 叩く
								scancls.CallStatic("scanFile",
									context,                    // The application context
									new string[] {              // List of paths to scan, callback objects cannot be submitted, pass only Strings

										imagePath               // Saved image location path for an acquisition
								},
									new string[] {
                                    "image/png"             // MIME-type for each path potentially null
									},                                                                       // Callback that is activated after the end of a scan。
									null
								);
							}
						}
					}
				}
			}
		}
	}

	// 前のテクスチャを削除（リークするので）
	private void TextureRelease()
	{
		if(targetTexture.mainTexture != null) {
			UnityEngine.Object.Destroy(targetTexture.mainTexture);
		}
	}

	// 写真ズーム
	private void TextureZoom()
	{
		if(zoomAnim)
		{
			// 演出中
			return;
		}
		zoomAnim = true;

		// ズーム時暗くする部分
		zoomFilter.SetActive(true);

		// Zooming in moves the photo to local y 46 and z -200 and scales it by 2, and zooming out
		// returns it to y 133, z 0 and scale 1. The move lasts 0.5s and the scale 0.4s, so the
		// move's oncomplete marks the end of both.
		iTween.MoveTo(targetTexture.gameObject, iTween.Hash(
			"y", !zoom ? 46f : 133f,
			"z", !zoom ? -200f : 0f,
			"islocal", true,
			"time", 0.5f,
			"easetype", iTween.EaseType.easeOutQuart,
			"oncompletetarget", this.gameObject,
			"oncomplete", !zoom ? "ZoomEnd" : "ZoomBackEnd"
		));

		iTween.ScaleTo(targetTexture.gameObject, iTween.Hash(
			"scale", !zoom ? Vector3.one * 2f : Vector3.one,
			"islocal", true,
			"time", 0.4f,
			"easetype", iTween.EaseType.easeOutQuart
		));

		// Flipped after the tweens are started, so the callback name above was chosen from the old
		// state.
		zoom = !zoom;
	}

	private void ZoomEnd()
	{
		zoomAnim = false;
	}

	private void ZoomBackEnd()
	{
		zoomAnim = false;

		// ズーム時暗くする部分
		zoomFilter.SetActive(false);

	}
}
