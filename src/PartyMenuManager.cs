/*
 * Opens each screen and dialog of the party flow: every public method creates a menu or dialog
 * from a prefab, fills it from the shared PartyScene.Param state inside the creation callback,
 * then opens it. Because the menus read fields such as focus_equip, before_equip, equip_list and
 * select_equip_list at creation time, those fields must hold the intended values before the
 * matching Open method is called. Formation, equipment list and result dialog screens are each
 * shared by two entry points through private helpers, which take a PartyScene.MenuType that
 * selects the mode. Dialog text is looked up from TextData by numeric ID.
 */
using UnityEngine;
using VelveRix;
using VelveRix.Sound;


public class PartyMenuManager : CommonMenuManager
{

	// パーティ
	public void OpenPartyTop()
	{
		// SetData runs inside the creation callback and before Open, so the menu is filled only
		// once its prefab exists and is never opened unfilled.
		CreateMenu<PartyTopController>("Party_Top_01", (PartyTopController menu) =>
		{
			menu.SetData();
			this.Open(menu);
		});
	}

	public void OpenPartyFormationTop()
	{
		CreateMenu<PartyFormationTopController>("Party_FormationTop_01", (PartyFormationTopController menu) =>
		{
			menu.SetData();
			this.Open(menu);
		});
	}

	// パーティ・リーダ交代ダイアログ
	public void OpenPartyLeaderConfirmDialog()
	{
		CreateCommonDialog((CommonDialog dialog_menu) =>
		{
			// A notice with only a Close button; no result callback is needed, so null is passed.
			dialog_menu.SetData(TextData.GetText(81401), TextData.GetText(81400), null, DialogButtonStyle.Close, null);
			this.Open(dialog_menu, false);
		});
	}

	// メンバー・名称変更・保存確認ダイアログ
	public void OpenPartySaveConfirmDialog( System.Action<DialogResult> _callback )
	{
		CreateCommonDialog((CommonDialog dialog_menu) =>
		{
			// The result is forwarded unchanged to the caller, so _callback must not be null,
			// because Invoke is called on it directly when a button is pressed.
			dialog_menu.SetData(TextData.GetText(81501), TextData.GetText(81500), null, DialogButtonStyle.YesNo,
				(DialogResult result) => {
				_callback.Invoke(result);
			});
			this.Open(dialog_menu, false);
		});
	}

	// パーティ名・名称変更・結果確認ダイアログ
	public void OpenPartyNameUpdateSuccessDialog()
	{
		CreateCommonDialog((CommonDialog dialog_menu) =>
		{
			dialog_menu.SetData(TextData.GetText(80303), TextData.GetText(80302), null, DialogButtonStyle.OK, null);
			this.Open(dialog_menu, false);
		});
	}

	// 編成
	public void OpenPartyFormation()
	{
		// Formation and equip-unit selection share one formation screen; the menu type passed to
		// OpenFormation decides which mode it runs in.
		OpenFormation (PartyScene.MenuType.Formation);
	}

	// 装備キャラ選択
	public void OpenEquipUnitSelect()
	{
		OpenFormation (PartyScene.MenuType.EquipUnitSelect);
	}
	 
	// 装備
	public void OpenEquip()
	{
		CreateMenu<PartyEquipController>("Party_EquipCharactorSelect_01", (PartyEquipController menu) =>
		{
			// The unit shown is the one at focus_unit_slot_no, so that slot has to be set before
			// this is called.
			menu.SetData( PartyScene.Param.GetUnitData( PartyScene.Param.focus_unit_slot_no ) );	//指定のスロット番号
			this.Open(menu);
		});
	}

	// 装備変更画面
	public void OpenEquipSelect()
	{
		CreateMenu<PartyEquipSelectController>("Party_EquipChange_01", (PartyEquipSelectController menu) =>
		{
			menu.SetData( PartyScene.Param.equip_list, PartyScene.Param.GetUnitData( PartyScene.Param.focus_unit_slot_no ), PartyScene.Param.select_category );	
			this.Open(menu);
		});
	}

	// 装備付け替えの確認ダイアログ
	public void OpenMemberEquipConfirmDialog(CommonDialog.OnButtonClickDelegate _delegate)
	{
		CreateCommonDialog((CommonDialog menu) =>
		{
			// Unlike the other common dialogs here, the caller's delegate is handed straight to
			// the dialog instead of being wrapped.
			menu.SetData(TextData.GetText(80807), TextData.GetText(80806), string.Empty, DialogButtonStyle.YesNo, _delegate);
			this.Open(menu, false);
		});
	}

	// 強化・進化選択
	public void OpenEquipFusionTop()
	{
		CreateMenu<PartyEquipReinforceEvolveTopController>("Party_EquipReinforceEvolveTop_01", (PartyEquipReinforceEvolveTopController menu) =>
		{
			menu.SetData();
			this.Open(menu);
		});
	}

	// 強化対象装備選択
	public void OpenReinforce()
	{
		// Reinforce and evolve target selection share the equipment list screen; OpenEquipList
		// narrows the list only for evolve.
		OpenEquipList (PartyScene.MenuType.EquipReinforce);
	}

