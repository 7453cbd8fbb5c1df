using System;

/// <summary>
/// A paid gacha group: its draws, each going to the payment choice, or drawn at once when a
/// free payment (item 0) of the draw is still open.
/// </summary>
public class GachaChargeController : GachaGroupController
{
	public override void OnClickDraw(int _index)
	{
		if (_index < 0 || m_GachaList.Length <= _index)
		{
			return;
		}
		GachaData data = m_GachaList[_index];
		if (!data.IsValidPlayCount())
		{
			return;
		}
		GachaScene.Param.select_gacha = data;
		PaymentData free = Array.Find(data.PaymentList ?? new PaymentData[0], x => x.Master.item_id == 0 && x.IsAvailable());
		if (free != null && m_PlayFunc != null)
		{
			GachaScene.Param.select_payment = free;
			m_PlayFunc();
			return;
		}
		AppSceneBase.OpenDialog((int)GachaScene.MenuType.DialogPaymentSelect);
	}
}
