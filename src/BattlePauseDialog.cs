/*
 * Builds the pause dialog on top of CommonDialog's Yes/No layout, showing money, ranking points,
 * two battle statistics, fixed texts and the drop list. SetData first runs the base SetData, so
 * the texts set afterwards override what it writes. It then copies values from the supplied drop
 * counters and relabels the two buttons. A Cancel result resumes play through funcPauseClose and
 * any other result calls funcRetire. A one-shot close handler clears the button delegate when the
 * dialog starts closing.
 */
using UnityEngine;
using System;
using VelveRix;

public class BattlePauseDialog : CommonDialog
{
	// アイテムリストタイトル
	[DisplayName("アイテムリストタイトル")] [SerializeField] private UILabel		m_LabeItemListTitle;
	// アイテムリスト
	[DisplayName("アイテムリスト")] [SerializeField] private BattleGetItemListController m_ItemList;
	// マネー
	[SerializeField, DisplayName("マネー")] private UILabel m_LabelMoney;
	// 30分ランキングポイント
	[SerializeField, DisplayName("30分ランキングポイント")] private BattleDropItemDisplay m_ShortRankingPoint;
	// イベントランキングポイント
	[DisplayName("イベントランキングポイント")] [SerializeField] private BattleDropItemDisplay m_EventRankingPoint;
	// 最大エナジー数
	[DisplayName("最大エナジー数")] [SerializeField] private UILabel m_LabelOneMaxEnergyCount;
	// 直撃ダメージ回数
	[DisplayName("直撃ダメージ回数")] [SerializeField] private UILabel m_LabelOneCoinDamageCount;
	// 最大エナジー数テキスト
	[DisplayName("最大エナジー数テキスト")] [SerializeField] private UILabel m_LabelOneMaxEnergyText;
	// 直撃ダメージ回数テキスト
	[DisplayName("直撃ダメージ回数テキスト")] [SerializeField] private UILabel m_LabelOneCoinDamageText;
	// ポーズメッセージ
	[SerializeField, DisplayName("ポーズメッセージ")] private UILabel m_LabelPauseMessage;
	// TIPSテキスト
	[DisplayName("TIPSテキスト")] [SerializeField] private UILabel m_LabelTipsText;
	// TIPS注意文
	[SerializeField, DisplayName("TIPS注意文")] private UILabel m_LabelTipsWarning;
	// Empty表示
	[DisplayName("Empty親")] [SerializeField] private GameObject m_ObjEmpty;
	[DisplayName("Emptyテキスト")] [SerializeField] private UILabel m_LabelEmpty;

	//-----------------------------------------------
	//
	// メソッド
	//
	//-----------------------------------------------

	public void SetData(int money, BattleDropItemDisplay shortRankingPointDisp, BattleDropItemDisplay eventPointDisp, int oneMaxEnergyCount, int oneCoinDamageCount, BattleDrop[] drops, System.Action funcRetire, System.Action funcPauseClose)
	{
		// データセット前に呼ばなければならない(テキストの色やフォントが設定前に呼ばれるので)
		SetData(string.Empty, string.Empty, string.Empty, DialogButtonStyle.YesNo, delegate(DialogResult result) {
			// Only Cancel counts as leaving the pause; every other DialogResult is treated as
			// retiring.
			if(result == DialogResult.Cancel) {
				// コールバックを通常通り(ポーズを抜ける)
				if(funcPauseClose != null) {
					funcPauseClose();
				}
			}else if(funcRetire != null) {
				funcRetire();
			}	
		});
		
		// マネー
		m_LabelMoney.SafeText(money.ToString());
		
		// スコア計算用数値
		m_ShortRankingPoint.TextColor = shortRankingPointDisp.TextColor;
		// The dialog's counter takes a snapshot of the colour, number and icon from the passed
		// counter rather than reusing that object.
		m_ShortRankingPoint.SetItemNum(shortRankingPointDisp.Value);
		m_ShortRankingPoint.SetIconSprite(shortRankingPointDisp.GetIconSprite());
		
		
		
		// イベント中の場合は表示する
		if (eventPointDisp.gameObject.activeSelf) {
		  
			m_EventRankingPoint.TextColor = eventPointDisp.TextColor;
			m_EventRankingPoint.SetItemNum(eventPointDisp.Value);
			m_EventRankingPoint.SetIconSprite(eventPointDisp.GetIconSprite());
		}
		m_EventRankingPoint.gameObject.SafeActive(eventPointDisp.gameObject.activeSelf);

		m_LabelOneMaxEnergyCount.SafeText(oneMaxEnergyCount.ToString());
		m_LabelOneCoinDamageCount.SafeText(oneCoinDamageCount.ToString());
		
		m_LabelOneMaxEnergyText.SafeText(TextData.GetText(140108));
		m_LabelOneCoinDamageText.SafeText(TextData.GetText(140109));

		// タイトル文言
		m_LabeItemListTitle.SafeText(TextData.GetText(140101));
		// ポーズメッセージ文言
		m_LabelPauseMessage.SafeText(TextData.GetText(140100));
		m_LabelTipsText.SafeText(TextData.GetText(140102));
		m_LabelTipsWarning.SafeText(TextData.GetText(140103));
		
		// リトライはしないのいボタンテキストに変更
		m_ButtonNo.label.SafeText(TextData.GetText(140104));
		// ボタンのダイアログクローズ処理はスキップ
		m_ButtonNo.closeEnable = false;
		// リトライするボタンに変更
		m_ButtonYes.label.SafeText(TextData.GetText(140105));
		
		// アイテムがない場合はEmptyを表示する
		if(drops == null || drops.Length <= 0){
			m_ObjEmpty.SafeActive(true);
			m_LabelEmpty.SafeText(VelveRix.TextData.GetText(140107));
		}else{
			// アイテムがある場合は非表示
			m_ObjEmpty.SafeActive(false);
		}

		m_ItemList.SetData(drops);
		
		// クローズ時にイベント消去
		DialogEventDelegate onClose = null;
		// The handler variable is declared before it is assigned so the delegate can unsubscribe
		// itself. It therefore runs once per close, and repeated SetData calls do not stack
		// handlers.
		onClose = delegate(DialogBase dlg) {
			m_ButtonClickDelegate = null;
			dlg.OnCloseStart -= onClose;
		};
		OnCloseStart += onClose;
	}

}
