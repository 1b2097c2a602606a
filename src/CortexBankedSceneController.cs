/*
 * Starts banked Cortex scenes on bank 1, colouring bank 2 green.
 */
using UnityEngine;

public abstract class CortexBankedSceneController : BankedSceneController
{
	public override void Awake()
	{
		this.selectedBank = 1;
		this.COLOR_BANK_2 = new Color32(0, 255, 0, 255);
		base.Awake();
	}
}
