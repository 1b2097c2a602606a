using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scene references of the bank panel shared by the banked screens.
/// </summary>
public class BankBindings : MonoBehaviour
{
    public Sprite imageBankButton;
    public Sprite imageActiveBankButton;
    public Button buttonBankYellow;
    public Button buttonBankBlue;
    public Button buttonBankRed;
    public Dropdown dropdownCopyBankYellow;
    public Dropdown dropdownCopyBankBlue;
    public Dropdown dropdownCopyBankRed;
    public Text textCopyToBank1;
    public Text textCopyToBank2;
}
