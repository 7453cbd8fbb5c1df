/*
 * Shows the login bonus period and one stamp per day, then plays the current day's stamp and shows
 * the rewards. SetData builds stamp data in which the CurrentGet entry carries a registration
 * callback. When that list item is shown, it hands back its animation starter, which is kept in
 * m_AnimationStartDelegate. Once the dialog has finished opening, OnOpenFinished runs that
 * starter. When the animation ends, closing is allowed, the leader's voice plays and the reward
 * dialog opens; OnButtonClick refuses to close before then.
 */
using VelveRix;
using System;
using System.Collections.Generic;
using UnityEngine;

public class HomeLoginBonusDialog : AppDialogBase
{
	[DisplayName("期間ラベル")]
	[SerializeField]
	private UILabel m_LabelPeriod = null;

	[DisplayName("アイコンAdapter")]
	[SerializeField]
	private ListItemAdapter m_IconAdapter = null;

	[DisplayName("通常ログインボーナスTopObj")]
	[SerializeField]
	private GameObject m_NormalLoginTopObj = null;

	[DisplayName("特別ログインボーナスTopObj")]
	[SerializeField]
	private GameObject m_SpecialLoginTopObj = null;

	[DisplayName("特別ログインボーナス名")]
	[SerializeField]
	private UILabel m_SpecialLoginNameLabel = null;

	/// <summary>
	/// Item ID used to look up the login bonus voice. Only values above 0 play a voice.
	/// </summary>
	int m_ItemId = 0;

	LoginBonusData m_LoginBonusData = null;

	string m_LoginBonusName = null;

	/// <summary>
	/// Starter handed back by the CurrentGet list item. It stays null if no stamp is current; then
	/// no animation, voice or reward dialog runs and m_EnableClose stays false.
	/// </summary>
	Action<Action> m_AnimationStartDelegate = null;

	private bool m_EnableClose = false;

	protected override void Awake()
	{
		base.Awake();
		// Subscribed here and removed in OnDestroy so the handler does not outlive the dialog.
		OnOpenFinish += OnOpenFinished;
	}

	// リリース
	private void OnDestroy() {
		OnOpenFinish -= OnOpenFinished;
	}


	public void SetData(LoginBonusData data, int leader_item_id, string login_bonus_name = null)
	{
		if(data == null || leader_item_id < 0)
			return;

		m_ItemId = leader_item_id;

		m_LoginBonusData = data;

		m_LoginBonusName = login_bonus_name;

		// 通常の場合と、特別ログインボーナスの場合でコンテンツ分ける
		if(string.IsNullOrEmpty(m_LoginBonusName)) {
			m_NormalLoginTopObj.SafeActive(true);
			m_SpecialLoginTopObj.SafeActive(false);
		} else {
			if(m_SpecialLoginNameLabel != null) {
				m_SpecialLoginNameLabel.SafeText(m_LoginBonusName);
			}
			m_NormalLoginTopObj.SafeActive(false);
			m_SpecialLoginTopObj.SafeActive(true);
		}

		// 日付を設定
		DateTime startDate = TimeUtility.UnixTimeToDateTime(data.valid_from);
		DateTime endDate = TimeUtility.UnixTimeToDateTime(data.valid_to);

		string period = TextData.GetText(
			110000 // {0}/{1}/{2} ～ {3}/{4}/{5}
			, startDate.Year, startDate.Month, startDate.Day
			, endDate.Year, endDate.Month, endDate.Day
		);

		m_LabelPeriod.SafeText(period);

		// アイテムリストを設定
		if(null != m_IconAdapter)
		{
			int stamp_num = data. stamp.Length;

			HomeLoginBonusListItem.Data[] itemdatas = new HomeLoginBonusListItem.Data[stamp_num];
			for(int i = 0; i < stamp_num ; ++i)
			{
				HomeLoginBonusListItem.Data itemdata = new HomeLoginBonusListItem.Data();
				itemdata. stamp_data = data. stamp[i];

				// Days count from 1 and are compared with stamp_num. For example, stamp_num 3
				// makes days 1 and 2 AlreadyGet, day 3 CurrentGet and the rest NoGet; stamp_num 0
				// makes every day NoGet.
				int day_num = i + 1;
				if(data. stamp_num == day_num) {
					itemdata. type = HomeLoginBonusListItem.StampType.CurrentGet;
				} else if(data. stamp_num > day_num) {
					itemdata. type = HomeLoginBonusListItem.StampType.AlreadyGet;
				} else {
					itemdata. type = HomeLoginBonusListItem.StampType.NoGet;
				}

				if(itemdata.type  == HomeLoginBonusListItem.StampType.CurrentGet) {
					// Only the current stamp gets this callback. The list item calls it with its
					// own starter when it is shown.
					itemdata. registAnimationStartFuncCallback = (Action<Action> callback) => {
						m_AnimationStartDelegate = callback;
					};
				}

				itemdatas[i] = itemdata;
			}

			m_IconAdapter.Create<HomeLoginBonusListItem.Data>(itemdatas);
		}
	}


	/**
	 * ダイアログが開ききった際に呼び出される
	 */
	private void OnOpenFinished(DialogBase dlg)
	{
		if (null != m_AnimationStartDelegate)
		{
			m_AnimationStartDelegate(delegate()
			{
				// 閉じるボタンを有効にする
				m_EnableClose = true;

				// ボイス再生
				if ( m_ItemId > 0 ) {
					UnitVoiceMaster voice_data = MasterDataManager.GetUnitVoiceMaster( m_ItemId, ( int )UnitVoiceMaster.UnitVoiceType.LoginBonus );
					if ( voice_data != null ) {
						VoicePlayer.Play( voice_data.resource );	// システム音声では2個1セットのリソースとなるギミックが異なるため共通再生メソッドを使う
					}
				}

				// 報酬ダイアログ表示
				// ボーナス内容を表示させる
				if (null != m_LoginBonusData)
				{
					// One reward opens the single item dialog, and two or more open a list dialog
					// that skips null entries. An empty reward list opens nothing.
					if (1 == m_LoginBonusData.reward_list.Length)
					{
						// 報酬が1種類だけの場合
						AppSceneBase.CommonMenuManager.OpenItemDialog(
							m_LoginBonusData.reward_list[0].item_id, m_LoginBonusData.reward_list[0].num
						);
					}
					else if (1 < m_LoginBonusData.reward_list.Length)
					{
						// 報酬が2種類以上の場合
						// 報酬ダイアログを作成
						List<CmnItemListItem.Data> item_list = new List<CmnItemListItem.Data>();
						foreach (RewardData rewardData in m_LoginBonusData.reward_list)
						{
							if (null == rewardData)
							{
								continue;
							}
							CmnItemListItem.Data data = new CmnItemListItem.Data(
								rewardData.ConvertToItemData()
							);
							item_list.Add(data);
						}

						// ダイアログの見出し文
						string caption = TextData.GetText(
							110200
						);

						// スペシャルログインボーナス名
						string specialTitle = string.Empty;
						if (!string.IsNullOrEmpty(m_LoginBonusName))
						{
							specialTitle = m_LoginBonusName;
						}

						AppSceneBase.CommonMenuManager.OpenItemListDialog(
							item_list.ToArray(), caption, specialTitle
							, TextData.GetText(110201)	// 注意部分
							, DialogButtonStyle.OK	// 「OK」だけ
							, null	// コールバックなし
						);
					}
				}
			});
		}
	}
	
	/// <summary>
	/// Does nothing until the stamp animation has finished.
	/// </summary>
	private void OnButtonClick()
	{
		if (m_EnableClose)
		{
			Close();
		}
	}
}
