/*
 * A MonoBehaviour base that times one stage play and reports how it ended. Play stores the stage
 * id and version, resets the timer and hooks Timer into the update delegate, which Unity's Update
 * runs each frame; Pause and Resume unhook and rehook it. Finish calls the subclass's
 * FinishExecute and then InsertCommonHistory. Interruption sends an interruption record when the
 * object is destroyed or disabled, or when the app quits mid-play. Play must come first: until it
 * sets play, Finish and Interruption return without sending anything.
 */
using System;
using UnityEngine;

namespace Cross.WebService
{
    /// <summary>
    /// ステージのプレイ状態
    /// </summary>
    public abstract class StagePlayStatus : MonoBehaviour
    {
        /// <summary>
        /// ステージID
        /// </summary>
        protected int stageId;

        /// <summary>
        /// ステージバージョン
        /// </summary>
        protected int stageVer;

        /// <summary>
        /// タイマー
        /// </summary>
        protected float time = 0.0f;

        /// <summary>
        /// アップデート
        /// </summary>
        protected System.Action update;

        /// <summary>
        /// 中断フラグ
        /// </summary>
        protected bool interruption = false;

        /// <summary>
        /// プレイ中を示す
        /// </summary>
        protected bool play = false;

        /// <summary>
        /// プレイ開始
        /// </summary>
        /// <param name="stageId">Stage Id</param>
        /// <param name="stageVer">Stage Version</param>
        public virtual void Play(int stageId, int stageVer)
        {
            this.stageId = stageId;
            this.stageVer = stageVer;
            // Each Play resets the timer and the interruption flag, so a new play measures and
            // reports its own time from zero.
            this.time = 0.0f;
            this.interruption = false;

            // Removing before adding keeps Timer subscribed exactly once, so calling Play twice
            // does not make time advance twice per frame.
            update -= Timer;
            update += Timer;

            play = true;
        }

        private void Update()
        {
            // The null check is needed because update becomes null once Pause removes the only
            // handler or Finish clears it.
            if (update != null) update();
        }

        /// <summary>
        /// タイマー
        /// </summary>
        private void Timer()
        {
            // Time.deltaTime is the seconds since the last frame, so time accumulates seconds
            // while Timer is subscribed; 60 frames at about 0.0167 s add up to about 1.0.
            time += Time.deltaTime;
        }

        /// <summary>
        /// 中断
        /// </summary>
        public void Pause()
        {
            // Frames keep calling Update, but with Timer unhooked nothing is added, so time
            // freezes.
            update -= Timer;
        }

        /// <summary>
        /// 再開
        /// </summary>
        public void Resume()
        {
            // The same remove-then-add pattern as Play, so Resume without an earlier Pause still
            // leaves a single subscription.
            update -= Timer;
            update += Timer;
        }

        protected virtual void AddStageHistoryPlay(Service.StageResultType resultType, int? int01, int? int02, int? int03, int? int04, int? int05, System.Action<JsonOperation> success, System.Action<JsonOperation> failure, System.Action<JsonOperation> finally_)
        {
            // The float time is cast to int, which drops the fraction: 12.9 seconds is sent as 12.
            Service.AddStageHistoryPlay(stageId, stageVer, (int)time, resultType, int01, int02, int03, int04, int05, success, failure, finally_);
        }

        protected virtual void InsertCommonHistory(string string02, string string03, int? int03, int? int04, int? int05, int? int06, int? int07, int? int08, int? int09, int? int10, int? int11, int? int12, int? int13, int? int14, int? int15, int? int16, int? int17, int? int18, int? int19, int? int20, int? int21, int? int22, int? int23, int? int24, int? int25, int? int26, int? int27, int? int28, int? int29, int? int30, System.Action<JsonOperation> success, System.Action<JsonOperation> failure, System.Action<JsonOperation> finally_)
        {
            // The literal 1 and the device id lead the argument list. string02 and string03
            // follow, then the stageId and stageVer stored by Play, then int03 to int30, so
            // callers only supply what follows the stage values.
            Service.InsertCommonHistory(1, Utility.DeviceId, string02, string03, stageId, stageVer, int03, int04, int05, int06, int07, int08, int09, int10, int11, int12, int13, int14, int15, int16, int17, int18, int19, int20, int21, int22, int23, int24, int25, int26, int27, int28, int29, int30, success, failure, finally_);
        }

        /// <summary>
        /// Subclasses implement this to send their own result record. Finish calls it with exactly
        /// the arguments it received, before the common history insert.
        /// </summary>
        protected abstract void FinishExecute(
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
          );

        /// <summary>
        /// 終了
        /// </summary>
        public virtual void Finish(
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
            // This guard makes Finish run at most once per Play. A second call, or a call after
            // Interruption has cleared play, returns without sending anything.
            if (!play) return;

            play = false;

            // Setting update to null drops Timer and any other handler, so time stays at its final
            // value while the two calls below read it.
            update = null;

            // The same success, failure and finally_ callbacks are handed to both this call and
            // InsertCommonHistory.
            FinishExecute(resultType, string02, string03, int03, int04, int05, int06, int07, int08, int09, int10, int11, int12, int13, int14, int15, int16, int17, int18, int19, int20, int21, int22, int23, int24, int25, int26, int27, int28, int29, int30, success, failure, finally_);

            InsertCommonHistory(string02, string03, int03, int04, int05, int06, int07, int08, int09, int10, int11, int12, int13, int14, int15, int16, int17, int18, int19, int20, int21, int22, int23, int24, int25, int26, int27, int28, int29, int30, success, failure, finally_);
        }

        /// <summary>
        /// 中断
        /// </summary>
        public virtual void Interruption()
        {
            if (!play) return;

            // Clearing play first means a later Finish returns at its guard, so a play is reported
            // as either finished or interrupted, not both.
            play = false;

            // interruption stays true until the next Play resets it, so this record goes out at
            // most once per play.
            if (interruption) return;

            interruption = true;

            // An interruption record sends 0 for the five integers and no callbacks, so no caller
            // hears how the request turned out.
            Service.AddStageHistoryPlay(stageId, stageVer, (int)time, Service.StageResultType.Interruption, 0, 0, 0, 0, 0, null, null, null);
        }

        private void OnDestroy()
        {
            // Destroying, disabling and quitting all route to Interruption, so a play that is
            // still active is reported as interrupted. After Finish, or after an earlier one of
            // these, the call stops at the play check.
            Interruption();
        }

        private void OnDisable()
        {
            Interruption();
        }

        private void OnApplicationQuit()
        {
            Interruption();
        }
    }
}
