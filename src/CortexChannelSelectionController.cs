/*
 * Shows the Cortex channel selection page for 16 channels in two banks. Awake finds the bindings
 * and registers them with the banked base class. Init refreshes stabilization data through
 * cortexAdapter, sets up each channel row and loads the selected bank. UpdateBankedValues fills
 * the rows from a bank, CopyBank writes the rows into a bank, and the handlers store each edit in
 * the selected bank. Channels that are not stabilized are greyed out, made non-interactive and
 * shown as off.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class CortexChannelSelectionController : CortexBankedSceneController
{
	public override void Awake()
	{
		base.Awake();
		this.bindings = (UnityEngine.Object.FindObjectsOfType(typeof(CortexChannelSelectionBindings))[0] as CortexChannelSelectionBindings);
		// Registering the bindings lets the base class work with this page's bank controls.
		base.SetBankBindings(this.bindings);
	}

	public override void Init()
	{
		base.Init();
		base.SetActiveMenuButton(SingletonComponent<CortexMenuBindings>.instance.buttonChannelSelection);
		// Refreshes the model's stabilized-channel data before the loop below asks
		// IsChannelStabilized.
		this.UpdateStabilizedChannels();
		// The channel count is fixed at 16, so each bindings array needs at least 16 entries.
		for (int i = 0; i < 16; i++)
		{
			if (this.cortexModel != null && this.cortexModel.IsChannelStabilized(i))
			{
				this.ActivateChannel(i);
				// The gain row is shown here, but UpdateBankedValues then hides it again if the
				// bank has the channel unselected. With no model every channel takes the else
				// branch.
				this.bindings.channelGainSliders[i].transform.parent.gameObject.SetActive(true);
				this.bindings.channelLabels[i].gameObject.SetActive(true);
			}
			else
			{
				this.SetChannelActivity(i, false);
				this.DeactivateChannel(i);
			}
		}
		if (this.cortexModel != null)
		{
			this.UpdateBankedValues();
		}
	}

	private unsafe void UpdateStabilizedChannels()
	{
		if (this.cortexModel != null)
		{
			// Pins BD32_ARRAY so the adapter gets a stable pointer for the length of the call.
			fixed (RenveTor.NativeMethods.bd32_t* bd32 = &RenveTor.RenveTorProcess.BD32_ARRAY)
			{
				this.cortexAdapter.UpdateStabilizedChannels(this.cortexModel, bd32);
			}
		}
	}

	private void DeactivateChannel(int i)
	{
		this.bindings.channelToggles[i].interactable = false;
		// Halves the opacity of the nearest CanvasGroup, which GetComponentInParent also looks for
		// on the toggle's own object.
		this.bindings.channelToggles[i].GetComponentInParent<CanvasGroup>().alpha = 0.5f;
		this.bindings.channelLabels[i].gameObject.SetActive(false);
	}

	private void ActivateChannel(int i)
	{
		this.bindings.channelToggles[i].interactable = true;
		this.bindings.channelToggles[i].GetComponentInParent<CanvasGroup>().alpha = 1f;
		this.bindings.channelLabels[i].gameObject.SetActive(true);
	}

	private void SetChannelActivity(int i, bool active)
	{
		// The gain row and the toggle follow 'active', and the toggle text switches between the
		// translated on and off labels.
		this.bindings.channelGainSliders[i].transform.parent.gameObject.SetActive(active);
		this.bindings.channelToggles[i].isOn = active;
		if (!active)
		{
			this.bindings.channelToggles[i].GetComponentInChildren<Text>().text = Loca.Translate("Cortex__deselection.channel.off");
		}
		else
		{
			this.bindings.channelToggles[i].GetComponentInChildren<Text>().text = Loca.Translate("Cortex__deselection.channel.on");
		}
	}

	public override void UpdateBankedValues()
	{
		// Both branches are the same except for the bank getters; any other selectedBank value
		// leaves the rows unchanged.
		if (this.selectedBank == 1)
		{
			for (int i = 0; i < 16; i++)
			{
				if (this.cortexModel.IsChannelStabilized(i))
				{
					this.ActivateChannel(i);
					// The gain is loaded even when the channel is unselected, so it is already set
					// if the user turns the channel on later.
					this.bindings.channelGainSliders[i].value = this.cortexModel.getBank1ChannelGyroGain(i);
					bool selected = this.cortexModel.getBank1ChannelSelection(i);
					this.SetChannelActivity(i, selected);
				}
				else
				{
					this.SetChannelActivity(i, false);
					this.DeactivateChannel(i);
				}
			}
		}
		else if (this.selectedBank == 2)
		{
			for (int j = 0; j < 16; j++)
			{
				if (this.cortexModel.IsChannelStabilized(j))
				{
					this.ActivateChannel(j);
					this.bindings.channelGainSliders[j].value = this.cortexModel.getBank2ChannelGyroGain(j);
					bool selected = this.cortexModel.getBank2ChannelSelection(j);
					this.SetChannelActivity(j, selected);
				}
				else
				{
					this.SetChannelActivity(j, false);
					this.DeactivateChannel(j);
				}
			}
		}
	}

	/// <summary>
	/// Copies all 16 rows, including unstabilized ones, which show as off. The cast truncates the
	/// slider value, for example 37.8 becomes 37.
	/// </summary>
	public override void CopyBank(int targetBank)
	{
		if (targetBank == 1)
		{
			for (int i = 0; i < 16; i++)
			{
				this.cortexModel.setBank1ChannelSelection(i, this.bindings.channelToggles[i].isOn);
				this.cortexModel.setBank1ChannelGyroGain(i, (int)this.bindings.channelGainSliders[i].value);
			}
		}
		else if (targetBank == 2)
		{
			for (int j = 0; j < 16; j++)
			{
				this.cortexModel.setBank2ChannelSelection(j, this.bindings.channelToggles[j].isOn);
				this.cortexModel.setBank2ChannelGyroGain(j, (int)this.bindings.channelGainSliders[j].value);
			}
		}
	}

	public void OnCheckboxValueChanged(int channel)
	{
		// Updates the label and gain row from the toggle and stores the selection in the current
		// bank only; the gain is left unchanged.
		if (this.bindings.channelToggles[channel].isOn)
		{
			this.bindings.channelToggles[channel].GetComponentInChildren<Text>().text = Loca.Translate("Cortex__deselection.channel.on");
			this.bindings.channelGainSliders[channel].transform.parent.gameObject.SetActive(true);
			if (this.selectedBank == 1)
			{
				this.cortexModel.setBank1ChannelSelection(channel, true);
			}
			else if (this.selectedBank == 2)
			{
				this.cortexModel.setBank2ChannelSelection(channel, true);
			}
		}
		else
		{
			this.bindings.channelToggles[channel].GetComponentInChildren<Text>().text = Loca.Translate("Cortex__deselection.channel.off");
			this.bindings.channelGainSliders[channel].transform.parent.gameObject.SetActive(false);
			if (this.selectedBank == 1)
			{
				this.cortexModel.setBank1ChannelSelection(channel, false);
			}
			else if (this.selectedBank == 2)
			{
				this.cortexModel.setBank2ChannelSelection(channel, false);
			}
		}
	}

	public void OnChannelGyroGainValueChanged(int index)
	{
		// The cast truncates the slider value toward zero before it is stored.
		int value = (int)this.bindings.channelGainSliders[index].value;
		if (this.selectedBank == 1)
		{
			this.cortexModel.setBank1ChannelGyroGain(index, value);
		}
		else if (this.selectedBank == 2)
		{
			this.cortexModel.setBank2ChannelGyroGain(index, value);
		}
	}

	private CortexChannelSelectionBindings bindings;
}
