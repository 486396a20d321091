/*
 * Searches a GameObject's hierarchy for a descendant named by a slash-separated path. Each
 * transform under the object whose name matches the last path segment is tested by walking up its
 * parents against the earlier segments, and the first full match wins; null means no match.
 */
using UnityEngine;

/// <summary>
/// GameObjectの拡張メソッドをまとめるクラス.
/// </summary>
public static class GameObjectExtensions
{
    /// <summary>
    /// 指定された名前の子オブジェクトを検索する(孫以下も対象にする).
    /// 名前は postArduino/Uno/kt_temp のようにスラッシュで区切ってフルパスで記載する.
    /// 例： gameObject.FindDeep("postArduino/Uno/kt_temp")
    /// </summary>
    public static GameObject FindDeep(this GameObject self, string name, bool includeInactive = true) 
    {
        // Includes the object itself as well as every descendant, and inactive ones by default.
        var transforms = self.GetComponentsInChildren<Transform>(includeInactive);
        var names = name.Split('/');
        foreach (var transform in transforms)
        {
            if (transform.name != names[names.Length - 1])
            {
                continue;
            }
            var current = transform;
            var isMiss = false;
            // For "a/b/c", a transform named c passes only if its parent is named b (i = 1) and
            // its grandparent a (i = 2); the path need not start at self's direct child.
            for (int i = 1, size = names.Length; i < size; i++)
            {
                if (current.parent == null || current.parent.name != names[names.Length - 1 - i])
                {
                    isMiss = true;
                    break;
                }
                current = current.parent;
            }
            if (isMiss)
            {
                continue;
            }
            // The first match in GetComponentsInChildren order is returned, so duplicate paths
            // resolve to that one.
            return transform.gameObject;
        }
        return null;
    }
}
