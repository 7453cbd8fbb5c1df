using System;

/// <summary>
/// A free gacha group: its draws, each drawn at once on its free payment while the draw is open
/// and has plays and payments left.
/// </summary>
public class GachaFreeController : GachaGroupController
{
	public override void OnClickDraw(int _index)
	{
		if (_index < 0 || m_GachaList.Length <= _index)
		{
			return;
		}
		GachaData data = m_GachaList[_index];
		PaymentData payment = Array.Find(data.PaymentList ?? new PaymentData[0], x => x.IsAvailable());
		if (payment == null || !data.IsValidPlayCount())
		{
			return;
		}
		GachaScene.Param.select_gacha = data;
		GachaScene.Param.select_payment = payment;
		if (m_PlayFunc != null)
		{
			m_PlayFunc();
		}
	}
}
