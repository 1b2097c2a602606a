using UnityEngine;

/// <summary>
/// A set of options shown as images, one of them selected; each option has a label.
/// </summary>
public class ImageOptions : MonoBehaviour
{
    public string[] labels;
    public int selectedIndex;

    public string GetLabelTextForSelectedIndex()
    {
        return labels[selectedIndex];
    }
}
