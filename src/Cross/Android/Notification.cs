/*
 * Schedules and cancels local notifications through a Java helper and keeps the scheduled IDs as a
 * comma-separated list in PlayerPrefs. Scheduling records the ID before calling Java, and
 * cancelling all walks that stored list, so notifications scheduled in earlier sessions can still
 * be cancelled. Every Java call goes through CallStatic, which does nothing when the class is
 * missing and swallows exceptions.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Cross.Android
{
	/// <summary>
	/// ローカル通知.
	/// 予約した通知のIDは端末に保存し、アプリを終了した後でも全てキャンセルできるようにする.
	/// </summary>
	public static class Notification
	{
		/// <summary>
		/// ClassName.
		/// </summary>
		private const string ClassName = "com.obveza.utility.Notification";

		/// <summary>
		/// 予約中のIDの保存キー.
		/// </summary>
		private const string ScheduleIdsKey = "Cross.Android.Notification.ScheduleIds";

		/// <summary>
		/// 分割用文字.
		/// </summary>
		private const char Split = ',';

		/// <summary>
		/// AndroidJavaClass
		/// </summary>
		private static AndroidJavaClass ajc;

		private static AndroidJavaClass AJC
		{
			get
			{
				// A failed creation leaves the field null, so it is retried on the next access.
				if (ajc == null)
				{
					try
					{
						ajc = new AndroidJavaClass(ClassName);
					}
					catch
					{
						ajc = null;
					}
				}
				return ajc;
			}
		}

		/// <summary>
		/// 通知の内容.
		/// </summary>
		public class Parameter
		{
			/// <summary>
			/// ID（同じIDの通知は上書きされる）.
			/// </summary>
			public int id;

			/// <summary>
			/// ステータスバーの文.
			/// </summary>
			public string ticker;

			/// <summary>
			/// タイトル.
			/// </summary>
			public string title;

			/// <summary>
			/// 本文.
			/// </summary>
			public string text;

			/// <summary>
			/// 通知までの時間（ミリ秒）.
			/// </summary>
			public long when;

			/// <summary>
			/// 通知する時刻（時、0～23）. -1なら時刻を合わせない.
			/// </summary>
			public int time;

			public Parameter(int id, string ticker, string title, string text, long when, int time = -1)
			{
				this.id = id;
				this.ticker = ticker;
				this.title = title;
				this.text = text;
				this.when = when;
				this.time = time;
			}
		}

		/// <summary>
		/// 通知を予約する.
		/// </summary>
		/// <param name="id">ID.</param>
		/// <param name="ticker">ステータスバーの文.</param>
		/// <param name="title">タイトル.</param>
		/// <param name="text">本文.</param>
		/// <param name="delay">通知までの時間（ミリ秒）.</param>
		/// <param name="time">通知する時刻（時、0～23）. -1なら時刻を合わせない.</param>
		public static void SetNotificationSchedule(int id, string ticker, string title, string text, long delay, int time = -1)
		{
			// A negative delay is sent as zero.
			if (delay < 0)
			{
				delay = 0;
			}

			// 時刻の指定があれば、delay後の最初のその時刻に合わせる
			if (time >= 0 && time < 24)
			{
				var now = DateTime.Now;
				var target = now.AddMilliseconds(delay);
				// Takes the requested hour on the day the delay ends, and moves to the next day if
				// that moment has already passed. Example: now 22:30, delay 0, time 9 gives target
				// 22:30. That day's 9:00 is earlier, so fire moves to 9:00 the next day and delay
				// becomes 10.5 hours, 37,800,000 ms.
				var fire = new DateTime(target.Year, target.Month, target.Day, time, 0, 0);
				if (fire < target)
				{
					fire = fire.AddDays(1);
				}
				delay = (long)(fire - now).TotalMilliseconds;
			}

			// The ID is stored even when the Java class is unavailable, because CallStatic fails
			// silently after this.
			AddScheduleId(id);

			CallStatic("setNotificationSchedule", id, ticker ?? string.Empty, title ?? string.Empty, text ?? string.Empty, delay);
		}

		/// <summary>
		/// 予約した通知をキャンセルする.
		/// </summary>
		/// <param name="id">ID.</param>
		public static void CancelNotificationSchedule(int id)
		{
			var ids = LoadScheduleIds();
			// Saves only when the ID was in the stored list; the Java cancel is sent either way.
			if (ids.Remove(id))
			{
				SaveScheduleIds(ids);
			}

			CallStatic("cancelNotificationSchedule", id);
		}

		/// <summary>
		/// 予約した全ての通知をキャンセルし、表示中の通知を消す.
		/// </summary>
		public static void CancelNotificationAll()
		{
			var ids = LoadScheduleIds();
			for (int i = 0, imax = ids.Count; i < imax; ++i)
			{
				CallStatic("cancelNotificationSchedule", ids[i]);
			}
			// Clears the stored list after cancelling each ID, then makes the final cancel-all
			// call.
			SaveScheduleIds(new List<int>());

			CallStatic("cancelNotificationAll");
		}

		/// <summary>
		/// 予約中のID.
		/// </summary>
		public static int[] ScheduleIds
		{
			get { return LoadScheduleIds().ToArray(); }
		}

		private static void AddScheduleId(int id)
		{
			var ids = LoadScheduleIds();
			// A duplicate ID leaves the stored list unchanged and skips the save.
			if (ids.Contains(id))
			{
				return;
			}
			ids.Add(id);
			SaveScheduleIds(ids);
		}

		private static List<int> LoadScheduleIds()
		{
			var ids = new List<int>();
			var value = PlayerPrefs.GetString(ScheduleIdsKey, string.Empty);
			if (string.IsNullOrEmpty(value))
			{
				return ids;
			}

			// Entries that fail to parse or repeat are dropped, so "3,5,x,3" loads as [3, 5].
			var strings = value.Split(Split);
			for (int i = 0, imax = strings.Length; i < imax; ++i)
			{
				int id;
				if (int.TryParse(strings[i], out id) && !ids.Contains(id))
				{
					ids.Add(id);
				}
			}
			return ids;
		}

		private static void SaveScheduleIds(List<int> ids)
		{
			PlayerPrefs.SetString(ScheduleIdsKey, string.Join(Split.ToString(), ids.ConvertAll(id => id.ToString()).ToArray()));
			// Flushes at once so the list is written to storage without waiting for a later save.
			PlayerPrefs.Save();
		}

		private static void CallStatic(string methodName, params object[] args)
		{
			if (AJC == null)
			{
				return;
			}

			try
			{
				AJC.CallStatic(methodName, args);
			}
			catch
			{
			}
		}
	}
}
