/*
 * Opens each gacha screen and dialog by loading a prefab or dialog, filling it with the given data
 * in the creation callback, and then opening it. Control runs from the top and free or paid menus,
 * through the reveal movie, to a single-prize detail or a prize list. It then reaches result
 * dialogs whose buttons depend on the selected gacha's state in GachaScene.Param. In one-chance
 * draws, the result buttons lead to redraw or decision confirmations that call the server. After a
 * server reply, those confirmations either rewrite GachaScene.Param and open a menu, or return to
 * the earlier result dialog.
 */
using System;
using UnityEngine;
using VelveRix;
public class GachaMenuManager : CommonMenuManager
{	
	/// <summary>
	/// ガチャトップ
	/// </summary>
	/// <param name="gacha_group_data_list"></param>
	public void OpenGachaTop( GachaGroupData[] gacha_group_data_list )
	{
		// Data is set inside the creation callback so the menu already holds the group list by the
		// time Open runs.
		CreateMenu<GachaTopController>( "Gacha_Top_01", ( menu ) =>
		   {
				menu.SetData( gacha_group_data_list );
				Open( menu );
		   } );
	}
	
	/// <param name="gacha_group_data"></param>
	/// <param name="gacha_play_func"></param>
	public void OpenGachaFree( GachaGroupData gacha_group_data, System.Action gacha_play_func )
	{
		// 無料ガチャ
		CreateMenu<GachaFreeController>( "Gacha_Free_01", ( menu ) =>
		   {
				menu.SetData( gacha_group_data, gacha_play_func );
				Open( menu );
		   } );
	}
	
	/// <param name="gacha_group_data"></param>
	/// <param name="gacha_play_func"></param>
	public void OpenGachaCharge( GachaGroupData gacha_group_data, System.Action gacha_play_func )
	{
		// 有料ガチャ
		CreateMenu<GachaChargeController>( "Gacha_Charges_01", ( menu ) =>
		   {
				menu.SetData( gacha_group_data, gacha_play_func );
				Open( menu );
		   } );
	}
	
	/// <summary>
	/// ガチャ獲得動画
	/// </summary>
	/// <param name="prize_list"></param>
	public void OpenGachaMovie( GachaPrizeData[] prize_list, bool _is_free )
	{
		// ガチャ獲得動画
		string path = AppUtil.GetGachaPrefabPath( "Gacha_Movie_01" );
		
		// Parent stays null when the current scene is not an AppSceneBase, and the movie is then
		// created without a UI panel parent.
		Transform parent = null;
		AppSceneBase scene = VelveRix.SceneManager.CurrentScene as AppSceneBase;
		if ( null != scene )
		{
			parent = scene.UIPanel.cachedTransform;
		}
		CreateMenuFromResource<GachaMovieController>( path, parent, ( menu ) =>
		   {
				menu.SetData( prize_list , _is_free );
				Open( menu );
		   }, true );
	}
	
	public void OpenGachaMovieResult( GachaPrizeData[] prize_list, bool _is_free )
	{
		// Exactly one prize goes to the detail screen; any other length, including an empty array,
		// goes to the list screen.
		if (prize_list.Length == 1)
		{
			// 1件表示
			OpenGachaMovieResultDetail(prize_list[0],_is_free);
		}
		else
		{
			// 複数件表示
			OpenGachaMovieResultList(prize_list,_is_free);
		}
	}
	
	/// <summary>
	/// ガチャ結果一覧
	/// </summary>
	/// <param name="prize_list"></param>
	private void OpenGachaMovieResultList( GachaPrizeData[] prize_list, bool _is_free )
	{
		string path = AppUtil.GetGachaPrefabPath( "Gacha_MovieResult" );
		
		Transform parent = null;
		AppSceneBase scene = VelveRix.SceneManager.CurrentScene as AppSceneBase;
		if ( null != scene )
		{
			parent = scene.UIPanel.cachedTransform;
		}
		CreateMenuFromResource<GachaMovieResultListController>( path, parent, ( menu ) =>
		   {
				menu.SetData( prize_list , _is_free );
				Open( menu );
		   }, true );
	}
	
