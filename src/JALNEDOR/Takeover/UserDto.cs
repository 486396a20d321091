/*
 * A serializable JSON record of a user's numeric id, name and icon id.
 */
using JALNEDOR.Json;

namespace JALNEDOR.Takeover {
	[System.Serializable]
	public class UserDto : JsonBase {
		public int id;
		public string name;
		public int iconId;

		public UserDto() {}
	}
}
