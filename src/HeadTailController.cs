/*
 * Edits the per-bank head and tail gyro settings held in axonModel. Awake binds the scene's
 * HeadTailBindings to the banked base class. Init loads the selected bank while SceneInitialized
 * is false, so the change handlers stay inert during loading. While the panel is shown, Update
 * refreshes gyro availability from native data about every half second and reloads the widgets
 * from the model. Each handler writes one widget into the selected bank's field, and CopyBank
 * writes every shown value into another bank. Head gain has only a bank 3 field, so banks 1 and 2
 * show that value locked and hidden.
 */
using RenveTor;
using UnityEngine;
using UnityEngine.UI;

public class HeadTailController : BankedSceneController
{
    HeadTailBindings bindings;
    /// <summary>
    /// Seconds since the last refresh in Update. It keeps growing while the panel is hidden.
    /// </summary>
    float timePassed = 0f;
    /// <summary>
    /// Panel name checked with appController.IsPanelShown; it is set in Awake before any Update
    /// runs.
    /// </summary>
    string headTailSceneName;
    

    public override void Awake()
    {
        base.Awake();
        // Indexing [0] throws if no HeadTailBindings exists, and with several the call does not
        // fix which one is taken.
        this.bindings = (HeadTailBindings)FindObjectsOfType(typeof(HeadTailBindings))[0];
        this.SetBankBindings(bindings);
        this.headTailSceneName = "HeadTail";
    }

    public override void Init()
    {
        this.UpdateBankAndTailGyroAvailabilty();
        base.Init();
        // Cleared after base.Init. The handlers ignore widget changes until the flag is set true
        // at the end of this method.
        this.SceneInitialized = false;
        if (SingletonComponent<MenuBindings>.instance != null)
        {
            SetActiveMenuButton(SingletonComponent<MenuBindings>.instance.buttonHeadTail);
        }
        // With no model the widgets keep their values, but the scene is still marked initialized.
        if (axonModel != null)
        {
            this.UpdateBankedValues();
        }
        this.SceneInitialized = true;
    }


    public void Update()
    {
        // The refresh fires on the first frame where more than 0.5 s has built up while the panel
        // is shown, which is roughly every 30 frames at 60 fps. If half a second passed while the
        // panel was hidden, it fires on the first frame after the panel reappears.
        timePassed = timePassed + Time.deltaTime;
        if (appController.IsPanelShown(headTailSceneName) && timePassed > 0.5f)
        {
            // Order matters: the adapter first updates the model's availability values, then the
            // widgets are reloaded from the model. Any widget state not yet in the model is
            // replaced with the model's values.
            this.UpdateGyroAvailability();
            this.UpdateBankAndTailGyroAvailabilty();
            this.UpdateBankedValues();
            // Reset to zero rather than reduced by 0.5, so the triggering frame's overshoot is
            // dropped and the next interval is never shorter than half a second.
            timePassed = 0f;
        }
    }

    private unsafe void UpdateGyroAvailability()
    {
        // fixed pins RenveTorProcess.BD32_ARRAY so the garbage collector cannot move it while the
        // adapter reads through bd32. The pointer is valid only inside this block, so the adapter
        // must not keep it.
        fixed (NativeMethods.bd32_t* bd32 = &RenveTorProcess.BD32_ARRAY)
        {
            axonAdapter.UpdateGyroAvailabilityValues(axonModel, bd32);
        }
    }

