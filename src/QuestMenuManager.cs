/*
 * Opens the quest screens and dialogs. Each Open method loads a prefab by name, fills the created
 * controller in the callback and then opens it: menus with Open(menu), and dialogs with Open(menu,
 * false). The sortie confirm dialog derives the bank point gain from stage master data and any
 * active bonus. OpenReviewDialog starts a three-step prompt chain, and every button choice is sent
 * through TrackReviewButton before the next dialog, URL or web view opens.
 */
using System;

using UnityEngine;

public class QuestMenuManager :
		CommonMenuManager {

	//通常クエスト選択画面
	public void OpenQuestSelect (QuestData[] _quest_list,
	                             int _event_type,
	                             BannerData[] _banner_list) {
		
		CreateMenu<QuestQuestSelectController> ("Quest_QuestSelect", (menu) => {
			
			menu.SetData (_quest_list, _event_type, _banner_list);
			
			Open (menu);
		});
	}
	
	//クエストステージ情報
	public void OpenQuestStageInfo (QuestData _quest, ShortRankingUser _ranking_info) {
		
		CreateMenu<QuestStageInfoController> ("Quest_StageInfo", (menu) => {
			
			menu.SetData (_quest, _ranking_info);

			Open (menu);
		});
	}
	
	//ステージミッションダイアログ
	public void OpenQuestStageMissionDialog (StageData _stage) {
		
		CreateDialog<QuestStageMissionDialog> ("Quest_StageMissionDialog", (menu) => {
			
			menu.SetData (_stage);
			
			Open (menu, false);
		});
	}

	//イベントランキングクエスト選択画面
	public void OpenQuestRankingEventTop (ResponseData_Ranking_EventInit _data) {

		CreateMenu<QuestRankingEventTopController> ("Quest_EventTop_01", (menu) => {

			menu.SetData (_data);
			
			Open (menu);
		});
	}
	
	public void OpenQuestRankingEventQuestSelect (ResponseData_Ranking_EventInit _ranking_event,
	                                              QuestData[] _quest_list,
	                                              BannerData[] _banner_list) {
		
		CreateMenu<QuestRankingEventQuestSelectController> ("Quest_EventQuestSelect_01", (menu) => {
			
			menu.SetData (_ranking_event, 
			              _quest_list,
			              _banner_list);
			
			Open (menu);
		});
	}
	
	//助っ人選択画面
	public void OpenQuestHelperSelect (PersonDataGroup[] _helper_list) {
		
		CreateMenu<QuestHelperSelectController> ("Quest_HelpSelect", (menu) => {
			
			menu.SetData (_helper_list);
			
			Open (menu);
		});
	}
	
	//編成画面
	public void OpenQuestPartySelect (PartyData[] _party_list) {
		
		CreateMenu<QuestPartySelectController> ("Quest_PartySelect", (menu) => {
			
			menu.SetData (_party_list);
			
			Open (menu);
		});
	}

	//出撃確認ダイアログ
	public void OpenQuestSortieConfirmDialog (
			StageData _stage, int _bank_point, Action _callback) {
		
		CreateDialog<QuestSortieConfirmDialog> ("Quest_SortieConfim", (menu) => {

			// The base gain comes from the stage master and is raised by an unexpired bonus; e.g.
			// 15 points at a rate of 150 gives ceil(22.5) = 23.
			int _get_bank_point = _stage.Master.get_bank_point;

			if (QuestScene.Param.user_bank_open_bonus != null &&
			    QuestScene.Param.user_bank_open_bonus.end_timestamp >= RuntimeData.CurrentTimestamp) {
				
				_get_bank_point = Mathf.CeilToInt (
						_get_bank_point *
						(QuestScene.Param.user_bank_open_bonus.open_bonus_rate / 100.0f));
			}
			
			// Passes the current points and the total after this sortie; the callback runs only
			// when OK is chosen.
			menu.SetData (_stage.Master.consume_stamina,
			              _bank_point,
			              (_bank_point + _get_bank_point),
			              (result) => {

				if (result == DialogResult.OK &&
				    _callback != null) {
					
					_callback ();
				}
			});

			Open (menu, false);
		});
	}

	//スタミナ不足ダイアログ
	public void OpenStaminaShortage () {
		
		// A close-only common dialog with no result handler.
		CreateCommonDialog ((menu) => {
			
			menu.SetData (40631.ToText (),
			              40630.ToText (),
			              40632.ToText (),
			              DialogButtonStyle.Close,
			              null);
			
			Open (menu, false);
		}, "2D");
	}

	//エフェクトアイテム情報ダイアログ
	public void OpenEventEffectItemDialog (EffectItemMaster[] _list) {
		
		CreateDialog<QuestEventEffectItemDialog> ("Quest_EventSpecialEffectsListDialog_01", (menu) => {
			
			menu.SetData (_list);
			
			Open (menu, false);
		});
	}

	public void OpenReviewDialog() {

		CreateCommonDialog ((dlg) => {

			// OK moves on to Step2 and any other result to Step3; the choice is recorded first in
			// both cases.
			dlg.SetData (53401.ToText (), 53400.ToText (), null, 53403.ToText (), 53402.ToText (), (btnResult) => {

				if (btnResult == DialogResult.OK) {
					TrackReviewButton("Step1", "Yes");
					OpenReviewDialogStep2();
				} else {
					TrackReviewButton("Step1", "No");
					OpenReviewDialogStep3();
				}
			});

			dlg.SetButtonSE("SE_SE_0001",
			                "SE_SE_0001");

			OpenAtFadeIn(dlg);

		}, "2D");
	}

	private void OpenReviewDialogStep2() {

		CreateCommonDialog ((dlg) => {
			
			dlg.SetData (53404.ToText (), 53400.ToText (), null, 53406.ToText (), 53405.ToText (), (btnResult) => {

				if (btnResult == DialogResult.OK) {

					TrackReviewButton("Step2", "Yes");

	        		// With an empty URL, nothing opens and no follow-up notice appears.
	        		string url = URL.STORE_REVIEW;
	        		if (!string.IsNullOrEmpty(url)) {
	        			Application.OpenURL(url);
	        			
	        			// A close-only notice is shown after the URL is opened.
	        			CreateCommonDialog ((dlg2) => {
	        				
	        				dlg2.SetData (53409.ToText (), 53408.ToText (), null, DialogButtonStyle.Close, null);
	        				
	        				OpenAtFadeIn(dlg2);
	        				
	        			}, "2D");
	        		}
	        		
				} else {
					TrackReviewButton("Step2", "No");
				}
			});
			
			dlg.SetButtonSE("SE_SE_0001",
			                "SE_SE_0002");
			
			OpenAtFadeIn(dlg);
			
		}, "2D");
	}

	private void OpenReviewDialogStep3() {

		CreateCommonDialog ((dlg) => {
			
			dlg.SetData (53407.ToText (), 53400.ToText (), null, 20000.ToText (), 20001.ToText (), (btnResult) => {


				if (btnResult == DialogResult.OK) {
					
					TrackReviewButton("Step3", "Yes");
				
	        		// Opens the support web view, then a close-only notice.
	        		OpenWebViewDialog(30700.ToText(), URL.SUPPORT, false, false, false, false);
        			
        			CreateCommonDialog ((dlg2) => {
        				
        				dlg2.SetData (53411.ToText (), 53410.ToText (), null, DialogButtonStyle.Close, null);
        				
        				OpenAtFadeIn(dlg2);
        				
        			}, "2D");
        			
				} else {
					
					TrackReviewButton("Step3", "No");
				}
			});
			
			dlg.SetButtonSE("SE_SE_0001",
			                "SE_SE_0002");
			
			OpenAtFadeIn(dlg);
			
		}, "2D");
	}

	private void TrackReviewButton(string step, string param) {

		// Reuses the banner click KPI request: resource carries a fixed tag, scene_name the step,
		// and param the Yes or No choice.
		RequestData_KpiBannerClick _param = new RequestData_KpiBannerClick ();
		_param.banner_data = new BannerData ();
		_param.banner_data.resource = "ReviewPromptDialog";
		_param.banner_data.scene_name = step;
		_param.banner_data.param = param;
		
		// The success handler ignores the response, and the error handler only returns true.
		AppHttpRequest.Send<ResponseData_KpiBannerClick> (
			APINames.KPI_BANNERCLICK, _param,
			delegate(ResponseData_KpiBannerClick response) {
			}, 
					delegate(int error_code, ResponseData_KpiBannerClick response) {

					return true;
				},
			null);
	}
}