	/// <summary>
	/// ガチャ結果詳細
	/// </summary>
	/// <param name="_prize"></param>
	/// <param name="_is_free">ガチャ無料かどうか</param>
	private void OpenGachaMovieResultDetail( GachaPrizeData _prize, bool _is_free )
	{
		// ガチャ結果詳細
		CreateMenu<GachaMovieResultDetailController>( "Gacha_MovieResultDetailInfo", ( menu ) =>
		   {
				menu.SetData( _prize,_is_free );
				// The sound is played after the data is set and before the detail menu opens.
				SEPlayer.Play("SE_SE_0060");
				Open( menu );
		   } );
	}
	
	/// <summary>
	/// 支払い方法選択画面
	/// </summary>
	/// <param name="gacha_data"></param>
	/// <param name="callback"></param>
	public void OpenPaymentSelect(GachaData gacha_data, CommonPaymentSelectDialog.OnDecideDelegate callback)
	{
		// Both currency slots start hidden and only become visible when a matching available
		// payment is found below.
		CommonPaymentSelectDialog.Data data = new CommonPaymentSelectDialog.Data();
		data.freeVMoneyVisible = false;
		data.chargeVMoneyVisible = false;
		
		PaymentData[] list = gacha_data.PaymentList;
		// Sorts the array from PaymentList in place by ascending order_no, so the loop meets
		// payments in display order.
		Array.Sort(list, (PaymentData x,PaymentData y)=>{return x.Master.order_no-y.Master.order_no;});
		foreach(PaymentData payment_data in list)
		{
			if( !payment_data.IsAvailable() ) continue;
			
			CommonPaymentSelectDialog.PaymentData obj = new CommonPaymentSelectDialog.PaymentData();
			obj.amount = payment_data.Master.num;
			obj.customData = payment_data;
			obj.textID = 30002;
			
			// 変換して保持する
			CurrencyType currencyType = AppUtil.getCurrencyTypeFromItemId(payment_data.Master.item_id);
			// The visible flag makes only the first available payment of each currency type count.
			// For example, free-currency payments with order_no 2 and 1 are sorted as 1, 2, and
			// the one with order_no 1 fills the slot.
			if (currencyType == CurrencyType.FreeVMoney && !data.freeVMoneyVisible)
			{
				data.freeVMoneyData = obj;
				data.freeVMoneyVisible = true;
			}
			if (currencyType == CurrencyType.ChargeVMoney && !data.chargeVMoneyVisible)
			{
				data.chargeVMoneyData = obj;
				data.chargeVMoneyVisible = true;
			}
		}
		
		data.title = TextData.GetText( 90500 );
		data.message = TextData.GetText( 90501 );
		data.shopcategory = ShopCategory.GACHA;
		
		// If no available payment matches either currency type, the dialog still opens with both
		// payment slots hidden.
		OpenPaymentSelectDialog(data,callback);
	}
	
	/// <summary>
	/// ガチャ結果一覧表示
	/// </summary>
	/// <param name="prize_list"></param>
	/// <param name="callback"></param>
	public void OpenResultList( GachaPrizeData[] prize_list, CommonDialog.OnButtonClickDelegate callback, bool one_chance )
	{
		CreateDialog<GachaResultListDialog>( "Gacha_ItemListDialog_01", ( menu ) =>
		   {
				// A one-chance draw always gets redraw and decision buttons, both routed to
				// OnCloseRedrawDialog, and the caller's callback is not passed to the dialog.
				if (one_chance )
				{ 
					menu.SetData( prize_list , null );
					menu.SetButtonStyle( DialogButtonStyle.YesNo );
					menu.SetNegativeButton( DialogButtonCategory.Negative , TextData.GetText( (int)eText_Gacha.ResultDialog_Redraw ), OnCloseRedrawDialog  );
					menu.SetPositiveButton( DialogButtonCategory.Positive , TextData.GetText( (int)eText_Gacha.ResultDialog_Decision ), OnCloseRedrawDialog );
				}
				else if (GachaScene.Param.select_gacha.IsValidPaymentCount() && GachaScene.Param.select_gacha.IsValidPlayCount())
				{
					menu.SetData( prize_list , callback );
					menu.SetButtonStyle( DialogButtonStyle.YesNo );
					menu.SetNegativeButton( DialogButtonCategory.Negative , TextData.GetText( (int)eText_Gacha.ResultDialog_Next ), callback );
					menu.SetPositiveButton( DialogButtonCategory.Positive , TextData.GetText( (int)eText_Gacha.ResultDialog_Return ),callback );
				}
				else
				{
					// With no further draw allowed, no buttons are configured and closing the list
					// just goes back one menu.
					menu.SetData( prize_list , (result)=>{
						AppSceneBase.BackMenu(1, true);
					} );
				}
				
			    Open( menu , false );
		   } );
	}
	
