/*
 * Downloads or reads from cache one asset bundle URL at one version and fans its progress out to
 * every callback of the parameters added to it. The Load coroutine reports start, reports progress
 * once at 1 when the request is done, then success or failure; Stop ends it early. Each outcome
 * updates AssetBundleLoaderManager before any callback runs: success calls Complete, while failure
 * and stop call Remove. LoadFromMemory replays start, loading and success for parameters added
 * after the bundle is ready. Every callback is wrapped so one exception cannot stop the rest.
 */
namespace JALNEDOR.AssetBundle
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// アセットバンドルローダー
    /// 1つのURLのアセットバンドルを読み込み、登録されたイベントに開始、進捗、成功、失敗、停止を通知する
    /// </summary>
    public sealed class AssetBundleLoader
    {
        /// <summary>
        /// Parameters and callbacks are each kept once across every AddParameter call.
        /// </summary>
        private readonly List<AssetBundleLoadParameter> _parameterList = new List<AssetBundleLoadParameter>();
        private readonly List<IAssetBundleLoadEvent> _eventList = new List<IAssetBundleLoadEvent>();

        /// <summary>
        /// Last reported progress, used to compute each delta.
        /// </summary>
        private float _progress = 0f;
        private DateTime _startDateTime;

        #region プロパティ

        /// <summary>
        /// URL取得プロパティ
        /// </summary>
        public string Url { get; private set; }

        /// <summary>
        /// バージョン取得プロパティ
        /// </summary>
        public int Version { get; private set; }

        /// <summary>
        /// 読み込んだアセットバンドル取得プロパティ(成功するまではnull)
        /// </summary>
        public UnityEngine.AssetBundle AssetBundle { get; private set; }

        /// <summary>
        /// エラー取得プロパティ
        /// </summary>
        public string Error { get; private set; }

        /// <summary>
        /// ロード中取得プロパティ
        /// </summary>
        public bool IsLoading { get; private set; }

        /// <summary>
        /// 終了(成功、失敗、停止)取得プロパティ
        /// </summary>
        public bool IsDone { get; private set; }

        /// <summary>
        /// 経過時間取得プロパティ
        /// </summary>
        public float Time
        {
            get { return (float)(DateTime.Now - _startDateTime).TotalSeconds; }
        }
        #endregion プロパティ

        #region メソッド
        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="url">アセットバンドルのURL</param>
        /// <param name="version">バージョン</param>
        public AssetBundleLoader(string url, int version)
        {
            Url = url;
            Version = version;
        }
        #endregion コンストラクタ

        /// <summary>
        /// パラメータ追加メソッド(イベントを通知先に加える)
        /// </summary>
        /// <param name="parameter">アセットバンドルロードパラメータ</param>
        public void AddParameter(AssetBundleLoadParameter parameter)
        {
            if (parameter == null) return;

            // The same parameter is stored once. Its callbacks are merged into the shared list
            // without duplicates.
            if (!_parameterList.Contains(parameter)) _parameterList.Add(parameter);

            IAssetBundleLoadEvent[] events = parameter.Events;
            for (int i = 0, iMax = events.Length; i < iMax; i++)
            {
                if (events[i] == null || _eventList.Contains(events[i])) continue;

                _eventList.Add(events[i]);
            }
        }

        /// <summary>
        /// 読み込み中に追加されたパラメータのイベントに開始を通知する
        /// </summary>
        /// <param name="parameter">追加されたパラメータ</param>
        public void NotifyStart(AssetBundleLoadParameter parameter)
        {
            // Only callbacks joining mid-load get OnStart here; earlier ones receive it from Load
            // itself.
            if (parameter == null || !IsLoading) return;

            IAssetBundleLoadEvent[] events = parameter.Events;
            for (int i = 0, iMax = events.Length; i < iMax; i++)
            {
                IAssetBundleLoadEvent e = events[i];
                if (e == null) continue;

                Call(() => e.OnStart(this));
            }
        }

        /// <summary>
        /// ロードスレッド(WWW.LoadFromCacheOrDownloadで読み込む)
        /// </summary>
        public IEnumerator Load()
        {
            // State is reset at every run, so a loader can report a fresh start.
            IsLoading = true;
            IsDone = false;
            Error = null;
            _progress = 0f;
            _startDateTime = DateTime.Now;

            Notify(e => e.OnStart(this));

            WWW www = null;
            try
            {
                // If creating the request throws, failure is reported before the first yield, in
                // the same call that started the coroutine.
                www = WWW.LoadFromCacheOrDownload(Url, Version);
            }
            catch (Exception e)
            {
                Failure(e.Message);
                yield break;
            }

            // 結果は次のフレーム以降に通知する
            do
            {
                // The first check comes after a yield, so results reach callbacks one frame later
                // at the earliest.
                yield return null;

                // Stop already notified the callbacks, so the coroutine only disposes the request
                // and ends.
                if (!IsLoading)
                {
                    // Stopで停止された
                    www.Dispose();
                    yield break;
                }
            } while (!www.isDone);

            // Progress is reported once at 1. With _progress reset to 0, the delta is also 1.
            Progress(1f);

            // The error text is copied before Dispose so it is still valid for Failure.
            if (!string.IsNullOrEmpty(www.error))
            {
                string error = www.error;
                www.Dispose();
                Failure(error);
                yield break;
            }

            UnityEngine.AssetBundle assetBundle = null;
            try
            {
                // Reading the bundle can throw; the request is disposed on both paths.
                assetBundle = www.assetBundle;
            }
            catch (Exception e)
            {
                www.Dispose();
                Failure(e.Message);
                yield break;
            }
            www.Dispose();

            // A download with no error but no bundle still counts as a failure.
            if (assetBundle == null)
            {
                Failure("アセットバンドルではありません : " + Url);
                yield break;
            }

            Success(assetBundle);
        }

        /// <summary>
        /// 読み込み済みのアセットバンドルで成功させるスレッド
        /// </summary>
        /// <param name="parameter">追加されたパラメータ</param>
        public IEnumerator LoadFromMemory(AssetBundleLoadParameter parameter)
        {
            // Callbacks are captured before the yield, so ones added to the parameter later are
            // not replayed.
            IAssetBundleLoadEvent[] events = parameter.Events;

            yield return null;

            // If no bundle is loaded by the next frame, nothing is reported.
            if (AssetBundle == null) yield break;

            for (int i = 0, iMax = events.Length; i < iMax; i++)
            {
                IAssetBundleLoadEvent e = events[i];
                if (e == null) continue;

                // Each callback gets start, loading (1, 1, 0) and success in that order before the
                // next callback.
                Call(() => e.OnStart(this));
                Call(() => e.OnLoading(this, 1f, 1f, 0f));
                Call(() => e.OnSuccess(this));
            }
        }

        /// <summary>
        /// 停止メソッド
        /// </summary>
        public void Stop()
        {
            // A second Stop, or a Stop after success or failure, does nothing.
            if (!IsLoading) return;

            IsLoading = false;
            IsDone = true;
            Error = "停止しました";

            // The manager drops this loader before callbacks run, so their handlers see it already
            // removed.
            AssetBundleLoaderManager.Remove(this);

            Notify(e => e.OnStop(this));
        }

        /// <summary>
        /// アセットローダー生成メソッド(パラメータのアセット名ごとに呼び出す)
        /// </summary>
        /// <param name="action">呼び出しメソッド</param>
        public void LoadAssetLoader(Action<AssetLoader> action)
        {
            if (action == null || AssetBundle == null) return;

            // Names are merged across parameters with empties and duplicates dropped. For example,
            // ["a","b"] and ["b","c"] give a, b, c.
            List<string> nameList = new List<string>();
            for (int i = 0, iMax = _parameterList.Count; i < iMax; i++)
            {
                string[] names = _parameterList[i].AssetNames;
                for (int j = 0, jMax = names.Length; j < jMax; j++)
                {
                    if (string.IsNullOrEmpty(names[j]) || nameList.Contains(names[j])) continue;

                    nameList.Add(names[j]);
                }
            }

            for (int i = 0, iMax = nameList.Count; i < iMax; i++)
            {
                action(new AssetLoader(AssetBundle, nameList[i]));
            }
        }

        /// <summary>
        /// 進捗
        /// </summary>
        private void Progress(float progress)
        {
            // For example, moving from 0 to 1 reports progress 1 and delta 1, with the seconds
            // elapsed since Load began.
            float delta = progress - _progress;
            _progress = progress;
            float time = Time;

            Notify(e => e.OnLoading(this, progress, delta, time));
        }

        /// <summary>
        /// 成功
        /// </summary>
        private void Success(UnityEngine.AssetBundle assetBundle)
        {
            // The bundle is stored before notifying, so OnSuccess handlers can load from it.
            AssetBundle = assetBundle;
            IsLoading = false;
            IsDone = true;

            AssetBundleLoaderManager.Complete(this);

            Notify(e => e.OnSuccess(this));
        }

        /// <summary>
        /// 失敗
        /// </summary>
        private void Failure(string error)
        {
            // The error is set before notifying, so handlers can also read Error.
            Error = error;
            IsLoading = false;
            IsDone = true;

            AssetBundleLoaderManager.Remove(this);

            Debug.Log("AssetBundleLoader : " + Url + " : " + error);

            Notify(e => e.OnFailure(this, error));
        }

        /// <summary>
        /// 登録された全てのイベントに通知する(途中で追加されたイベントにも通知する)
        /// </summary>
        private void Notify(Action<IAssetBundleLoadEvent> action)
        {
            // Count is read on each pass, so callbacks added during notification are also called.
            for (int i = 0; i < _eventList.Count; i++)
            {
                IAssetBundleLoadEvent e = _eventList[i];
                if (e == null) continue;

                Call(() => action(e));
            }
        }

        /// <summary>
        /// イベント側の例外で他のイベントへの通知が止まらないようにする
        /// </summary>
        private static void Call(Action action)
        {
            // Exceptions are logged and swallowed, so later callbacks still run.
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
        #endregion メソッド
    }
}
