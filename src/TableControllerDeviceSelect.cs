/*
 * Lists devices as rows with radio toggles and keeps track of the selected device. The connect
 * button is interactable only while a device is selected. SetTableModel clears the rows and
 * repopulates them asynchronously through Helper_Populator. CreateObject wires each row's toggle
 * into the shared group and the selection handler.
 */
using RenveTor;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;


public class TableControllerDeviceSelect : Helper_Populator<Device>
{
    public ToggleGroup toggleGroup;
    public Button connectButton;
    private Device selectedDevice = null;
    private List<Device> deviceList = new List<Device>();

    public Device SelectedDevice
    {
        get
        {
            return selectedDevice;
        }
        set
        {
            selectedDevice = value;
        }
    }

    /// <summary>
    /// Called when the state of a radio button is changed.
    /// </summary>
    public void OnToggleValueChanged(bool value, Toggle checkbox, Device device) 
    {        
        Debug.Log("toggle value changed to " + value);
        // Any toggle turning off clears the selection, whichever device that toggle belongs to.
        if(value == true)
        {
            selectedDevice = device;
        }
        else
        {
            selectedDevice = null;
        }

        if (selectedDevice != null)
        {
            Debug.Log("selected device name is " + selectedDevice.name);
            connectButton.interactable = true;
        }
        else
        {            
            connectButton.interactable = false;
        }       
    }

    public void SetTableModel(List<Device> devices)
    {
        Clear();
        // The caller's list is stored by reference, not copied, and the old rows are cleared
        // before the new ones are populated.
        deviceList = devices;
        PopulateAsync(deviceList.ToArray());
    }

    public override void CreateObject(Device source, GameObject obj, int index)
    {
        LineBinding bindings = obj.GetComponent<LineBinding>();
        // Putting every row's toggle in one ToggleGroup makes the toggles mutually exclusive.
        bindings.checkbox.group = toggleGroup;
        bindings.checkbox.onValueChanged.AddListener((bool value) => 
        {            
            // The lambda reads bindings.device when the event fires, not when the listener is
            // added.
            OnToggleValueChanged(value, bindings.checkbox, bindings.device);            
        });
        bindings.Init(source);
    }    
}
