/*
 * Collection helpers: a test for null or empty, and a builder that fills a string dictionary from
 * alternating keys and values.
 */
namespace ObveZa.Basic
{
    using System.Collections;
    using System.Collections.Generic;

    public static class Collection
    {
        /// <summary>
        /// コレクションがnullまたは空か
        /// </summary>
        /// <param name="collection">対象コレクション（配列、リストなど）</param>
        /// <returns>nullまたは要素数0ならtrue</returns>
        public static bool IsNullOrEmpty(ICollection collection)
        {
            return collection == null || collection.Count <= 0;
        }

        /// <summary>
        /// key、valueの順に並んだ配列をDictionaryに追加する
        /// 同じkeyは後の値で上書きする
        /// </summary>
        /// <param name="dictionary">追加先（nullなら生成する）</param>
        /// <param name="keyValues">key、value、key、value…</param>
        /// <returns>追加後のDictionary</returns>
        public static Dictionary<string, string> CollectionToDictionary(ref Dictionary<string, string> dictionary, params string[] keyValues)
        {
            // The ref parameter means a dictionary created here for a null input is also assigned
            // back to the caller's variable.
            if (dictionary == null)
            {
                dictionary = new Dictionary<string, string>();
            }

            if (IsNullOrEmpty(keyValues))
            {
                return dictionary;
            }

            // 奇数個の時は最後のkeyに対応する値がないので無視する
            for (int i = 0; i + 1 < keyValues.Length; i += 2)
            {
                // An empty key drops both the key and its value. For example, ("a","1","","2","b")
                // gives {a:1}, and the trailing "b" has no value so it is ignored.
                if (string.IsNullOrEmpty(keyValues[i]))
                {
                    continue;
                }

                dictionary[keyValues[i]] = keyValues[i + 1];
            }

            return dictionary;
        }
    }
}
