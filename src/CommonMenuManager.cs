/*
 * Opens the game's shared dialogs for whichever scene is current, as a MenuManager subclass. Most
 * public methods take the same steps: pick a parent transform from the current AppSceneBase (its
 * UIPanel or FrontPanel, or null when the scene is not an AppSceneBase), build a prefab path with
 * AppUtil, and call CreateDialogFromResource with a callback that fills the dialog and opens it
 * with Open or OpenAtFadeIn. Plain CommonDialog instances go through CreateCommonDialog instead;
 * they are pooled in static stacks and go back to a stack when they finish closing. Several flows
 * chain dialogs through nested callbacks: payment selection to confirmation to a shop request to a
 * result dialog, age check to purchase list to confirmation to a purchase coroutine, and sale
 * confirmation to a sell request to a result dialog. Server calls go through AppHttpRequest.Send,
 * and their success callbacks write the returned values into RuntimeData before any follow-up
 * dialog opens.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using VelveRix;

public class CommonMenuManager : MenuManager
{
	#region コモンダイアログ
	/// <summary>
	/// Idle CommonDialog instances for every layer string except "Front". The field is static, so
	/// every CommonMenuManager instance shares the same pool.
	/// </summary>
	private static Stack<CommonDialog> commonDialogStack = new Stack<CommonDialog>();
	/// <summary>
	/// Idle CommonDialog instances for the "Front" layer, kept apart so a front dialog is only
	/// handed out again to a front request.
	/// </summary>
	private static Stack<CommonDialog> commonDialogFrontStack = new Stack<CommonDialog>();
	/// <summary>
	/// CommonDialog instances currently handed out. A dialog is added when it is given to a create
	/// callback and removed in OnCommonDialogCloseFinished, just before it is pushed back onto a
	/// stack.
	/// </summary>
	private static List<CommonDialog> commonDialogActiveList = new List<CommonDialog>();
	/// <summary>
	/// The dialog prefab, cached after the first successful asynchronous load. While it is null,
	/// each CreateCommonDialog call with an empty pool issues its own load request.
	/// </summary>
	private static GameObject commonDialogPrefab = null;
	/// <summary>
	/// Root transform for front-layer dialogs, looked up by scene path on the first front
	/// instantiation and cached from then on.
	/// </summary>
	private static Transform globalFrontTransform = null;

	/// <summary>
	/// Hands a CommonDialog to create in one of three ways: pop an idle one from the pool,
	/// instantiate from the cached prefab, or load the prefab first and then instantiate. In the
	/// first two cases create runs before this method returns; in the third it runs later, when the
	/// load finishes. Only the exact string "Front" selects the front pool; "2D" or any other value
	/// uses the normal pool. A null create returns before any pooling or loading happens.
	/// </summary>
	protected void CreateCommonDialog(System.Action<CommonDialog> create, string layer = "2D")
	{
		if(create == null) return;

		var usingStack = commonDialogStack;
		if(layer == "Front")
		{
			usingStack = commonDialogFrontStack;
		}

		//すでにインスタンスがある場合は流用する
		if(0 < usingStack.Count)
		{
			// A reused dialog keeps its old parent and the OnCloseFinish subscription added when
			// it was first instantiated, so it returns to a pool again when it closes. The create
			// callback is expected to call SetData again to replace the previous contents.
			CommonDialog commonDlg = usingStack.Pop();
			commonDialogActiveList.Add(commonDlg);

			create(commonDlg);
		}
		//プレハブがロード済みであればそこから生成する
		else if(null != commonDialogPrefab)
		{
			// The prefab is already cached, so this branch instantiates and calls create
			// synchronously.
			CommonDialogInstantiate(create, layer);
		}
		//ロードしたプレハブから生成する
		else
		{
			// Loads the dialog prefab asynchronously and caches it. If the load yields null, only
			// a warning is logged and create is never called, so the caller gets no dialog and no
			// error.
			DWResources.Load<GameObject>(AppUtil.GetCommonDialogPrefabPath("Common_DialogWindow_01"), (path, prefab) =>
			{
				if(null == prefab)
				{
					DWDebug.LogWarning("読み込まれたプレハブがnullです。path={0}", path);
					return;
				}

				commonDialogPrefab = prefab;
				CommonDialogInstantiate(create, layer);
			},true);
		}
	}

	/// <summary>
	/// Instantiates one CommonDialog from the cached prefab and registers it for pooling. By
	/// default it is parented to the parent of GlobalMenu's transform. For "Front" it is parented
	/// to the cached front root instead. If that root cannot be found, the parent passed on is
	/// null.
	/// </summary>
	private void CommonDialogInstantiate(System.Action<CommonDialog> create, string layer)
	{
		Transform parent = GlobalMenu.Instance.transform.parent;
		if(layer == "Front")
		{
			if(null == globalFrontTransform)
			{
				GameObject obj = GameObject.Find("/GlobalObject/UI Root (Front)");
				if(null != obj)
				{
					globalFrontTransform = obj.transform;
				}
			}

			parent = globalFrontTransform;
		}

		GameObject newObj = ObjectManager.Instantiate(commonDialogPrefab, parent);
		CommonDialog newDLg = newObj.GetComponent<CommonDialog>();
		// The new instance starts inactive, so nothing shows before the caller's create callback
		// sets its data and opens it.
		newObj.SetActive(false);

		//閉じ終わった際に流用されるようにスタックする
		newDLg.OnCloseFinish += OnCommonDialogCloseFinished;
		commonDialogActiveList.Add(newDLg);
		create(newDLg);
	}

	/// <summary>
	/// Returns a closed CommonDialog to a pool. The pool is chosen from the GameObject's Unity
	/// layer, compared with the layer named "Front", and not from the layer string used when the
	/// dialog was created. A dialog created for "Front" whose GameObject is not on that Unity layer
	/// goes back to the normal pool.
	/// </summary>
	private void OnCommonDialogCloseFinished(DialogBase _dlg)
	{
		var dlg = _dlg as CommonDialog;
		var usingStack = commonDialogStack;
		if(dlg.gameObject.layer == LayerMask.NameToLayer("Front"))
		{
			usingStack = commonDialogFrontStack;
		}

		commonDialogActiveList.Remove(dlg);
		usingStack.Push(dlg);
	}
	#endregion

	#region Web情報メニュー
	/// <summary>
	/// Opens a web-view dialog with the given title and URL. frontLayer picks the scene's
	/// FrontPanel instead of its UIPanel. openAtFadeIn routes to OpenAtFadeIn, and in that case
	/// enableOverlap is ignored. This overload passes null as the third SetData argument, along
	/// with backEnable.
	/// </summary>
	public void OpenWebViewDialog(string title, string url, bool enableOverlap = false, bool openAtFadeIn = false, bool frontLayer = false, bool backEnable = false)
	{
		Transform parent = null;
		AppSceneBase lastScene = SceneManager.CurrentScene as AppSceneBase;
		if(null != lastScene)
		{
			if( frontLayer )
			{
				parent = lastScene.FrontPanel.cachedTransform;
			}
			else
			{
				parent = lastScene.UIPanel.cachedTransform;
			}
		}

		string webViewDialogPath = AppUtil.GetCommonDialogPrefabPath("Common_InfomationDialog_01");
		this.CreateDialogFromResource<CommonWebViewDialog>(webViewDialogPath, parent, (menu) =>
		{
			menu.SetData(title, url, null, backEnable);

			if(openAtFadeIn)
			{
				this.OpenAtFadeIn(menu);
			}
			else
			{
				this.Open(menu, enableOverlap);
			}
		}, false);
	}

	/// <summary>
	/// Variant with OK and cancel labels and a button callback. It is always parented to the
	/// UIPanel and has no front-layer option.
	/// </summary>
	public void OpenWebViewDialog(string title, string url, string okButtonLabel, string cancelButtonLabel, CommonDialog.OnButtonClickDelegate callback, bool enableOverlap = false, bool openAtFadeIn = false)
	{
		Transform parent = null;
		AppSceneBase lastScene = SceneManager.CurrentScene as AppSceneBase;
		if(null != lastScene)
		{
			parent = lastScene.UIPanel.cachedTransform;
		}

		string webViewDialogPath = AppUtil.GetCommonDialogPrefabPath("Common_InfomationDialog_01");
		this.CreateDialogFromResource<CommonWebViewDialog>(webViewDialogPath, parent, (menu) => 
		{
			menu.SetData(title, url, okButtonLabel, cancelButtonLabel, callback);

			if(openAtFadeIn)
			{
				this.OpenAtFadeIn(menu);
			}
			else
			{
				this.Open(menu, enableOverlap);
			}
		}, false);
	}
	#endregion

	
	#region 購入	
	/// <summary>
	/// Opens the item-get dialog for an ItemData, on the FrontPanel when frontLayer is true and on
	/// the UIPanel otherwise.
	/// </summary>
	public void OpenItemDialog(ItemData item, string title = null, string notice = null, CommonDialog.OnButtonClickDelegate callback = null, bool enableOverlap = false, bool frontLayer = false)
	{
		Transform parent = null;
		AppSceneBase lastScene = SceneManager.CurrentScene as AppSceneBase;
		if(null != lastScene)
		{
			if( frontLayer )
			{
				parent = lastScene.FrontPanel.cachedTransform;
			}
			else
			{
				parent = lastScene.UIPanel.cachedTransform;
			}
		}

		string commonDialogPrefabPath = AppUtil.GetCommonDialogPrefabPath("Common_ItemGetDialog_01");
		this.CreateDialogFromResource<CommonItemDialog>(commonDialogPrefabPath, parent, (menu) =>
		{
			menu.SetData(item, title, notice, callback);
			this.Open(menu, enableOverlap);
		}, false);
	}

	/// <summary>
	/// Same as the ItemData overload, but the item is given by ID and count, and both are passed
	/// straight to the dialog's SetData.
	/// </summary>
	public void OpenItemDialog(int itemID, int itemNum, string title = null, string notice = null, CommonDialog.OnButtonClickDelegate callback = null, bool enableOverlap = false, bool frontLayer = false)
	{
		Transform parent = null;
		AppSceneBase lastScene = SceneManager.CurrentScene as AppSceneBase;
		if(null != lastScene)
		{
			if( frontLayer )
			{
				parent = lastScene.FrontPanel.cachedTransform;
			}
			else
			{
				parent = lastScene.UIPanel.cachedTransform;
			}
		}

		string commonDialogPrefabPath = AppUtil.GetCommonDialogPrefabPath("Common_ItemGetDialog_01");
		this.CreateDialogFromResource<CommonItemDialog>(commonDialogPrefabPath, parent, (menu) =>
		{
			menu.SetData(itemID, itemNum, title, notice, callback);
			this.Open(menu, enableOverlap);
		}, false);
	}


	/// <summary>
	/// Opens the item-list dialog on the UIPanel. The sound setup calls both the single-sound and
	/// the two-sound SetButtonSE overloads, in that order, after SetData.
	/// </summary>
	public void OpenItemListDialog(CmnItemListItem.Data[] datas, string message, string title, string notice, DialogButtonStyle style, CommonDialog.OnButtonClickDelegate callback, bool openAtFadeIn = false, bool enableOverlap = false)
	{
		Transform parent = null;
		AppSceneBase lastScene = SceneManager.CurrentScene as AppSceneBase;
		if(null != lastScene)
		{
			parent = lastScene.UIPanel.cachedTransform;
		}

		string webViewDialogPath = AppUtil.GetCommonDialogPrefabPath("Common_ItemListDialog_01");
		this.CreateDialogFromResource<CommonItemListDialog>(webViewDialogPath, parent, (menu) => 
		{
			menu.SetData(datas, message, title, notice, style, callback);
			menu.SetButtonSE("SE_SE_0003");
			menu.SetButtonSE("SE_SE_0001", "SE_SE_0002");
			
			if(openAtFadeIn)
			{
				this.OpenAtFadeIn(menu);
			}
			else
			{
				this.Open(menu, enableOverlap);
			}
		}, false);
	}
	
	/// <summary>
	/// Payment selection for ordinary purchases. cancelCallback goes to the dialog's own SetData
	/// rather than to the shared core.
	/// </summary>
	public void OpenPaymentSelectDialog(CommonPaymentSelectDialog.Data data, CommonPaymentSelectDialog.OnDecideDelegate decideCallback, System.Action cancelCallback = null)
	{
		OpenPaymentSelectDialogCore<CommonPaymentSelectDialog>("Common_PurchaseDialog_01", data, (dlg, decide) =>
		{
			dlg.SetData(data, decide, cancelCallback);
		}, decideCallback);
	}

	/// <summary>
	/// Payment selection for capacity extensions. The dialog shows the holding count before and
	/// after the purchase, and its decide delegate comes from the shared core.
	/// </summary>
	public void OpenPossessExtendDialog(CommonPaymentSelectDialog.Data data, int before_possess, int after_possess, CommonPaymentSelectDialog.OnDecideDelegate decideCallback, System.Action cancelCallback = null)
	{
		OpenPaymentSelectDialogCore<CmnPossessExtendDialog>("Common_PossessExtendDialog", data, (dlg, decide) =>
		{
			dlg.SetData(data, before_possess, after_possess, decide);
		}, decideCallback, cancelCallback);
	}

	/// <summary>
	/// Shared payment flow, always parented to the FrontPanel. setDataCallback fills the selection
	/// dialog of type T and hands it a decide delegate. When that delegate fires, a confirmation
	/// dialog opens showing the chosen currency's balance and what would remain. Only an OK on the
	/// confirmation, with a non-null decideCallback, calls decideCallback and then closes the
	/// selection dialog.
	/// </summary>
	private void OpenPaymentSelectDialogCore<T>(string prefabName, CommonPaymentSelectDialog.Data data, System.Action<T, CommonPaymentSelectDialog.OnDecideDelegate> setDataCallback, CommonPaymentSelectDialog.OnDecideDelegate decideCallback, System.Action cancelCallback = null) where T : AppDialogBase
	{
		//--------------
		//プレハブ準備
		//--------------
		Transform parent = null;
		AppSceneBase lastScene = SceneManager.CurrentScene as AppSceneBase;
		if(null != lastScene)
		{
			parent = lastScene.FrontPanel.cachedTransform;//設置
		}
		
		//Closeイベントを購読
		DialogBase.DialogEventDelegate onClose = null;
		// Handler that removes itself from OnCloseStart of whichever dialog raised it, so each
		// subscription fires at most once. The same delegate instance is attached to the selection
		// dialog and to every confirmation opened from it.
		onClose = (dlg) => 
		{
			dlg.OnCloseStart -= onClose;
		};        
		
		//プレハブ読込
		string prefabPath = AppUtil.GetCommonDialogPrefabPath(prefabName);
		
		this.CreateDialogFromResource<T>(prefabPath, parent, (dlgSelect) =>
		{
			//Closeイベントを購読
			dlgSelect.OnCloseStart += onClose;
			
			//データ登録
			setDataCallback(dlgSelect, (selectCurrency, selectPayment) => 
			{
				//--------------
				//(Yes)No確認用プレハブ引数設定
				//--------------
				string prefabPath_Conf = AppUtil.GetCommonDialogPrefabPath("Common_PurchaseConfirmationDialog_01");
				
				//プレハブ読込
				this.CreateDialogFromResource<CommonPaymentSelectConfirmDialog>(prefabPath_Conf, parent, (dlgConf) => 
				{
					//現在の所持通貨
					int currentNum = 0;
					// Reads the current balance for the chosen currency from RuntimeData. Any
					// currency not listed here leaves the balance at zero.
					switch(selectCurrency)
					{
					case CurrencyType.GameMoney:	currentNum = RuntimeData.GameMoney;		break;
					case CurrencyType.FreeVMoney:	currentNum = RuntimeData.FreeVMoney;	break;
					case CurrencyType.ChargeVMoney:	currentNum = RuntimeData.ChargeVMoney;	break;
					}					
					
					// Remaining balance after payment. For example, with a GameMoney balance of
					// 500 and an amount of 120 it is 380. Nothing here stops the value from going
					// negative when the amount exceeds the balance.
					int remainNum = currentNum - selectPayment.amount;
					
					//Closeイベントの購読
					dlgConf.OnCloseStart += onClose;
					
					// データ登録
					dlgConf.SetDataByShopCategory(data.shopcategory, DialogButtonStyle.YesNo,
					                              selectCurrency, currentNum, remainNum, (dlgResult) =>
					                              {
						//Closeイベントを解除
						dlgConf.OnCloseStart -= onClose;
						
						// decideCallback runs before the selection dialog is closed. When
						// decideCallback is null, an OK leaves the selection dialog open.
						if(dlgResult == DialogResult.OK)
						{
							if(decideCallback != null)
							{
								decideCallback(selectCurrency, selectPayment);
								dlgSelect.Close();
							}
						}
					});
					
					// The confirmation opens with overlap enabled while the selection dialog is
					// still open beneath it.
					this.Open(dlgConf, true);
				}, false);
			});
			
			// The selection dialog opens without overlap, after its data and decide delegate are
			// set.
			this.Open(dlgSelect, false);
		}, false);
	}
	#endregion

	#region チャージVMoney不足時の購入フェーズに移動
	/// <summary>
	/// Shows a pooled front-layer Yes/No dialog whose message is text 30510 formatted with the
	/// shortage amount. On OK it waits for the dialog to finish closing and then starts the
	/// purchase-list flow with overlap enabled. The method then also requests the age-confirmation
	/// prefab with a null callback, so no dialog is filled or opened from that request.
	/// </summary>
	public void OpenShortageChargeVMoneyDialog( int shortageNum, System.Action purchaseFinidh = null, bool enableOverlap = false )
	{
		CreateCommonDialog((dlg) =>
		{
			dlg.SetData(TextData.GetText(30510, shortageNum), TextData.GetText(30500), null, DialogButtonStyle.YesNo, (result) =>
			{
				if(result == DialogResult.OK)
				{
					DialogBase.DialogEventDelegate onClosed = null;
					// One-shot handler that removes itself first, so a reused pooled dialog does
					// not open the purchase list again the next time it closes.
					onClosed = (_dlg) =>
					{
						dlg.OnCloseFinish -= onClosed;
						OpenPurchaseListDialog(purchaseFinidh, true);
					};
					dlg.OnCloseFinish += onClosed;
				}
			});
			dlg.SetButtonSE("SE_SE_0001", "SE_SE_0002");
			this.Open(dlg, enableOverlap);
		}, "Front");

		Transform parent = null;
		AppSceneBase lastScene = SceneManager.CurrentScene as AppSceneBase;
		if (null != lastScene)
		{
			parent = lastScene.FrontPanel.cachedTransform;
		}

		string dlgAgePrefabPath = AppUtil.GetCommonDialogPrefabPath("Common_AgeConfirmationDialog_01");
		this.CreateDialogFromResource<CommonAgeConfirmDialog>(dlgAgePrefabPath, parent, null, false);
	}

	#region チャージVMoney不足時の購入フェーズでの購入
	// 購入ダイアログ表示
	public void OpenPurchaseListDialog( System.Action purchaseFinidh, bool enableOverlap )
	{
		// Public entry of the paid-currency purchase flow: age selection, an optional age-specific
		// confirmation, then the purchase list limited by the age's purchase limit. All three
		// stages use the FrontPanel as parent.
		Transform parent = null;
		AppSceneBase lastScene = SceneManager.CurrentScene as AppSceneBase;
		if (null != lastScene)
		{
			parent = lastScene.FrontPanel.cachedTransform;
		}

		// 年齢確認→購入once→年齢確認→購入
		System.Action<AppDialogBase, int> openPurchaseList = ( currentDlg, limit ) =>
		{
			// Opens the purchase list with the given limit. With overlap enabled it waits until
			// currentDlg finishes closing. Otherwise it opens at once through onClosed(null), and
			// the null check skips the unsubscribe in that case.
			DialogBase.DialogEventDelegate onClosed = null;
			onClosed = (_dlg) =>
			{
				if (null != _dlg)
				{
					_dlg.OnCloseFinish -= onClosed;
				}
				OpenPurchaseListDialog(parent, limit, purchaseFinidh, enableOverlap);
			};
			if (enableOverlap)
			{
				currentDlg.OnCloseFinish += onClosed;
			}
			else
			{
				onClosed(null);
			}
		};

		// 年齢選択→承認→購入
		string dlgAgeAccessPath = AppUtil.GetCommonDialogPrefabPath("Common_AgeConfirmationDialog_01");
		// The age dialog reports an age type and a purchase limit. The confirmation text ID is
		// 30301 plus the age type's integer value, so an age type of 2 reads text 30303. An empty
		// text skips the confirmation and goes straight to the purchase list.
		this.CreateDialogFromResource<CommonAgeConfirmDialog>(dlgAgeAccessPath, parent, (dlgAge) =>
		{
			dlgAge.SetData((ageType, purchaseLimit) => 
			{
				string confirmMessage = TextData.GetText(30301 + (int)ageType);
				if (!string.IsNullOrEmpty(confirmMessage))
				{
					DialogBase.DialogEventDelegate onClosed = null;
					onClosed = ( _dlg ) =>
					{
						if (null != _dlg)
						{
							_dlg.OnCloseFinish -= onClosed;
						}

						// The confirmation is a pooled front-layer Yes/No dialog. Only OK
						// continues, and it passes the confirmation dialog as the one to wait on
						// when overlap is enabled.
						CreateCommonDialog((confirmDlg) =>
						{
							confirmDlg.SetData(confirmMessage, TextData.GetText(30300), null, DialogButtonStyle.YesNo, (confirmResult) =>
							{
								if (confirmResult == DialogResult.OK)
								{
									openPurchaseList(confirmDlg, purchaseLimit);
								}
							});
							this.Open(confirmDlg, enableOverlap);
						}, "Front");
					};

					if( enableOverlap )
					{
						dlgAge.OnCloseFinish += onClosed;
					}
					else
					{
						onClosed(null);
					}
				}
				else
				{
					openPurchaseList(dlgAge, purchaseLimit);
				}
			});
			// The age dialog always opens with overlap enabled, whatever enableOverlap says.
			this.Open(dlgAge, true);
		}, false);

		// 年齢確認専用ダイアログ経由で表示
		string prefabPath = AppUtil.GetCommonDialogPrefabPath("Common_PurchaseListDialog_01");
		// The purchase-list prefab is also requested here with a null callback, so no dialog is
		// filled or opened from this request.
		this.CreateDialogFromResource<CommonPurchaseListDialog>(prefabPath, parent, null, false);
	}

	/// <summary>
	/// Opens the purchase list with the purchase limit. Choosing an item opens a paid-money
	/// confirmation on the same parent. Only an OK there starts RequestPurchase for that item.
	/// </summary>
	private void OpenPurchaseListDialog(Transform parent, int limit, System.Action purchaseFinidh,  bool enableOverlap)
	{
		string prefabPath = AppUtil.GetCommonDialogPrefabPath("Common_PurchaseListDialog_01");
		this.CreateDialogFromResource<CommonPurchaseListDialog>(prefabPath, parent, (dlgPurchase) =>
		{
			dlgPurchase.SetData(limit, (selectItem) => 
			{
				string prefabPath_Conf = AppUtil.GetCommonDialogPrefabPath("Common_PaidMoneyPurchaseConfirmationDialog_01");
				this.CreateDialogFromResource<CommonPurchaseConfirmDialog>(prefabPath_Conf, parent, (dlgConfirm) => 
				{
					dlgConfirm.SetData(selectItem, (dlgBtnResult) => 
					{
						if(dlgBtnResult == DialogResult.OK)
						{
							StartCoroutine(RequestPurchase(dlgPurchase, selectItem, purchaseFinidh));
						}
					});

					this.Open(dlgConfirm, true);
				}, false);
			});

			this.Open(dlgPurchase, enableOverlap);
		}, false);
	}

	//---------------------------------------
	// 購入API
	private IEnumerator RequestPurchase( CommonPurchaseListDialog dlg, ShopProductItemData item, System.Action purchaseFinidh )
	{
		// Input stays locked from here until the purchase-list dialog finishes closing, which
		// covers the whole Buy request.
		DWInput.Lock();
		yield return AppPurchaseRequest.Buy(item);

		DialogBase.DialogEventDelegate onClosed = null;
		onClosed = (_dlg) =>
		{
			dlg.OnCloseFinish -= onClosed;
			DWInput.Unlock();
			if (null != purchaseFinidh)
			{
				purchaseFinidh();
			}
		};

		// The handler is attached before Close is called, so the finish event cannot be missed. It
		// unlocks input and then calls purchaseFinidh if one was given.
		dlg.OnCloseFinish += onClosed;
		dlg.Close();
	}
	#endregion
	#endregion

	#region キャラ情報
	/// <summary> キャラ情報ダイアログを開く </summary>
	public void OpenCharaInfoDialog(string _title ,UnitData _unit , bool _is_mine , bool _enableOverlap = true)
	{
		// Opens the character info dialog on the UIPanel. Overlap is enabled by default.
		Transform parent = null;
		AppSceneBase lastScene = SceneManager.CurrentScene as AppSceneBase;
		if (null != lastScene)
		{
			parent = lastScene.UIPanel.cachedTransform;
		}
		
		string path = AppUtil.GetCommonDialogPrefabPath("Common_CharaInfo_01");
		this.CreateDialogFromResource<CmnCharaInfoDialog>(path, parent, (menu) =>
		{
			//ダイアログのデータを設定
			menu.SetData(_title, _unit, _is_mine);
			
			this.Open(menu, _enableOverlap);
		},false);
	}
	#endregion

	#region 詳細
	/// <summary> ステージミッション詳細ダイアログを開く </summary>
	public void OpenStageMissionDetailDialog(MissionData _mission ,bool _enableOverlap = true)
	{
		// Opens the stage mission detail dialog on the UIPanel. Overlap is enabled by default.
		Transform parent = null;
		AppSceneBase lastScene = SceneManager.CurrentScene as AppSceneBase;
		if (null != lastScene)
		{
			parent = lastScene.UIPanel.cachedTransform;
		}
		
		string path = AppUtil.GetCommonDialogPrefabPath("Common_MissionDetailDialog");
		this.CreateDialogFromResource<CmnStageMissionDetailDialog>(path, parent, (menu) =>
		{
			//ダイアログのミッションを設定
			menu.SetData(_mission);
			
			this.Open(menu, _enableOverlap);
		},false);
	}

	/// <summary> 装備詳細ダイアログを開く </summary>
	public void OpenEquipDetailDialog(EquipData _equip ,string _title = null, CommonDialog.OnButtonClickDelegate _callback = null, bool _enableOverlap = true)
	{
		// Opens the equipment detail dialog on the UIPanel.
		Transform parent = null;
		AppSceneBase lastScene = SceneManager.CurrentScene as AppSceneBase;
		if (null != lastScene)
		{
			parent = lastScene.UIPanel.cachedTransform;
		}
		
		// A null or empty title falls back to text 51707 before the dialog is created.
		if (string.IsNullOrEmpty(_title))
		{
			_title = TextData.GetText(51707);
		}
		
		string path = AppUtil.GetCommonDialogPrefabPath("Common_EquipDetail_01");
		this.CreateDialogFromResource<CmnEquipDetailDialog>(path, parent, (menu) =>
		{
			//ダイアログのデータを設定
			menu.SetData(_title, _equip, _callback);
			
			this.Open(menu, _enableOverlap);
		},false);
	}

	/// <summary> コスチューム詳細ダイアログを開く </summary>
	public void OpenCostumeDetailDialog(EquipMaster _equip )
	{
		// Opens the costume detail dialog on the UIPanel, always with overlap enabled.
		Transform parent = null;
		AppSceneBase lastScene = SceneManager.CurrentScene as AppSceneBase;
		if (null != lastScene)
		{
			parent = lastScene.UIPanel.cachedTransform;
		}
		
		string path = AppUtil.GetCommonDialogPrefabPath("Common_CostumeDetailDialog_01");
		this.CreateDialogFromResource<CmnCostumeDetailDialog>(path, parent, (menu) =>
		{
			//ダイアログのデータを設定
			menu.SetData(_equip);
			
			this.Open(menu, true);
		},false);
	}
	#endregion

	#region 入力ダイアログ
	/// <summary> 入力ダイアログを開く </summary>
	public void OpenInputDialog( string preset, string message, string title, string notice, int character_limit, string okButtonLabel, string cancelButtonLabel, CmnInputDialog.OnButtonClickDelegate callback, bool _enableOverlap = true)
	{
		// Opens the general text-input dialog with all its texts, the character limit and the
		// callback given by the caller.
		Transform parent = null;
		AppSceneBase lastScene = SceneManager.CurrentScene as AppSceneBase;
		if (null != lastScene)
		{
			parent = lastScene.UIPanel.cachedTransform;
		}
		
		//Common_InputDialog_01
		string path = AppUtil.GetCommonDialogPrefabPath("Common_InputDialog_01");
		this.CreateDialogFromResource<CmnInputDialog>(path, parent, (menu) =>
		{
			//ダイアログのメッセージを設定
			menu.SetData(preset, message, title, notice, character_limit, okButtonLabel, cancelButtonLabel, callback);
			menu.SetButtonSE("SE_SE_0003", "SE_SE_0002");
			
			this.Open(menu, _enableOverlap);
		},false);
	}

	/// <summary> 名前入力ダイアログを開く </summary>
	public void OpenInputNameDialog( System.Action _callback = null, bool _is_tutorial = false)
	{
		// Opens the name-input dialog with a 9-character limit, prefilled with the current user
		// name or the default text 160104 when that name is empty. The tutorial flag picks which
		// message and notice texts are shown.
		Transform parent = null;
		AppSceneBase lastScene = SceneManager.CurrentScene as AppSceneBase;
		if (null != lastScene)
		{
			parent = lastScene.UIPanel.cachedTransform;
		}
		
		string path = AppUtil.GetCommonDialogPrefabPath("Common_InputDialog_01");
		this.CreateDialogFromResource<CmnInputDialog>(path, parent, (menu) =>
		{
			menu.SetData(TextData.GetText(160101 , 9), (_is_tutorial == false) ? TextData.GetText(160105) : TextData.GetText(160100), (_is_tutorial == false) ? string.Empty : TextData.GetText(160106), DialogButtonCategory.Positive, TextData.GetText(160103));
			menu.SetButtonSE("SE_SE_0001");
			// The preset is applied before SetCharacterLimit and CheckInput, so the input check
			// sees the prefilled name.
			menu.SetPreset((string.IsNullOrEmpty(RuntimeData.UserName) == false) ? RuntimeData.UserName : TextData.GetText(160104));
			menu.SetCharacterLimit(9);
			menu.CheckInput();
			// Center-button close is turned off, so the dialog stays open until the name is
			// confirmed and ForceClose is called.
			menu.SetCenterButtonCloseEnable(false);

			//ダイアログのボタンイベントを設定
			menu.SetCallback((_result, _input_text) =>
			{
				// Every submitted name goes through a confirmation dialog first. Only an OK there
				// continues, and cancelling leaves the input dialog open.
				this.OpenNameInputConfirmationDialog(_input_text, (name_confirm_result) =>
				{
					if(name_confirm_result == DialogResult.OK)
					{
						// An unchanged name skips the server call. The callback still runs and the
						// dialog is force-closed.
						if(_input_text.Equals(RuntimeData.UserName))
						{
							//値に変更が無いので通信しない
							if(_callback != null) _callback();
							menu.ForceClose();
						}
						else
						{
							var request = new RequestData_ProfileUpdateUserName();
							request.user_name = _input_text;
							// RuntimeData.UserName is updated only in the success callback, so a
							// failed request leaves the stored name unchanged. The error handler
							// does nothing but return false.
							AppHttpRequest.Send<ResponseData_ProfileUpdateUserName>(APINames.PROFILE_UPDATEUSERNAME, request, (response) =>
							{
								//ログインユーザーの名前を更新
								RuntimeData.UserName = _input_text;
								//再表示
								if(_callback != null) _callback();
								menu.ForceClose();
							},
							(int errorCode, ResponseData_ProfileUpdateUserName response) =>
							{
								return false;
							});
						}
					}
				},true);
			});

			this.Open(menu, false);
		},false);
	}

	/// <summary> 名前入力確認ダイアログを開く </summary>
	public void OpenNameInputConfirmationDialog( string _input_name, CommonDialog.OnButtonClickDelegate _callback, bool _enableOverlap = true)
	{
		// Opens the name confirmation dialog for the given name. Its result goes straight to the
		// caller's callback.
		Transform parent = null;
		AppSceneBase lastScene = SceneManager.CurrentScene as AppSceneBase;
		if (null != lastScene)
		{
			parent = lastScene.UIPanel.cachedTransform;
		}
		
		//Common_NameInputConfirmationDialog_01
		string path = AppUtil.GetCommonDialogPrefabPath("Common_NameInputConfirmationDialog_01");
		this.CreateDialogFromResource<CmnNameInputConfirmDialog>(path, parent, (menu) =>
		{
			menu.SetData(_input_name, _callback);
			this.Open(menu, _enableOverlap);
		},false);
	}
	
	/// <summary> 誕生日入力ダイアログを開く </summary>
	public void OpenBirthdayDialog(int _month, int _day, string _attention = "", System.Action _callback = null)
	{
		// Opens the birthday input dialog with the initial month and day. A submitted date is sent
		// to the server, and RuntimeData's birth month and day change only when the request
		// succeeds, after which the caller's callback runs. The dialog itself is not closed here.
		Transform parent = null;
		AppSceneBase lastScene = SceneManager.CurrentScene as AppSceneBase;
		if (null != lastScene)
		{
			parent = lastScene.UIPanel.cachedTransform;
		}

		string path = AppUtil.GetCommonDialogPrefabPath("Common_BirthdayInputDialog_01");
		this.CreateDialogFromResource<CmnBirthdayDialog>(path, parent, (menu) =>
		{
			//ダイアログのメッセージを設定
			menu.SetData(_month, _day, _attention, (birth_month, birth_day) =>
			{
				var request = new RequestData_ProfileUpdateBirthDate();
				request.birth_month = birth_month;
				request.birth_day = birth_day;
				AppHttpRequest.Send<ResponseData_ProfileUpdateBirthDate>(APINames.PROFILE_UPDATEBIRTHDATE,
				request,
				(response) =>
				{
					//ログインユーザーの誕生日を更新
					RuntimeData.BirthMonth = birth_month;
					RuntimeData.BirthDay = birth_day;
					//再表示
					if(_callback != null) _callback();
				});
			});
			this.Open(menu, false);
		}, false);
	}
	#endregion

	#region ソート・整列系
	/// <summary> ユニットソートダイアログを開く </summary>
	public void OpenUnitSortDialog(CmnSortDialog.OnButtonClickDelegate _on_click_button, SDSortData.SortState _sort_state, bool _enableOverlap = true)
	{
		// Opens the unit sort dialog with the current sort state. The click handler is passed on
		// unchanged.
		Transform parent = null;
		AppSceneBase lastScene = SceneManager.CurrentScene as AppSceneBase;
		if (null != lastScene)
		{
			parent = lastScene.UIPanel.cachedTransform;
		}
		
		string path = AppUtil.GetCommonDialogPrefabPath("Common_UnitSort_01");
		this.CreateDialogFromResource<CmnUnitSortDialog>(path, parent, (menu) =>
		{
			//ダイアログのデータを設定
			menu.SetData(_on_click_button, _sort_state);
			
			this.Open(menu, _enableOverlap);
		},false);
	}
	
	/// <summary> 装備ソートダイアログを開く </summary>
	public void OpenEquipSortDialog(CmnSortDialog.OnButtonClickDelegate _on_click_button, SDSortData.SortState _sort_state, bool _enableOverlap = true)
	{
		// Opens the equipment sort dialog. Its setup matches the unit sort dialog except for the
		// prefab and dialog type.
		Transform parent = null;
		AppSceneBase lastScene = SceneManager.CurrentScene as AppSceneBase;
		if (null != lastScene)
		{
			parent = lastScene.UIPanel.cachedTransform;
		}
		
		string path = AppUtil.GetCommonDialogPrefabPath("Common_EquipSort_01");
		this.CreateDialogFromResource<CmnEquipSortDialog>(path, parent, (menu) =>
		{
			//ダイアログのデータを設定
			menu.SetData(_on_click_button, _sort_state);
			
			this.Open(menu, _enableOverlap);
		},false);
	}
	#endregion

	#region 装備補助システムのダイアログ
	/// <summary> 装備補助ダイアログを開く </summary>
	public void OpenEquipCategoryDialog(UnitData _unit, bool _enableOverlap = true)
	{
		// Opens the equipment assist dialog for one unit on the UIPanel.
		Transform parent = null;
		AppSceneBase lastScene = SceneManager.CurrentScene as AppSceneBase;
		if (null != lastScene)
		{
			parent = lastScene.UIPanel.cachedTransform;
		}
		
		//Common_EquipFitDialog_01
		string path = AppUtil.GetCommonDialogPrefabPath("Common_EquipFitDialog_01");
		this.CreateDialogFromResource<CmnEquipCategoryDialog>(path, parent, (menu) =>
		{
			//ダイアログのデータを設定
			menu.SetData(_unit);
			
			this.Open(menu, _enableOverlap);
		},false);
	}
	#endregion


	#region 売却確認ダイアログ
	/// <summary> 売却確認ダイアログを開く </summary>
	public void OpenSaleConfirmationDialog( CmnSaleConfirmationDialog.DialogType _type, CmnItemListDisplayListItem.Data[] _data_list, System.Action _success_delegate = null )
	{
		// Opens the sale confirmation dialog on the UIPanel; the result dialog after a sale goes
		// on the FrontPanel. A null list returns with nothing opened. The sell callback is
		// attached only when the type is Confirm; any other type opens the dialog without a button
		// handler.
		if(_data_list == null) return;

		Transform parent = null;
		Transform sale_result_parent = null;
		AppSceneBase lastScene = SceneManager.CurrentScene as AppSceneBase;
		if (null != lastScene)
		{
			parent = lastScene.UIPanel.cachedTransform;
			sale_result_parent = lastScene.FrontPanel.cachedTransform;
		}

		// Common_SaleConfirmationDialog_01
		string path = AppUtil.GetCommonDialogPrefabPath("Common_SaleConfirmationDialog_01");
		this.CreateDialogFromResource<CmnSaleConfirmationDialog>(path, parent, (menu) =>
		{
			CommonDialog.OnButtonClickDelegate callback = (_result) => 
			{
				if (_result == DialogResult.OK)
				{
					List<int> equip_slot_no_list = new List<int>();
					List<int> unit_slot_no_list = new List<int>();

					// Collects inventory slot numbers by view type. Entries of any other view type
					// are ignored.
					for (int data_index = 0, data_count = _data_list.Length; data_index < data_count; data_index++)
					{
						if (_data_list[data_index].view_type == CmnItemListDisplayListItem.ViewType.eEquip)
						{	//装備IDが存在したらリストに詰める
							equip_slot_no_list.Add(_data_list[data_index].equip_data.InventoryData.slot_no);
						}
						else if(_data_list[data_index].view_type == CmnItemListDisplayListItem.ViewType.eUnit)
						{
							//ユニットIDが存在したらリストに詰める
							unit_slot_no_list.Add(_data_list[data_index].unit_data.InventoryData.slot_no);
						}
					}

					// When at least one equipment entry is present, only the equipment sell
					// request is sent. For example, two equipment entries and one unit entry send
					// EQUIP_SELL with two slots, and the unit slot is not sent.
					bool is_equip_sell = (0 < equip_slot_no_list.Count);

					//装備売却、ユニット売却で処理分け
					System.Action<int> sell_success_func = (current_money) => 
					{
						// The balance before the sale is read before it is overwritten. The
						// server's absolute current_money then replaces GameMoney, and no delta is
						// added.
						int before_money = RuntimeData.GameMoney;	//ゲーム内通貨ここで保持
						RuntimeData.GameMoney = current_money;

						if(_success_delegate != null) _success_delegate();
						
						//律儀に値を持ってくる現状に対し、増減の clac で詐称された場合不整合が出るために絶対値で管理(暫定対応)

						// Common_PurchaseConfirmationDialog_01 流用
						string storeDialogPrefabPath = AppUtil.GetCommonDialogPrefabPath("Common_PurchaseConfirmationDialog_01");
						// The result reuses the purchase confirmation dialog and shows GameMoney
						// before and after. The equipment or unit texts are chosen by
						// is_equip_sell.
						this.CreateDialogFromResource<CommonPaymentSelectConfirmDialog>(storeDialogPrefabPath, sale_result_parent, (dialog_menu) =>
						{
							dialog_menu.SetData((is_equip_sell == true) ? TextData.GetText(50904) : TextData.GetText(50924),
												(is_equip_sell == true) ? TextData.GetText(50905) : TextData.GetText(50925),
							                    DialogButtonStyle.OK, CurrencyType.GameMoney,
							                    before_money, RuntimeData.GameMoney, null);
							
							this.Open(dialog_menu, false);
						}, false);
					};

					// Both branches send the collected slot array and call sell_success_func with
					// the response's current_money.
					if(is_equip_sell == true)
					{
						var request = new RequestData_EquipSell();
						request.slot_no_list = equip_slot_no_list.ToArray();

						AppHttpRequest.Send<ResponseData_EquipSell>(APINames.EQUIP_SELL, request,
						(response) =>
						{
							sell_success_func(response.current_money);
						});
					}
					else
					{
						var request = new RequestData_UnitSell();
						request.slot_no_list = unit_slot_no_list.ToArray();

						AppHttpRequest.Send<ResponseData_UnitSell>(APINames.UNIT_SELL, request,
						(response) =>
						{
							sell_success_func(response.current_money);
						});
					}
				}
			};
			
			//ダイアログのメッセージを設定
			menu.SetData(_type, _data_list, (_type == CmnSaleConfirmationDialog.DialogType.Confirm) ? callback : null);
			// Both SetButtonSE overloads are applied, the single-sound one first.
			menu.SetButtonSE("SE_SE_0003");
			menu.SetButtonSE("SE_SE_0053", "SE_SE_0002");
			
			this.Open(menu, false);
		},false);
	}
	#endregion


	#region ショップ関連
	/// <summary> 確認ダイアログを表示する前にショップapiを介して抽出すべきデータを抽出し表示する </summary>
	public void OpenPaymentSelectDialogWithShopRequest( int _shop_category, System.Action _success_callback = null, System.Action _cancel_callback = null, int _before_possess = 0, System.Action<int> _extend_success_func = null)
	{
		// Fetches the shop data for a category, builds the payment selection data from it, and
		// opens the matching selection dialog. The purchase itself is sent later from on_decide.
		// If the response has no goods master for the category, nothing is shown.
		var request = new RequestData_ShopInit();
		request.shop_category = _shop_category;
		AppHttpRequest.Send<ResponseData_ShopInit>(APINames.SHOP_INIT, request,
		(response) =>
		{
			//取得したレスポンスから必要なデータを抜き出す
			var master = response.GetShopGoodsMasterByCategory(_shop_category);
			if(master == null) return;

			//ダイアログの表示用
			var dialog_data = new CommonPaymentSelectDialog.Data();
			
			//カテゴリに該当する納品したレスポンスからを抜き出す
			int maximum = 0;
			int _text_id = 0;
			// Fills the texts per category. For categories 2 and 7, maximum is the current
			// capacity plus the item's effect value; for example, 100 plus 10 gives 110 as the
			// after value. A category not listed here leaves the title and message unset and the
			// text ID at 0.
			switch(_shop_category)
			{
			case 2:	//装備品欄拡張
			{
				dialog_data.title = TextData.GetText(51000);	
				maximum = _before_possess + response.GetItemEffectValueByCategory(_shop_category);
			}
				_text_id = 51005;
				break;

			case 7:	//ユニット所持数拡張
			{
				dialog_data.title = TextData.GetText(51052);	
				maximum = _before_possess + response.GetItemEffectValueByCategory(_shop_category);
			}
				_text_id = 51005;
				break;

			case 1:	//スタミナ回復
			{
				dialog_data.title = TextData.GetText(51015);
				dialog_data.message = TextData.GetText(51001);
				
				//未解放関連のスタミナ不足の場合
				if(SceneManager.CurrentSceneName == "Quest" && QuestScene.Param != null)
				{
					// Assumes QuestScene.Param.select_stage is set whenever Param is, because its
					// Master is read without a null check.
					var _stamina = RuntimeData.CurrentStamina + RuntimeData.MaxStamina;
					if(_stamina < QuestScene.Param.select_stage.Master.consume_stamina)
					{	//どうあがいても購入で足りてしまう場合
						dialog_data.notice = TextData.GetText(51039);
					}
				}
			}
				_text_id = 51022;
				break;

			case 3:	//バトルコンテニュー
			{
				dialog_data.title = TextData.GetText(51016);	
				dialog_data.message = TextData.GetText(51017);	
				dialog_data.buttonLabel = TextData.GetText(51021);
			}
				_text_id = 51020;
				break;
			}

			//商品情報を作る
			var free_data = new CommonPaymentSelectDialog.PaymentData{ amount = response.FreePaymentData.Master.num, customData = response.FreePaymentData, textID = _text_id };
			var charge_data = new CommonPaymentSelectDialog.PaymentData{ amount = response.ChargePaymentData.Master.num, customData = response.ChargePaymentData, textID = _text_id };
			dialog_data.freeVMoneyData = free_data;
			dialog_data.chargeVMoneyData = charge_data;
			dialog_data.shopcategory = _shop_category;
			
			// Runs when the user confirms a payment. It sends the category's purchase request with
			// the goods ID, payment ID and count from the shop response. On success it adjusts the
			// paid currency by the returned payment item when its item_id is non-zero, then shows
			// or continues with the category's result. A category not listed sends nothing.
			CommonPaymentSelectDialog.OnDecideDelegate on_decide = (currency, payment_data) =>
			{
				PaymentData payment = payment_data.customData as PaymentData;

				//カテゴリに適当なシナリオと通信を返す
				switch(_shop_category)
				{
				case 2:	//装備品欄拡張
				{
					var request_decide = new RequestData_ShopInventoryExtend();
					request_decide.shop_goods_id = master.shop_goods_id;
					request_decide.payment_id = payment.Master.payment_id;
					request_decide.buy_num = master.num;
					
					AppHttpRequest.Send<ResponseData_ShopInventoryExtend>(APINames.SHOP_INVENTORYEXTEND, request_decide,
					(response_decide) =>
					{
						//消費通貨がある場合はここで更新する
						if(response_decide.payment_item != null && response_decide.payment_item.item_id != 0)
						{
							{	//通貨以外も消費したら更新
								// Currency changes are applied locally from the response's payment
								// item; UpdateCurrencyByItemId gets the item ID, the count and
								// false.
								AppUtil.UpdateCurrencyByItemId(response_decide.payment_item.item_id, response_decide.payment_item.num, false);
							}
						}

						//ポップアップは2D表示
						this.CreateCommonDialog( (dialog_menu) =>
						{
							//ダイアログのメッセージを設定
							dialog_menu.SetData(
								TextData.GetText(51009, new object[]{ _before_possess, response_decide.equip_quantity.max})
								, TextData.GetText(51010)
								, null, DialogButtonStyle.OK
								, (extend_result) => 
								{
									if(extend_result == DialogResult.OK)
									{
										if(_extend_success_func != null)
										{
											_extend_success_func(response_decide.equip_quantity.max);
										}
									}
								});
							
							this.Open(dialog_menu, false);
						}, layer:"2D");
					});
				}
					break;

				case 7:		//ユニット所持数拡張
				{
						// Unit capacity extension works like the equipment case, but reads
						// unit_quantity.max and uses texts 51053 and 51054.
						var request_decide = new RequestData_ShopUnitSlotExtend();
						request_decide.shop_goods_id = master.shop_goods_id;
						request_decide.payment_id = payment.Master.payment_id;
						request_decide.buy_num = master.num;

						AppHttpRequest.Send<ResponseData_ShopUnitSlotExtend>(APINames.SHOP_UNITSLOTEXTEND, request_decide,
						(response_decide) =>
						{
							//消費通貨がある場合はここで更新する
							if(response_decide.payment_item != null && response_decide.payment_item.item_id != 0)
							{
								{	//通貨以外も消費したら更新
									AppUtil.UpdateCurrencyByItemId(response_decide.payment_item.item_id, response_decide.payment_item.num, false);
								}
							}

							//ポップアップは2D表示
							CreateCommonDialog( (dialog_menu) =>
							{
								//ダイアログのメッセージを設定
								dialog_menu.SetData(
									TextData.GetText(51053, new object[]{ _before_possess, response_decide.unit_quantity.max})
									, TextData.GetText(51054)
									, null, DialogButtonStyle.OK
									, (extend_result) => 
									{
										if(extend_result == DialogResult.OK)
										{
											if(_extend_success_func != null)
											{
												_extend_success_func(response_decide.unit_quantity.max);
											}
										}
									});
								
								this.Open(dialog_menu, false);
							}, layer:"2D");
						});
					break;
				}

				case 1:	//スタミナ回復
				{
						int quest_type = 0;
						int quest_id = 0;
						int stage_id = 0;
						// Quest context is sent only from the Quest scene with Param set.
						// Elsewhere the quest type, quest ID and stage ID stay 0, and a missing
						// stage also gives stage ID 0.
						if(SceneManager.CurrentSceneName == "Quest" && QuestScene.Param != null)
						{
							quest_type = QuestScene.Param.quest_type;
							quest_id = QuestScene.Param.select_quest_id;
							stage_id = (QuestScene.Param.select_stage == null) ? 0 : QuestScene.Param.select_stage.Master.stage_id;
						}

						var request_decide = new RequestData_ShopStaminaRecovery();
						request_decide.shop_goods_id = master.shop_goods_id;
						request_decide.payment_id = payment.Master.payment_id;
						request_decide.buy_num = master.num;
						request_decide.quest_type = quest_type;
						request_decide.quest_id = quest_id;
						request_decide.stage_id = stage_id;

						AppHttpRequest.Send<ResponseData_ShopStaminaRecovery>(APINames.SHOP_STAMINARECOVERY, request_decide,
						(response_decide) =>
						{
							//スタミナ情報を更新
							RuntimeData.SetStamina(response_decide.user_data.stamina, response_decide.user_data.stamina_recover_sec);
							
							//消費通貨がある場合はここで更新する
							if(response_decide.payment_item != null && response_decide.payment_item.item_id != 0)
							{
								{	//通貨以外も消費したら更新
									AppUtil.UpdateCurrencyByItemId(response_decide.payment_item.item_id, response_decide.payment_item.num, false);
								}
							}

							//ポップアップは2D, モーダルではないのでそのまま呼び出し
							CreateCommonDialog( (dialog_menu) =>
							{
								//ダイアログのメッセージを設定。UIでは回復量を出しているので回復値でのお知らせ無しで固定する。
								dialog_menu.SetData(TextData.GetText(51013), TextData.GetText(51014), null, DialogButtonStyle.OK
								, (recovery_result) => 
								{
									// _success_callback runs only on an OK from the recovery
									// notice.
									if(recovery_result == DialogResult.OK)
									{
										if(_success_callback != null)
										{
											_success_callback();
										}
									}
								});
								
								this.Open(dialog_menu, false);
							}, layer:"2D");
						});
				}
					break;

				case 3:	//バトルコンテニュー
				{
					// Battle continue shows no result dialog. After the currency update it calls
					// _success_callback directly.
					var request_decide = new RequestData_ShopBattleContinue();
					request_decide.shop_goods_id = master.shop_goods_id;
					request_decide.payment_id = payment.Master.payment_id;
					request_decide.buy_num = master.num;

					AppHttpRequest.Send<ResponseData_ShopBattleContinue>(APINames.SHOP_BATTLECONTINUE, request_decide,
					(response_decide) =>
					{
						//消費通貨がある場合はここで更新する
						if(response_decide.payment_item != null && response_decide.payment_item.item_id != 0)
						{
							{	//通貨以外も消費したら更新
								AppUtil.UpdateCurrencyByItemId(response_decide.payment_item.item_id, response_decide.payment_item.num, false);
							}
						}

						//モーダルではないのでそのまま呼び出し
						if(_success_callback != null)
						{
							_success_callback();
						}
					});
					break;
				}
				}


			};

			//拡張は足されたパラメータを表示するため、処理を分岐する
			if(_shop_category == 2 ||
			   _shop_category == 7)
			{
				// Categories 2 and 7 use the extension dialog with the old capacity and the
				// computed maximum. Every other category uses the plain payment selection dialog.
				this.OpenPossessExtendDialog(dialog_data, _before_possess, maximum, on_decide, _cancel_callback);
			}
			else
			{
				this.OpenPaymentSelectDialog(dialog_data, on_decide, _cancel_callback);
			}
		});
	}

	/// <summary> 所持上限拡張を促す表示( 装備・ユニット両方の見張りを取らないとオーバーフローする怖さが。 ) </summary>
	public void OpenInventoryOverflowDialog( CmnInventoryOverflowDialog.OverflowType overflow_type, int current_slot_num, int slot_max, System.Action<int> extend_success_action = null, System.Action sortie_action = null)
	{
		// Opens the holding-limit overflow dialog with shortcuts to organize the party, to buy an
		// extension, and the caller's sortie action.
		Transform parent = null;
		AppSceneBase lastScene = SceneManager.CurrentScene as AppSceneBase;
		if (null != lastScene)
		{
			parent = lastScene.UIPanel.cachedTransform;
		}
		
		//Closeイベントを購読
		DialogBase.DialogEventDelegate onClose = null;
		onClose = (dlg) => 
		{
			dlg.OnCloseStart -= onClose;
		};		

		string path = AppUtil.GetCommonDialogPrefabPath("Common_InventoryOverflowDialog");
		this.CreateDialogFromResource<CmnInventoryOverflowDialog>(path, parent, (inventoryDlg) =>
		{
			//Closeイベントを購読
			inventoryDlg.OnCloseStart += onClose;
			inventoryDlg.SetData( overflow_type, current_slot_num, slot_max, 
				//パーティ画面へのショートカットのデリゲート登録
				() => 
			{
				//既にパーティ画面ではないか存在した場合
				if (SceneManager.CurrentSceneName != "Party")
				{
					// The scene changes to Party only when a different scene is current.
					AppSceneBase.ChangeScene("Party");
				}
			},
				//拡張画面へ飛ぶショートカットのデリゲートの登録
				() => 
			{
				// The extension shortcut always requests shop category 2 and passes slot_max as
				// the current capacity, so the result reaches extend_success_action as the new
				// maximum.
				this.OpenPaymentSelectDialogWithShopRequest(2, null, null, slot_max, extend_success_action);
			},
			//遠征画面へ飛ぶショートカットのデリゲート登録
			sortie_action);

			// Opened without an explicit overlap argument, so MenuManager's default applies.
			this.Open(inventoryDlg);
		},false);
	}

	/// <summary> 所持上限超過の注意ダイアログを開く </summary>
	public void OpenInventoryOverflowCautionDialog( CmnInventoryOverflowCautionDialog.Data _data, System.Action<int> equip_extend_success_action = null, System.Action<int> unit_extend_success_action = null)
	{
		// Opens the overflow caution dialog after wiring the equipment-extension, unit-extension
		// and organize delegates into the caller's _data object. Those assignments replace any
		// delegates already stored there.
		Transform parent = null;
		AppSceneBase lastScene = SceneManager.CurrentScene as AppSceneBase;
		if (null != lastScene)
		{
			parent = lastScene.UIPanel.cachedTransform;
		}
		
		//Closeイベントを購読
		DialogBase.DialogEventDelegate onClose = null;
		onClose = (dlg) => 
		{
			dlg.OnCloseStart -= onClose;
		};		
		
		string path = AppUtil.GetCommonDialogPrefabPath("Common_InventoryOverflowCautionDialog_01");
		
		//装備欄拡張への導線
		_data.equip_extend = () =>
		{
			// Equipment extension uses shop category 2 with the current equipment capacity. Unit
			// extension below uses category 7 with the current unit capacity.
			this.OpenPaymentSelectDialogWithShopRequest(2, null, null, _data.max_equip_possess, equip_extend_success_action);
		};

		//ユニット枠拡張への導線
		_data.unit_extend = () =>
		{
			this.OpenPaymentSelectDialogWithShopRequest(7, null, null, _data.max_unit_possess, unit_extend_success_action);
		};

		_data.organize = () =>
		{
			//既にパーティ画面ではないか存在した場合
			if (SceneManager.CurrentSceneName != "Party")
			{
				AppSceneBase.ChangeScene("Party");
			}
		};
		
		this.CreateDialogFromResource<CmnInventoryOverflowCautionDialog>(path, parent, (inventoryDlg) =>
		{
			//Closeイベントを購読
			inventoryDlg.OnCloseStart += onClose;
			inventoryDlg.SetData( _data );
			
			this.Open(inventoryDlg);
		},false);
	}
	#endregion


	#region 友達管理系
	//--------------------------------------
	/// <summary> 友達申請した際に使われる共通処理。ユーザー名を表示しての確認...無いので案内ダイアログ表示のみ。 </summary>
	public void ExecuteAddFollow( int target_user_id, System.Action _success_delegate )
	{
		// Sends a follow request without asking first. On success the caller's delegate runs and
		// then a pooled 2D notice opens.
		var request = new RequestData_FriendAddFollow();
		// Non-positive IDs are sent as 0. For example, -5 becomes 0.
		request.target_user_id = (target_user_id <= 0) ? 0 : target_user_id;
		
		AppHttpRequest.Send<ResponseData_FriendAddFollow>(APINames.FRIEND_ADDFOLLOW, request,
		( response ) =>
		{
			//コールバックの保持が有る場合は通信成功後に呼び出す
			if(_success_delegate != null) _success_delegate();

			this.CreateCommonDialog( (menu) =>
			{
				//ダイアログのメッセージを設定
				menu.SetData(
					TextData.GetText(100131)
					,TextData.GetText(100130)
					,null, DialogButtonStyle.OK, null);
				
				this.Open(menu, true);
			}, layer:"2D");
		});
	}
	
	/// <summary> フォロー解除する際に使用される共通処理。ユーザー名が無いので、本人確認は行わない。 </summary>
	public void ExecuteDeleteFollow( int target_user_id, System.Action _success_delegate )
	{
		// Asks with a pooled Yes/No dialog and sends the unfollow request only on OK. On success
		// the delegate runs before the notice opens.
		this.CreateCommonDialog( (menu) =>
		{
			//ダイアログのメッセージを設定
			menu.SetData(
				TextData.GetText(100133)
				,TextData.GetText(100132)
				,null, DialogButtonStyle.YesNo
				,
				(_result) =>
				{
					if(_result == DialogResult.OK)
					{
						var request = new RequestData_FriendDeleteFollow();
						// The same clamp as for following: any ID at or below zero is sent as 0.
						request.target_user_id = (target_user_id <= 0) ? 0 : target_user_id;
						
						AppHttpRequest.Send<ResponseData_FriendDeleteFollow>(APINames.FRIEND_DELETEFOLLOW, request,
						( response ) =>
						{
							//コールバックの保持が有る場合は通信成功後に呼び出す
							if(_success_delegate != null) _success_delegate();

							this.CreateCommonDialog( (dialog_menu) =>
							{
								//ダイアログのメッセージを設定
								dialog_menu.SetData(
									TextData.GetText(100135)
									,TextData.GetText(100134)
									,null, DialogButtonStyle.OK, null);
								
								this.Open(dialog_menu, false);
							}, layer:"2D");
						});
					}
				});

			menu.SetButtonSE("SE_SE_0001", "SE_SE_0002");
			this.Open(menu, false);
		}, layer:"2D");
	}

	/// <summary> 申請を断る際に使われる共通処理。ユーザー名が無いので、本人確認は行わない。 </summary>
	public void ExecuteDeleteFollower( int target_user_id, System.Action _success_delegate )
	{
		// Refuses a follower request. It has the same confirm, request and notice steps as
		// unfollowing, with its own API and texts.
		this.CreateCommonDialog( (menu) =>
		{
			//ダイアログのメッセージを設定
			menu.SetData(
				TextData.GetText(100137)
				,TextData.GetText(100136)
				,null, DialogButtonStyle.YesNo
				,
				(_result) =>
				{
					if(_result == DialogResult.OK)
					{
						var request = new RequestData_FriendDeleteFollower();
						request.target_user_id = (target_user_id <= 0) ? 0 : target_user_id;
						
						AppHttpRequest.Send<ResponseData_FriendDeleteFollower>(APINames.FRIEND_DELETEFOLLOWER, request,
						( response ) =>
						{
							//コールバックの保持が有る場合は通信成功後に呼び出す
							if(_success_delegate != null) _success_delegate();

							this.CreateCommonDialog( (dialog_menu) =>
							{
								//ダイアログのメッセージを設定
								dialog_menu.SetData(
									TextData.GetText(100139)
									,TextData.GetText(100138)
									,null, DialogButtonStyle.OK, null);
								
								this.Open(dialog_menu, false);
							}, layer:"2D");
						});
					}
				});
			
			menu.SetButtonSE("SE_SE_0001", "SE_SE_0002");
			this.Open(menu, false);
		}, layer:"2D");
	}
	#endregion


	#region 引き継ぎ
	/// <summary> 引き継ぎ確認ダイアログを開く </summary>
	/// <param name="closeCallback">コードが空の場合に呼ばれるコールバック</param>
	public void OpenTransferCodeConfirmDialog(System.Action closeCallback = null)
	{
		// Opens the transfer-code dialog. An empty or null code calls closeCallback. Any other
		// code is copied to the clipboard through NativeAccessor and a pooled 2D notice confirms
		// the copy.
		Transform parent = null;
		AppSceneBase lastScene = SceneManager.CurrentScene as AppSceneBase;
		if (null != lastScene)
		{
			parent = lastScene.UIPanel.cachedTransform;
		}

		string path = AppUtil.GetCommonDialogPrefabPath("Common_TakeoveCode_Dialog_01");
		this.CreateDialogFromResource<CommonTransferCodeDialog>(path, parent, (menu) =>
		{
			menu.SetDataConfirm((code) =>
			{
				//空の場合は通常ダイアログに戻る
				if (string.IsNullOrEmpty(code))
				{
					if(closeCallback != null) closeCallback();
				}
				else
				{
					NativeAccessor.Clipboard = code;
					
					//コピー成功報告ダイアログ
					this.CreateCommonDialog( (dlg) =>
					{
						//ダイアログのメッセージを設定
						dlg.SetData(TextData.GetText(100705)
							, TextData.GetText(100704)
							, null, DialogButtonStyle.OK, null);
						
						this.Open(dlg, true);
					}, layer:"2D");
				}
			});
			menu.SetButtonSE("SE_SE_0001", "SE_SE_0002");

			this.Open(menu, false);
		}, false);
		
	}

	/// <summary> ユーザーNOコピー出力ダイアログを開く </summary>
	public void OpenUserCodeConfirmDialog(System.Action closeCallback = null)
	{
		// Opens the user-number dialog. Its steps match the transfer-code dialog, with its own
		// prefab and notice texts.
		Transform parent = null;
		AppSceneBase lastScene = SceneManager.CurrentScene as AppSceneBase;
		if (null != lastScene)
		{
			parent = lastScene.UIPanel.cachedTransform;
		}

		string path = AppUtil.GetCommonDialogPrefabPath("Common_ContactID_Dialog_01");
		this.CreateDialogFromResource<CommonUserCodeDialog>(path, parent, (menu) =>
		{
			menu.SetData((code) =>
			             {
				//空文字の場合は、通常ダイアログに戻る
				if (string.IsNullOrEmpty(code))
				{
					if(closeCallback != null) closeCallback();
				}
				else
				{
					NativeAccessor.Clipboard = code;

					//コピー成功報告ダイアログ
					this.CreateCommonDialog( (dlg) =>
					                        {
							//ダイアログのメッセージを設定
							dlg.SetData(TextData.GetText(101011)
							            , TextData.GetText(101010)
							            , null, DialogButtonStyle.OK, null);

							this.Open(dlg, true);
						}, layer:"2D");
				}
			});
			menu.SetButtonSE("SE_SE_0001", "SE_SE_0002");

			this.Open(menu, false);
		}, false);
		}
	#endregion


	#region オプションの処理
	/// <summary> オプションダイアログを開く </summary>
	public void OpenOptionDialog()
	{
		// Opens the option dialog. SetData takes no arguments here.
		Transform parent = null;
		AppSceneBase lastScene = SceneManager.CurrentScene as AppSceneBase;
		if (null != lastScene)
		{
			parent = lastScene.UIPanel.cachedTransform;
		}
		
		string path = AppUtil.GetCommonDialogPrefabPath("Common_OptionDialog_01");
		this.CreateDialogFromResource<CommonOptionDialog>(path, parent, (menu) =>
		{
			menu.SetData();
			
			this.Open(menu, false);
		},false);
	}

	/// <summary> オプションを更新するapiの一時的な配置場所 </summary>
	public IEnumerator RequestUpdateOptionData(OptionData _option, System.Action<OptionData> success_callback = null, System.Action<OptionData> error_callback = null)
	{
		// Coroutine that waits for the option update request. success_callback runs only when the
		// response and its option_data are non-null. error_callback runs only when the error
		// response still carries option_data. Both callbacks receive the returned option data, not
		// the data that was sent.
		var request = new RequestData_MenuUpdateUserOption();
		request.option_data = _option;
		
		yield return AppHttpRequest.Send<ResponseData_MenuUpdateUserOption>(APINames.MENU_UPDATEUSEROPTION, request,
		(response) =>
		{
			if(success_callback != null && response != null && response.option_data != null)
			{
				success_callback(response.option_data);
			}
		},
		(errCode, response) =>
		{
			if(error_callback != null)
			{
				if(response != null && response.option_data != null)
				{
					error_callback(response.option_data);
				}
			}
			return false;
		});
	}
	#endregion

	#region ランキング
	/// <summary> ランキング詳細ダイアログを開く </summary>
	public void OpenRankingDialog(CmnRankingDialog.ViewType view_type, int event_id, RankingRange[] rank_range_list, int[] past_event_id_list )
	{
		// Opens the ranking detail dialog with the view type, event, rank ranges and past event
		// IDs.
		Transform parent = null;
		AppSceneBase lastScene = SceneManager.CurrentScene as AppSceneBase;
		if (null != lastScene)
		{
			parent = lastScene.UIPanel.cachedTransform;
		}
		
		string path = AppUtil.GetCommonDialogPrefabPath("Common_RankingDetail_01");
		this.CreateDialogFromResource<CmnRankingDialog>(path, parent, (menu) =>
		{
			//ダイアログのデータを設定
			menu.SetData(view_type, event_id, rank_range_list, past_event_id_list );
			
			this.Open(menu, false);
		},false);
	}

	/// <summary> 圏外表示ダイアログを開く </summary>
	public void OpenUnrankedDialog()
	{
		//圏外ダイアログを開く
		this.CreateCommonDialog((dlg) =>
		{
			//ダイアログのタイトルを設定
			dlg.SetData(TextData.GetText(52901)
				,TextData.GetText(52900)
				,string.Empty,DialogButtonCategory.Positive,TextData.GetText(52902), null);
			// Uses the CommonDialog overload with a Positive button category and a button label,
			// and no callback. The pooled dialog opens on the 2D layer with overlap enabled.
			dlg.SetButtonSE("SE_SE_0003");
			this.Open(dlg, true);
		}, layer:"2D");
	}

	/// <summary> ランキング結果ダイアログを開く </summary>
	public void OpenRankingResultDialog(ShortRankingUser _rank, PersonDataGroup _person_data )
	{
		// Opens the ranking result dialog for one user and their person data with OpenAtFadeIn.
		Transform parent = null;
		AppSceneBase lastScene = SceneManager.CurrentScene as AppSceneBase;
		if (null != lastScene)
		{
			parent = lastScene.UIPanel.cachedTransform;
		}
		
		string path = AppUtil.GetCommonDialogPrefabPath("Common_RankingRewardGetDialog_01");
		this.CreateDialogFromResource<CmnRankingResultDialog>(path, parent, (menu) =>
		{
			//ダイアログのデータを設定
			menu.SetData(_rank,_person_data);
			
			this.OpenAtFadeIn(menu);
		},false);
	}
	
	/// <summary> ランキング報酬結果ダイアログを開く </summary>
	public void OpenRankingResultRewardDialog(RankingReward[] _reward_list )
	{
		// Opens the ranking reward list with OpenAtFadeIn. The reward sound is played right after
		// SetData, before the dialog opens.
		Transform parent = null;
		AppSceneBase lastScene = SceneManager.CurrentScene as AppSceneBase;
		if (null != lastScene)
		{
			parent = lastScene.UIPanel.cachedTransform;
		}
		
		string path = AppUtil.GetCommonDialogPrefabPath("Common_RankingResultListDialog_01");
		this.CreateDialogFromResource<CmnRankingResultRewardDialog>(path, parent, (menu) =>
		{
			//ダイアログのデータを設定
			menu.SetData(_reward_list);
			
			//報酬受け取りSE
			SEPlayer.Play("SE_SE_0015");
			
			this.OpenAtFadeIn(menu);
		},false);
	}
	#endregion
	
	#region イベント周知ダイアログ
	/// <summary> イベント周知ダイアログを開く </summary>
	public void OpenEventNoticeDialog(RankingEventData _event_data )
	{
		// Opens the event notice dialog for one ranking event with OpenAtFadeIn.
		Transform parent = null;
		AppSceneBase lastScene = SceneManager.CurrentScene as AppSceneBase;
		if (null != lastScene)
		{
			parent = lastScene.UIPanel.cachedTransform;
		}
		
		string path = AppUtil.GetCommonDialogPrefabPath("Common_EventNoticeDialog_01");
		this.CreateDialogFromResource<CmnEventNoticeDialog>(path, parent, (menu) =>
		{
			//ダイアログのデータを設定
			menu.SetData(_event_data);
			
			this.OpenAtFadeIn(menu);
		},false);
	}
	#endregion

	#region ソーシャル配信 - 配信種別選択ダイアログ

	/// <summary>ソーシャル配信 - 配信種別選択ダイアログ</summary>
	public void OpenSNSSelectDialog(bool enableOverlap = false)
	{
		// Opens the SNS type selection dialog with texts 52400 and 52401.
		Transform parent = null;
		AppSceneBase lastScene = SceneManager.CurrentScene as AppSceneBase;
		if (null != lastScene)
		{
			parent = lastScene.UIPanel.cachedTransform;
		}
		
		string snsDialogPath = AppUtil.GetCommonDialogPrefabPath("Common_SNSSelectDialog_01");
		this.CreateDialogFromResource<CmnSNSSelectDialog>(snsDialogPath, parent, (menu) => 
		{
			//ダイアログのメッセージを設定
			menu.SetData(TextData.GetText(52400), TextData.GetText(52401));
			
			this.Open(menu, enableOverlap);
		}, false);
	}
	#endregion

	#region 汎用表示ダイアログを開く
	/// <summary>
	/// Opens a pooled 2D CommonDialog with overlap enabled. SetData takes the message first and the
	/// title second, the opposite of this method's parameters.
	/// </summary>
	public void OpenAlertDialog(string _title, string _message, DialogButtonStyle _dlg_button_style = DialogButtonStyle.OK, CommonDialog.OnButtonClickDelegate _callback = null)
	{
		//ダイアログを統に展開する場合
		this.CreateCommonDialog((dlg) =>
		{
			//ダイアログのタイトルを設定
			dlg.SetData(_message, _title, null, _dlg_button_style, _callback);
			
			this.Open(dlg, true);
		}, layer:"2D");
	}
	#endregion

	#region お知らせダイアログ
	/// <summary> お知らせダイアログ表示 </summary>
	public void OpenInfomationDialog(bool enableOverlap = false, bool openAtFadeIn = false, int newsId = 0)
	{
		// A positive newsId formats the detail URL with that ID. Zero or a negative value opens
		// the general information URL.
		string url = (0 < newsId) ? string.Format(URL.INFOMATION_DETAIL, newsId) : URL.INFOMATION;

		// Information always opens on the front layer with back navigation enabled.
		this.OpenWebViewDialog(TextData.GetText(30600), url, enableOverlap, openAtFadeIn, frontLayer:true, backEnable:true);
	}
	#endregion


	#region チュートリアル関係()
	/// <summary> 汎用チュートリアルダイアログを開く </summary>
	/// <param name="_type">汎用チュートリアルのタイプ</param>
	public void OpenSubTutorialDialog(int _type)
	{
		// Maps a sub-tutorial type to parallel arrays of page titles and texture names. Types 1 to
		// 8 and 12 are mapped, and other types leave both arrays null.
		string[] title_list = null;
		string[] texture_list = null;
		
		switch(_type)
		{
		// メイン - バトル紹介
		case 1: title_list = new string[] { TextData.GetText(160301) }; texture_list = new string[] { "03000_01" }; break;
		// メイン - アクティブSP紹介
		case 2: title_list = new string[] { TextData.GetText(160302) , TextData.GetText(160303)}; texture_list = new string[] { "03000_02" , "03000_03" }; break;
		// メイン - 敵キャラ紹介
		case 3: title_list = new string[] { TextData.GetText(160304) , TextData.GetText(160305)}; texture_list = new string[] { "04300_01", "04300_02" }; break;
		// メイン - ガチャ紹介
		case 4: title_list = new string[] { TextData.GetText(160306) }; texture_list = new string[] { "16000_01" }; break;
		// メイン - 編成要素紹介
		case 5: title_list = new string[] { TextData.GetText(160307) }; texture_list = new string[] { "14000_01" }; break;
			// メイン - 能力紹介
		case 6: title_list = new string[] { TextData.GetText(160308) }; texture_list = new string[] { "04100_01" }; break;
		// メイン - アイテム合成紹介
		case 7: title_list = new string[] { TextData.GetText(160309) }; texture_list = new string[] { "05000_01" }; break;
		// メイン - プレイヤーレベルと所持上限紹介
		case 8: title_list = new string[] { TextData.GetText(160310) }; texture_list = new string[] { "07000_01" }; break;
		// メイン - 編成時詳細説明
		case 12: title_list = new string[] { TextData.GetText(160311) }; texture_list = new string[] { "04100_02" }; break;
		}

		// An unmapped type returns here with nothing opened and no clear flag saved.
		if(texture_list == null || texture_list.Length <= 0) return;
		
		//ダイアログを開く
		this.OpenSubTutorialDialog(title_list, texture_list, () =>
		{
			//ダイアログの表示終了時のコールバック( 既読処理を走らせて終わる )
			StartCoroutine(TutorialManager.SaveSubTutorialClearFlag(_type, true));
		});
	}

	/// <summary> 汎用チュートリアルダイアログを開く </summary>
	/// <param name="_title_list">タイトルリスト</param>
	/// <param name="_texture_list">テクスチャリスト</param>
	/// <param name="_callback">表示終了時のコールバック</param>
	public void OpenSubTutorialDialog(string[] _title_list ,string[] _texture_list, System.Action _callback)
	{
		// Opens the sub-tutorial window from the tutorial prefab path with overlap enabled. The
		// title and texture arrays are passed on as given, and _callback is handed to the dialog.
		Transform parent = null;
		AppSceneBase lastScene = SceneManager.CurrentScene as AppSceneBase;
		if (null != lastScene)
		{
			parent = lastScene.UIPanel.cachedTransform;
		}
		
		string path = AppUtil.GetTutorialPrefabPath("Common_SubTutorialWindow_01");
		this.CreateDialogFromResource<CmnSubTutorialDialog>(path, parent, (menu) =>
		{
			//ダイアログのデータを設定
			menu.SetData(_title_list,_texture_list, _callback);
			
			this.Open(menu, true);
		},false);
	}
	#endregion

	#region ヘルプ+ダイアログ
	/// <summary> ヘルプ+ダイアログを開く </summary>
	public void OpenHelpTipsDialog()
	{
		// Opens the help tips window from the menu prefab path on the FrontPanel. No data is set
		// before it opens.
		Transform parent = null;
		AppSceneBase lastScene = SceneManager.CurrentScene as AppSceneBase;
		if(null != lastScene)
		{
			parent = lastScene.FrontPanel.cachedTransform;
		}

		string path = AppUtil.GetMenuPrefabPath("Menu_HelpTipsWindow_01");
		this.CreateDialogFromResource<MenuHelpTipsController>(path, parent, (menu) =>
		{
			this.Open(menu, true);
		}, false);
	}
	#endregion

	#region 報酬一覧ダイアログ
	/// <summary> 報酬一覧ダイアログ </summary>
	public void OpenRewardListDialog( string _title, CmnRewardListItem.Data[] _data_list )
	{
		// Opens the reward list dialog with a title and list items, always with overlap enabled.
		Transform parent = null;
		AppSceneBase lastScene = SceneManager.CurrentScene as AppSceneBase;
		if (null != lastScene)
		{
			parent = lastScene.UIPanel.cachedTransform;
		}
		
		string path = AppUtil.GetCommonDialogPrefabPath("Common_RewardListDialog_01");
		this.CreateDialogFromResource<CmnRewardListDialog>(path, parent, (menu) =>
		{
			//ダイアログのデータを設定
			menu.SetData(_title, _data_list);
			
			this.Open(menu, true);
		},false);
	}
	#endregion


	#region 動画広告確認ダイアログ
	/// <summary> 動画広告確認ダイアログ </summary>
	public void OpenRewardedVideoConfirmDialog( int rewardType )
	{
		// Opens the rewarded video confirmation dialog for the given reward type with
		// OpenAtFadeIn.
		Transform parent = null;
		AppSceneBase lastScene = SceneManager.CurrentScene as AppSceneBase;
		if (null != lastScene)
		{
			parent = lastScene.UIPanel.cachedTransform;
		}
		
		//Common_RewardAdvertisementDialog_01
		string path = AppUtil.GetCommonDialogPrefabPath("Common_RewardAdvertisementDialog_01");
		this.CreateDialogFromResource<CommonRewardAdvertisementDialog>(path, parent, (menu) => 
		{
			//ダイアログのタイプを設定
			menu.SetData(rewardType);
			
			this.OpenAtFadeIn(menu);
		}, false);
	}
	#endregion

	#region スタミナの欠片ダイアログを開く
	/// <summary>
	/// Reuses the number confirmation dialog to show the stamina shard count before and after, with
	/// no callback.
	/// </summary>
	public void OpenStaminaShard(int before_num, int after_num)
	{
		Transform parent = null;
		AppSceneBase lastScene = SceneManager.CurrentScene as AppSceneBase;
		if (null != lastScene)
		{
			parent = lastScene.UIPanel.cachedTransform;
		}
		
		string path = AppUtil.GetCommonDialogPrefabPath("Common_NumberConfirmationDialog_01");
		this.CreateDialogFromResource<CmnNumberConfirmationDialog>(path, parent, (menu) =>
		{
			menu.SetData(TextData.GetText( 70400 ), TextData.GetText( 70401 ), before_num, after_num, null);
			
			this.Open(menu, false);
		},
		false);
	}
	#endregion

	}
