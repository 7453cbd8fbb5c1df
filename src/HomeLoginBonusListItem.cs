/*
 * Displays one login bonus stamp: the day, the count, the item icon and whether it has been
 * collected, with the arrow hidden on the last day. For the current day it passes OnAnimationStart
 * back through the data's callback. The dialog can then run the stamp animation and be told when
 * it ends.
 */
using VelveRix;
using System;
using System.Collections;
using UnityEngine;

public class HomeLoginBonusListItem : ListItemGeneric<HomeLoginBonusListItem.Data>
{
	public enum StampType
	{
		NoGet,
		CurrentGet,
		AlreadyGet
	}

	public class Data {
		public LoginBonusStampData stamp_data = null;
		public HomeLoginBonusListItem.StampType type = HomeLoginBonusListItem.StampType.NoGet;
		/// <summary>
		/// Set only for CurrentGet. It receives a starter that takes the completion callback.
		/// </summary>
		public Action<Action<Action>> registAnimationStartFuncCallback = null;
	}


	[DisplayName("日付ラベル")]
	[SerializeField]
	private UILabel m_LabelDay = null;
	
	[DisplayName("個数ラベル")]
	[SerializeField]
	private UILabel m_LabelNum = null;

	[DisplayName("取得済オブジェクト")]
	[SerializeField]
	private GameObject m_ObjAlreadyGet = null;

	[DisplayName("今回取得するオブジェクト")]
	[SerializeField]
	private GameObject m_ObjCurrentGet = null;

	[DisplayName("矢印オブジェクト")]
	[SerializeField]
	private GameObject m_ObjArrow = null;

	private CmnItemIcon m_Icon = null;

	private void OnCreateLinkItemIcon(LinkPrefab linkPrefab, GameObject create)
	{
		m_Icon = create.GetComponent<CmnItemIcon>();
		// Disables the icon's collider so the icon does not take taps.
		m_Icon. IconCollider.enabled = false;
	}

	protected override void OnItemShow( int index, HomeLoginBonusListItem.Data item)
	{
		m_LabelDay.SafeText(item.stamp_data. day.ToString());
		m_LabelNum.SafeText(TextData.GetText(50200, item.stamp_data.num));

		// アイテムアイコンをセットする
		if(null != m_Icon)
		{
			m_Icon.SetData(item.stamp_data.item_id);
		}

		switch(item.type)
		{
		case HomeLoginBonusListItem.StampType.AlreadyGet:
			m_ObjAlreadyGet.SafeActive(true);
			m_ObjCurrentGet.SafeActive(false);
			break;

		case HomeLoginBonusListItem.StampType.CurrentGet:
			m_ObjAlreadyGet.SafeActive(false);
			// The current stamp starts hidden. WaitStampAnimation shows it when the dialog starts
			// the animation.
			m_ObjCurrentGet.SafeActive(false);

			if (null != item.registAnimationStartFuncCallback)
			{
				item.registAnimationStartFuncCallback(this.OnAnimationStart);
			}
			break;

		default:
			m_ObjAlreadyGet.SafeActive(false);
			m_ObjCurrentGet.SafeActive(false);
			break;
		}

		// 最終日だけ矢印消す
		m_ObjArrow.SafeActive( index < this.m_Adapter.ItemCount - 1 );
	}

	protected override void OnItemHide( int index, HomeLoginBonusListItem.Data item)
	{
		// 不要な処理だが抽象関数なので定義しておく
	}

	protected override void OnItemRelease( int index, HomeLoginBonusListItem.Data item)
	{
		// 不要な処理だが抽象関数なので定義しておく
	}

	void OnAnimationStart(Action callback)
	{
		this.StartCoroutine(this.WaitStampAnimation(callback));
	}

	IEnumerator WaitStampAnimation(Action callback)
	{
		m_ObjCurrentGet.SafeActive(true);
		// Without an Animation component the callback runs at once. Otherwise it runs after the
		// clip ends, which is checked once per frame.
		Animation anim = m_ObjCurrentGet.GetComponent<Animation>();
		if (null != anim)
		{
			anim.Play();
			SEPlayer.Play("SE_SE_0050");
			while(anim.isPlaying)
			{
				yield return null;
			}
		}

		if(null != callback)
		{
			callback();
		}
	}
}
