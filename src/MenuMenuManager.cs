/*
 * Opens the menus and dialogs for the profile, friend list, purchase history, presents, bank and
 * short ranking screens, and sends the network requests for favorite parties, profile comments and
 * receiving presents. Most openers follow one pattern: create the prefab by name, pass the data to
 * the controller's SetData inside the creation callback, then Open it. Receiving presents sends a
 * request and merges the server's per-id results into the shared MenuScene.Param present lists,
 * the currency totals and the badge count. It then starts a coroutine that chains the result
 * dialogs, waiting for each one to report opened through OnOpenedMenu.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using VelveRix;

//======================================================================
// <summary>
// メニューメニュー管理クラス
// </summary>
//======================================================================
public class MenuMenuManager : CommonMenuManager
{
	public MenuMenuManager()
	{
	}

	//======================================================================
	// <summary>
	// プロフィールを開く
	// </summary>
	//======================================================================
	public void OpenProfile(ProfileDataGroup profile_data)
	{
		// SetData runs inside the creation callback, so the controller gets its data after the
		// prefab exists and before Open shows it.
		this.CreateMenu<MenuProfileController>("Menu_Profile_01", delegate(MenuProfileController menu)
		{
			menu.SetData(profile_data);
			this.Open(menu);
		});
	}

	//======================================================================
	// <summary>
	// 購入履歴リストを開く
	// </summary>
	//======================================================================
	public void OpenPurchaseHistory(PurchaseHistory[] purchase_list)
	{
		this.CreateMenu<MenuPurchaseHistoryTopController>("Menu_PurchaseHistory_01", delegate(MenuPurchaseHistoryTopController menu)
		{
			menu.SetData(purchase_list);
			this.Open(menu);
		});
	}

	//======================================================================
	// <summary>
	// お気に入りパーティーリストを開く
	// </summary>
	//======================================================================
	public void OpenFavoritePartyDialog(PartyData[] _party_list, MenuFavoritePartyDialog.OnPartyClickDelegate _item_callback)
	{
		this.CreateDialog<MenuFavoritePartyDialog>("Menu_FavoritPartyDialog_01", delegate(MenuFavoritePartyDialog menu)
		{
			// The click handler returns early when the clicked party is the same instance as an
			// entry already marked favorite. Otherwise it marks the clicked party's formation as
			// favorite and sends it alone as a one-element formation update.
			menu.SetData(_party_list, TextData.GetText(100154, new object[0]), TextData.GetText(100155, new object[0]), delegate(PartyData _party)
			{
				foreach (PartyData _other_party in _party_list)
				{
					if (_other_party.Formation.is_favorite && (object)_other_party == (object)_party)
					{
						return;
					}
				}
				PartyFormationData formation = _party.Formation;
				formation.is_favorite = true;
				List<PartyFormationData> list = new List<PartyFormationData>();
				list.Add(formation);
				RequestData_PartyUpdateFormation requestData_PartyUpdateFormation = new RequestData_PartyUpdateFormation();
				requestData_PartyUpdateFormation.party_formation_data = list.ToArray();
				// _item_callback is called only from the request's success callback, so the caller
				// hears about the party after the server has answered the update.
				AppHttpRequest.Send<ResponseData_PartyUpdateFormation>(APINames.PARTY_UPDATEFORMATION, requestData_PartyUpdateFormation, delegate(ResponseData_PartyUpdateFormation response)
				{
					if (_item_callback != null)
					{
						_item_callback(_party);
					}
				}, null, null);
			});
			this.Open(menu, false);
		});
	}

	//======================================================================
	// <summary>
	// プロフィールコメントの入力ダイアログを開く
	// </summary>
	//======================================================================
	public void OpenProfileCommentDialog(string preset_comment, MenuMenuManager.ProfileCommentDelegate _success_delegate)
	{
		// The prompt text and the input limit take the same length, so the prompt states the
		// length the dialog allows.
		this.OpenInputDialog(preset_comment, TextData.GetText(100151, new object[]
		{
			MaxCharacterLength.PROFILE_COMMENT
		}), TextData.GetText(100150, new object[0]), string.Empty, MaxCharacterLength.PROFILE_COMMENT, TextData.GetText(20003, new object[0]), TextData.GetText(20004, new object[0]), delegate(DialogResult _result, string _input_text)
		{
			// Any result other than OK ends here and sends nothing. On success the caller's
			// delegate receives the new text before the completion dialog is created.
			if (_result == DialogResult.OK)
			{
				RequestData_ProfileUpdateComment requestData_ProfileUpdateComment = new RequestData_ProfileUpdateComment();
				requestData_ProfileUpdateComment.profile_comment = _input_text;
				AppHttpRequest.Send<ResponseData_ProfileUpdateComment>(APINames.PROFILE_UPDATECOMMENT, requestData_ProfileUpdateComment, delegate(ResponseData_ProfileUpdateComment response)
				{
					if (_success_delegate != null)
					{
						_success_delegate(_input_text);
					}
					this.CreateCommonDialog(delegate(CommonDialog dialog_menu)
					{
						dialog_menu.SetData(TextData.GetText(100153, new object[0]), TextData.GetText(100152, new object[0]), null, DialogButtonStyle.OK, null);
						this.Open(dialog_menu, false);
					}, "2D");
				}, null, null);
			}
		}, true);
	}

	//======================================================================
	// <summary>
	// フレンド一覧を開く
	// </summary>
	//======================================================================
	public void OpenFriendList(MenuFriendListController.Data data)
	{
		this.CreateMenu<MenuFriendListController>("Menu_FriendList_01", delegate(MenuFriendListController menu)
		{
			menu.SetData(data);
			this.Open(menu);
		});
	}

    //======================================================================
    // <summary>
    // 購入履歴の月別詳細表示ダイアログを開く
    // </summary>
    //======================================================================
    public void OpenPurchaseMonthClassificationDialog(MenuPurchaseHistoryTopController.MonthData _purchase_month)
	{
		this.CreateDialog<MenuPurchaseMonthClassificationDialog>("Menu_PurchaseMonthClassificationDialog", delegate(MenuPurchaseMonthClassificationDialog menu)
		{
			// The title text gets the month data's year and month as its two format arguments, in
			// that order.
			menu.SetData(_purchase_month, TextData.GetText(100601, new object[]
			{
				_purchase_month.year,
				_purchase_month.month
			}));
			this.Open(menu, false);
		});
	}

	//======================================================================
	// <summary>
	// プレゼント一覧を開く
	// </summary>
	//======================================================================
	public void OpenPresentList(int present_max, int present_history_max)
	{
		this.CreateMenu<MenuPresentListController>("Menu_PresentList_01", delegate(MenuPresentListController menu)
		{
			menu.SetData(present_max, present_history_max);
			this.Open(menu);
		});
	}

	//======================================================================
	// <summary>
	// プレゼント受取処理を実行させる
	// </summary>
	//======================================================================
	public void ExecutePresentReceive(int[] present_box_ids, Action _success_delegate)
	{
		RequestData_HomeReceivePresentBox requestData_HomeReceivePresentBox = new RequestData_HomeReceivePresentBox();
		requestData_HomeReceivePresentBox.present_box_ids = present_box_ids;
		// The success callback matches every id sent against the response arrays, updates the
		// local present lists, then shows result dialogs.
		AppHttpRequest.Send<ResponseData_HomeReceivePresentBox>(APINames.HOME_RECEIVEPRESENTBOX, requestData_HomeReceivePresentBox, delegate(ResponseData_HomeReceivePresentBox response)
		{
			// received_list feeds the success dialogs and failure_list feeds the miss dialog. The
			// two flags record whether any id timed out or had already been received.
			List<PresentContents> received_list = new List<PresentContents>();
			List<PresentContents> failure_list = new List<PresentContents>();
			bool is_exist_timeout = false;
			bool is_exist_already_received = false;
			int i = 0;
			int size = present_box_ids.Length;
			// Each requested id is handled by the first response array that contains it, checked
			// in the order success, failure, timeout, already received. An id found in none of
			// them is skipped.
			while (i < size)
			{
				if (response.success != null && Array.IndexOf<int>(response.success, present_box_ids[i]) >= 0)
				{
					int j = 0;
					// count is cached, but the scan stops with break right after RemoveAt, so the
					// shortened list is never indexed again.
					int count = MenuScene.Param.present_contents.Count;
					while (j < count)
					{
						if (MenuScene.Param.present_contents[j].present_box_id == present_box_ids[i])
						{
							PresentContents presentContents = MenuScene.Param.present_contents[j];
							presentContents.is_received = true;
							// The receive time comes from the server response, not the device. The
							// history rows show this value as their date.
							presentContents.receive_date = response.server_time;
							presentContents.is_read = true;
							received_list.Add(presentContents);
							if (MenuScene.Param.present_contents_history != null)
							{
								MenuScene.Param.present_contents_history.Insert(0, presentContents);
								// Keeps the history at present_history_max entries at most. With a
								// max of 3 and 3 entries, the insert makes 4 and the last one is
								// dropped, leaving 3.
								if (MenuScene.Param.present_contents_history.Count > MenuScene.Param.present_history_max)
								{
									MenuScene.Param.present_contents_history.RemoveAt(MenuScene.Param.present_contents_history.Count - 1);
								}
							}
							MenuScene.Param.present_contents.RemoveAt(j);
							break;
						}
						else
						{
							j++;
						}
					}
				}
				else if (response.failure != null && Array.IndexOf<int>(response.failure, present_box_ids[i]) >= 0)
				{
					int k = 0;
					int count = MenuScene.Param.present_contents.Count;
					while (k < count)
					{
						if (MenuScene.Param.present_contents[k].present_box_id == present_box_ids[i])
						{
							PresentContents item = MenuScene.Param.present_contents[k];
							failure_list.Add(item);
							break;
						}
						else
						{
							k++;
						}
					}
				}
				else if (response.timeout != null && Array.IndexOf<int>(response.timeout, present_box_ids[i]) >= 0)
				{
					// Timed-out and already-received presents are removed from the receivable list
					// and are not added to the history.
					is_exist_timeout = true;
					int l = 0;
					int count = MenuScene.Param.present_contents.Count;
					while (l < count)
					{
						if (MenuScene.Param.present_contents[l].present_box_id == present_box_ids[i])
						{
							MenuScene.Param.present_contents.RemoveAt(l);
							break;
						}
						else
						{
							l++;
						}
					}
				}
				else if (response.received != null && Array.IndexOf<int>(response.received, present_box_ids[i]) >= 0)
				{
					is_exist_already_received = true;
					for (int m = 0, count = MenuScene.Param.present_contents.Count; m < count; m++)
					{
						if (MenuScene.Param.present_contents[m].present_box_id == present_box_ids[i])
						{
							MenuScene.Param.present_contents.RemoveAt(m);
							break;
						}
					}
				}
				i++;
			}
			// The history is re-sorted after all inserts, so the front-insert order above does not
			// decide the final order.
			MenuScene.Param.SortPresentHistoryList();
			List<CmnItemListItem.Data> item_data_list = new List<CmnItemListItem.Data>();
			foreach (PresentContents received_contents in received_list)
			{
				ItemMaster itemMaster = MasterDataManager.GetItemMaster(received_contents.item_id);
				CmnItemListItem.Data item_data = new CmnItemListItem.Data(itemMaster, received_contents.num, received_contents.level);
				item_data_list.Add(item_data);
				// Each received item adds its count to the currency matching its master category.
				AppUtil.UpdateCurrency(itemMaster.category, received_contents.num, true);
			}
			// One id shows the single success dialog, and several show the item list with a
			// failure note when any id failed. If nothing was received, the miss dialog opens
			// instead. An empty id array opens no dialog at all.
			if (present_box_ids.Length == 1)
			{
				if (item_data_list.Count == 0)
				{
					this.OpenPresentReceiveMissDialog(response.equip_quantity.num, response.equip_quantity.max, failure_list, is_exist_timeout, is_exist_already_received);
				}
				else
				{
					this.StartCoroutine(this.RegisterDialogSequence(item_data_list, response.first_get_item_ids, true, false, response.user_data));
				}
			}
			else if (present_box_ids.Length > 1)
			{
				if (item_data_list.Count == 0)
				{
					this.OpenPresentReceiveMissDialog(response.equip_quantity.num, response.equip_quantity.max, failure_list, is_exist_timeout, is_exist_already_received);
				}
				else
				{
					this.StartCoroutine(this.RegisterDialogSequence(item_data_list, response.first_get_item_ids, false, failure_list.Count > 0, response.user_data));
				}
			}
			// The badge count and _success_delegate run as soon as the dialog coroutine has
			// started, not after its dialogs finish.
			RuntimeData.PresentBoxBadgeNum = response.present_num;
			if (_success_delegate != null)
			{
				_success_delegate();
			}
		}, null, null);
	}

	//==============================================================================
	// <summary>
	// 受信したアイテムのダイアログシーケンスを実［コルーチン駆動関数］
	// </summary>
	//==============================================================================
	private IEnumerator RegisterDialogSequence(List<CmnItemListItem.Data> data_list, int[] first_get_item_ids, bool is_single, bool has_failure = false, UserData user_data = null)
	{
		// menuOpen is the handshake with OnOpenedMenu. Each step clears it, opens a dialog, then
		// yields one frame at a time until the handler sets it, so a dialog opens only after the
		// previous one is reported opened.
		bool menuOpen = false;
		Action onMenuOpened = delegate
		{
			menuOpen = true;
		};
		// The handler stays subscribed for the whole sequence and is removed only at its very end.
		this.OnOpenedMenu += onMenuOpened;
		if (is_single)
		{
			menuOpen = false;
			this.CreateCommonDialog(delegate(CommonDialog dlg)
			{
				dlg.SetData(TextData.GetText(100304, new object[0]), TextData.GetText(100303, new object[0]), null, DialogButtonStyle.OK, null);
				this.Open(dlg, false);
			}, "2D");
			while (!menuOpen)
			{
				yield return null;
			}
		}
		else
		{
			menuOpen = false;
			// The third text, a note that some items failed, is passed only when has_failure is
			// true; otherwise null is passed.
			this.OpenItemListDialog(data_list.ToArray(), TextData.GetText(100306, new object[0]), TextData.GetText(100305, new object[0]), (!has_failure) ? null : TextData.GetText(100307, new object[0]), DialogButtonStyle.OK, null, false, false);
			while (!menuOpen)
			{
				yield return null;
			}
		}
		List<int> item_id_list = new List<int>();
		List<CmnItemListItem.Data>.Enumerator enumerator = data_list.GetEnumerator();
		try
		{
			while (enumerator.MoveNext())
			{
				CmnItemListItem.Data data = enumerator.Current;
				if (data.unit_data != null)
				{
					// A character info dialog opens only for units whose item id is listed in
					// first_get_item_ids. It opens once per item id, even if several received
					// units share that id.
					if (!item_id_list.Contains(data.unit_data.Master.item_id))
					{
						if (first_get_item_ids != null)
						{
							if (Array.Exists<int>(first_get_item_ids, (int x) => x == data.unit_data.Master.item_id))
							{
								item_id_list.Add(data.unit_data.Master.item_id);
								menuOpen = false;
								this.OpenCharaInfoDialog(TextData.GetText(50104, new object[0]), data.unit_data, true, false);
								while (!menuOpen)
								{
									yield return null;
								}
							}
						}
					}
				}
			}
		}
		finally
		{
			((IDisposable)enumerator).Dispose();
		}
		if (user_data != null)
		{
			// Stamina is compared against the user data returned with the receive. The shard
			// dialog needs the old max, so it opens before RuntimeData is overwritten.
			if (RuntimeData.MaxStamina != user_data.stamina_max || RuntimeData.StaminaShardNum != user_data.stamina_shard)
			{
				if (RuntimeData.MaxStamina != user_data.stamina_max)
				{
					menuOpen = false;
					this.OpenStaminaShard(RuntimeData.MaxStamina, user_data.stamina_max);
					while (!menuOpen)
					{
						yield return null;
					}
				}
				// The new stamina values are applied whenever either value differs, whether or not
				// the shard dialog was shown.
				RuntimeData.SetStamina(user_data.stamina, user_data.stamina_recover_sec, user_data.stamina_max);
				RuntimeData.StaminaShardNum = user_data.stamina_shard;
			}
		}
		this.OnOpenedMenu -= onMenuOpened;
	}

	//======================================================================
	// <summary>
	// ボックス受け取りができない場合のダイアログ
	// </summary>
	//======================================================================
	private void OpenPresentReceiveMissDialog(int _equip_slot_now, int _equip_slot_max, List<PresentContents> _failure_list, bool _is_exist_timeout, bool _is_exist_already_received)
	{
		// Priority is failures first, then timeout, then already received. When none apply, no
		// dialog opens.
		if (_failure_list != null && _failure_list.Count > 0)
		{
			// Only the first failed present's item decides the dialog. If its master is missing,
			// no dialog opens.
			ItemMaster itemMaster = MasterDataManager.GetItemMaster(_failure_list[0].item_id);
			if (itemMaster != null)
			{
				switch (itemMaster.category)
				{
				// These three categories open the inventory overflow dialog with the server's
				// current and maximum slot counts instead of the generic failure dialog.
				case 501:
				case 502:
				case 503:
					this.OpenInventoryOverflowDialog(CmnInventoryOverflowDialog.OverflowType.Present, _equip_slot_now, _equip_slot_max, null, null);
					return;
				}
				this.CreateCommonDialog(delegate(CommonDialog dlg)
				{
					dlg.SetData(TextData.GetText(100309, new object[0]), TextData.GetText(100308, new object[0]), null, DialogButtonStyle.OK, null);
					dlg.SetButtonSE("SE_SE_0002");
					this.Open(dlg, false);
				}, "2D");
			}
		}
		else if (_is_exist_timeout)
		{
			this.CreateCommonDialog(delegate(CommonDialog dlg)
			{
				dlg.SetData(TextData.GetText(100301, new object[0]), TextData.GetText(100300, new object[0]), null, DialogButtonStyle.OK, null);
				dlg.SetButtonSE("SE_SE_0002");
				this.Open(dlg, false);
			}, "2D");
		}
		else if (_is_exist_already_received)
		{
			this.CreateCommonDialog(delegate(CommonDialog dlg)
			{
				dlg.SetData(TextData.GetText(100302, new object[0]), TextData.GetText(100300, new object[0]), null, DialogButtonStyle.OK, null);
				dlg.SetButtonSE("SE_SE_0002");
				this.Open(dlg, false);
			}, "2D");
		}
	}

	//======================================================================
	// <summary>
	// ゲーム内通貨を開く
	// </summary>
	//======================================================================
	public void OpenBank(ResponseData_BankInit _data)
	{
		this.CreateMenu<MenuBankController>("Menu_BankTop_01", delegate(MenuBankController menu)
		{
			menu.SetData(_data);
			this.Open(menu);
		});
	}

	//======================================================================
	// <summary>
	// ゲーム内通貨の開放確認ダイアログを開く
	// </summary>
	//======================================================================
	public void OpenBankOpenConfirmDialog(PaymentMaster _payment, CommonPaymentSelectConfirmDialog.OnClickDelegate _callback)
	{
		// Only the three listed currency types read a balance; any other type leaves _before at 0.
		CurrencyType _currency_type = AppUtil.getCurrencyTypeFromItemId(_payment.item_id);
		int _before = 0;
		switch (_currency_type)
		{
		case CurrencyType.GameMoney:
			_before = RuntimeData.GameMoney;
			break;
		case CurrencyType.ChargeVMoney:
			_before = RuntimeData.ChargeVMoney;
			break;
		case CurrencyType.FreeVMoney:
			_before = RuntimeData.FreeVMoney;
			break;
		}
		// The delegate is declared null first so the lambda can call itself after the shortage
		// dialog closes.
		Action OnOpenConfirmDialog = null;
		OnOpenConfirmDialog = delegate
		{
			// Example: a payment of 500 against a ChargeVMoney balance of 300 opens the shortage
			// dialog for 200. Its callback re-reads the balance and runs the check again. Once the
			// balance is at least 500, the confirm dialog opens with after = before - 500.
			if (_before < _payment.num && _currency_type == CurrencyType.ChargeVMoney)
			{
				AppSceneBase.CommonMenuManager.OpenShortageChargeVMoneyDialog(_payment.num - _before, delegate
				{
					_before = RuntimeData.ChargeVMoney;
					OnOpenConfirmDialog();
				}, true);
			}
			else
			{
				this.OpenBankOpenConfirmDialogCore(_currency_type, _before, _before - _payment.num, _callback);
			}
		};
		OnOpenConfirmDialog();
	}

	private void OpenBankOpenConfirmDialogCore(CurrencyType _currency_type, int _before, int _after, CommonPaymentSelectConfirmDialog.OnClickDelegate _callback)
	{
		Transform forwardTransform = null;
		// The dialog is placed under the current scene's UI panel when that scene is an
		// AppSceneBase. Otherwise forwardTransform stays null.
		AppSceneBase appSceneBase = SceneManager.CurrentScene as AppSceneBase;
		if (null != appSceneBase)
		{
			forwardTransform = appSceneBase.UIPanel.cachedTransform;
		}
		string commonDialogPrefabPath = AppUtil.GetCommonDialogPrefabPath("Common_PurchaseConfirmationDialog_01");
		this.CreateDialogFromResource<CommonPaymentSelectConfirmDialog>(commonDialogPrefabPath, forwardTransform, delegate(CommonPaymentSelectConfirmDialog dlg)
		{
			dlg.SetDataByShopCategory(6, DialogButtonStyle.YesNo, _currency_type, _before, _after, _callback);
			this.Open(dlg, false);
		}, false);
	}

	//======================================================================
	// <summary>
	// 30分間ランキングを開く
	// </summary>
	//======================================================================
	public void OpenShortRanking(ResponseData_Short_RankingInit data)
	{
		this.CreateMenu<MenuShortRankingController>("Menu_30minRankingTop_01", delegate(MenuShortRankingController menu)
		{
			menu.SetData(data);
			this.Open(menu);
		});
	}

	//======================================================================
	// <summary>
	// プロフィールメントコールバックデリゲート
	// </summary>
	//======================================================================
	public delegate void ProfileCommentDelegate(string profile_comment);
}
