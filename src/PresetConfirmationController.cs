/*
 * Confirms or rolls back a pending change to model size and flight style. Apply first writes the
 * current AxonModel into the pinned native array through the AxonAdapter, then applies presets for
 * the model's size and style and hides the panel. Cancel restores the stored old size and style,
 * refreshes the dashboard drop-downs, and hides the panel.
 */
using UnityEngine;
using RenveTor;
using uGUIPanelManager;

public class PresetConfirmationController : MonoBehaviour
{
    private string PRESET_CONFIRMATION_PANEL_NAME = "PresetConfirmation";

    /// <summary>
    /// Sets the presets.
    /// </summary>
    public unsafe void OnApplyClick()
    {        
        AxonModel axonModel = SingletonComponent<AppController>.instance.AxonModel;
        // The array is pinned so its address cannot move while the adapter writes through the
        // pointer; the pointer is valid only inside this block.
        fixed (NativeMethods.bd32_t* bd32 = &RenveTorProcess.BD32_ARRAY)
        {            
            SingletonComponent<AppController>.instance.AxonAdapter.WriteToBDProcessFromModel(axonModel, bd32);
        }        
        // Presets are applied after the device write and take their size and style from the model
        // as it stands.
        ApplyPresets(axonModel.ModelSize, axonModel.FlightStyle);
    }

    /// <summary>
    /// Hide panel -> dialog gets canceled.
    /// </summary>
    public void OnCancelClick()
    {
        AxonModel model = SingletonComponent<AppController>.instance.AxonModel;
        // The values saved as OldModelSize and OldFlightStyle are restored before the drop-downs
        // are refreshed, so the refresh shows the restored values.
        model.ModelSize = model.OldModelSize;
        model.FlightStyle = model.OldFlightStyle;
        DashboardController dashboardController = GameObject.FindObjectOfType<DashboardController>();
        dashboardController.UpdateModelSizeAndFlightStyleDropDown();
        HidePanel();
    }

    /// <summary>
    /// Hides the preset confirmation panel.
    /// </summary>
    private void HidePanel()
    {        
        uGUIManager.HidePanel(PRESET_CONFIRMATION_PANEL_NAME);
    }

    public void ApplyPresets(AxonModel.AxonModelSize modelSize, AxonModel.AxonFlightStyle flightStyle)
    {
        SingletonComponentSelf<PresetValues>.instance.Set(modelSize, flightStyle);                
        Debug.Log("apply presets");
        HidePanel();
    }
}
