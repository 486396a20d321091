/*
 * Adapts the generic bundle controller base to SpriteRenderer targets and Sprite assets. It
 * supplies the renderer to draw into and writes loaded sprites into it. It also reports the
 * currently shown sprite and its name as the values to reset to.
 */
namespace JALNEDOR.AssetBundle
{
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// SpriteRenderer制御
    /// </summary>
    public abstract class AssetBundleSpriteControllerBase : AssetBundleControllerBase<SpriteRenderer, Sprite>
    {
        #region プロパティ

        /// <summary>
        /// 対象取得プロパティ
        /// </summary>
        public virtual SpriteRenderer Target
        {
            get
            {
                // Lazily finds the renderer on this GameObject, and adds one if none exists. While
                // the object lives, Target therefore never returns null, and later reads reuse the
                // cached component.
                if (_target == null)
                {
                    _target = gameObject.GetComponent<SpriteRenderer>();
                    if (_target == null)
                    {
                        _target = gameObject.AddComponent<SpriteRenderer>();
                    }
                }

                return _target;
            }
        }
        #endregion プロパティ

        #region メソッド
        #region コンストラクタ

        protected AssetBundleSpriteControllerBase()
        {
        }
        #endregion コンストラクタ

        /// <summary>
        /// アセットセットメソッド
        /// </summary>
        /// <param name="target">対象</param>
        /// <param name="asset">アセット</param>
        protected override void SetAsset(SpriteRenderer target, Sprite asset)
        {
            // Assigning null clears the sprite the renderer shows.
            target.sprite = asset;
        }

        /// <summary>
        /// ファイル名リセットメソッド
        /// </summary>
        /// <returns>ファイル名</returns>
        protected override string ResetFileName()
        {
            // A sprite must already be assigned; with none, reading its name fails.
            return Target.sprite.name;
        }

        /// <summary>
        /// アセットリセットメソッド
        /// </summary>
        /// <returns>アセット</returns>
        protected override Object ResetAsset()
        {
            // Returns null when the renderer currently shows no sprite.
            return Target.sprite;
        }
        #endregion メソッド
    }
}
