/// <summary>
/// An option to a translation (Loca.Translate); the program passes none.
/// </summary>
public class TranslateOption
{
}
