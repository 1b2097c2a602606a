/*
 * Keeps the governor settings screen and the shared axonModel in step. Awake finds the scene's
 * GovernorBindings and hands them to the banked base class. Init fills each widget from the model
 * while SceneInitialized is false, so the numeric change handlers, which return early until it is
 * true, do not write back during loading. Proportional hardness is the only setting stored per
 * bank: UpdateBankedValues shows the selected bank's value, and CopyBank writes the shown value
 * into another bank.
 */
using RenveTor;
using UnityEngine;
using UnityEngine.UI;

public class GovernorController : BankedSceneController
{
    GovernorBindings bindings;

    public override void Awake()
    {
        base.Awake();
        // FindObjectsOfType returns every active GovernorBindings. Indexing [0] throws if the
        // scene has none, and with several the call does not fix which one is taken.
        this.bindings = (GovernorBindings)FindObjectsOfType(typeof(GovernorBindings))[0];
        this.SetBankBindings(bindings);
    }


    public override void Init()
    {
        base.Init();
        this.SceneInitialized = false;
        if (SingletonComponent<MenuBindings>.instance != null)
        {
            this.SetActiveMenuButton(SingletonComponent<MenuBindings>.instance.buttonGovernor);
        }
        // With no model the widgets keep their current values, yet the scene is still marked
        // initialized at the end.
        if (axonModel != null)
        {
            // The dropdown index is cast straight to AxonGovernorMode, so the dropdown's option
            // order must match the enum's numbering.
            bindings.governorMode.value = (int)axonModel.GovernorMode;
            bindings.governorDelay.Value = axonModel.GovernorDelay;
            bindings.channelGasStop.Value = axonModel.ChannelGasStop;
            bindings.channelGasMax.Value = axonModel.ChannelGasMaximumPosition;
            bindings.governorRampup.Value = axonModel.GovernorRampup;
            // Runs after the widgets are filled so that the labels and panels match the loaded
            // mode.
            this.OnGovernorModeChanged();
            this.UpdateBankedValues();
        }
        this.SceneInitialized = true;
    }

    /// <summary>
    /// Unlike the numeric handlers, this one writes the mode to the model even before
    /// SceneInitialized is set, and it needs a non-null axonModel.
    /// </summary>
    public void OnGovernorModeChanged()
    {
        int governorModeInt = bindings.governorMode.value;
        AxonModel.AxonGovernorMode governorMode = (AxonModel.AxonGovernorMode)governorModeInt;
        axonModel.GovernorMode = governorMode;

        Debug.Log("new governor mode is " + axonModel.GovernorMode);

        // Combustor mode shows the maximum gas position widgets. Electric mode hides them and uses
        // its own label for the gas stop channel.
        if (axonModel.GovernorMode == AxonModel.AxonGovernorMode.COMBUSTOR_HELI)
        {
            bindings.textChannelGasStop.text = Loca.Translate("BD__governor.gasChannelStopCombustor").ToUpper();
            bindings.channelGasMax.gameObject.SetActive(true);
            bindings.textChannelGasMax.gameObject.SetActive(true);
            bindings.panelControl.gameObject.SetActive(true);
            bindings.panelCopyBank.gameObject.SetActive(true);
            bindings.panelHardness.gameObject.SetActive(true);
        }
        else if (axonModel.GovernorMode == AxonModel.AxonGovernorMode.ELECTRIC_HELI)
        {
            bindings.textChannelGasStop.text = Loca.Translate("BD__governor.gasChannelStopElectric").ToUpper();
            bindings.channelGasMax.gameObject.SetActive(false);
            bindings.textChannelGasMax.gameObject.SetActive(false);
            bindings.panelControl.gameObject.SetActive(true);
            bindings.panelCopyBank.gameObject.SetActive(true);
            bindings.panelHardness.gameObject.SetActive(true);
        }
        else
        {
            // Any other mode hides the control, copy-bank and hardness panels. It leaves the gas
            // stop text and the maximum gas widgets as the last heli mode set them.
            bindings.panelControl.gameObject.SetActive(false);
            bindings.panelCopyBank.gameObject.SetActive(false);
            bindings.panelHardness.gameObject.SetActive(false);
        }


    }
    protected override void UpdateCopyBankTargets()
    {
    }

    public override void UpdateBankedValues()
    {
        // For example, selectedBank 2 loads Bank2ProportionalHardness. A bank outside 1 to 3
        // leaves the widget unchanged.
        if (selectedBank == 1)
        {
            bindings.proportionalHardness.Value = axonModel.Bank1ProportionalHardness;
        }
        else if (selectedBank == 2)
        {
            bindings.proportionalHardness.Value = axonModel.Bank2ProportionalHardness;
        }
        else if (selectedBank == 3)
        {
            bindings.proportionalHardness.Value = axonModel.Bank3ProportionalHardness;
        }
    }

    public override void CopyBank(int targetBank)
    {
        // Copies the value on screen, which is the selected bank's, into the target bank. With
        // bank 1 showing 40, CopyBank(3) sets Bank3ProportionalHardness to 40. The display is not
        // refreshed, and a target outside 1 to 3 changes nothing.
        if (targetBank == 1)
        {
            axonModel.Bank1ProportionalHardness = bindings.proportionalHardness.Value;
        }
        else if (targetBank == 2)
        {
            axonModel.Bank2ProportionalHardness = bindings.proportionalHardness.Value;
        }
        else if (targetBank == 3)
        {
            axonModel.Bank3ProportionalHardness = bindings.proportionalHardness.Value;
        }
    }

    public void OnGovernorDelayValueChanged()
    {
        // Ignored until Init has loaded every widget. After that, the widget value goes straight
        // into the model.
        if (this.SceneInitialized)
        {
            int governorDelay = bindings.governorDelay.Value;
            axonModel.GovernorDelay = governorDelay;
        }
    }

    public void OnGovernorGasMaxValueChanged()
    {
        if (this.SceneInitialized)
        {
            int channelGasMax = bindings.channelGasMax.Value;
            axonModel.ChannelGasMaximumPosition = channelGasMax;
        }
    }

    public void OnChannelGasStopValueChanged()
    {
        if (this.SceneInitialized)
        {
            int channelGasStop = bindings.channelGasStop.Value;
            axonModel.ChannelGasStop = channelGasStop;
        }
    }

    public void OnGovernorRampupValueChanged()
    {
        if (this.SceneInitialized)
        {
            int governorRampup = bindings.governorRampup.Value;
            axonModel.GovernorRampup = governorRampup;
        }
    }

    public void OnProportionalHardnessValueChanged()
    {
        if (this.SceneInitialized)
        {
            // The edit goes only to the bank now selected; other banks change only through
            // CopyBank.
            int proportionalHardness = bindings.proportionalHardness.Value;
            
             if (selectedBank == 1)
             {
                axonModel.Bank1ProportionalHardness = proportionalHardness;
             }
             else if(selectedBank == 2)
             {
                axonModel.Bank2ProportionalHardness = proportionalHardness;
             }
             else if (selectedBank == 3)
             {
                axonModel.Bank3ProportionalHardness = proportionalHardness;
             }
        }
    }
}
