/*
 * Static string helpers. Two Append overloads join only the non-empty pieces, CompareLikeSize
 * checks equality while ignoring case, and the Substring wrappers take a 1-based start and return
 * a clamped result instead of throwing on requests that run too long. The Substring extensions
 * read the string's length, so they need a non-null target. Inside this namespace String names
 * this class, so the System type is written as lowercase string.
 */
namespace ObveZa.Basic
{
    using System;
    using System.Text;

    public static class String
    {
        /// <summary>
        /// 文字追加
        /// </summary>
        /// <param name="text">文字群</param>
        /// <returns>追加された文字</returns>
        public static string Append(params string[] text)
        {
            if (text == null) return string.Empty;

            StringBuilder builder = new StringBuilder();
            for (int i = 0; i < text.Length; ++i)
            {
                // Null and empty items are skipped, so Append("a", null, "b") gives "ab".
                if (!string.IsNullOrEmpty(text[i])) builder.Append(text[i]);
            }

            return builder.ToString();
        }

        /// <summary>
        /// 文字追加
        /// </summary>
        /// <param name="text">文字群</param>
        /// <returns>追加された文字</returns>
        public static string Append(params object[] text)
        {
            if (text == null) return string.Empty;

            StringBuilder builder = new StringBuilder();
            for (int i = 0; i < text.Length; ++i)
            {
                // Each object is turned into text with ToString, and null items or empty text are
                // skipped, so Append("id", null, 7) gives "id7".
                string addText = text[i] != null ? text[i].ToString() : null;
                if (!string.IsNullOrEmpty(addText)) builder.Append(addText);
            }
            return builder.ToString();
        }

        /// <summary>
        /// 文字列比較(大文字/小文字は無視)
        /// </summary>
        /// <param name="strA">A 比較文字列B</param>
        /// <param name="strB">b 比較文字列B</param>
        /// <returns>比較結果 同じ=true 違う=false</returns>
        public static bool CompareLikeSize(this string strA, string strB)
        {
            // string.Compare with ignoreCase true returns 0 for two nulls, so comparing null with
            // null gives true.
            int val = string.Compare(strA, strB, true);
            return (val == 0) ? true : false;
        }

        /// <summary>
        /// 文字列 先頭から任意の文字列取得
        /// </summary>
        /// <param name="stTarget">取得対象文字列</param>
        /// <param name="iLength">取得文字数</param>
        /// <returns>任意の文字列取得結果</returns>
        public static string SubstringLeft(this string stTarget, int iLength)
        {
            // A longer request returns the whole string, so "abc" with 5 gives "abc". A negative
            // length still reaches Substring and throws.
            if (iLength > stTarget.Length)
            {
                return stTarget;
            }

            return stTarget.Substring(0, iLength);
        }

        /// <summary>
        /// 文字列 任意の場所から任意の文字列取得
        /// </summary>
        /// <param name="stTarget">取得対象文字列</param>
        /// <param name="iStart">取得開始位置</param>
        /// <returns>任意の文字列取得結果</returns>
        public static string SubstringMiddle(this string stTarget, int iStart)
        {
            if (iStart > stTarget.Length)
            {
                return string.Empty;
            }

            // iStart is 1-based: "abcde" from 2 gives "bcde". A start of 0 or less reaches
            // Substring with a negative index and throws.
            return stTarget.Substring(iStart - 1);
        }

        /// <summary>
        /// 文字列 任意の場所から任意の文字列取得
        /// </summary>
        /// <param name="stTarget">取得対象文字列</param>
        /// <param name="iStart">取得開始位置</param>
        /// <param name="iLength">取得文字数</param>
        /// <returns>任意の文字列取得結果</returns>
        public static string SubstringMiddle(this string stTarget, int iStart, int iLength)
        {
            if (iStart > stTarget.Length)
            {
                return string.Empty;
            }

            // When the range runs past the end, the rest of the string is returned. For "abcde"
            // from 4 for 5, 4 + 5 - 1 = 8 exceeds 5, so the result is "de".
            if ((iStart + iLength - 1) > stTarget.Length)
            {
                return stTarget.Substring(iStart - 1);
            }

            return stTarget.Substring(iStart - 1, iLength);
        }

        /// <summary>
        /// 文字列 末尾から任意の文字列取得
        /// </summary>
        /// <param name="stTarget">取得対象文字列</param>
        /// <param name="iLength">取得文字数</param>
        /// <returns>任意の文字列取得結果</returns>
        public static string SubstringRight(this string stTarget, int iLength)
        {
            if (iLength > stTarget.Length)
            {
                return stTarget;
            }

            // Counts back from the end: "abcde" with 2 starts at index 3 and gives "de".
            return stTarget.Substring(stTarget.Length - iLength);
        }

        /// <summary>
        /// 指定した文字が含まれているか
        /// </summary>
        /// <param name="target">対象文字列</param>
        /// <param name="word">ワ－ド</param>
        /// <returns>true=含む、false=含まれていない</returns>
        public static bool HasString(this string target, string word)
        {
            if (string.IsNullOrEmpty(word)) return false;
            if (string.IsNullOrEmpty(target)) return false;

            // IndexOf(string) performs a case-sensitive, culture-sensitive search.
            if (target.IndexOf(word) >= 0) return true;

            return false;
        }
    }
}
