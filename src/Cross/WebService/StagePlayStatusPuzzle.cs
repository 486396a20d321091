using System;
using UnityEngine;

namespace Cross.WebService
{
    /// <summary>
    /// ステージのプレイ状態
    /// </summary>
    public class StagePlayStatusPuzzle : StagePlayStatus
    {
        /// <summary>
        /// 終了
        /// </summary>
        /// <param name="score">得点</param>
        /// <param name="achievement">達成状態</param>
        /// <param name="usableMove">使用可能手数</param>
        /// <param name="usedMove">使用手数</param>
        /// <param name="retry">リトライ回数</param>
        /// <param name="resultType">結果種別</param>
        /// <param name="success">成功</param>
        /// <param name="failure">失敗</param>
        /// <param name="finally_">処理後は必ず実行</param>
        public void Finish(
            Service.StageResultType resultType,
            int? score,
            int? achievement,
            int? usableMove,
            int? usedMove,
            bool retry,
            System.Action<JsonOperation> success,
            System.Action<JsonOperation> failure,
            System.Action<JsonOperation> finally_
          )
        {
            Finish(
                resultType
                , null // 文字列２
                , null // 文字列３
                , score // 整数３
                , achievement // 整数４
                , usableMove 
                , usedMove
                , retry == true ? 1 : 0 // 整数７
                , null // 整数８
                , null // 整数９
                , null // 整数１０
                , null // 整数１１
                , null // 整数１２
                , null // 整数１３
                , null // 整数１４
                , null // 整数１５
                , null // 整数１６
                , null // 整数１７
                , null // 整数１８
                , null // 整数１９
                , null // 整数２０
                , null // 整数２１
                , null // 整数２２
                , null // 整数２３
                , null // 整数２４
                , null // 整数２５
                , null // 整数２６
                , null // 整数２７
                , null // 整数２８
                , null // 整数２９
                , null // 整数３０
                , success // 成功時の処理
                , failure // エラー時の処理
                , finally_// 成功かエラーの後必ず処理
            );
        }

