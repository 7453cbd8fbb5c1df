/*
 * Shows a month and day picker inside the shared dialog and hands the chosen pair to the caller's
 * callback when OK is pressed. SetData stores the starting month, day and callback, and fills in
 * the base dialog's title, attention text and single positive button. It then builds the month
 * list before the day list, because the day list's length depends on the stored month. Changing
 * the month rebuilds the day list and may pull the stored day down to that month's last day;
 * changing the day only records it.
 */
using UnityEngine;
using VelveRix;

/// <summary>
/// 誕生日入力ダイアログ
/// </summary>
public class CmnBirthdayDialog : CommonDialog
{
	/// <summary>
	/// OKボタンのコールバック
	/// </summary>
	public delegate void OnButtonClickDelegate(int _month, int _day);
	
	[SerializeField]
	[DisplayName("月選択プルダウン(link)")]
	CmnPulldownListButton m_MonthPulldown;
	[SerializeField]
	[DisplayName("日選択プルダウン(link)")]
	CmnPulldownListButton m_DayPulldown;
	
	/// <summary>
	/// These start at 1 and are overwritten by SetData; both pulldowns take their initial selection
	/// from these values.
	/// </summary>
	private int m_CurrentSelectMonth = 1;
	private int m_CurrentSelectDay = 1;
	private OnButtonClickDelegate m_OkButtonClickDelegate = null;
	
	/// <summary>
	/// 初期セット
	/// </summary>
	public void SetData(int _month, int _day, string _attention = "", OnButtonClickDelegate _callback = null)
	{
		m_CurrentSelectMonth = _month;
		m_CurrentSelectDay = _day;
		m_OkButtonClickDelegate = _callback;
		
		// Routes the base dialog's positive button to OnClickOkButton, which is how the selected
		// month and day reach the caller.
		SetData(string.Empty, TextData.GetText(52600),_attention, DialogButtonCategory.Positive, TextData.GetText(52604), this.OnClickOkButton);
		
		SetMonthPulldown();
		SetDayPulldown();
	}
	
	/// <summary>
	/// 月プルダウン初期化
	/// </summary>
	private void SetMonthPulldown()
	{
		CmnPulldownListButton.OptionData[] pulldown_info = new CmnPulldownListButton.OptionData[12];
		for (int i = 0; i < pulldown_info.Length; i++)
		{
			int id = i + 1;
			pulldown_info[i] = new CmnPulldownListButton.OptionData
			(
				id,  TextData.GetText(52602, id)
			);
		}
		
		this.m_MonthPulldown.SetData
		(
			pulldown_info,
			this.OnChangeMonthPulldown,
			this.m_CurrentSelectMonth
		);
	}
	
	/// <summary>
	/// 月プルダウン変更時処理
	/// </summary>
	private void OnChangeMonthPulldown(int _month)
	{
		m_CurrentSelectMonth = _month;
		SetDayPulldown();
	}
	
	/// <summary>
	/// 月プルダウンのプレハブ生成完了時
	/// </summary>
	private void OnCreateMonthPulldown(LinkPrefab linkPrefab, GameObject create)
	{
		this.m_MonthPulldown = create.GetComponent<CmnPulldownListButton>();
	} // OnCreateMonthPulldown()
	
	/// <summary>
	/// 日プルダウン初期化
	/// </summary>
	private void SetDayPulldown()
	{
		// February always offers 29 days regardless of year; month 0 yields an empty list. For
		// example, month 4 gives 30 entries and month 1 gives 31.
		int max_day = 31;
		if(m_CurrentSelectMonth==0)
		{
			max_day = 0;
		}
		if(m_CurrentSelectMonth==2)
		{
			max_day = 29;
		}
		if(m_CurrentSelectMonth==4 || m_CurrentSelectMonth==6 || m_CurrentSelectMonth==9 || m_CurrentSelectMonth==11)
		{
			max_day = 30;
		}
		
		CmnPulldownListButton.OptionData[] pulldown_info = new CmnPulldownListButton.OptionData[max_day];
		for (int i = 0; i < pulldown_info.Length; i++)
		{
			int id = i + 1;
			pulldown_info[i] = new CmnPulldownListButton.OptionData
			(
				id,  TextData.GetText(52603, id)
			);
		}
		// For example, a stored day of 31 followed by a switch to month 2 becomes 29 before the
		// list is shown, so the selection exists in the list.
		this.m_CurrentSelectDay	= (this.m_CurrentSelectDay <= max_day) ? this.m_CurrentSelectDay : max_day;	// x日の存在しない月なら、その月の日の最大値
		this.m_DayPulldown.SetData
		(
			pulldown_info,
			this.OnChangeDayPulldown,
			this.m_CurrentSelectDay
		);
	}
	
	/// <summary>
	/// 日プルダウン変更時処理
	/// </summary>
	private void OnChangeDayPulldown(int _day)
	{
		m_CurrentSelectDay = _day;
	}
	
	/// <summary>
	/// 日プルダウンのプレハブ生成完了時
	/// </summary>
	private void OnCreateDayPulldown(LinkPrefab linkPrefab, GameObject create)
	{
		this.m_DayPulldown = create.GetComponent<CmnPulldownListButton>();
	}
		
	/// <summary>
	/// OKボタンを押したとき
	/// </summary>
	public void OnClickOkButton(DialogResult _result)
	{
		// With no callback, the selection is not reported anywhere.
		if (this.m_OkButtonClickDelegate != null)
		{
			this.m_OkButtonClickDelegate.Invoke(m_CurrentSelectMonth,m_CurrentSelectDay);
		}
	} // OnClickOkButton()
} // class CmnBirthdayDialog
