using UnityEngine;

// Token: 0x02000324 RID: 804
public abstract class CortexBankedSceneController : BankedSceneController
{
	// Token: 0x06001565 RID: 5477 RVA: 0x00098D68 File Offset: 0x00096F68
	public override void Awake()
	{
		this.selectedBank = 1;
		this.COLOR_BANK_2 = new Color32(0, byte.MaxValue, 0, byte.MaxValue);
		base.Awake();
	}
}
