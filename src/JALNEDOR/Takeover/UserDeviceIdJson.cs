/*
 * A serializable JSON payload that carries a single device identifier string.
 */
using JALNEDOR.Json;

namespace JALNEDOR.Takeover {
	[System.Serializable]
	public class UserDeviceIdJson : JsonBase {
		public string deviceId;

		public UserDeviceIdJson() {}
	}
}
