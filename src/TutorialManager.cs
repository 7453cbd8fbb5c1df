/*
 * Keeps the tutorial save data in a static field and answers progress questions from it.
 * Initialize must run before the other members, since they dereference sdTutorial without a null
 * check; it loads the save data and selects the given user. Progress steps through a fixed
 * sequence in which 2 jumps to 4 and 7 jumps to 99, and any value of 99 or more counts as
 * finished. SaveProgress and SaveSubTutorialClearFlag write locally first and, unless told
 * otherwise, then report to the server.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using VelveRix;

/// <summary>
/// チュートリアル管理クラス
/// 
/// Tutorialシーンを通る前にindex_mainからの一時シーンであるIdolIdSelectSceneを通る.
/// 所属アイドル選択、スカウトガチャと順に進む.
/// </summary>
public static class TutorialManager
{
	//------------------------------------------------------------
	// 変数定義
	//------------------------------------------------------------
	/// <summary>チュートリアル管理のセーブデータ</summary>
	private static SDTutorialData sdTutorial = null;

	//------------------------------------------------------------
	// 初期化
	//------------------------------------------------------------
	/// <summary>
	/// 初期化処理
	/// TitleSceneからだと、クエストやホームでチュートリアルを挟む可能性があるのでリセット判定
	/// </summary>
	/// <returns></returns>
	public static void Initialize( int _user_id )
	{
		// 初期化されているので抜ける
		if( sdTutorial != null && sdTutorial.tutorial.userID == _user_id )
		{
			// Returns early when the cached data already belongs to this user; a different ID
			// falls through and switches the selected data.
			return;
		}

		// とりあえずロードはしておく
		if( !SaveDataAccessor<SDTutorialData>.IsLoaded )
		{
			SaveDataAccessor<SDTutorialData>.Load();
		}
		sdTutorial = SaveDataAccessor<SDTutorialData>.Data;

		// ユーザーを切り替えて永続データを作成しておく
		sdTutorial.tutorialData.SetSelectData( _user_id );
	}

	//------------------------------------------------------------
	// メソッド
	//------------------------------------------------------------
	/// <summary>
	/// チュートリアル終了フラグの確認
	/// </summary>
	/// <returns>true = 終了している, false = 進行中</returns>
	public static bool IsFinished()
	{
		// Example: progress 98 returns false; 99 or above returns true.
		if( 99 > sdTutorial.tutorial.progress ) // チュートリアルの進行度を確認する
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// チュートリアルの進行状況を取得.
	/// </summary>
	/// <returns>The progress.</returns>
	public static int GetProgress()
	{
		return sdTutorial.tutorial.progress;
	}

	/// <summary>
	/// 次のチュートリアル進行状況を取得.
	/// </summary>
	/// <returns>The progress.</returns>
	public static int GetNextProgress()
	{
		// Mapping: 0 to 1, 1 to 2, 2 to 4 (3 is skipped), 4 to 5, 5 to 6, 6 to 7, and 7 to 99; any
		// other value simply adds one.
		if( sdTutorial.tutorial.progress == 2 ) {
			return 4; // ※4はスカウト画面を通るのでダミー（チュートリアルの次に移る場合は5以上の数を指定）
		} else if( sdTutorial.tutorial.progress == 7 ) {
			return 99;
		}
		return sdTutorial.tutorial.progress + 1;
	}

	/// <summary>
	/// 次のチュートリアルのシーン名を取得する
	/// </summary>
	/// <returns>The next progress scene name.</returns>
	public static string GetNextProgressSceneName()
	{
		int next_progress = TutorialManager.GetNextProgress();
		// A next progress of 4 or below, such as 1, 2 or 4, stays in the Tutorial scene; 5 and
		// above, including 99, goes to Home.
		if( next_progress <= 4 ) // ※4はスカウト画面を通るのでダミー
		{
			return "Tutorial";
		}
		return "Home";
	}

	/// <summary>
	/// チュートリアルの終了を処理する.
	/// </summary>
	/// <param name="_progress">Progress.</param>
	public static IEnumerator SaveProgress( int _progress, bool _save_to_server = true )
	{
		// ローカルセーブデータも更新しておいて何かの際に参照できるようにしておく
		sdTutorial.tutorial.progress = _progress;
		// The local save is written before the first yield, so a caller using StartCoroutine sees
		// the new progress immediately, even while the server request is still pending.
		SaveDataAccessor<SDTutorialData>.Data = sdTutorial;
		SaveDataAccessor.Save( typeof(SDTutorialData) );

		if( !_save_to_server )
		{
			// With _save_to_server false, as in the title screen's resource check, only the local
			// save happens.
			yield break;
		}

		// リクエスト
		var req = new RequestData_TutorialSetProgress();
		req.progress = _progress;

		//レスポンスデータの取得型を追加
		yield return AppHttpRequest.Send<ResponseData_TutorialSetProgress>
		(
			APINames.TUTORIAL_SETPROGRESS,
			req,
			( ResponseData_TutorialSetProgress response ) =>
			{
			}
		);
	}

	/// <summary>
	/// 戦闘内チュートリアルをクリアしているか問い合わせる
	/// </summary>
	/// <param name="_type">タイプ</param>
	/// <returns>true = クリア済み, false = 未クリア</returns>
	public static bool IsClearSubTutorial( int _type )
	{
		return sdTutorial.tutorial.IsClearSubTutorial( _type );
	}

	/// <summary>
	/// 戦闘内チュートリアル終了フラグをサーバーに送信する
	/// </summary>
	/// <param name="_type"></param>
	public static IEnumerator SaveSubTutorialClearFlag( int _type, bool _save_to_server = true )
	{
		// ローカルセーブデータも更新しておいて何かの際に参照できるようにしておく
		sdTutorial.tutorial.SetSubTutorialClear( _type );
		// Uses the same local-then-server order as SaveProgress.
		SaveDataAccessor<SDTutorialData>.Data = sdTutorial;
		SaveDataAccessor.Save( typeof(SDTutorialData) );

		if( !_save_to_server )
		{
			yield break;
		}

		var req = new RequestData_TutorialClearSubTutorial();
		req.type = _type;

		//レスポンスデータを取得するためのターゲット型を追加
		yield return AppHttpRequest.Send<ResponseData_TutorialClearSubTutorial>
		(
			APINames.TUTORIAL_CLEARSUBTUTORIAL,
			req,
			( ResponseData_TutorialClearSubTutorial response ) =>
			{
			}
		);
	}

	/// <summary>
	/// チュートリアルバトルへ移行.
	/// </summary>
	public static void GotoTutorialBattle()
	{
		//API呼び出し
		AppHttpRequest.Send
		(
			APINames.TUTORIAL_TUTORIALBATTLEDECISION,
			new RequestData_TutorialTutorialBattleDecision(),
			( ResponseData_TutorialTutorialBattleDecision response ) =>
			{
				//アプリシーンの戦闘に切り替え
				AppSceneBase.ChangeScene( "Battle", true );
            }
		);
	}
}