	// 強化素材装備選択
	public void OpenReinforceMaterialSelect()
	{
		CreateMenu<PartyReinforceMaterialSelectController>("Party_EquipMaterialSelect_01", (PartyReinforceMaterialSelectController menu) =>
		{
			// The base is focus_equip and the candidates come from the full equip_list.
			menu.SetData( PartyScene.Param.focus_equip, PartyScene.Param.equip_list ); 
			this.Open(menu);
		});
	}

	// 強化確認ダイアログ
	public void OpenReinforceConfirmDialog()
	{
		CreateDialog<PartyReinforceConfirmDialog>("Party_EquipReinforceConfirmationDialog_01", (PartyReinforceConfirmDialog menu) =>
		{
			// select_equip_list holds the chosen materials; the dialog receives them as its
			// material list and sends their slot numbers in the reinforce request.
			menu.SetData(PartyScene.Param.focus_equip, PartyScene.Param.select_equip_list);
			this.Open(menu, false);
		});
	}

	// 強化演出
	public void OpenReinforceMovie()
	{
		// The movie is loaded from a resource path instead of through CreateMenu and parented
		// under the current scene's UI panel; if the current scene is not an AppSceneBase, parent
		// stays null.
		string prefab_path = AppUtil.GetPartyPrefabPath("Party_EquipReinforceMovie");
		Transform parent = null;
		AppSceneBase scene = SceneManager.CurrentScene as AppSceneBase;
		if (null != scene) {
			parent = scene.UIPanel.cachedTransform;
		}
		
		this.CreateMenuFromResource<PartyReinforceMovieController>(prefab_path, parent, (PartyReinforceMovieController menu) =>
		                                                           {
			// before_equip is set by the reinforce confirm dialog's success handler to a copy
			// taken before the base equipment is overwritten, so the movie can compare old and new
			// values.
			menu.SetData(PartyScene.Param.before_equip, PartyScene.Param.focus_equip, PartyScene.Param.select_equip_list ); 
			this.Open(menu);
		}, true);
	}

	// 強化演出結果
	public void OpenReinforceMovieResult()
	{
		CreateMenu<PartyReinforceEvolveMovieResultController>("Party_EquipReinforceMovieResult", (PartyReinforceEvolveMovieResultController menu) =>
		{
			// The same result controller serves reinforce and evolve; the menu type passed here
			// decides which result dialog its Finish opens.
			menu.SetData (PartyScene.MenuType.EquipReinforceMovieResult, PartyScene.Param.before_equip, PartyScene.Param.focus_equip );
			this.Open(menu);
		});
	}

	// 強化と進化の結果
	public void OpenReinforceResultDialog()
	{
		OpenReinforceEvolveResultDialog (PartyScene.MenuType.EquipReinforceResult);
	}

	// 進化対象装備選択
	public void OpenEvolve()
	{
		OpenEquipList (PartyScene.MenuType.EquipEvolve);
	}

	// 進化詳細
	public void OpenEvolveInfo()
	{
		CreateMenu<PartyEvolveInfoController>("Party_EquipEvolveDetail_01", (PartyEvolveInfoController menu) =>
		{
			menu.SetData (PartyScene.Param.focus_equip );
			this.Open(menu);
		});
	}

	// 進化確認ダイアログ
	public void OpenEvolveConfirmDialog()
	{
		CreateDialog<PartyEvolveConfirmDialog>("Party_EquipEvolveConfirmationDialog_01", (PartyEvolveConfirmDialog menu) =>
		{
			menu.SetData( PartyScene.Param.focus_equip );
			this.Open(menu, false);
		});
	}

	//進化演出
	public void OpenEvolveMovie()
	{
		string prefab_path = AppUtil.GetPartyPrefabPath("Party_EquipEvolveMovie");
		Transform parent = null;
		AppSceneBase scene = SceneManager.CurrentScene as AppSceneBase;
		if (null != scene) {
			parent = scene.UIPanel.cachedTransform;
		}
		
		this.CreateMenuFromResource<PartyEvolveMovieController>(prefab_path, parent, (PartyEvolveMovieController menu) =>
		                                                        {
			// Unlike the reinforce movie, the evolve movie receives no material list, only the
			// before and after equipment.
			menu.SetData (PartyScene.Param.before_equip, PartyScene.Param.focus_equip );
			this.Open(menu);
		}, true);
	}

	// 進化演出結果
	public void OpenEvolveMovieResult()
	{
		CreateMenu<PartyReinforceEvolveMovieResultController>("Party_EquipEvolveMovieResult", (PartyReinforceEvolveMovieResultController menu) =>
		{
			menu.SetData (PartyScene.MenuType.EquipEvolveMovieResult, PartyScene.Param.before_equip,PartyScene.Param.focus_equip );
			this.Open(menu);
		});
	}

	// 強化と進化の結果
	public void OpenEvolveResultDialog()
	{
		OpenReinforceEvolveResultDialog(PartyScene.MenuType.EquipEvolveResult);
	}

