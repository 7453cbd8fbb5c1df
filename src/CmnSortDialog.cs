/*
 * Base sort dialog that builds sort-key and sort-order toggle buttons from linked prefabs and
 * reports the chosen state through a callback. Each OnCreate callback maps the link number to a
 * type from a fixed table, labels the button, clears its toggle and puts it in a toggle group;
 * buttons whose number lies past the table are hidden. The Get and Set methods read or select the
 * toggle for a type. Subclasses set m_SortState and m_ButtonClickDelegate, and the decide and
 * cancel handlers pass both to the callback before closing. GetSortState loads the saved sort data
 * on demand.
 */
using System.Collections.Generic;
using UnityEngine;
using VelveRix;

/// <summary>
/// ソートダイアログ
/// </summary>
public class CmnSortDialog : AppDialogBase {
	#region パブリック
	/// <summary>
	/// Pairs a sort or order type value with the toggle that selects it.
	/// </summary>
	public class Data{
		public int type;
		public UIToggle toggle;

		public Data(int _type, UIToggle _toggle){
			type = _type; toggle = _toggle;
		}
	}

	/// <summary> ボタン押下時のコールバック用ハンドラ型 </summary>
	public delegate void OnButtonClickDelegate(DialogResult result, SDSortData.SortState _sort_state);
	#endregion
	#region Inspector
	/// <summary> ダイアログタイトルラベル </summary>
	[SerializeField]
	[DisplayName("ダイアログタイトル")]
	protected UILabel m_DialogTitleLabel;
	/// <summary> フィルタタイトルラベル </summary>
	[SerializeField]
	[DisplayName("フィルタタイトル")]
	protected UILabel m_FilterTitleLabel;
	/// <summary> ソートタイトルラベル </summary>
	[SerializeField]
	[DisplayName("ソートタイトル")]
	protected UILabel m_SortTitleLabel;
	#endregion
	#region プライベート
	/// <summary>
	/// Filled in link-creation order, and only buttons that carry a toggle are added. As a result,
	/// list indices do not necessarily match link numbers.
	/// </summary>
	private List<Data> m_SortToggleList;
	private List<Data> m_OrderToggleList;
	// 表示対象のソートデータ
	protected SDSortData.SortState m_SortState;
	protected OnButtonClickDelegate m_ButtonClickDelegate;

	/// <summary>
	/// Link number n shows sort key m_SortTypeList[n]; for example, link 0 is key 6 and link 2 is
	/// key 0. The table has eleven entries, so links 0 to 10 are used and any later links are
	/// hidden.
	/// </summary>
	private int[] m_SortTypeList = {
		6, 7, 0, 1, 2, 5, 4, 3, 10, 8, 9
	};
	/// <summary>
	/// Order links 0 and 1 map to order types 0 and 1.
	/// </summary>
	private int[] m_OrderTypeList = {
		0,
		1
	};
	#endregion

	/// <summary>
	/// These group ids are assigned to UIToggle.group. Toggles that share a nonzero group act as
	/// radio buttons, so at most one sort toggle and one order toggle are on at a time.
	/// </summary>
	private enum ToggleGroup{
		None = 0,
		Sort = 1,
		Order = 2,
	}

	/// <summary>
	/// ソート情報を取得する関数
	/// </summary>
	/// <param name="_sort_scene_name">シーン名</param>
	/// <returns>取得したソート情報</returns>
	public static SDSortData.SortState GetSortState(string _sort_scene_name)
	{
		// Loads the save data on first use, so callers need not load it themselves. If no data is
		// available, it logs a warning and returns null.
		if(!SaveDataAccessor<SDSortData>.IsLoaded) {
			SaveDataAccessor<SDSortData>.Load();
		}
		SDSortData saveData = SaveDataAccessor<SDSortData>.Data;
		if(saveData == null) {
			DWDebug.LogWarning("not found SDSrotDate");
			return null;
		}

		return saveData.GetState(_sort_scene_name);
	}
	
	// ダイアログ用の各種データ設定
	public void SetData(){
		if(m_DialogTitleLabel != null){
			m_DialogTitleLabel.SafeText(TextData.GetText(50600));
		}
		if(m_FilterTitleLabel != null){
			m_FilterTitleLabel.SafeText(TextData.GetText(50601));
		}
		if(m_SortTitleLabel != null){
			m_SortTitleLabel.SafeText(TextData.GetText(50602));
		}
	}
	// Linkした要素を生成した際に呼ばれるコールバック(ソートボタン)
	public void OnCreateSortButton(LinkPrefab linkPrefab, GameObject create){
		if(m_SortToggleList == null){
			m_SortToggleList = new List<Data>();
		}
		// 決められた数をオーバーしたものは非表示にする
		if(this.m_SortTypeList.Length <= linkPrefab.Number){
			GameObjectExtension.SafeActive(create, false);
			return;
		}

		// The stored int is cast to SortKey for the label, so the shown name belongs to the same
		// type that GetSortType later returns.
		int type = this.m_SortTypeList[linkPrefab.Number];
		// 名前のテキストを設定する
		UILabel label = create.GetComponentInChildren<UILabel>();
		if(label != null){
			label.SafeText(AppUtil.GetSortKeyName((SortKey)type));
		}

		// トグル
		var toggle = create.GetComponent<UIToggle>();
		if(toggle != null) {
			// 初期状態は全てOFF
			toggle.value = false;

			// ボタングループはソートグループ
			toggle.group = (int)ToggleGroup.Sort;

			// 静的データとして保持
			m_SortToggleList.Add(new Data(type, toggle));
		}
	}

