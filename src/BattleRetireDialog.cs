/*
 * Fills a Yes/No retire confirmation dialog with the player's money, the ranking-point displays,
 * the title and message for the chosen retire type, and the list of drops. SetData first sets up
 * the base dialog with empty texts and the YesNo style. It then writes every label directly. The
 * caller's callback runs only when the dialog closes with OK.
 */
#define DISABLE_SBC
using UnityEngine;
using System;
using VelveRix;

public class BattleRetireDialog : CommonDialog
{
	// リタイアタイプ
	public enum RetireType
	{
		Retire,			// リタイア
		GiveUp,			// あきらめる
	}

	[SerializeField][DisplayName("タイトル")]							private UILabel		m_LabelRetireTitle;
	[SerializeField][DisplayName("リタイアメッセージ")]					private UILabel		m_LabelRetireMessage;
	[SerializeField][DisplayName("アイテムリストタイトル")]				private UILabel		m_LabelItemList;
	[SerializeField][DisplayName("アイテムリスト")]						private BattleGetItemListController m_ItemList;
	[SerializeField][DisplayName("Empty親")]							private GameObject	m_ObjEmpty;
	[SerializeField][DisplayName("Emptyテキスト")]						private UILabel		m_LabelEmpty;
	[SerializeField][DisplayName("マネー")]								private UILabel		m_LabelMoney;
	[SerializeField][DisplayName("30分ランキングポイント")]			private BattleDropItemDisplay		m_ShortRankingPoint;
	[SerializeField][DisplayName("イベントランキングポイント")]			private BattleDropItemDisplay		m_EventRankingPoint;

	public void SetData(RetireType type, int money, BattleDropItemDisplay shortRankingPointDisp, BattleDropItemDisplay eventPointDisp, BattleDrop[] drops, Action callback)
	{
		// The base texts are empty because the labels below are set directly; any result other
		// than DialogResult.OK closes the dialog without calling the callback, and a null callback
		// is ignored.
		this.SetData(string.Empty, string.Empty, string.Empty, DialogButtonStyle.YesNo, (result) =>
		{
			if(result == DialogResult.OK)
			{
				if(callback != null) callback();
			}
		});

		m_LabelMoney.SafeText(money.ToString());

		// ポイント
		m_ShortRankingPoint.TextColor = shortRankingPointDisp.TextColor;
		m_ShortRankingPoint.SetItemNum(shortRankingPointDisp.Value);
		m_ShortRankingPoint.SetIconSprite(shortRankingPointDisp.GetIconSprite());
		if(eventPointDisp.gameObject.activeSelf)
		{
			m_EventRankingPoint.TextColor = eventPointDisp.TextColor;
			m_EventRankingPoint.SetItemNum(eventPointDisp.Value);
			m_EventRankingPoint.SetIconSprite(eventPointDisp.GetIconSprite());
		}
		m_EventRankingPoint.gameObject.SafeActive(eventPointDisp.gameObject.activeSelf);

		// ラベル
		m_LabelRetireTitle.SafeText(type == RetireType.Retire ? TextData.GetText(140200) : TextData.GetText(140210));
		m_LabelRetireMessage.SafeText(type == RetireType.Retire ? TextData.GetText(140201) : TextData.GetText(140211));
		m_LabelItemList.SafeText(TextData.GetText(140202));
		// A null or zero-length drops array shows the empty placeholder, but m_ItemList.SetData
		// still receives the same array.
		if(drops != null && drops.Length > 0)
		{
			m_ObjEmpty.SafeActive(false);
		}
		else
		{
			m_ObjEmpty.SafeActive(true);
			m_LabelEmpty.SafeText(TextData.GetText(140203));
		}

		m_ItemList.SetData(drops);
	}
}
