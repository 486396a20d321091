using UnityEngine;

namespace Cross
{
	/// <summary>
	/// テクスチャ関連
	/// </summary>
	public static class TextureCustom
	{
		/// <summary>
		/// 画像データ(TextAsset の bytes、PNG/JPG)からテクスチャを作る
		/// </summary>
		/// <param name="textAsset">画像データ</param>
		/// <param name="filterMode">フィルターモード</param>
		/// <returns>テクスチャ（データが無ければnull）</returns>
		public static Texture2D ToTexture2D(this TextAsset textAsset, FilterMode filterMode)
		{
			if (textAsset == null || textAsset.bytes == null)
			{
				return null;
			}

			Texture2D texture = new Texture2D(2, 2);
			texture.LoadImage(textAsset.bytes);
			texture.filterMode = filterMode;
			return texture;
		}
	}
}
