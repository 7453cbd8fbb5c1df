/*
 * Shows a single gacha prize after the reveal movie. SetData fills the background, name and icon
 * and registers Play to run when the menu finishes opening. Play starts a delayed character movie
 * only for a unit obtained for the first time. The first tap runs a coroutine that opens the
 * character info and result dialogs in order, waiting for each to open, and then removes the movie
 * and goes back one menu.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using VelveRix;

public class GachaMovieResultDetailController : AppMenuBase {

	[DisplayName("背景テクスチャ")]
	[SerializeField]
	private UITexture m_BackTexture;
	
	[DisplayName("アイテム名ラベル")]
	[SerializeField]
	private UILabel m_NameLabel;
	
	[DisplayName("アイテムアイコン(Link)")]
	[SerializeField]
	private CmnItemIcon m_ItemIcon;

	[DisplayName("キャラ獲得演出までの待機時間(秒)")]
	[SerializeField]
	private float m_WaitForCharaMovie = 1.0f;
	
	[SerializeField]
	[DisplayName("キャラ獲得演出prefab")]
	private GameObject m_CharaMoviePrefab;
	
	
	private GachaCharaMovie m_CharaMovie;
	
	private bool m_IsOpenResultDialog = false;
	
	private GachaPrizeData m_Prize;

	/// <summary>
	/// 破棄
	/// </summary>
	void OnDestroy()
	{
		// Unsubscribes the handler that SetData added, so a destroyed controller is not called on
		// a later open.
		OnOpenFinish -= Play;
	}

	/// <summary>
	/// 景品データセット
	/// </summary>
	/// <param name="_prize"></param>
	/// <param name="_is_free"></param>
	public void SetData(GachaPrizeData _prize, bool _is_free = false)
	{
		m_Prize = _prize ;
		
		// 背景テクスチャ
		if (m_BackTexture != null)
		{
			AppUtil.ChangeGachaBackgroundTexture(m_BackTexture,_is_free);
		}
		
		// アイテム名
		if (m_NameLabel != null)
		{
			m_NameLabel.SafeText( m_Prize.Master.name );
		}
		
		// アイテムアイコン
		if (m_ItemIcon != null)
		{
			m_ItemIcon.SetData( m_Prize.Master );
		}
		
		// キャラ獲得演出
		m_IsOpenResultDialog = false;
		// Each SetData call adds one more subscription, and OnDestroy removes one.
		OnOpenFinish += Play;
	}

	
	/// <summary>
	/// 毎フレームの処理
	/// </summary>
	public void Update()
	{
		// m_IsOpenResultDialog makes only the first tap start the result sequence; it also tells
		// the character movie coroutine to give up.
		if ( !DWInput.IsInputLock && Input.GetMouseButtonDown( 0 ) && !m_IsOpenResultDialog)
		{
			m_IsOpenResultDialog = true;
			// 最終ダイアログポップアップ
			StartCoroutine( OpenResultDialogCoroutine() );
		}
	}
	
	/// <summary>
	/// 結果演出開始
	/// </summary>
	private void Play(DialogBase dlg)
	{
		if (m_Prize == null || m_Prize.Unit == null) return;
		if (! m_Prize.BonusFirstget) return;		
		StartCoroutine( CharaMovieStart());
	}

	private IEnumerator OpenResultDialogCoroutine()
	{
		bool menuOpen = false;
		
		CommonMenuManager menuManager = AppSceneBase.CommonMenuManager;
		// One handler, shared by both waits, sets menuOpen; each wait resets it first and loops
		// until any menu reports it opened.
		Action onMenuOpened = () => { menuOpen = true; };
		menuManager.OnOpenedMenu += onMenuOpened;
		
		// ユーザー情報表示
		if ( m_Prize.Unit != null  && m_Prize.BonusFirstget )
		{
			menuOpen = false;
			menuManager.OpenCharaInfoDialog( TextData.GetText( 50104 ),
				m_Prize.Unit,
				true, false);
			while ( !menuOpen ) yield return null;
		}
		
		menuOpen = false;
		AppSceneBase.OpenDialog( 7 );
		while (!menuOpen ) yield return null;

		// The handler is removed only after both waits finish, and then the character movie is
		// destroyed before going back.
		menuManager.OnOpenedMenu -= onMenuOpened;
		DestroyCharaMovie ();
		AppSceneBase.BackMenu(1, true);
		AppSceneBase.IsAndroidBackButton = true;
	}
	
	/// <summary>
	/// キャラ演出
	/// </summary>
	/// <returns></returns>
	private IEnumerator CharaMovieStart()
	{
		if (m_Prize.Unit == null) yield return null;
		if (! m_Prize.BonusFirstget) yield return null;
		
		Transform parent = null;
		
		AppSceneBase scene = VelveRix.SceneManager.CurrentScene as AppSceneBase;
		
		if ( null != scene )
		{
			parent = scene.UIPanel.cachedTransform;
		}
		
		// キャラ獲得演出prefab生成
		GameObject prefab = ObjectManager.Instantiate(m_CharaMoviePrefab,parent);
		if (prefab != null)
		{
			m_CharaMovie = prefab.GetComponent<GachaCharaMovie>();
			// The movie is created hidden right away and started after m_WaitForCharaMovie
			// seconds, unless the user has tapped through by then.
			m_CharaMovie.gameObject.SafeActive(false);
			
			yield return new WaitForSeconds(m_WaitForCharaMovie);
			
			// 画面を飛ばしていた場合は演出しない
			if (m_IsOpenResultDialog)
			{
				yield break;
			}

			// 演出開始
			StartCoroutine(m_CharaMovie.MovieStart(m_Prize,DestroyCharaMovie));
		}
	}
	
	/// <summary>
	/// キャラ演出破棄
	/// </summary>
	private void DestroyCharaMovie()
	{
		if (m_CharaMovie != null)
		{
			ObjectManager.Destroy(m_CharaMovie.gameObject);
		}
	}
	
	/// <summary>
	/// アイコン生成（アニメーションから呼ばれます）
	/// </summary>
	/// <param name="linkPrefab"></param>
	/// <param name="create"></param>
	public void OnCreateItemIcon(LinkPrefab linkPrefab, GameObject create)
	{
		CmnItemIcon icon = create.GetComponent<CmnItemIcon>();
		// Replaces the icon reference; an icon created after SetData has not received the prize
		// data here.
		m_ItemIcon = icon;
   }
}
