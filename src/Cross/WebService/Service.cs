/*
 * Sends play history to the server as POST key/value pairs. Each public method lists its fields as
 * alternating key and value arguments and hands them to Start. Start asks JsonManager for an
 * operation and starts it. Results reach the caller only through the success, failure and finally
 * callbacks.
 */
using System;

namespace Cross.WebService
{
    /// <summary>
    /// 履歴の送信
    /// 項目名はPostクラス、送信先はUrlクラス
    /// </summary>
    public static class Service
    {
        /// <summary>
        /// ステージの結果
        /// </summary>
        public enum StageResultType
        {
            /// <summary>
            /// These numbers are what the server receives, because the result is cast to int before
            /// sending; changing them changes the stored data.
            /// </summary>
            None = 0,
            Success = 1,
            Failure = 2,
            Interruption = 3,
        }

        /// <summary>
        /// ステージプレイ履歴の追加
        /// </summary>
        /// <param name="stageId">ステージID</param>
        /// <param name="stageVer">ステージバージョン</param>
        /// <param name="playTime">プレイ時間（秒）</param>
        /// <param name="resultType">結果</param>
        /// <param name="int01">整数１（nullは送信しない）</param>
        /// <param name="int02">整数２</param>
        /// <param name="int03">整数３</param>
        /// <param name="int04">整数４</param>
        /// <param name="int05">整数５</param>
        /// <param name="success">成功</param>
        /// <param name="failure">失敗</param>
        /// <param name="finally_">処理後は必ず実行</param>
        public static void AddStageHistoryPlay(int stageId, int stageVer, int playTime, StageResultType resultType,
            int? int01, int? int02, int? int03, int? int04, int? int05,
            Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> finally_)
        {
            // Device ID, country, app version code and model come from Utility on every call, so
            // the caller passes only stage data. The five nullable integers go out as given, and
            // resultType is sent as its number.
            Start(Url.AddStageHistoryPlay, success, failure, finally_,
                Post.DeviceId, Utility.DeviceId,
                Post.CountryCode, Utility.CountryCode,
                Post.AppVer, Utility.VersionCode,
                Post.Model, Utility.DeviceModel,
                Post.StageId, stageId,
                Post.StageVer, stageVer,
                Post.PlayTime, playTime,
                Post.ResultType, (int)resultType,
                Post.Int01, int01,
                Post.Int02, int02,
                Post.Int03, int03,
                Post.Int04, int04,
                Post.Int05, int05);
        }

        /// <summary>
        /// 共通履歴の追加
        /// </summary>
        /// <param name="type">履歴の種類</param>
        /// <param name="string01">文字列１（nullは送信しない）</param>
        /// <param name="string02">文字列２</param>
        /// <param name="string03">文字列３</param>
        /// <param name="int01">整数１（nullは送信しない）…整数３０</param>
        /// <param name="success">成功</param>
        /// <param name="failure">失敗</param>
        /// <param name="finally_">処理後は必ず実行</param>
        public static void InsertCommonHistory(int type, string string01, string string02, string string03,
            int? int01, int? int02, int? int03, int? int04, int? int05, int? int06, int? int07, int? int08, int? int09, int? int10,
            int? int11, int? int12, int? int13, int? int14, int? int15, int? int16, int? int17, int? int18, int? int19, int? int20,
            int? int21, int? int22, int? int23, int? int24, int? int25, int? int26, int? int27, int? int28, int? int29, int? int30,
            Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> finally_)
        {
            // Unlike stage history, this sends no device ID, country or model. It sends only the
            // type and version code alongside up to three strings and thirty integers.
            Start(Url.InsertCommonHistory, success, failure, finally_,
                Post.Type, type,
                Post.AppVer, Utility.VersionCode,
                Post.String01, string01,
                Post.String02, string02,
                Post.String03, string03,
                Post.Int01, int01, Post.Int02, int02, Post.Int03, int03, Post.Int04, int04, Post.Int05, int05,
                Post.Int06, int06, Post.Int07, int07, Post.Int08, int08, Post.Int09, int09, Post.Int10, int10,
                Post.Int11, int11, Post.Int12, int12, Post.Int13, int13, Post.Int14, int14, Post.Int15, int15,
                Post.Int16, int16, Post.Int17, int17, Post.Int18, int18, Post.Int19, int19, Post.Int20, int20,
                Post.Int21, int21, Post.Int22, int22, Post.Int23, int23, Post.Int24, int24, Post.Int25, int25,
                Post.Int26, int26, Post.Int27, int27, Post.Int28, int28, Post.Int29, int29, Post.Int30, int30);
        }

        /// <summary>
        /// 通信開始（値がnullの項目は送信されない）
        /// </summary>
        private static void Start(string url, Action<JsonOperation> success, Action<JsonOperation> failure, Action<JsonOperation> finally_, params object[] parameter)
        {
            // Parameters must stay in key, value order; dropping one item shifts every later pair.
            JsonOperation json = JsonManager.Create(url, success, failure, finally_, parameter);
            if (json == null)
            {
                // Without an operation there is nothing to start, so the call ends here silently.
                return;
            }

            json.Start();
        }
    }
}
