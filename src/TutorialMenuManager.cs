/*
 * Adds tutorial-only dialogs to the common menu manager. One is a push notification confirmation
 * that stores the user's choice in the user save data and sends it to the server. The other is a
 * birthday input opened with fixed starting values.
 */
using System;
using UnityEngine;
using VelveRix;

/// <summary>
/// TutorialSceneのメニューを管理するクラス.
/// </summary>
public class TutorialMenuManager : CommonMenuManager
{
	/// <summary>
	/// 通知設定確認のダイアログを開く.
	/// </summary>
	/// <param name="_callback">コールバック関数.</param>
	public void OpenPushNotificationConfirmDialog(
		System.Action _callback
	)
	{
		CreateCommonDialog(
			( CommonDialog menu ) =>
			{
				menu.SetData( TextData.GetText( 160001 ), TextData.GetText( 160000 ), TextData.GetText( 160002 ),
							  TextData.GetText( 160003 ), TextData.GetText( 160004 ),
					delegate ( DialogResult result )
					{
						// Only OK turns both push flags on; any other result turns them off.
						bool flug = ( result == DialogResult.OK ) ? true : false;

						// user情報の取得→通知設定変更→再度更新(セーブも)
						var sd_user_data = SaveDataAccessor<SDUserData>.Data;
						sd_user_data.user.useHPPush = flug;
						sd_user_data.user.useRemotePush = flug;
						// The caller's _callback runs inside the option update's callback, after
						// the returned options have been written to the local save; null is passed
						// as the last argument.
						StartCoroutine( RequestUpdateOptionData(
							sd_user_data.user.GetOptionData(),
							( OptionData option ) => {
								sd_user_data.user.SetOptionData( option );
								SaveDataAccessor<SDUserData>.Data = sd_user_data;
								SaveDataAccessor.Save( typeof( SDUserData ) );

								// 終わったらコールバックを呼ぶ
								if( _callback != null )
								{
									_callback();
								}
							},
							null
						) );
					}
				);
				Open( menu );
			},
			"2D"
		);
	}

	/// <summary>
	/// 入力名ダイアログを開く.
	/// </summary>
	/// <param name="_callback">閉じた時に呼ばれるコールバック.</param>
	public void OpenInputBirthdayDialog(
		System.Action _callback
	)
	{
		OpenBirthdayDialog( 1, 1, TextData.GetText( 52601 ), _callback );
	}
}
