/*
 * Drives a three-bank selector panel for scenes whose values are kept in banks 1 to 3. Clicking a
 * bank button stores the choice in selectedBank, restyles the three bank buttons so the chosen one
 * is disabled and tinted with its bank colour, swaps which copy-target dropdown is visible, and
 * then re-runs Init. Subclasses must hand over their bindings through SetBankBindings before Init
 * or any click, because every styling step dereferences bankBindings. Subclasses also implement
 * UpdateBankedValues and CopyBank. The copy button turns the visible dropdown's index into a
 * target bank number that skips the selected bank, and passes it to CopyBank.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class BankedSceneController : SceneController {

    /// <summary>
    /// Holds the panel's UI references. It is set only through SetBankBindings and is read without
    /// a null check by every panel update, so it must be assigned before the first redraw.
    /// </summary>
    protected BankBindings bankBindings;

    /// <summary>
    /// Tints written onto the second Image of the selected button: yellow for bank 1, blue for bank
    /// 2 and red for bank 3.
    /// </summary>
    protected Color32 COLOR_BANK_1 = new Color32(255, 255, 0, 255);
    protected Color32 COLOR_BANK_2 = new Color32(0, 0, 255, 255);
    protected Color32 COLOR_BANK_3 = new Color32(255, 0, 0, 255);

    /// <summary>
    /// Current bank, from 1 to 3, starting on bank 1. Any other value makes the panel update and
    /// the copy handler skip all their branches.
    /// </summary>
    protected int selectedBank = 1;

    /// <summary>
    /// Base initialisation only redraws the bank panel. An overriding Init is also run after each
    /// bank click, with the new selectedBank already set.
    /// </summary>
    public override void Init() {
        this.UpdateBankPanel();
    }

    protected void SetBankBindings(BankBindings bindings) {
        bankBindings = bindings;
    }

    /// <summary>
    /// Restores an unselected bank button. It makes the button clickable, gives the first Image
    /// found on the button or its children the normal sprite, and resets the second Image to white
    /// and the label to dark grey. The hierarchy needs at least two Image components or the index
    /// throws.
    /// </summary>
    private void EnableBankButton(Button button) {
        if (button != null) {
            button.interactable = true;
            button.GetComponentsInChildren<Image>()[0].sprite = bankBindings.imageBankButton;
            button.GetComponentsInChildren<Image>()[1].color = new Color32(255, 255, 255, 255);
            button.GetComponentInChildren<Text>().color = new Color32(50, 50, 50, 255);
        }
    }

    /// <summary>
    /// Marks the selected bank button as not clickable with a light grey label. The active sprite
    /// is applied only when one is bound; otherwise the current sprite stays. UpdateBankPanel sets
    /// the tint of the second Image right after this call.
    /// </summary>
    private void DisableBankButton(Button button) {
        if (button != null) {
            button.interactable = false;
            if (bankBindings.imageActiveBankButton != null) {
                button.GetComponentsInChildren<Image>()[0].sprite = bankBindings.imageActiveBankButton;
            }
            button.GetComponentInChildren<Text>().color = new Color32(232, 232, 232, 255);
        }
    }

    public abstract void UpdateBankedValues();

    /// <summary>
    /// Shows only the copy dropdown that belongs to the selected bank. The two texts are switched
    /// for banks 1 and 2 only: bank 1 shows textCopyToBank2 and bank 2 shows textCopyToBank1, while
    /// bank 3 leaves them as they were.
    /// </summary>
    protected virtual void UpdateCopyBankTargets() {
        if (selectedBank == 1) {
            if (bankBindings.dropdownCopyBankYellow != null) {
                bankBindings.dropdownCopyBankYellow.gameObject.SetActive(true);
            }
            if (bankBindings.dropdownCopyBankBlue != null) {
                bankBindings.dropdownCopyBankBlue.gameObject.SetActive(false);
            }
            if (bankBindings.dropdownCopyBankRed != null) {
                bankBindings.dropdownCopyBankRed.gameObject.SetActive(false);
            }
            if (bankBindings.textCopyToBank2 != null) {
                bankBindings.textCopyToBank2.gameObject.SetActive(true);
            }
            if (bankBindings.textCopyToBank1 != null) {
                bankBindings.textCopyToBank1.gameObject.SetActive(false);
            }
        } else if (selectedBank == 2) {
            if (bankBindings.dropdownCopyBankYellow != null) {
                bankBindings.dropdownCopyBankYellow.gameObject.SetActive(false);
            }
            if (bankBindings.dropdownCopyBankBlue != null) {
                bankBindings.dropdownCopyBankBlue.gameObject.SetActive(true);
            }
            if (bankBindings.dropdownCopyBankRed != null) {
                bankBindings.dropdownCopyBankRed.gameObject.SetActive(false);
            }
            if (bankBindings.textCopyToBank2 != null) {
                bankBindings.textCopyToBank2.gameObject.SetActive(false);
            }
            if (bankBindings.textCopyToBank1 != null) {
                bankBindings.textCopyToBank1.gameObject.SetActive(true);
            }
        } else if (selectedBank == 3) {
            if (bankBindings.dropdownCopyBankYellow != null) {
                bankBindings.dropdownCopyBankYellow.gameObject.SetActive(false);
            }
            if (bankBindings.dropdownCopyBankBlue != null) {
                bankBindings.dropdownCopyBankBlue.gameObject.SetActive(false);
            }
            if (bankBindings.dropdownCopyBankRed != null) {
                bankBindings.dropdownCopyBankRed.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Swaps the dropdowns first, then disables and tints the selected bank's button and enables
    /// the other two. Every button is null-checked, so bindings may leave any of them unset.
    /// </summary>
    protected void UpdateBankPanel() {
        UpdateCopyBankTargets();

        if (selectedBank == 1) {
            //disable yellow button
            if(bankBindings.buttonBankYellow != null) {
                DisableBankButton(bankBindings.buttonBankYellow);
            }
            if (bankBindings.buttonBankYellow != null) {
                bankBindings.buttonBankYellow.GetComponentsInChildren<Image>()[1].color = COLOR_BANK_1;
            }            

            //enable blue button
            if (bankBindings.buttonBankBlue != null) {
                EnableBankButton(bankBindings.buttonBankBlue);
            }

            //enable red button
            if (bankBindings.buttonBankRed != null) {
                EnableBankButton(bankBindings.buttonBankRed);
            }            
        } else {
            if (selectedBank == 2) {
                //enable yellow button
                if (bankBindings.buttonBankYellow != null) {
                    EnableBankButton(bankBindings.buttonBankYellow);
                }
                
                //disable blue button
                if (bankBindings.buttonBankBlue != null) {
                    DisableBankButton(bankBindings.buttonBankBlue);
                }
                if (bankBindings.buttonBankBlue != null) {
                    bankBindings.buttonBankBlue.GetComponentsInChildren<Image>()[1].color = COLOR_BANK_2;
                }                

                //enable red button
                if (bankBindings.buttonBankRed != null) {
                    EnableBankButton(bankBindings.buttonBankRed);
                }

                
            } else if (selectedBank == 3) {
                //enable yellow button
                if (bankBindings.buttonBankYellow != null) {
                    EnableBankButton(bankBindings.buttonBankYellow);
                }

                //enable blue button
                if (bankBindings.buttonBankBlue != null) {
                    EnableBankButton(bankBindings.buttonBankBlue);
                }

                //disable red button
                if (bankBindings.buttonBankRed != null) {
                    DisableBankButton(bankBindings.buttonBankRed);
                }
                if (bankBindings.buttonBankRed != null) {
                    bankBindings.buttonBankRed.GetComponentsInChildren<Image>()[1].color = COLOR_BANK_3;
                }                
            }
        }
    }

    /// <summary>
    /// Each bank handler stores the bank, redraws the panel and then calls Init.
    /// </summary>
    public void OnClickButtonBank1() {
        selectedBank = 1;
        this.UpdateBankPanel();
        this.Init();
    }

    public void OnClickButtonBank2() {
        selectedBank = 2;
        this.UpdateBankPanel();
        this.Init();
    }

    public void OnClickButtonBank3() {
        selectedBank = 3;
        this.UpdateBankPanel();
        this.Init();
    }

    /// <summary>
    /// Receives the bank number computed by OnClickButtonCopyBank.
    /// </summary>
    public abstract void CopyBank(int targetBank);

    /// <summary>
    /// Maps the visible dropdown's index to a bank number that leaves out the selected bank. From
    /// bank 2, index 0 gives bank 1 and index 1 gives bank 3. From bank 3, index 0 gives bank 1 and
    /// index 1 gives bank 2.
    /// </summary>
    public void OnClickButtonCopyBank() {
        int targetBank = 0;
        if (this.selectedBank == 1) {
            if (bankBindings.dropdownCopyBankYellow != null) {
                // Bank 1 offsets the index by two, so index 0 gives bank 2 and index 1 gives bank
                // 3. Without a bound dropdown, bank 1 copies to bank 2.
                targetBank = bankBindings.dropdownCopyBankYellow.value + 2;
            } else {
                targetBank = 2;
            }
            this.CopyBank(targetBank);
        } else if (this.selectedBank == 2) {
            if (bankBindings.dropdownCopyBankBlue != null) {
                int dropdownValue = bankBindings.dropdownCopyBankBlue.value;
                if (dropdownValue == 0) {
                    targetBank = 1;
                } else if (dropdownValue == 1) {
                    targetBank = 3;
                }
            } else {
                // With no blue dropdown bound, bank 2 copies to bank 1.
                targetBank = 1;
            }
            this.CopyBank(targetBank);
        } else if (this.selectedBank == 3) {
            if (bankBindings.dropdownCopyBankRed != null) {
                int dropdownValue = bankBindings.dropdownCopyBankRed.value;
                if (dropdownValue == 0) {
                    targetBank = 1;
                } else if (dropdownValue == 1) {
                    targetBank = 2;
                }
                // For bank 3, CopyBank is called only when the red dropdown is bound.
                this.CopyBank(targetBank);
            }
        }
    }

}
