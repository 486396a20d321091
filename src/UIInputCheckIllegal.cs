/*
 * Removes ampersand and underscore characters from text; CheckIllegal applies this to the UIInput
 * currently raising the event and writes the filtered value back.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// UIInput の入力チェック
/// </summary>
public class UIInputCheckIllegal : MonoBehaviour
{
    private static readonly List<char> IllegalList = new List<char>() { '&', '_' };

    /// <summary>
    /// UIInput の入力チェック
    /// </summary>
    public void CheckIllegal()
    {
        string text = UIInput.current.value;
        CheckIllegalReflect(ref text);
        UIInput.current.value = text;
    }

    /// <summary>
    /// 文字列の “禁則事項のチェック” を行います。
    /// </summary>
    /// <returns>禁則事項チェック後の文字列。</returns>
    public static string CheckIllegalReflect(ref string text)
    {
        // Null or empty input returns an empty string, but text is not assigned, so a null ref
        // argument stays null.
        if (string.IsNullOrEmpty(text))
        {
            return string.Empty;
        }

        var newStr = string.Empty;
        bool illegalCheck = false;

        // Each character is compared with every entry of IllegalList and kept only if none match;
        // for example "a_b&c" becomes "abc".
        for (int i = 0, imax = text.Length; i < imax; ++i)
        {
            illegalCheck = false;
            for (int j = 0, jmax = IllegalList.Count; j < jmax; ++j)
            {
                if (text[i] == IllegalList[j])
                {
                    illegalCheck = true;
                    break;
                }
            }
            if (!illegalCheck)
            {
                newStr += text[i];
            }
        }

        text = newStr;

        return text;
    }
}
