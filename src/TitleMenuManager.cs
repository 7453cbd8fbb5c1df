/*
 * Runs the title screen's menus and dialogs on top of the inherited create and open helpers. Each
 * public method creates a menu or dialog, fills it with TextData strings and a result handler, and
 * opens it in the creation callback. The transfer-code flow goes from a yes/no confirmation either
 * to a code input dialog or to an agreement web view. The maintenance dialog queries the server
 * again once it has closed. It reopens with the server's message while play is disabled, or
 * re-runs wakeup and login and shows the top menu once play is enabled. Cache clearing locks
 * input, empties several caches and moves to the download scene.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using VelveRix;

public class TitleMenuManager : CommonMenuManager
{
	#region 基本画面操作

	/// <summary>
	/// TOP画面準備
	/// </summary>
	public void OpenTitleTop()
	{
		// "Title_Top_01" must be registered with AddMenus, or CreateCore only logs a warning and
		// nothing opens.
		CreateMenu<TitleTopController>("Title_Top_01",
			(menu) =>
			{
				Open(menu);
			});
	}
	#endregion

	#region 継続
	/// <summary>
	/// 継続モード用ダウンロード確認を表示
	/// </summary>
	public void OpenConfirmDownloadDialog()
	{
		CreateCommonDialog(
			(menu) =>
			{
				// Only an OK result moves to the download scene, and any other result does nothing
				// here.
				menu.SetData(TextData.GetText(120301), TextData.GetText(120300), TextData.GetText(120302), DialogButtonStyle.OK,
				(result) =>
				{
					if (result == DialogResult.OK)
					{
						// ダウンロード実行
						
						TitleScene.GotoDownloadScene();
					}
				}
				);

				Open(menu);
			});
	}

	/// <summary>
	/// 引き継ぎ引き続きフロー開始
	/// </summary>
	/// <param name="inputCallback">入力したパスワート</param>
	public void OpenTransferCodeInputDialog(CommonTransferCodeDialog.OnInputCodeDelegate inputCallback)
	{
		// The dialog is parented under the current scene's UI panel when that scene is an
		// AppSceneBase.
		Transform dialogParent = null;

		AppSceneBase scene = SceneManager.CurrentScene as AppSceneBase;
		if (null != scene)
		{
			dialogParent = scene.UIPanel.cachedTransform;
		}

		var dlgPath = AppUtil.GetCommonDialogPrefabPath("Common_TakeoveCode_Dialog_01");

		// 確認ダイアログを表示

		CreateCommonDialog(
			(confirmDlg) =>
			{
				confirmDlg.SetData(TextData.GetText(100712), TextData.GetText(100711), TextData.GetText(100713), DialogButtonStyle.YesNo,
				(confirmResult) =>
				{
					// OK leads to the code input dialog. Any other result shows the agreement web
					// view, and an OK there calls inputCallback with null.
					if (confirmResult == DialogResult.OK)
					{
						// 入力ダイアログを作れば表示

						CreateDialogFromResource<CommonTransferCodeDialog>(dlgPath, dialogParent,
										(inputDlg) =>
										{
							inputDlg.SetDataInput(
								(code) =>
								{
									// A null code from the input dialog opens the Transfer dialog again
									// instead of calling inputCallback.
									if (null == code)
									{
										AppSceneBase.OpenDialog((int)TitleScene.MenuType.Transfer);
									}
									else
									{
										if (null != inputCallback)
										{
											inputCallback(code);
										}
									}
								});

											inputDlg.SetButtonSE("SE_SE_0003", "SE_SE_0002");

											Open(inputDlg);
										},
										false);
					}
					else
					{
						// 利用規約

						OpenWebViewDialog(TextData.GetText(120400), URL.AGREEMENT, TextData.GetText(120401), TextData.GetText(120402),
							(agreementResult) =>
							{
								if (agreementResult == DialogResult.OK && null != inputCallback)
								{
									inputCallback(null);
								}
							},
							false, false);
					}
				}
				);

				Open(confirmDlg);
			});
	}

	/// <summary>
	/// 引き継ぎ完了時完了ダイアログを表示
	/// </summary>
	/// <param name="closeCallback">閉じたときのハンドラ</param>
	public void OpenTransferCpmpleteDialog(Action closeCallback)
	{
		CreateCommonDialog(
			(completeDlg) =>
			{
				// Whichever button closes this dialog, OpenTransferCodeConfirmDialog follows and
				// receives closeCallback.
				completeDlg.SetData(TextData.GetText(100801), TextData.GetText(100800), null, DialogButtonStyle.OK,
				(completeResult) =>
				{
					// 確認ダイアログを表示

					OpenTransferCodeConfirmDialog(closeCallback);
				}
				);

				Open(completeDlg);
			});
	}

	/// <summary>
	/// キャッシュ削除確認ダイアログ
	/// </summary>
	public void OpenConfirmCacheClearDialog()
	{
		CreateCommonDialog(
			(menu) =>
			{
				menu.SetData(TextData.GetText(120001), TextData.GetText(120000), null, DialogButtonStyle.YesNo,
				(result) =>
				{
					// Only OK starts WaitCacheClear, which runs on the current scene through the
					// inherited StartCoroutine.
					if (result == DialogResult.OK)
					{
						// キャッシュを削除

						StartCoroutine(WaitCacheClear());
					}

				}
				);

				Open(menu);
			});
	}

	// キャッシュ消去終了待ち
	System.Collections.IEnumerator WaitCacheClear()
	{
		// Input stays locked through every clearing step until Unlock below.
		DWInput.Lock();

		yield return null;

		// キャッシュ消去
		Caching.CleanCache();

		// マスタデータのキャッシュを消す
		MasterDataManager.ClearCache();

		// AssetBundleのキャッシュをクリア
		yield return DWResources.ClearUnusedCache(new AssetData[0]);

		// ダウンロードが必要になったので、ダウンロードチェック
		TitleScene.Param.validCacheExist = false;

		DWInput.Unlock();

		// ダウンロードシーンへ移動

		TitleScene.GotoDownloadScene();
	}
	#endregion

	/// <summary>
	/// サポートページを表示
	/// </summary>
	public void OpenSupportDialog()
	{
		OpenWebViewDialog(TextData.GetText(30700), URL.SUPPORT);
	}

	/// <summary>
	/// メンテナンスダイアログを表示
	/// </summary>
	/// <param name="message">メンテナンスメッセージ</param>
	public void OpenMaintenanceDialog(string message)
	{
		Transform dialogParent = null;

		AppSceneBase scene = SceneManager.CurrentScene as AppSceneBase;
		
		if (null != scene)
		{
			dialogParent = scene.UIPanel.cachedTransform;
		}

		var dlgPath = AppUtil.GetCommonDialogPrefabPath("Common_Maintenance_Dialog_01");

		// ダイアログ表示

		// ※ダイアログの場合は<CommonMaintenanceDialog>と記述する
		// クラスが見つからず実行できない
		CreateDialogFromResource<CommonMaintenanceDialog>(dlgPath, dialogParent,
				(dlg) =>
				{
					// ダイアログの事前準備
					dlg.SetData(message, (btnResult) =>
						{
							// 確認ボタンした場合
							if (btnResult == DialogResult.OK)
							{
								// 消える開始したときに
								DialogBase.DialogEventDelegate onClosed = null;
								// The handler waits for this dialog's close to finish before
								// querying the server, and removes itself so it runs once for each
								// OK.
								onClosed = 
								_dlg =>
								{
									// 消え終わったときにメンテ再通信して
									dlg.OnCloseFinish -= onClosed;
									RequestMaintenanceCheck();
								};

								dlg.OnCloseFinish += onClosed;
							}
							// 戻るしたら、情報ページに戻る
							else if (btnResult == DialogResult.Cancel)
							{
								OpenInfomationDialog(true);
							}
						}
					);

					dlg.SetButtonSE("SE_SE_0003", "SE_SE_0001");

					Open(dlg);
				});
	}

	/// <summary>
	/// APIを叩いて、メンテナンス状態かどうか判定する
	/// </summary>
	private void RequestMaintenanceCheck()
	{
		var request = new RequestData_TitleMaintenance();

		// Only a success handler is given, so failures are not handled here.
		AppHttpRequest.Send<ResponseData_TitleMaintenance>(
			APINames.TITLE_MAINTENANCE,
			request,
			// 成功
			(response) =>
			{
				// While play_enable is false, the maintenance dialog opens again with the new
				// message, and each OK repeats the check.
				if (!response.play_enable)
				{
					// 送られたメッセージをしてメンテナンスダイアログ表示
					OpenMaintenanceDialog(response.message);
				}
				else
				{
					// 正常終了処理
					StartCoroutine(OnMaintenanceFinish());
				}
			}
			// 失敗
			// メンテが終わってたら（play_enable == true）　何しない
			// 失敗したら接続エラーが表示されるだけなので失敗を特に監理しない
			);
	}

	// メンテナンス終了通信終了時処理
	System.Collections.IEnumerator OnMaintenanceFinish()
	{
		TitleScene scene = VelveRix.SceneManager.CurrentScene as TitleScene;

		// 通信中にする
		AppHttpRequest.ShowConnecting();

		// 洗濯、ログイン通信をやり直す
		yield return StartupInitController.WakeupSequence(scene, false);
		// Wakeup and then login each finish before the next step runs, and the connecting
		// indicator covers both as well as OpenTitleTop.
		yield return StartupLoginController.LoginSequence(scene, false);

		// TOPメニュー等を表示する
		OpenTitleTop();

		// 通信中終了
		AppHttpRequest.HideConnecting();

		// The title call plays one frame after the indicator is hidden.
		yield return null;

		// TOPコール
		scene.PlayTitleCall();
	}

	/// <summary>
	/// 一時端末管理不足ダイアログを表示
	/// </summary>
	public void OpenStorageShortageDialog()
	{
		CreateCommonDialog(
			(menu) =>
			{
				// This is an OK-only dialog with no result handler.
				menu.SetData(TextData.GetText(120310, 1), TextData.GetText(10000), null, DialogButtonStyle.OK, null);

				Open(menu);
			});
	}

}
