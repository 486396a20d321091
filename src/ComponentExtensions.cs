/*
 * Finds a GameObject among a component's descendants by name or slash-separated path. It matches
 * each transform's name against the path's last segment, then walks up the parents comparing the
 * earlier segments. It returns the first match in GetComponentsInChildren order, or null.
 */
using UnityEngine;

public static class ComponentExtensions
{
    //! 子階層から名前（"親/子" 形式も可）で GameObject を検索
    public static GameObject FindDeep(this Component self, string name, bool includeInactive = true)
    {
        var children = self.GetComponentsInChildren<Transform>(includeInactive);
        var names = name.Split('/');
        foreach (var child in children)
        {
            if (child.name != names[names.Length - 1]) continue;

            var current = child;
            var isMismatch = false;
            // Only as many parents as the path has earlier segments are checked, so "Room/Floor"
            // matches any Floor whose direct parent is Room, at any depth.
            for (int i = 1, count = names.Length; i < count; i++)
            {
                if (current.parent == null || current.parent.name != names[names.Length - 1 - i])
                {
                    isMismatch = true;
                    break;
                }
                current = current.parent;
            }
            if (isMismatch) continue;

            return child.gameObject;
        }
        return null;
    }
}
