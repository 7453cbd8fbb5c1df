/*
 * Plays the tutorial steps in order. After initialization loads the ADV manager, the post-fade
 * callback asks TutorialManager for the next progress value and starts the matching coroutine.
 * Each step saves its progress and calls StartNextTutorial again, so the scene chains push
 * confirmation (1), name and birthday input (2), and the battle lead-in (4), which leaves the
 * scene. While the push registration is being awaited, m_PushConfirmWait lets OnApplicationPause
 * interrupt it when the app resumes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using VelveRix;

/// <summary>
/// チュートリアルシーンのクラス.
/// </summary>
public class TutorialScene : AppSceneBase
{
	//----------------------------------------------------------------
	// 定義
	//----------------------------------------------------------------
	/// <summary>
	/// チュートリアルシーンで引数として使用するパラメーター情報.
	/// </summary>
	public class TutorialSceneParam : AppSceneBase.SceneControlParam
	{}
	/// <summary>
	/// チュートリアルシーンで引数として使用するパラメーター情報.
	/// </summary>
	public static TutorialSceneParam Param { set { CtrlParam = value; } get { return CtrlParam as TutorialSceneParam; } }

	/// <summary>
	/// メニュー管理クラスを取得する.
	/// </summary>
	private TutorialMenuManager MenuManager { get { return m_MenuManager as TutorialMenuManager; } }

	/// <summary>push通知の設定待ちフラグ.</summary>
	private bool m_PushConfirmWait = false;

	/// <summary>
	/// 開始.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
	}

	/// <summary>
	/// メニュー管理クラスのインスタンスを生成する.
	/// </summary>
	/// <returns>生成したメニュー管理クラスのインスタンス.</returns>
	protected override MenuManager CreateMenuManager()
	{
		return new TutorialMenuManager();
	}

	/// <summary>
	/// コントロールパラメータのインスタンスを生成する.
	/// </summary>
	/// <returns>生成したコントロールパラメータクラスのインスタンス.</returns>
	protected override SceneControlParam CreateSceneControlParam()
	{
		return new TutorialSceneParam();
	}

	/// <summary>
	/// 初期化.
	/// </summary>
	protected override IEnumerator Initialize()
	{
		// Must run before OnFadeIn, because GetNextProgress reads the save data that this loads.
		TutorialManager.Initialize( RuntimeData.UserID );

		yield return AdvManager.Load();

		SceneManager.PostFadeCallback.Add( OnFadeIn );
	}

	/// <summary>
	/// メニューを開く.
	/// </summary>
	/// <param name="menuID">開きたいメニューのID</param>
	/// <returns>開いた時にはtrueを返す.</returns>
	protected override bool OpenMenuCore( int menuID )
	{
		return false;
	}

	/// <summary>
	/// フェードイン完了時の処理.
	/// </summary>
	private void OnFadeIn( SceneEventArgs args )
	{
		StartNextTutorial();
	}

	/// <summary>
	/// 次のチュートリアルを開始する.
	/// </summary>
	private void StartNextTutorial()
	{
		int next_progress = TutorialManager.GetNextProgress();

		// Only 1, 2 and 4 are handled; any other value, such as 99, logs a warning and starts
		// nothing.
		switch( next_progress )
		{
		case 1:
			StartCoroutine( PlayTutorial_PushConfirm() );
			break;
		case 2:
			StartCoroutine( PlayTutorial_InputName() );
			break;
		case 4:
			StartCoroutine( PlayTutorial_ToBattle() );
			break;
		default:
			DWDebug.LogWarning( "TutorialScene.StartNextTutorial() : next tutorial = " + next_progress );
			break;
		}
	}

	/// <summary>
	/// 通知の初期登録Switch.
	/// </summary>
	private IEnumerator PlayTutorial_PushConfirm()
	{
		// 通知設定
		var _register = StartupLoginController.PushNotificationRegisterSequence( this );

		// Set by the dialog callback, which fires after the user's choice has been saved locally.
		bool _android_confirm = false;
		// android用のコンファーム
		MenuManager.OpenPushNotificationConfirmDialog(
			() =>
			{
				_android_confirm = true;
			}
		);

		// android用のコンファームを待つ
		while( !_android_confirm )
		{
			// Polls each frame until the confirmation callback fires.
			yield return null;
		}

		// フラグを立てて
		m_PushConfirmWait = true;

		// 通知設定終了を待つ
		yield return _register;

		// フラグを降ろす
		m_PushConfirmWait = false;

		// StartCoroutine runs SaveProgress up to its first yield, so the local progress is already
		// 1 when StartNextTutorial runs; GetNextProgress then returns 2.
		StartCoroutine( TutorialManager.SaveProgress( 1 ) );
		StartNextTutorial();
	}

	/// <summary>
	/// 名前入力の初期登録
	/// </summary>
	/// <returns></returns>
	private IEnumerator PlayTutorial_InputName()
	{
		yield return StartCoroutine( PlayAdv( "tu_input_name" ) );
		MenuManager.OpenInputNameDialog(
			() => {
				// 　生年月日入力ダイアログ
				MenuManager.OpenInputBirthdayDialog(
					() => {
						// チュートリアル終了
						StartCoroutine( TutorialManager.SaveProgress( 2 ) );
						// As above, the local progress is already 2 at this point, so the next
						// step resolves to 4, the battle lead-in.
						StartNextTutorial();
					}
				);
			}, true
		);
	}

	/// <summary>
	/// バトルへ行く演出
	/// </summary>
	/// <returns></returns>
	private IEnumerator PlayTutorial_ToBattle()
	{
		yield return StartCoroutine( PlayAdv( "tu_to_battle" ) );
		// バトルへ飛ぶ
		TutorialManager.GotoTutorialBattle();
	}

	/// <summary>
	/// 要：コルーチン
	/// 指定したADVを再生する.
	/// </summary>
	/// <param name="_name">再生するADV名.</param>
	private IEnumerator PlayAdv( string _name )
	{
		AdvManager mng = AdvManager.Instance;
		// Waits for Play's coroutine and then, separately, until isPlaying turns false.
		yield return StartCoroutine( mng.Play( _name ) );

		// isPlayingおん
		while( mng.isPlaying )
		{
			yield return null;
		}
	}

	/// <summary>
	/// OnApplicationPause.
	/// </summary>
	private void OnApplicationPause( bool pause )
	{
		// push通知の設定待ちある かつ 通知からの復帰時
		if( m_PushConfirmWait && !pause )
		{
			// 通知コールチンを中断する
			StartupLoginController.InterruptPushNotificationSequence( this );
		}
	}
}