        /// <summary>
        /// 終了
        /// </summary>
        /// <param name="string02">文字列２</param>
        /// <param name="string03">文字列３</param>
        /// <param name="score">得点</param>
        /// <param name="achievement">達成状態</param>
        /// <param name="usableMove">使用可能手数</param>
        /// <param name="usedMove">使用手数</param>
        /// <param name="retry">リトライ</param>
        /// <param name="int08">整数８</param>
        /// <param name="int09">整数９</param>
        /// <param name="int10">整数１０</param>
        /// <param name="int11">整数１１</param>
        /// <param name="int12">整数１２</param>
        /// <param name="int13">整数１３</param>
        /// <param name="int14">整数１４</param>
        /// <param name="int15">整数１５</param>
        /// <param name="int16">整数１６</param>
        /// <param name="int17">整数１７</param>
        /// <param name="int18">整数１８</param>
        /// <param name="int19">整数１９</param>
        /// <param name="int20">整数２０</param>
        /// <param name="int21">整数２１</param>
        /// <param name="int22">整数２２</param>
        /// <param name="int23">整数２３</param>
        /// <param name="int24">整数２４</param>
        /// <param name="int25">整数２５</param>
        /// <param name="int26">整数２６</param>
        /// <param name="int27">整数２７</param>
        /// <param name="int28">整数２８</param>
        /// <param name="int29">整数２９</param>
        /// <param name="int30">整数３０</param>
        /// <param name="success">成功</param>
        /// <param name="failure">失敗</param>
        /// <param name="finally_">処理後は必ず実行</param>
        public override void Finish(
            Service.StageResultType resultType,
            // 文字列２
            string string02,
            // 文字列３
            string string03,
            // 整数３
            int? score,
            // 整数４
            int? achievement,
            // 整数５
            int? usableMove,
            // 整数６
            int? usedMove,
            // 整数７
            int? retry,
            // 整数８
            int? int08,
            // 整数９
            int? int09,
            // 整数１０
            int? int10,
            // 整数１１
            int? int11,
            // 整数１２
            int? int12,
            // 整数１３
            int? int13,
            // 整数１４
            int? int14,
            // 整数１５
            int? int15,
            // 整数１６
            int? int16,
            // 整数１７
            int? int17,
            // 整数１８
            int? int18,
            // 整数１９
            int? int19,
            // 整数２０
            int? int20,
            // 整数２１
            int? int21,
            // 整数２２
            int? int22,
            // 整数２３
            int? int23,
            // 整数２４
            int? int24,
            // 整数２５
            int? int25,
            // 整数２６
            int? int26,
            // 整数２７
            int? int27,
            // 整数２８
            int? int28,
            // 整数２９
            int? int29,
            // 整数３０
            int? int30,
            // 成功
            System.Action<JsonOperation> success,
            // 失敗
            System.Action<JsonOperation> failure,
            // 処理後は必ず実行
            System.Action<JsonOperation> finally_
          )
        {
            int _int01 = achievement == 1 ? 1 : 0;
            int _int02 = achievement == 2 ? 1 : 0;
            int _int03 = achievement == 3 ? 1 : 0;
            int _int04 = 0;
            int _int05 = 0;
            int _int06 = 0;
            var _time = (int)time;
            int _int08 = 0;
            int _int09 = 0;
            int _int10 = 0;

            switch (resultType)
            {
                case Service.StageResultType.None:
                    break;
                case Service.StageResultType.Success:
                    _int04 = 1;
                    _int08 = _time;
                    break;
                case Service.StageResultType.Failure:
                    _int05 = 1;
                    _int09 = _time;
                    break;
                case Service.StageResultType.Interruption:
                    _int06 = 1;
                    _int10 = _time;
                    break;
            }

            base.Finish(
                    resultType
                  , string02 // 文字列２
                  , string03 // 文字列３
                  , _int04
                  , _int05
                  , _int06
                  , _time
                  , _int08
                  , _int09
                  , _int10
                  , score
                  , _int01
                  , _int02
                  , _int03
                  , retry
                  , usableMove
                  , usedMove
                  , int17
                  , int18
                  , int19
                  , int20
                  , int21
                  , int22
                  , int23
                  , int24
                  , int25
                  , int26
                  , int27
                  , int28
                  , int29
                  , int30
                  , success // 成功時の処理
                  , failure // エラー時の処理
                  , finally_// 成功かエラーの後必ず処理
          );
        }

        // 結果を登録
        protected override void FinishExecute(
            Service.StageResultType resultType,
            // 文字列２
            string string02,
            // 文字列３
            string string03,
            // 整数３
            int? int03,
            // 整数４
            int? int04,
            // 整数５
            int? int05,
            // 整数６
            int? int06,
            // 整数７
            int? int07,
            // 整数８
            int? int08,
            // 整数９
            int? int09,
            // 整数１０
            int? int10,
            // 整数１１
            int? int11,
            // 整数１２
            int? int12,
            // 整数１３
            int? int13,
            // 整数１４
            int? int14,
            // 整数１５
            int? int15,
            // 整数１６
            int? int16,
            // 整数１７
            int? int17,
            // 整数１８
            int? int18,
            // 整数１９
            int? int19,
            // 整数２０
            int? int20,
            // 整数２１
            int? int21,
            // 整数２２
            int? int22,
            // 整数２３
            int? int23,
            // 整数２４
            int? int24,
            // 整数２５
            int? int25,
            // 整数２６
            int? int26,
            // 整数２７
            int? int27,
            // 整数２８
            int? int28,
            // 整数２９
            int? int29,
            // 整数３０
            int? int30,
            // 成功
            System.Action<JsonOperation> success,
            // 失敗
            System.Action<JsonOperation> failure,
            // 処理後は必ず実行
            System.Action<JsonOperation> finally_
          )
        {
            // プレイ履歴（ログ）テーブルに登録
            AddStageHistoryPlay(resultType, int11, int12, int13, null, null, null, null, null);
        }
    }
}
