using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scene reference of the title of the mobile screens.
/// </summary>
public class TitleBindings : SingletonComponent<TitleBindings>
{
    public Text title;
}