	/// <summary>
	/// ガチャ結果詳細表示
	/// </summary>
	/// <param name="prize"></param>
	/// <param name="callback"></param>
	/// <param name="one_chance"></param>
	public void OpenResultDetail( GachaPrizeData prize, CommonDialog.OnButtonClickDelegate callback, bool one_chance )
	{
		CreateDialog<GachaRewardDetailDialog>( "Gacha_EquipDetail_01", ( menu ) =>
		   {
				menu.SetData( TextData.GetText( (int)eText_Gacha.ResultDialog ) , prize,null );
				// A free group takes priority over every other case, so a free draw shows only the
				// Next button even when one_chance is true.
				if (GachaScene.Param.select_group.IsFree)
				{
					menu.SetCenterButton( DialogButtonCategory.Neutral , TextData.GetText((int)eText_Gacha.ResultDialog_Next), callback );
				}
				else if (one_chance)
				{
					menu.SetButtonStyle(DialogButtonStyle.YesNo);
					menu.SetNegativeButton( DialogButtonCategory.Negative , TextData.GetText( (int)eText_Gacha.ResultDialog_Redraw ), OnCloseRedrawDialog  );
					menu.SetPositiveButton( DialogButtonCategory.Positive , TextData.GetText( (int)eText_Gacha.ResultDialog_Decision ), OnCloseRedrawDialog );
				}
				else if (GachaScene.Param.select_gacha.IsValidPaymentCount() && GachaScene.Param.select_gacha.IsValidPlayCount())
				{
					menu.SetButtonStyle(DialogButtonStyle.YesNo);
					menu.SetNegativeButton( DialogButtonCategory.Negative , TextData.GetText( (int)eText_Gacha.ResultDialog_Next ), callback );
					menu.SetPositiveButton( DialogButtonCategory.Positive , TextData.GetText( (int)eText_Gacha.ResultDialog_Return ), callback );
					// The SNS button is turned on only in the paid, non-one-chance branches; the
					// free and one-chance cases leave it as the prefab has it.
					menu.SnsButton.gameObject.SafeActive(true);
				}
				else
				{
					menu.SetCenterButton( DialogButtonCategory.Neutral , TextData.GetText((int)eText_Gacha.ResultDialog_Next), callback );
					menu.SnsButton.gameObject.SafeActive(true);
				}
				
			    Open( menu , false );
		   } );
	}
	
	/// <summary>
	/// 「ガチャを引き直す」ダイアログを閉じたときの処理
	/// </summary>
	/// <param name="result"></param>
	public void OnCloseRedrawDialog(DialogResult result)
	{
		// OK comes from the positive Decision button and leads to the decision confirmation; any
		// other result, including the Redraw button, leads to the redraw confirmation.
		if (result == DialogResult.OK)
		{
			OpenDecisionConfirmDialog();
		}
		else
		{
			OpenRedrawConfirmDialog();
		}
	}
	
	/// <summary>
	/// ガチャ結果に戻る
	/// </summary>
	private void ReOpenResult()
	{
		// Reads the prize list stored in GachaScene.Param, so it must already be set; it picks
		// dialog 7 for a single prize and dialog 6 otherwise.
		if ( GachaScene.Param.prize_list.Length == 1 )
		{
			AppSceneBase.OpenDialog( 7 );
		}
		else
		{
			AppSceneBase.OpenDialog( 6 );
		}
	}
	
