/*
 * Opens the battle pause and retire dialogs from prefabs. Each dialog is parented under the
 * current scene's front panel when that scene is an AppSceneBase, and gets a null parent
 * otherwise. Inside the creation callback, each dialog receives its drop, coin, point and callback
 * data and its two button sound names, and is opened there.
 */
using System;
using UnityEngine;
using VelveRix;

public class BattleMenuManager : CommonMenuManager {

	public void OpenPause(
		BattleDrop[] drops,
		int coin,
		BattleDropItemDisplay shortRankingPointDisp,
		BattleDropItemDisplay eventPointDisp,
		int oneMaxEnergyCount,
		int oneCoinDamageCount,
		System.Action funcRetire,
		System.Action funcPauseClose) {
		Transform parent = null;
		AppSceneBase sb = VelveRix.SceneManager.CurrentScene as AppSceneBase;
		if (null != sb) {
			parent = sb.FrontPanel.cachedTransform;
		}
		CreateDialogFromResource<BattlePauseDialog>("Prefabs/Battle/BattleUI/Battle_Pause_01",
			parent,
			(dialog)=>{
			dialog.SetData(coin, shortRankingPointDisp, eventPointDisp, oneMaxEnergyCount, oneCoinDamageCount, drops, funcRetire, funcPauseClose);
			dialog.SetButtonSE("SE_SE_0002", "SE_SE_0001");
			// The pause dialog is opened with false and the retire dialog with true. The two also
			// pass the same pair of sound names in swapped order.
			Open(dialog, false);
		},false );
		return;
	}

	/// <summary>
	/// 逃げるの確認ダイアログ作成
	/// </summary>
	public void OpenRetire(
		BattleRetireDialog.RetireType type,
		BattleDrop[] drops,
		int coin,
		BattleDropItemDisplay shortRankingPointDisp,
		BattleDropItemDisplay eventPointDisp,
		System.Action callback) {

		Transform parent = null;
		AppSceneBase sb = VelveRix.SceneManager.CurrentScene as AppSceneBase;
		if (null != sb) {
			parent = sb.FrontPanel.cachedTransform;
		}
		CreateDialogFromResource<BattleRetireDialog>(
			"Prefabs/Battle/BattleUI/Battle_EscapeDialog_01",
			parent,
			(dialog) => {
			dialog.SetData(type, coin, shortRankingPointDisp, eventPointDisp, drops, callback);
			dialog.SetButtonSE("SE_SE_0001", "SE_SE_0002");
			Open(dialog,true);
		},false );
		return;
	}
}
