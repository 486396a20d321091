/*
 * Looks up display strings by key in a tab-separated table, loaded once from Resources into a map
 * from language to key to text. Text and buttons each keep their own chosen language in
 * PlayerPrefs. Without a stored choice, a Japanese device defaults to Japanese and any other
 * device to English.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 多言語対応の文字列取得
/// Resources/Localization の表（1行目が「KEY」と言語名、以降「キー、各言語の文字列」のタブ区切り）を読む
/// </summary>
public static class LocalizationCustom
{
	/// <summary>
	/// ローカライズ種別（文章とボタンで別々に言語を選べる）
	/// </summary>
	public enum LocalizeType
	{
		/// <summary>
		/// The enum value indexes LanguageSaveKeys, so these members must stay in the same order as
		/// that array.
		/// </summary>
		Normal,		//文章
		Button,		//ボタン
	}

	/// <summary>表のファイル名(Resources)</summary>
	private const string TableName = "Localization";

	/// <summary>日本語</summary>
	private const string LanguageJapanese = "Japanese";
	/// <summary>英語</summary>
	private const string LanguageEnglish = "English";
	/// <summary>中国語</summary>
	private const string LanguageChinese = "Chinese";
	/// <summary>台湾</summary>
	private const string LanguageTaiwan = "Taiwan";

	/// <summary>選択言語の保存キー（LocalizeType順）</summary>
	private static readonly string[] LanguageSaveKeys = { "LocalizationLanguage", "LocalizationButtonLanguage" };

	/// <summary>言語ごとの表（言語名 → キー → 文字列）</summary>
	private static Dictionary<string, Dictionary<string, string>> table;

	/// <summary>
	/// 文字列取得（文章）
	/// </summary>
	/// <param name="key">キー</param>
	/// <returns>選択言語の文字列（表に無ければキーそのもの）</returns>
	public static string Get(string key)
	{
		return Get(key, LocalizeType.Normal);
	}

	/// <summary>
	/// 文字列取得
	/// 選択言語に無い時は、中国語・台湾は日本語、それ以外は英語の文字列を返す
	/// </summary>
	/// <param name="key">キー</param>
	/// <param name="localizeType">ローカライズ種別</param>
	/// <returns>文字列（表に無ければキーそのもの）</returns>
	public static string Get(string key, LocalizeType localizeType)
	{
		// A null or empty key returns an empty string before the table is even loaded.
		if (string.IsNullOrEmpty(key))
		{
			return string.Empty;
		}

		LoadTable();

		string language = GetLanguage(localizeType);
		string value;
		// Example: language Taiwan with the key missing from the Taiwan column tries Japanese
		// next, then English, and finally returns the key itself.
		if (TryGet(language, key, out value))
		{
			return value;
		}
		if ((language == LanguageChinese || language == LanguageTaiwan) && TryGet(LanguageJapanese, key, out value))
		{
			return value;
		}
		if (TryGet(LanguageEnglish, key, out value))
		{
			return value;
		}
		return key;
	}

	/// <summary>
	/// 選択中の言語（未設定なら端末の言語が日本語なら Japanese、それ以外は English）
	/// </summary>
	/// <param name="localizeType">ローカライズ種別</param>
	/// <returns>"Japanese" "English" "Chinese" "Taiwan"</returns>
	public static string GetLanguage(LocalizeType localizeType = LocalizeType.Normal)
	{
		// Any stored string is returned as is, even one with no column in the table; Get then
		// falls back to English or the key.
		string language = PlayerPrefs.GetString(LanguageSaveKeys[(int)localizeType], string.Empty);
		if (string.IsNullOrEmpty(language))
		{
			language = (Application.systemLanguage == SystemLanguage.Japanese) ? LanguageJapanese : LanguageEnglish;
		}
		return language;
	}

	/// <summary>
	/// 言語を選択して保存する
	/// </summary>
	/// <param name="language">"Japanese" "English" "Chinese" "Taiwan"</param>
	/// <param name="localizeType">ローカライズ種別</param>
	public static void SetLanguage(string language, LocalizeType localizeType)
	{
		if (string.IsNullOrEmpty(language))
		{
			return;
		}
		PlayerPrefs.SetString(LanguageSaveKeys[(int)localizeType], language);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// 日本語表示か（語順や日本語だけの文言の切り替えに使う）
	/// </summary>
	/// <param name="localizeType">ローカライズ種別</param>
	/// <param name="kanji">中国語・台湾（漢字圏、表は日本語で代用）も日本語として扱うか</param>
	/// <returns>日本語ならtrue</returns>
	public static bool Japanese(LocalizeType localizeType = LocalizeType.Normal, bool kanji = true)
	{
		string language = GetLanguage(localizeType);
		if (language == LanguageJapanese)
		{
			return true;
		}
		// When kanji is false, only Japanese counts.
		return kanji && (language == LanguageChinese || language == LanguageTaiwan);
	}

	/// <summary>
	/// 言語の表から取得
	/// </summary>
	private static bool TryGet(string language, string key, out string value)
	{
		value = null;
		Dictionary<string, string> texts;
		// A missing table or a language with no column is treated as a miss.
		if (table == null || !table.TryGetValue(language, out texts))
		{
			return false;
		}
		return texts.TryGetValue(key, out value);
	}

	/// <summary>
	/// 表の読み込み（初回のみ）
	/// </summary>
	private static void LoadTable()
	{
		if (table != null)
		{
			return;
		}
		// The table is assigned before loading, so a missing asset leaves an empty map and later
		// calls do not retry the load.
		table = new Dictionary<string, Dictionary<string, string>>();

		TextAsset textAsset = Resources.Load(TableName, typeof(TextAsset)) as TextAsset;
		if (textAsset == null || string.IsNullOrEmpty(textAsset.text))
		{
			Debug.Log("Localization table not found : " + TableName);
			return;
		}

		// Line endings are normalised first, so the last column does not keep a trailing carriage
		// return.
		string[] lines = textAsset.text.Replace("\r\n", "\n").Split('\n');
		string[] languages = null;
		for (int i = 0; i < lines.Length; i++)
		{
			if (string.IsNullOrEmpty(lines[i]))
			{
				continue;
			}
			string[] columns = lines[i].Split('\t');

			//1行目は言語名
			if (languages == null)
			{
				// The first non-empty line is the header. Column 0 is skipped, and each later
				// column name becomes a language map.
				languages = columns;
				for (int j = 1; j < languages.Length; j++)
				{
					table[languages[j]] = new Dictionary<string, string>();
				}
				continue;
			}

			string key = columns[0];
			// A row shorter than the header leaves the remaining languages without the key.
			// Columns beyond the header are ignored, and a repeated key overwrites the earlier
			// row.
			for (int j = 1; j < columns.Length && j < languages.Length; j++)
			{
				// A literal backslash followed by n in the file becomes a real newline.
				table[languages[j]][key] = columns[j].Replace("\\n", "\n");
			}
		}
	}
}
