/*
 * Editor helper that shifts the sortingOrder of a group of SpriteRenderers together. Context-menu
 * commands add +1, -1 or the serialized addOrder, which may be negative.
 */
using UnityEngine;

/// <summary>
/// まとめてソーティングオーダーを変更したいとき用
/// </summary>
public class SortingOrderChanger : MonoBehaviour
{
    [SerializeField]
    private SpriteRenderer[] spriteRenderers;

    [SerializeField]
    private int addOrder;       //加算する値

    void Reset()
    {
        // Reset runs when the component is added or reset in the editor. It gathers every
        // SpriteRenderer in the children, inactive ones included.
        spriteRenderers = gameObject.GetComponentsInChildren<SpriteRenderer>(true);
    }

    [ContextMenu("+1")]
    void Plus()
    {
        for (int i = 0, max = spriteRenderers.Length; i < max; ++i)
        {
            SpriteRenderer sprite = spriteRenderers[i];
            sprite.sortingOrder = sprite.sortingOrder + 1;
        }
    }

    [ContextMenu("-1")]
    void Minus()
    {
        for (int i = 0, max = spriteRenderers.Length; i < max; ++i)
        {
            SpriteRenderer sprite = spriteRenderers[i];
            sprite.sortingOrder = sprite.sortingOrder - 1;
        }
    }

    [ContextMenu("Add")]
    void Add()
    {
        for (int i = 0, max = spriteRenderers.Length; i < max; ++i)
        {
            SpriteRenderer sprite = spriteRenderers[i];
            sprite.sortingOrder = sprite.sortingOrder + addOrder;
        }
    }
}
