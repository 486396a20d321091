/*
 * A serializable JSON record of a device id, a user name and an icon id, with getters that
 * substitute defaults for missing values.
 */
using JALNEDOR.Json;

namespace JALNEDOR.Takeover {
	[System.Serializable]
	public class TakeoverJson : JsonBase {
		public string deviceId;
		public string userName;
		public int iconId;

		public TakeoverJson() {}

		public TakeoverJson(
				string deviceId, 
				string userName, 
				int iconId
				) : base() {

			this.deviceId = deviceId;
			this.userName = userName;
			this.iconId = iconId;
		}

		/// <summary>
		/// A null or empty name yields a placeholder, which is Japanese when the button
		/// localization is Japanese.
		/// </summary>
		public string GetUserName() {
			return string.IsNullOrEmpty(userName) ? 
					(LocalizationCustom.Japanese(LocalizationCustom.LocalizeType.Button) ? "ななし" : "No Name") : userName;
		}

		public int GetIconId() {
			// Zero or negative ids fall back to 1, so 0 and -3 both return 1.
			var id = iconId;
			if (id <= 0) { id = 1; }
			return id;
		}
	}
}
