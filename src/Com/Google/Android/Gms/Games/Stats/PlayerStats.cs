/*
 * Declares read-only player statistics: session length and count, days since last played, purchase
 * count, and churn and spend figures.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace Com.Google.Android.Gms.Games.Stats {
    public interface PlayerStats {

        float getAverageSessionLength();

        float getChurnProbability();

        int getDaysSinceLastPlayed();

        int getNumberOfPurchases();

        int getNumberOfSessions();

        float getSessionPercentile();

        float getSpendPercentile();

        float getSpendProbability();
    }
}
