// Stand-in for the GameAnalytics SDK: no analytics service here; each event is printed.
using System;

namespace GameAnalyticsSDK {
    public enum GAProgressionStatus { Complete, Fail }

    public static class GameAnalytics {
        public static void NewDesignEvent(string eventName) {
            Console.WriteLine("analytics: " + eventName);
        }

        public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression) {
            Console.WriteLine("analytics: " + progressionStatus + " " + progression);
        }
    }
}
