/*
 * Static fields shared app-wide; SaveData.InitGlobal fills mono, deviceId and country at startup.
 */
using UnityEngine;
using GameScene;

public class Global : MonoBehaviour
{
	// スタートアップした時にここに値が入るらしい
	public static MonoBehaviour mono;
	public static SceneManager scene = new SceneManager();
	public static string deviceId;
	public static string country;
}