	/// <summary>
	/// ガチャを引き直すダイアログ表示
	/// </summary>
	public void OpenRedrawConfirmDialog()
	{
		CreateCommonDialog( (menu) =>
		   {
				menu.SetData( TextData.GetText( (int)eText_Gacha.RedrawTitle ),
				TextData.GetText( (int)eText_Gacha.Redraw ),
				TextData.GetText( (int)eText_Gacha.RedrawYes ), 
				TextData.GetText( (int)eText_Gacha.RedrawYes_Desc ),
				TextData.GetText( (int)eText_Gacha.RedrawNo ),
				(result) =>
				{
					if ( result == DialogResult.OK )
					{
						// サーバー通信
						RequestData_GachaRedraw data = new RequestData_GachaRedraw();
						// Sends an empty redraw request; only the success callback is given, and
						// the two nulls are passed for the remaining handlers.
						AppHttpRequest.Send<ResponseData_GachaRedraw>( APINames.GACHA_REDRAW, data
						 , ( response ) =>
						   {
								GachaScene.Param.prize_list = response.m_PrizeDataList;
								// Takes the first element as the detail prize, so the response
								// list must not be empty or this line throws.
								GachaScene.Param.detail_prize = GachaScene.Param.prize_list[0];
								// The server decides whether another redraw is allowed, and later
								// result dialogs read this flag.
								GachaScene.Param.one_chance = response.one_chance;
								// Opens menu 3 only after GachaScene.Param has been updated, so
								// that menu sees the new prizes.
								AppSceneBase.OpenMenu( 3, true, true, false );
						   }
						, null, null
						);
					}
					else
					{
						// ガチャ結果に戻る
						ReOpenResult();
					}
				} );
				
			    Open( menu  , false );
		   }, "2D" );
	}
	
	/// <summary>
	/// ガチャを引き直さず決定するダイアログ表示
	/// </summary>
	public void OpenDecisionConfirmDialog()
	{
		CreateCommonDialog( (menu) =>
		   {
				menu.SetData( TextData.GetText( (int)eText_Gacha.DecisionTitle ),
				TextData.GetText( (int)eText_Gacha.Decision ),
				TextData.GetText( (int)eText_Gacha.DecisionYes ), 
				TextData.GetText( (int)eText_Gacha.DecisionYes_Desc ),
				TextData.GetText( (int)eText_Gacha.DecisionNo ),
				(result) =>
				{
					if ( result == DialogResult.OK )
					{
						// サーバー通信
						RequestData_GachaDecision data = new RequestData_GachaDecision();
						AppHttpRequest.Send<ResponseData_GachaDecision>( APINames.GACHA_DECISION, data
						 , ( response ) =>
						   {
								GachaScene.Param.prize_list = response.m_PrizeDataList;
								GachaScene.Param.detail_prize = GachaScene.Param.prize_list[0];
								// A decided draw can no longer be redrawn, so the flag is cleared
								// locally instead of being read from the response.
								GachaScene.Param.one_chance = false;
						// When the next tutorial step is 5, that step is saved and the scene
						// changes to Home; otherwise the callback only updates GachaScene.Param.
						if (TutorialManager.GetNextProgress() == 5){
							StartCoroutine(TutorialManager.SaveProgress(5, true));
							AppSceneBase.ChangeScene("Home", true, 0, null, false);
						}
						   }
						, null, null
						);
					}
					else
					{
						// ガチャ結果に戻る
						ReOpenResult();
					}
				} );
				
			    Open( menu  , false );
		   }, "2D" );
	}
	
	/// <summary>
	/// ガチャレアリティ表示ダイアログ表示
	/// </summary>
	/// <param name="_rate_info_list"></param>
	public void OpenRewardListDialog( GachaRateInfoGroup[] _rate_info_list)
	{
		CreateDialog<GachaRewardListDialog>( "Gacha_RewardListDialog_01" , ( menu ) =>
		 {
				menu.SetData(_rate_info_list);
			    Open( menu  , false );
		 } );
	}
	
	/// <summary>
	/// ガチャレアリティ表示（詳細）ダイアログ表示
	/// </summary>
	/// <param name="_title"></param>
	/// <param name="_prize"></param>
	/// <param name="_member_dialog_title"></param>
	/// <param name="_is_main"></param>
	public void OpenRewardDetailDialog(string _title, GachaPrizeData _prize,string _member_dialog_title, bool _is_main = false)
	{
		CreateDialog<GachaRewardDetailDialog>( "Gacha_EquipDetail_01" , ( menu ) =>
		 {
				menu.SetData( _title,_prize,null);
				menu.MemberDialogTitle = _member_dialog_title;
				if (_is_main)
				{
					// MemberDialogIsMine is only ever set to true here; when _is_main is false the
					// dialog keeps its own value and the SNS button is left untouched.
					menu.MemberDialogIsMine = _is_main;
					menu.SnsButton.gameObject.SafeActive(true);
				}
				Open( menu  , true );
		 } );
	}
}