	// メンバ一覧
	public void OpenMemberList()
	{
		CreateMenu<PartyUnitListController>("Party_UnitList_01", (PartyUnitListController menu) =>
		{
			menu.SetData(PartyScene.Param.unit_list, PartyScene.Param.unit_slot_max);
			this.Open(menu);
		});
	}

	// インベントリ一覧
	public void OpenInventory()
	{
		CreateMenu<PartyItemListController>("Party_ItemList_01", (PartyItemListController menu) =>
		{
			menu.SetData(PartyScene.Param.equip_list, PartyScene.Param.item_list, PartyScene.Param.equip_slot_max);
			this.Open(menu);
		});
	}

	// 編成
	private void OpenFormation(PartyScene.MenuType _menutype)
	{
		CreateMenu<PartyFormationController>("Party_Formation_01", (PartyFormationController menu) =>
		{
			menu.SetData ( _menutype );
			this.Open(menu);
		});
	}

	// 所持リスト
	private void OpenEquipList(PartyScene.MenuType _menutype)
	{
		// Every menu type except evolve gets the equip_list array itself, not a copy.
		EquipData[] equip_data_list = PartyScene.Param.equip_list;
		if (_menutype == PartyScene.MenuType.EquipEvolve) {
			// For evolve only equipment whose master evolve_to is nonzero is kept, so an item with
			// evolve_to 0 is not offered; FindAll builds a new array and leaves equip_list as it
			// was.
			equip_data_list = System.Array.FindAll(equip_data_list,
				x => {
	                       return !(x.Master.evolve_to == 0);
                });
		}
		CreateMenu<PartyEquipListController>("Party_EquipList_01", (PartyEquipListController menu) =>
		{
			menu.SetData(_menutype, equip_data_list);
			this.Open(menu);
		});
	}

	// 強化と進化の結果(共通)
	private void OpenReinforceEvolveResultDialog(PartyScene.MenuType _menuType)
	{
		// Same parent lookup as the movies: the scene's UI panel, or null when the current scene
		// is not an AppSceneBase.
		Transform parent = null;
		AppSceneBase scene = SceneManager.CurrentScene as AppSceneBase;
		if (null != scene) {
			parent = scene.UIPanel.cachedTransform;
		}

		string prefab_path = AppUtil.GetCommonDialogPrefabPath("Common_EquipDetail_01");
		this.CreateDialogFromResource<CmnEquipDetailDialog>(prefab_path, parent, (CmnEquipDetailDialog menu) =>
		{
			// Any menu type other than the two result types only opens the dialog, with nothing
			// filled in.
			if (PartyScene.MenuType.EquipReinforceResult == _menuType)
			{

				// 共通
				menu.SetData(TextData.GetText(81300), PartyScene.Param.focus_equip, null);

				//装備前と装備後のデータを渡す
				menu.SetBeforeAfter(PartyScene.Param.before_equip, PartyScene.Param.focus_equip, CmnParamDisplay.ViewType.Replace);

				// ボタン変更
				menu.SetButtonStyle(DialogButtonStyle.YesNo);
				// The negative button passes 2 to BackMenu, the positive button below passes 1.
				menu.SetNegativeButton(DialogButtonCategory.Negative, TextData.GetText(81301), (DialogResult result) => { AppSceneBase.BackMenu( 2, true ); });

				DialogButtonCategory next_category = DialogButtonCategory.Positive;
				// The positive button is disabled only when both limits are reached: level at the
				// master max_level and normal skill at max; e.g. level 20 of max 20 with a skill
				// still below max keeps it enabled.
				if( PartyScene.Param.focus_equip.Master.max_level <= PartyScene.Param.focus_equip.InventoryData.level &&
					PartyScene.Param.focus_equip.NormalSkillData.IsMaxLevel() )
				{
					next_category = DialogButtonCategory.Disable;
				}
				menu.SetPositiveButton(next_category, TextData.GetText(81307), (DialogResult result) => { AppSceneBase.BackMenu( 1, true ); });

				// The sound effect plays only when the reinforce raised the skill level compared
				// with the before_equip snapshot.
				if(PartyScene.Param.before_equip.InventoryData.skill_level < PartyScene.Param.focus_equip.InventoryData.skill_level)
				{
					SEPlayer.Play ("SE_SE_0061");
				}


			}
			else if (PartyScene.MenuType.EquipEvolveResult == _menuType)
			{
				// 共通
				menu.SetData(TextData.GetText(81302), PartyScene.Param.focus_equip, null);

				//装備前と装備後のデータを渡す
				menu.SetBeforeAfter(PartyScene.Param.before_equip, PartyScene.Param.focus_equip, CmnParamDisplay.ViewType.Arrow );

				// The evolve result has a single center button going back one menu, and shows the
				// SNS button that the reinforce branch leaves untouched.
				menu.SetCenterButton(DialogButtonCategory.Negative, TextData.GetText(81303), (DialogResult result) => { AppSceneBase.BackMenu( 1, true ); });

				menu.SnsButton.gameObject.SafeActive(true);

			}
			// Both branches end here, so the dialog is opened after its buttons and data are set.
			this.Open(menu, true);
		}, false);

	}

}
