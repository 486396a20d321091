/*
 * Takeover kinds numbered 1 and 2, so the default value 0 names no member.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace JALNEDOR.Takeover {
    public enum TakeoverType { GooglePlayGamesId = 1, FacebookUserIdId = 2 }
}
