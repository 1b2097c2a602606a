/// <summary>
/// The languages as stored in PlayerPrefs (PlayerPrefsConstants.LANGUAGE).
/// </summary>
public static class LOCA_LANG
{
    public const int DE_DE = 0;
    public const int EN_US = 1;
}
