/*
 * Static entry point for account takeover. It holds single, lazily created instances of each
 * sign-in platform and offers three server requests keyed by a platform type and that platform's
 * user id. Each request builds a JsonController for a Takeover URL named after the action. The
 * parameters are passed as alternating name and value arguments, with the enum sent as its integer
 * value. GetUserFromTakeoverId sends only the type and id, while SetTakeoverId and
 * ChangeGenerateId also send a generateId.
 */
using JALNEDOR.Json;
using System;

namespace JALNEDOR.Takeover
{
	public static class Takeover
	{
		private static GooglePlayGames _googlePlayGames = null;
		public static GooglePlayGames GooglePlayGames
		{
			get
			{
				// Created on first access and reused afterwards, so the sign-in state lives on one
				// shared object.
				if (null == _googlePlayGames) {
					_googlePlayGames = new GooglePlayGames();
				}
				return _googlePlayGames;
			}
		}

		private static Facebook _facebook = null;
		public static Facebook Facebook
		{
			get
			{
				if (null == _facebook) {
					_facebook = new Facebook();
				}
				return _facebook;
			}
		}

		public static JsonController<TakeoverJson> GetUserFromTakeoverId(TakeoverType takeoverType,
		                                                                 string takeoverId,
		                                                                 Action<TakeoverJson> success = null, Action failure = null)
		{
			// The int cast sends the enum's numeric value, so reordering TakeoverType members
			// changes what the server receives.
			return new JsonController<TakeoverJson>(Url.Takeover("GetUserFromTakeoverId"), success, failure,
			                                         "takeoverType", (int)takeoverType, "takeoverId", takeoverId);
		}

		public static JsonController<JsonBase> SetTakeoverId(string generateId,
		                                                     TakeoverType takeoverType, string takeoverId,
		                                                     Action<JsonBase> success = null, Action failure = null)
		{
			return new JsonController<JsonBase>(Url.Takeover("SetTakeoverId"), success, failure,
			                                     "generateId", generateId, "takeoverType", (int)takeoverType, "takeoverId", takeoverId);
		}

		/// <summary>
		/// Takes the same parameters as SetTakeoverId but parses the reply as TakeoverJson instead
		/// of JsonBase.
		/// </summary>
		public static JsonController<TakeoverJson> ChangeGenerateId(string generateId,
		                                                            TakeoverType takeoverType, string takeoverId,
		                                                            Action<TakeoverJson> success = null, Action failure = null)
		{
			return new JsonController<TakeoverJson>(Url.Takeover("ChangeGenerateId"), success, failure,
			                                         "generateId", generateId, "takeoverType", (int)takeoverType, "takeoverId", takeoverId);
		}
	}
}
