/// <summary>
/// The keys the program stores in PlayerPrefs.
/// </summary>
public static class PlayerPrefsConstants
{
    public const string SCREEN_WIDTH = "ScreenWidth";
    public const string SCREEN_HEIGHT = "ScreenHeight";
    public const string LANGUAGE = "Language";
    public const string FLIGHTSTYLE = "FlightStyle";
    public const string CURRENT_VERSION = "CurrentVersion";
}
