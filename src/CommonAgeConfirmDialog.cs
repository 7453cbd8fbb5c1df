using UnityEngine;
using VelveRix;

/// <summary>
/// 年齢ボタン
/// </summary>
public class CommonAgeConfirmButton : DWBehaviour {

	#region Inspector設定リスト
	/// <summary> 年齢ラベル </summary>
	[SerializeField]
	[DisplayName("年齢ラベル")]
	private UILabel	m_LabelAge;
	/// <summary> 購入上限ラベル </summary>
	[SerializeField]
	[DisplayName("購入上限ラベル")]
	private UILabel	m_LabelLimit;
	#endregion

	#region 変数
	// 年齢
	private CommonAgeConfirmDialog.AgeType m_AgeType;
	// 上限
	private int m_PurchaseLimit;
	private CommonAgeConfirmDialog.OnSelectPurchaseLimit m_SelectCallback;
	#endregion

	/// <summary>
	/// 年齢ボタン設定
	/// </summary>
	/// <param name="type">年齢</param>
	/// <param name="callback">クリック時のコールバック</param>
	public void SetData(CommonAgeConfirmDialog.AgeType type, CommonAgeConfirmDialog.OnSelectPurchaseLimit callback)
	{
		// Every AgeType value has a key; a value outside the enum leaves key null.
		string key = null;
		switch(type) {
		case CommonAgeConfirmDialog.AgeType.Under15:
			key = "purchase_limit_under_15";
			break;
		case CommonAgeConfirmDialog.AgeType.Under19:
			key = "purchase_limit_under_19";
			break;
		case CommonAgeConfirmDialog.AgeType.Over20:
			key = "purchase_limit_over_20";
			break;
		}

		m_AgeType = type;
		m_PurchaseLimit = MasterDataManager.GetConstantMaster<int>(key);

		string limitText = string.Empty;
		// A limit of 0 or less shows the alternative text 30221 instead of an amount.
		if(0 >= m_PurchaseLimit) {
			limitText = TextData.GetText(30221);
		} else {
			limitText = TextData.GetText(30220, m_PurchaseLimit);
		}

		// Age label ids are consecutive from 30210, one per AgeType in declaration order.
		m_LabelAge.SafeText(TextData.GetText(30210 + (int)type));
		m_LabelLimit.SafeText(limitText);
		m_SelectCallback = callback;
	}

	/// <summary>
	/// ボタンクリック
	/// </summary>
	private void OnButtonClick()
	{
		if(m_SelectCallback != null) {
			m_SelectCallback(m_AgeType, m_PurchaseLimit);
		}
	}
}

/// <summary>
/// 年齢確認ダイアログ
/// </summary>
public class CommonAgeConfirmDialog : CommonDialog {

	/// <summary>
	/// 年齢種別
	/// </summary>
	public enum AgeType
	{
		/// <summary> ~15歳 </summary>
		Under15,
		/// <summary> 16~19歳 </summary>
		Under19,
		/// <summary> 20歳~ </summary>
		Over20,
	}

	/// <summary> 生成した項目選択時のコールバック用ハンドラ型 </summary>
	public delegate void OnSelectPurchaseLimit(CommonAgeConfirmDialog.AgeType type, int value);

	#region 変数
	// 年齢選択時のコールバック
	private OnSelectPurchaseLimit m_SelectCallback;
	#endregion

	/// <summary>
	/// 年齢ボタンがリンクから生成された際のコールバック
	/// </summary>
	/// <param name="linkPrefab">リンク情報</param>
	/// <param name="create">生成したゲームオブジェクト</param>
	void OnCreateLinkButtonAge(LinkPrefab linkPrefab, GameObject create)
	{
		CommonAgeConfirmButton button = create.GetComponent<CommonAgeConfirmButton>();
		if(null != button) {
			// Link Number is cast straight to AgeType, so link prefabs must be numbered 0 to 2 in
			// enum order.
			button.SetData((AgeType)linkPrefab.Number, OnClickAgeButton);
		}
	}

	#region GUI呼び出しメソッド
	/// <summary>
	/// ダイアログ設定
	/// </summary>
	/// <param name="callback">選択時のコールバック</param>
	public void SetData(OnSelectPurchaseLimit callback)
	{
		m_SelectCallback = callback;
		// No button callback is given; the result is reported only through the age buttons.
		SetData(
			// 本文
			TextData.GetText(30200),
			// タイトル
			TextData.GetText(30201),
			// 二つ目ラベル
			null,
			// ボタン種別
			DialogButtonStyle.Close,
			// ボタンタップ時のコールバック
			null
		);
	}

	/// <summary>
	/// 年齢ボタン選択時
	/// </summary>
	/// <param name="type">選択した年齢</param>
	/// <param name="value">選択した購入上限金額[0 ~ ]</param>
	private void OnClickAgeButton(CommonAgeConfirmDialog.AgeType type, int value)
	{
		// The chosen type and limit are passed before the dialog closes.
		if(m_SelectCallback != null) {
			m_SelectCallback(type, value);
		}
		Close();
	}
	#endregion
}
