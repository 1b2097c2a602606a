using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The close elements of the Help panel, moved by HelpTextPanel when the panel is widened.
/// </summary>
public class HelpTextComponent : MonoBehaviour
{
    public Image backgroundCloseButton;
    public Button closeButton;
}
