/// <summary>
/// 文字列の切り出し（ObveZa.Basic.Stringの同名メソッドを使う）
/// </summary>
public static class StringCustom
{
	/// <summary>
	/// 文字列 先頭から任意の文字数を取得
	/// </summary>
	/// <param name="target">取得対象文字列</param>
	/// <param name="length">取得文字数</param>
	/// <returns>取得結果（nullなら空文字）</returns>
	public static string SubstringLeft(string target, int length)
	{
		if (string.IsNullOrEmpty(target))
		{
			return string.Empty;
		}

		return ObveZa.Basic.String.SubstringLeft(target, length);
	}

	/// <summary>
	/// 文字列 末尾から任意の文字数を取得
	/// </summary>
	/// <param name="target">取得対象文字列</param>
	/// <param name="length">取得文字数</param>
	/// <returns>取得結果（nullなら空文字）</returns>
	public static string SubstringRight(string target, int length)
	{
		if (string.IsNullOrEmpty(target))
		{
			return string.Empty;
		}

		return ObveZa.Basic.String.SubstringRight(target, length);
	}
}
