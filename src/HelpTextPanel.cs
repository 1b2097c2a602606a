/*
 * Turns a button into a toggle for a help popup. The first click loads the Help prefab from
 * Resources, places it under this button's parent, sizes it with the additional margins and fills
 * its text with the Loca translation of HelpTextLocaID. Later clicks only show or hide that same
 * instance. Each click also moves the parent to the end of its sibling list, so it draws above its
 * siblings.
 */
using UnityEngine;
using UnityEngine.UI;

public class HelpTextPanel : MonoBehaviour
{
    private GameObject helpInstance;
    public int AdditionalWidthLeft;
    public int AdditionalWidthRight;
    public int AdditionalHeightBottom;
    public string HelpTextLocaID = string.Empty;

    private Button cachedButton;

    /// <summary>
    /// Returns the Button on this object, adding one if there is none, so the click listener always
    /// has a button to attach to.
    /// </summary>
    public Button CachedButton
    {
        get
        {
            if (this.cachedButton == null)
            {
                this.cachedButton = GetComponent<Button>();
            }
            if (this.cachedButton == null)
            {
                this.cachedButton = gameObject.AddComponent<Button>();
            }
            return this.cachedButton;
        }
    }

    private void Awake()
    {        
        this.CachedButton.onClick.AddListener(OnClick);
        // When no translation ID is set, the object hides itself as soon as it wakes.
        if (HelpTextLocaID == string.Empty)
        {
            this.gameObject.SetActive(false);
        }
    }

    private void OnClick()
    {
        if(helpInstance == null)
        {
            GameObject helpPrefab = Resources.Load("Help", typeof(GameObject)) as GameObject;
            // If the prefab cannot be loaded, nothing is created and helpInstance stays null, so
            // the next click tries to load it again.
            if(helpPrefab != null)
            {
                helpInstance = GameObject.Instantiate(helpPrefab);
                helpInstance.transform.SetParent(this.transform.parent);
                helpInstance.transform.localPosition = Vector3.zero;
                helpInstance.transform.localScale = Vector3.one;
                RectTransform rect = helpInstance.GetComponent<RectTransform>();               
                // The margins stretch the popup past the parent's edges. For example,
                // AdditionalWidthLeft 20 and AdditionalWidthRight 30 extend it 20 to the left and
                // 30 to the right, while its top edge sits 42 units below the parent's top.
                rect.offsetMax = new Vector2(AdditionalWidthRight, -42.0f);       
                rect.offsetMin = new Vector2(-AdditionalWidthLeft, -AdditionalHeightBottom);
                Text helpText = helpInstance.GetComponentInChildren<Text>();
                helpText.text = SingletonComponentSelf<Loca>.instance.TranslateItem(this.HelpTextLocaID);

                // Shifts the background and the close button left by the extra right width.
                if (AdditionalWidthRight > 0)
                {
                    HelpTextComponent helpTextComponent = helpInstance.GetComponent<HelpTextComponent>();
                    Image image = helpTextComponent.backgroundCloseButton;
                    image.transform.localPosition = new Vector2(image.transform.localPosition.x - AdditionalWidthRight, image.transform.localPosition.y);

                    Button button = helpTextComponent.closeButton;
                    button.transform.localPosition = new Vector2(button.transform.localPosition.x - AdditionalWidthRight, button.transform.localPosition.y);
                }

            }            
        }
        else
        {
            helpInstance.SetActive(!helpInstance.activeSelf);
        }

        this.transform.parent.GetComponent<RectTransform>().SetAsLastSibling();

    }
}
