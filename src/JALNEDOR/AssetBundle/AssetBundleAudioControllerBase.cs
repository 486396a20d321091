/*
 * Loads an AudioClip from an asset bundle into the object's AudioSource through the generic
 * controller base, and can start playback as soon as the clip is set. The Target getter finds or
 * adds the AudioSource, so the base always has a target to set or restore. The current clip
 * supplies the default file name and the asset to restore if loading fails.
 */
namespace JALNEDOR.AssetBundle
{
    using UnityEngine;

    /// <summary>
    /// AudioSource制御
    /// 読み込んだAudioClipをAudioSourceにセットし、_playなら再生する
    /// </summary>
    public abstract class AssetBundleAudioControllerBase : AssetBundleControllerBase<AudioSource, AudioClip>
    {
        /// <summary>
        /// セットしたら再生するか
        /// </summary>
        [SerializeField]
        protected bool _play = false;

        #region プロパティ

        /// <summary>
        /// 対象取得プロパティ(なければ追加する)
        /// </summary>
        public override AudioSource Target
        {
            get
            {
                // Cached after the first lookup. A missing AudioSource is added, so Target is not
                // null while the GameObject exists.
                if (_target == null)
                {
                    _target = gameObject.GetComponent<AudioSource>();
                    if (_target == null)
                    {
                        _target = gameObject.AddComponent<AudioSource>();
                    }
                }

                return _target;
            }
        }
        #endregion プロパティ

        #region メソッド
        #region コンストラクタ

        protected AssetBundleAudioControllerBase()
        {
        }
        #endregion コンストラクタ

        /// <summary>
        /// アセットセットメソッド
        /// </summary>
        /// <param name="target">対象</param>
        /// <param name="asset">アセット</param>
        protected override void SetAsset(AudioSource target, AudioClip asset)
        {
            target.clip = asset;

            // The clip is assigned even when null, so restoring nothing clears it. Playback starts
            // only for a real clip with _play set.
            if (_play && asset != null)
            {
                target.Play();
            }
        }

        /// <summary>
        /// ファイル名リセットメソッド
        /// </summary>
        /// <returns>ファイル名(クリップがなければ空文字)</returns>
        protected override string ResetFileName()
        {
            // When _fileName is empty, the base loads the bundle asset named like the current
            // clip.
            return Target.clip == null ? string.Empty : Target.clip.name;
        }

        /// <summary>
        /// アセットリセットメソッド
        /// </summary>
        /// <returns>アセット</returns>
        protected override Object ResetAsset()
        {
            // This clip is put back by Restore when loading fails or the component is destroyed.
            return Target.clip;
        }
        #endregion メソッド
    }
}