    /// <summary>
    /// Hides the head gain slider and its label in banks 1 and 2, which have no head gain field of
    /// their own. Any other bank value shows them, including values outside 1 to 3.
    /// </summary>
    private void DisableGyroGainHead()
    {
        if (this.selectedBank == 1 || this.selectedBank == 2)
        {
            this.bindings.gyroGainHead.gameObject.SetActive(false);
            this.bindings.gyroGainHeadText.gameObject.SetActive(false);
        }
        else
        {
            this.bindings.gyroGainHead.gameObject.SetActive(true);
            this.bindings.gyroGainHeadText.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Applies the same bank rule to the tail gain slider and its label.
    /// </summary>
    private void DisableGyroGainTail()
    {
        if (this.selectedBank == 1 || this.selectedBank == 2)
        {
            this.bindings.gyroGainTail.gameObject.SetActive(false);
            this.bindings.gyroGainTailText.gameObject.SetActive(false);
        }
        else
        {
            this.bindings.gyroGainTail.gameObject.SetActive(true);
            this.bindings.gyroGainTailText.gameObject.SetActive(true);
        }
    }

    private void UpdateBankAndTailGyroAvailabilty()
    {
    }

    public override void UpdateBankedValues()
    {
        // Loads the selected bank's model values into the widgets. Each widget is null-checked, so
        // an unassigned binding is skipped rather than throwing. A bank outside 1 to 3 loads
        // nothing.
        if (selectedBank == 1)
        {
            // Banks 1 and 2 display Bank3HeadGain with the slider locked; DisableGyroGainHead at
            // the end also hides it.
            if (this.bindings.gyroGainHead != null)
            {
                this.bindings.gyroGainHead.Interactable = false;
            }
            if (this.bindings.gyroGainHead != null)
            {
                bindings.gyroGainHead.Value = axonModel.Bank3HeadGain;
            }
            if (this.bindings.ratioAileronElevatorHead != null)
            {
                bindings.ratioAileronElevatorHead.Value = axonModel.Bank1RatioAileronElevator;
            }
            if (this.bindings.bypassHead != null)
            {
                bindings.bypassHead.Value = axonModel.Bank1HeadBypass;
            }
            if (this.bindings.agilityHead != null)
            {
                bindings.agilityHead.Value = axonModel.Bank1HeadAgility;
            }
            if (this.bindings.decayRateHead != null)
            {
                bindings.decayRateHead.Value = axonModel.Bank1HeadDecay;
            }
            // The altitude hold range widget maps to the HeadDecayClip fields. CopyBank and
            // OnAltitudeHoldRangeHeadValueChanged use the same pairing, so change all three
            // together.
            if (this.bindings.altitudeHoldRangeHead != null)
            {
                bindings.altitudeHoldRangeHead.Value = axonModel.Bank1HeadDecayClip;
            }
            if (this.bindings.elevatorFilterHead != null)
            {
                bindings.elevatorFilterHead.Value = axonModel.Bank1HeadElevatorFilter;
            }
            // Tail gain, unlike head gain, has a separate field in each bank.
            if (this.bindings.gyroGainTail != null)
            {
                bindings.gyroGainTail.Value = axonModel.Bank1TailGain;
            }
            if (this.bindings.pGainTail != null)
            {
                bindings.pGainTail.Value = axonModel.Bank1TailPGain;
            }
            if (this.bindings.dGainTail != null)
            {
                bindings.dGainTail.Value = axonModel.Bank1TailDGain;
            }
            if (this.bindings.agilityTail != null)
            {
                bindings.agilityTail.Value = axonModel.Bank1TailAgility;
            }
            if (this.bindings.delayTail != null)
            {
                bindings.delayTail.Value = axonModel.Bank1TailDelay;
            }
            if (this.bindings.revoMixTail != null)
            {
                bindings.revoMixTail.Value = axonModel.Bank1RevoMix;
            }
        }
        else if(selectedBank == 2)
        {
            if (this.bindings.gyroGainHead != null)
            {
                this.bindings.gyroGainHead.Interactable = false;
            }
            if (this.bindings.gyroGainHead != null)
            {
                bindings.gyroGainHead.Value = axonModel.Bank3HeadGain;
            }
            if (this.bindings.ratioAileronElevatorHead != null)
            {
                bindings.ratioAileronElevatorHead.Value = axonModel.Bank2RatioAileronElevator;
            }
            if (this.bindings.bypassHead != null)
            {
                bindings.bypassHead.Value = axonModel.Bank2HeadBypass;
            }
            if (this.bindings.agilityHead != null)
            {
                bindings.agilityHead.Value = axonModel.Bank2HeadAgility;
            }
            if (this.bindings.decayRateHead != null)
            {
                bindings.decayRateHead.Value = axonModel.Bank2HeadDecay;
            }
            if (this.bindings.altitudeHoldRangeHead != null)
            {
                bindings.altitudeHoldRangeHead.Value = axonModel.Bank2HeadDecayClip;
            }
            if (this.bindings.elevatorFilterHead != null)
            {
                bindings.elevatorFilterHead.Value = axonModel.Bank2HeadElevatorFilter;
            }
            if (this.bindings.gyroGainTail != null)
            {
                bindings.gyroGainTail.Value = axonModel.Bank2TailGain;
            }
            if (this.bindings.pGainTail != null)
            {
                bindings.pGainTail.Value = axonModel.Bank2TailPGain;
            }
            if (this.bindings.dGainTail != null)
            {
                bindings.dGainTail.Value = axonModel.Bank2TailDGain;
            }
            if (this.bindings.agilityTail != null)
            {
                bindings.agilityTail.Value = axonModel.Bank2TailAgility;
            }
            if (this.bindings.delayTail != null)
            {
                bindings.delayTail.Value = axonModel.Bank2TailDelay;
            }
            if (this.bindings.revoMixTail != null)
            {
                bindings.revoMixTail.Value = axonModel.Bank2RevoMix;
            }
        }
        else if(selectedBank == 3)
        {
            // Only bank 3 unlocks the head gain slider, whose edits go straight to Bank3HeadGain.
            if (this.bindings.gyroGainHead != null)
            {
                this.bindings.gyroGainHead.Interactable = true;
            }
            if (this.bindings.gyroGainHead != null)
            {
                bindings.gyroGainHead.Value = axonModel.Bank3HeadGain;
            }
            if (this.bindings.ratioAileronElevatorHead != null)
            {
                bindings.ratioAileronElevatorHead.Value = axonModel.Bank3RatioAileronElevator;
            }
            if (this.bindings.bypassHead != null)
            {
                bindings.bypassHead.Value = axonModel.Bank3HeadBypass;
            }
            if (this.bindings.agilityHead != null)
            {
                bindings.agilityHead.Value = axonModel.Bank3HeadAgility;
            }
            if (this.bindings.decayRateHead != null)
            {
                bindings.decayRateHead.Value = axonModel.Bank3HeadDecay;
            }
            if (this.bindings.altitudeHoldRangeHead != null)
            {
                bindings.altitudeHoldRangeHead.Value = axonModel.Bank3HeadDecayClip;
            }
            if (this.bindings.elevatorFilterHead != null)
            {
                bindings.elevatorFilterHead.Value = axonModel.Bank3HeadElevatorFilter;
            }
            if (this.bindings.gyroGainTail != null)
            {
                bindings.gyroGainTail.Value = axonModel.Bank3TailGain;
            }
            if (this.bindings.pGainTail != null)
            {
                bindings.pGainTail.Value = axonModel.Bank3TailPGain;
            }
            if (this.bindings.dGainTail != null)
            {
                bindings.dGainTail.Value = axonModel.Bank3TailDGain;
            }
            if (this.bindings.agilityTail != null)
            {
                bindings.agilityTail.Value = axonModel.Bank3TailAgility;
            }
            if (this.bindings.delayTail != null)
            {
                bindings.delayTail.Value = axonModel.Bank3TailDelay;
            }
            if (this.bindings.revoMixTail != null)
            {
                bindings.revoMixTail.Value = axonModel.Bank3RevoMix;
            }
        }
        // Runs for every bank value, after the widgets are loaded, so head gain visibility always
        // follows the current bank.
        DisableGyroGainHead();
    }

    /// <summary>
    /// Writes the values now shown, which are the selected bank's, into the target bank. For
    /// example, with bank 1 shown and tail P gain 50, CopyBank(2) sets Bank2TailPGain to 50. The
    /// widgets are not reloaded, and a target outside 1 to 3 changes nothing.
    /// </summary>
    public override void CopyBank(int targetBank)
    {
        if (targetBank == 1)
        {
            if (this.bindings.ratioAileronElevatorHead != null)
            {
                axonModel.Bank1RatioAileronElevator = bindings.ratioAileronElevatorHead.Value;
            }
            if (this.bindings.bypassHead != null)
            {
                axonModel.Bank1HeadBypass = bindings.bypassHead.Value;
            }
            if (this.bindings.agilityHead != null)
            {
                axonModel.Bank1HeadAgility = bindings.agilityHead.Value;
            }
            if (this.bindings.decayRateHead != null)
            {
                axonModel.Bank1HeadDecay = bindings.decayRateHead.Value;
            }
            if (this.bindings.altitudeHoldRangeHead != null)
            {
                axonModel.Bank1HeadDecayClip = bindings.altitudeHoldRangeHead.Value;
            }
            if (this.bindings.elevatorFilterHead != null)
            {
                axonModel.Bank1HeadElevatorFilter = bindings.elevatorFilterHead.Value;
            }
            if (this.bindings.gyroGainTail != null)
            {
                axonModel.Bank1TailGain = bindings.gyroGainTail.Value;
            }
            if (this.bindings.pGainTail != null)
            {
                axonModel.Bank1TailPGain = bindings.pGainTail.Value;
            }
            if (this.bindings.dGainTail != null)
            {
                axonModel.Bank1TailDGain = bindings.dGainTail.Value;
            }
            if (this.bindings.agilityTail != null)
            {
                axonModel.Bank1TailAgility = bindings.agilityTail.Value;
            }
            if (this.bindings.delayTail != null)
            {
                axonModel.Bank1TailDelay = bindings.delayTail.Value;
            }
            if (this.bindings.revoMixTail != null)
            {
                axonModel.Bank1RevoMix = bindings.revoMixTail.Value;
            }
        }
        else if(targetBank == 2)
        {
            if (this.bindings.ratioAileronElevatorHead != null)
            {
                axonModel.Bank2RatioAileronElevator = bindings.ratioAileronElevatorHead.Value;
            }
            if (this.bindings.bypassHead != null)
            {
                axonModel.Bank2HeadBypass = bindings.bypassHead.Value;
            }
            if (this.bindings.agilityHead != null)
            {
                axonModel.Bank2HeadAgility = bindings.agilityHead.Value;
            }
            if (this.bindings.decayRateHead != null)
            {
                axonModel.Bank2HeadDecay = bindings.decayRateHead.Value;
            }
            if (this.bindings.altitudeHoldRangeHead != null)
            {
                axonModel.Bank2HeadDecayClip = bindings.altitudeHoldRangeHead.Value;
            }
            if (this.bindings.elevatorFilterHead != null)
            {
                axonModel.Bank2HeadElevatorFilter = bindings.elevatorFilterHead.Value;
            }
            if (this.bindings.gyroGainTail != null)
            {
                axonModel.Bank2TailGain = bindings.gyroGainTail.Value;
            }
            if (this.bindings.pGainTail != null)
            {
                axonModel.Bank2TailPGain = bindings.pGainTail.Value;
            }
            if (this.bindings.dGainTail != null)
            {
                axonModel.Bank2TailDGain = bindings.dGainTail.Value;
            }
            if (this.bindings.agilityTail != null)
            {
                axonModel.Bank2TailAgility = bindings.agilityTail.Value;
            }
            if (this.bindings.delayTail != null)
            {
                axonModel.Bank2TailDelay = bindings.delayTail.Value;
            }
            if (this.bindings.revoMixTail != null)
            {
                axonModel.Bank2RevoMix = bindings.revoMixTail.Value;
            }
        }
        else if(targetBank == 3)
        {
            // Only bank 3 has a head gain field, so only this branch copies it.
            if (this.bindings.gyroGainHead != null)
            {
                axonModel.Bank3HeadGain = bindings.gyroGainHead.Value;
            }
            if (this.bindings.ratioAileronElevatorHead != null)
            {
                axonModel.Bank3RatioAileronElevator = bindings.ratioAileronElevatorHead.Value;
            }
            if (this.bindings.bypassHead != null)
            {
                axonModel.Bank3HeadBypass = bindings.bypassHead.Value;
            }
            if (this.bindings.agilityHead != null)
            {
                axonModel.Bank3HeadAgility = bindings.agilityHead.Value;
            }
            if (this.bindings.decayRateHead != null)
            {
                axonModel.Bank3HeadDecay = bindings.decayRateHead.Value;
            }
            if (this.bindings.altitudeHoldRangeHead != null)
            {
                axonModel.Bank3HeadDecayClip = bindings.altitudeHoldRangeHead.Value;
            }
            if (this.bindings.elevatorFilterHead != null)
            {
                axonModel.Bank3HeadElevatorFilter = bindings.elevatorFilterHead.Value;
            }
            if (this.bindings.gyroGainTail != null)
            {
                axonModel.Bank3TailGain = bindings.gyroGainTail.Value;
            }
            if (this.bindings.pGainTail != null)
            {
                axonModel.Bank3TailPGain = bindings.pGainTail.Value;
            }
            if (this.bindings.dGainTail != null)
            {
                axonModel.Bank3TailDGain = bindings.dGainTail.Value;
            }
            if (this.bindings.agilityTail != null)
            {
                axonModel.Bank3TailAgility = bindings.agilityTail.Value;
            }
            if (this.bindings.delayTail != null)
            {
                axonModel.Bank3TailDelay = bindings.delayTail.Value;
            }
            if (this.bindings.revoMixTail != null)
            {
                axonModel.Bank3RevoMix = bindings.revoMixTail.Value;
            }
        }
    }

    #region Head
    /// <summary>
    /// Writes to Bank3HeadGain whatever bank is selected; in banks 1 and 2 this slider is locked
    /// and hidden by UpdateBankedValues.
    /// </summary>
    public void OnGyroGainHeadValueChanged()
    {
        if (this.bindings.gyroGainHead != null && SceneInitialized)
        {
            int gainHead = bindings.gyroGainHead.Value;
            axonModel.Bank3HeadGain = gainHead;
        }
    }

    public void OnRatioAileronElevatorValueChanged()
    {
        // A missing widget or a scene still loading leaves the model unchanged.
        if (this.bindings.ratioAileronElevatorHead != null && this.SceneInitialized)
        {
            int ratioAileronElevatorHead = bindings.ratioAileronElevatorHead.Value;


            // Routes the value to the selected bank. With selectedBank 3 and the slider at 60,
            // Bank3RatioAileronElevator becomes 60. Any other bank number writes nothing.
            if (selectedBank == 1)
            {
                axonModel.Bank1RatioAileronElevator = ratioAileronElevatorHead;
            }
            else if (selectedBank == 2)
            {
                axonModel.Bank2RatioAileronElevator = ratioAileronElevatorHead;
            }
            else if (selectedBank == 3)
            {
                axonModel.Bank3RatioAileronElevator = ratioAileronElevatorHead;
            }
        }
    }

    public void OnBypassHeadValueChanged()
    {
        if (this.bindings.bypassHead != null && this.SceneInitialized)
        {
            int bypassHead = bindings.bypassHead.Value;

            // Only the selected bank's bypass changes; the other two keep their values until
            // CopyBank overwrites them.
            if (selectedBank == 1)
            {
                axonModel.Bank1HeadBypass = bypassHead;
            }
            else if (selectedBank == 2)
            {
                axonModel.Bank2HeadBypass = bypassHead;
            }
            else if (selectedBank == 3)
            {
                axonModel.Bank3HeadBypass = bypassHead;
            }
        }
    }

    public void OnAgilityHeadValueChanged()
    {
        if (this.bindings.agilityHead != null && this.SceneInitialized)
        {
            int agilityHead = bindings.agilityHead.Value;

             // Same routing as the other head handlers, so an edit while bank 2 is shown touches
             // only Bank2HeadAgility.
             if (selectedBank == 1)
             {
                axonModel.Bank1HeadAgility = agilityHead;
             }
             else if(selectedBank == 2)
             {
                axonModel.Bank2HeadAgility = agilityHead;
             }
             else if(selectedBank == 3)
             {
                 axonModel.Bank3HeadAgility= agilityHead;
             }

        }
    }

    public void OnDecayRateHeadValueChanged()
    {
        if (this.bindings.decayRateHead != null && this.SceneInitialized)
        {
            int decayRateHead = bindings.decayRateHead.Value;

             // The decay rate widget and the HeadDecay fields pair up here, in UpdateBankedValues
             // and in CopyBank alike.
             if (selectedBank == 1)
             {
                axonModel.Bank1HeadDecay = decayRateHead;
             }
             else if(selectedBank == 2)
             {
                axonModel.Bank2HeadDecay = decayRateHead;
             }
             else if(selectedBank == 3)
             {
                axonModel.Bank3HeadDecay = decayRateHead;
             }
        }
    }

    public void OnAltitudeHoldRangeHeadValueChanged()
    {
        if (this.bindings.altitudeHoldRangeHead != null && this.SceneInitialized)
        {
            int altitudeHoldRangeHead = bindings.altitudeHoldRangeHead.Value;

            // Stored in the selected bank's HeadDecayClip field, the field the altitude hold range
            // widget is loaded from.
            if (selectedBank == 1)
            {
                axonModel.Bank1HeadDecayClip = altitudeHoldRangeHead;
            }
            else if(selectedBank == 2)
            {
                axonModel.Bank2HeadDecayClip = altitudeHoldRangeHead;
            }
            else if(selectedBank == 3)
            {
                axonModel.Bank3HeadDecayClip = altitudeHoldRangeHead;
            }
        }
    }

    public void OnElevatorFilterHeadValueChanged()
    {
        if (this.bindings.elevatorFilterHead != null && this.SceneInitialized)
        {
            int elevatorFilterHead = bindings.elevatorFilterHead.Value;

            // The elevator filter follows the same per-bank rule as the other head settings.
            if (selectedBank == 1)
            {
                axonModel.Bank1HeadElevatorFilter = elevatorFilterHead;
            }
            else if(selectedBank == 2)
            {
                axonModel.Bank2HeadElevatorFilter = elevatorFilterHead;
            }
            else if(selectedBank == 3)
            {
                axonModel.Bank3HeadElevatorFilter = elevatorFilterHead;
            }
        }
    }
    #endregion Head

    #region Tail

    public void OnGyroGainTailValueChanged()
    {
        if (this.bindings.gyroGainTail != null && this.SceneInitialized)
        {
            int gainTail = bindings.gyroGainTail.Value;

            // Tail gain is stored per bank, so this handler follows selectedBank, unlike the head
            // gain handler.
            if (selectedBank == 1)
            {
                axonModel.Bank1TailGain = gainTail;
            }
            else if(selectedBank == 2)
            {
                axonModel.Bank2TailGain = gainTail;
            }
            else if(selectedBank == 3)
            {
                axonModel.Bank3TailGain = gainTail;
            }
        }
    }

    public void OnPGainTailValueChanged()
    {
        if (this.bindings.pGainTail != null && this.SceneInitialized)
        {
            int pGainTail = bindings.pGainTail.Value;

            // Editing P gain in bank 1 leaves banks 2 and 3 unchanged until CopyBank writes them.
            if (selectedBank == 1)
            {
                axonModel.Bank1TailPGain = pGainTail;
            }
            else if(selectedBank == 2)
            {
                axonModel.Bank2TailPGain = pGainTail;
            }
            else if(selectedBank == 3)
            {
                axonModel.Bank3TailPGain = pGainTail;
            }
        }
    }

    public void OnDGainTailValueChanged()
    {
        if (this.bindings.dGainTail != null && this.SceneInitialized)
        {
            int dGainTail = bindings.dGainTail.Value;

             // D gain shares the guard and routing of P gain; a bank number outside 1 to 3 writes
             // nothing.
             if (selectedBank == 1)
             {
                axonModel.Bank1TailDGain = dGainTail;
             }
             else if(selectedBank == 2)
             {
                axonModel.Bank2TailDGain = dGainTail;
             }
             else if(selectedBank == 3)
             {
                axonModel.Bank3TailDGain = dGainTail;
             }
        }
    }

    public void OnAgilityTailValueChanged()
    {
        if (this.bindings.agilityTail != null && this.SceneInitialized)
        {
            int agilityTail = bindings.agilityTail.Value;
             // Agility for the tail goes to the TailAgility fields, separate from the HeadAgility
             // fields used by the head handler.
             if (selectedBank == 1)
             {
                axonModel.Bank1TailAgility = agilityTail;
             }
             else if(selectedBank == 2)
             {
                axonModel.Bank2TailAgility = agilityTail;
             }
             else if(selectedBank == 3)
             {
                axonModel.Bank3TailAgility = agilityTail;
             }
        }
    }

    public void OnDelayTailValueChanged()
    {
        if (this.bindings.delayTail != null && this.SceneInitialized)
        {
            int delayTail = bindings.delayTail.Value;

            // Only the selected bank's delay is updated; the half-second refresh in Update then
            // reloads the same value from the model.
            if (selectedBank == 1)
            {
                axonModel.Bank1TailDelay = delayTail;
            } 
            else if(selectedBank == 2)
            {
                axonModel.Bank2TailDelay = delayTail;
            }
            else if(selectedBank == 3)
            {
                axonModel.Bank3TailDelay = delayTail;
            }
        }
    }
    public void OnRevoMixTailValueChanged()
    {
        if (this.bindings.revoMixTail != null && this.SceneInitialized)
        {
            int revoMixTail = bindings.revoMixTail.Value;

            // Revo mix is stored in the BankNRevoMix fields and is loaded and copied together with
            // the tail widgets.
            if (selectedBank == 1)
            {
                axonModel.Bank1RevoMix = revoMixTail;
            } 
            else if(selectedBank == 2)
            {
                axonModel.Bank2RevoMix = revoMixTail;
            } 
            else if(selectedBank == 3)
            {
                axonModel.Bank3RevoMix = revoMixTail;
            } 

        } 
    }

    #endregion


}
