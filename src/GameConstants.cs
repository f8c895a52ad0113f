// The state and PlayerPrefs keys that the scenes share; the start values are a new game's.
public class GameConstants {
    public static bool rewardVideoCheck, firstObjectiveCleared, secondObjectiveCleared, isSirenOn, oneTimeCheck, isGameCompleted, pauseCheck;
    public static int activeLevel = 1, activeAmb = 1, activeHeli = 1, rateUsCount = 1;
    public static string currency = "currency", skipAll = "skipAll";
    public static string heli1 = "heli1", heli2 = "heli2", amb1 = "amb1", amb2 = "amb2", amb3 = "amb3";
    // the game's store page; the app's id is a placeholder here
    public static string RateUsLink = "market://details?id=com.example.rescue";
}