	// Linkした要素を生成した際に呼ばれるコールバック(ソートオーダーボタン)
	public void OnCreateOrderButton(LinkPrefab linkPrefab, GameObject create){
		if(m_OrderToggleList == null){
			m_OrderToggleList = new List<Data>();
		}
		// 決められた数をオーバーしたものは非表示にする
		if(this.m_OrderTypeList.Length <= linkPrefab.Number){
			GameObjectExtension.SafeActive(create, false);
			return;
		}

		int type = this.m_OrderTypeList[linkPrefab.Number];
		// 名前のテキストを設定する
		UILabel label = create.GetComponentInChildren<UILabel>();
		if(label != null){
			// Order labels use consecutive text ids: type 0 reads text 50501 and type 1 reads text
			// 50502.
			label.SafeText(TextData.GetText(50501 + type));
		}

		// トグル
		var toggle = create.GetComponent<UIToggle>();
		if(toggle != null) {
			// 初期状態は全てOFF
			toggle.value = false;

			// ボタングループは順序グループ
			toggle.group = (int)ToggleGroup.Order;

			// 静的データとして保持
			m_OrderToggleList.Add(new Data(type, toggle));
		}
	}

	// Linkした要素を生成した際に呼ばれるコールバック(決定ボタン)
	public void OnCreateDesideButton(LinkPrefab linkPrefab, GameObject create){
		// 名前のテキストを設定する
		CmnDialogButton button = create.GetComponent<CmnDialogButton>();
		if(button != null){
			button.Label = TextData.GetText(20003);
		}
	}

	// Linkした要素を生成した際に呼ばれるコールバック(閉じるボタン)
	public void OnCreateCloseButton(LinkPrefab linkPrefab, GameObject create){
		// 名前のテキストを設定する
		CmnDialogButton button = create.GetComponent<CmnDialogButton>();
		if(button != null){
			button.Label = TextData.GetText(20004);
		}
	}
	
	/// <summary>
	/// 決定ボタン押下
	/// </summary>
	public virtual void OnClickDesideButton()
	{
		// m_SortState is passed as it is, and this base class never writes the toggles into it. An
		// override must therefore update it before calling this method, as CmnUnitSortDialog does.
		if(m_ButtonClickDelegate != null) {
			m_ButtonClickDelegate(DialogResult.OK, m_SortState);
		}
		this.Close();
	}
	/// <summary>
	/// キャンセルボタン押下
	/// </summary>
	public virtual void OnClickCloselButton()
	{
		if(m_ButtonClickDelegate != null) {
			m_ButtonClickDelegate(DialogResult.Cancel, m_SortState);
		}
		this.Close();
	}

	/// <summary>
	/// ソートタイプの取得
	/// </summary>
	/// <returns>ソートタイプ</returns>
	public int GetSortType()
	{
		// Scans in creation order and returns the type of the first toggle that is on. It returns
		// 0 when the list is empty or when no toggle is on.
		if(m_SortToggleList == null || m_SortToggleList.Count == 0) {
			return 0;
		}

		foreach(Data data in m_SortToggleList) {
			if(data == null || data.toggle == null) {
				continue;
			}
			if(data.toggle.value == true) {
				return data.type;
			}
		}

		return 0;
	}

	/// <summary>
	/// ソートタイプの設定
	/// </summary>
	/// <param name="_sort_type">ソートタイプ</param>
	public void SetSortType(int _sort_type)
	{
		if(m_SortToggleList == null || m_SortToggleList.Count == 0) {
			return;
		}

		foreach(Data data in m_SortToggleList) {
			if(data == null || data.toggle == null) {
				continue;
			}
			// Turns on only the toggle whose type matches and turns off all the others, so a type
			// that is not in the list leaves every sort toggle off.
			data.toggle.Set(data.type == _sort_type);
		}
	}

	/// <summary>
	/// オーダータイプの取得
	/// </summary>
	/// <returns>順序タイプ</returns>
	public int GetOrderType()
	{
		if(m_OrderToggleList == null || m_OrderToggleList.Count == 0) {
			return 0;
		}

		foreach(Data data in m_OrderToggleList) {
			if(data == null || data.toggle == null) {
				continue;
			}
			if(data.toggle.value == true) {
				return data.type;
			}
		}

		return 0;
	}

	/// <summary>
	/// オーダータイプの設定
	/// </summary>
	/// <param name="_order_type">オーダータイプ</param>
	public void SetOrderType(int _order_type)
	{
		if(m_OrderToggleList == null || m_OrderToggleList.Count == 0) {
			return;
		}

		foreach(Data data in m_OrderToggleList) {
			if(data == null || data.toggle == null) {
				continue;
			}
			// Applies the same selection rule as SetSortType to the order toggles.
			data.toggle.Set(data.type == _order_type);
		}
	}
}
