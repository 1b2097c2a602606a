/*
 * Fills a popup's text with the upper-cased translation of the app controller's
 * InfoPopupTranslationId, and hides the popup when OK is clicked.
 */
using UnityEngine;
using UnityEngine.UI;
using RenveTor;

public class InfoPopupController : MonoBehaviour
{
    public Text infoText;
    private string INFORMATION_POPUP_NAME = "InformationPopup";

    public void Init()
    {
        Debug.Log("Init InfoPopup");
        infoText.text = Loca.Translate(SingletonComponent<RenveTor.AppController>.instance.InfoPopupTranslationId).ToUpper();
    }


    public void OnOkClick()
    {
        uGUIPanelManager.uGUIManager.HidePanel(INFORMATION_POPUP_NAME, false, false);
    }

}
