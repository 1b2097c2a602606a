using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A label that carries a translation key: its Text shows the key's translation when it starts
/// and again whenever Loca re-translates the labels of the scene.
/// </summary>
public class LocaLabel : MonoBehaviour
{
    public string key;

    private void Start()
    {
        Translate();
    }

    public void Translate()
    {
        GetComponent<Text>().text = Loca.Translate(key);
    }
}
