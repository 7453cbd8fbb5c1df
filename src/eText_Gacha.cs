/// <summary>
/// ガチャのテキストID.
/// </summary>
public enum eText_Gacha
{
	ResultDialog = 90700,
	/// <summary>
	/// Members without a value count on by one from the member before, so this one is 90701 and
	/// RedrawNo is 90714.
	/// </summary>
	ResultDialog_Next,
	ResultDialog_Return,
	ResultDialog_Redraw,
	ResultDialog_Decision,
	RedrawTitle = 90710,
	Redraw,
	RedrawYes,
	RedrawYes_Desc,
	RedrawNo,
	DecisionTitle = 90720,
	Decision,
	DecisionYes,
	DecisionYes_Desc,
	DecisionNo,
}
