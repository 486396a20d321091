namespace GameScene
{
	/// <summary>
	/// ゲームのシーン切り替え（ボタン(TouchUtility)から指定シーンへ移る）
	/// UnityEngine.SceneManagement.SceneManager と名前が同じなので名前空間を分けている
	/// </summary>
	public class SceneManager
	{
		/// <summary>
		/// シーン（名前はシーン名と同じ）
		/// </summary>
		public enum Scene
		{
			none,
			Title,
			AssetBundleLoad,
			Cage,
			StageSelect000,
			Stage,
			Showroom,
			Babyroom,
			ModeSelect,
		}

		/// <summary>
		/// シーン切り替え
		/// </summary>
		/// <param name="scene">切り替え先</param>
		public void SceneChange(Scene scene)
		{
			if (scene == Scene.none || SceneManager2.instance == null)
			{
				return;
			}
			SceneManager2.instance.Load(scene.ToString());
		}
	}
}
