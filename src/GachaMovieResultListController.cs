/*
 * Plays the gacha result animation and then hands off to the result dialogs. SetData sorts the
 * prizes by rarity in ascending order, so the highest rarity plays last. It fills the linked icons
 * and hooks Play onto the dialog's open-finish event. Play runs yieldPlayEffect, which plays each
 * enabled icon in turn and adds a character movie for prizes that carry a Unit. A tap during
 * playback calls Skip, which stops both stored coroutines and starts every remaining icon at once.
 * A tap after playback opens one character dialog per new unit, then the result list, then goes
 * back one menu.
 */
using System;
using UnityEngine;
using VelveRix;

/// <summary>
/// ガシャの演出ダイアログークラスです.
/// </summary>
public class GachaMovieResultListController : AppMenuBase
{
	[DisplayName("背景テクスチャ")]
	[SerializeField]
	private UITexture m_BackTexture;

	[DisplayName("スキップオブジェクト")]
	[SerializeField]
	private GameObject m_SkipObject;
	
	[DisplayName("タッチオブジェクト")]
	[SerializeField]
	private GameObject m_TouchObject;

	[DisplayName("アイテムの最大数")]
	[SerializeField]
	private int m_MaxIconNum;
	/// <summary>
	/// Allocated in OnCreateIcon with m_MaxIconNum slots and filled by link number. SetData and
	/// Skip index every slot up to m_MaxIconNum, so all links must have run before SetData.
	/// </summary>
	private GachaMovieResultItemIcon[] m_IconList;

	[DisplayName("キャラ獲得演出prefab")]
	[SerializeField]
	private GameObject m_CharaMoviePrefab;
	private GachaCharaMovie m_CharaMovie;

	private bool m_IsPlaying;
	/// <summary>
	/// Index of the icon now playing. Skip resumes from the slot after it.
	/// </summary>
	private int m_CurrentIndex;
	private bool m_IsSkipping;
	private bool m_IsOpenResultDialog;

	/// <summary>
	/// Both enumerators are stored so that Skip can stop the exact running instances with
	/// StopCoroutine.
	/// </summary>
	private System.Collections.IEnumerator m_YieldPlayEffectAll;
	private System.Collections.IEnumerator m_YieldPlayIcon;

	/// <summary>
	/// 報酬情報設定
	/// </summary>
	public void SetData(GachaPrizeData[] prize_list, bool _is_free = false)
	{
		// 報酬配列を同じレアリティのアイテムが連続するようソート
		System.Array.Sort(prize_list, (x,y)=> x.Master.rarity - y.Master.rarity);

		if(m_BackTexture != null){
			AppUtil.ChangeGachaBackgroundTexture(m_BackTexture, _is_free);
		}

		if(m_SkipObject != null) {
			m_SkipObject.SafeActive(false);
		}

		if(m_TouchObject != null) {
			m_TouchObject.SafeActive(false);
		}

		// 結果分回して各アイコンに情報を加える
		for (int i = 0; i < m_MaxIconNum; i++) 
		{
			// Prizes past m_MaxIconNum are dropped, and slots past the prize count receive null
			// data.
			if (i < prize_list.Length) 
			{
				m_IconList[i].SetData(prize_list[i]);
			}
			else
			{
				m_IconList[i].SetData(null);
			}
		}

		m_IsPlaying = false;
		m_CurrentIndex = 0;
		m_IsSkipping = false;
		m_IsOpenResultDialog = false;
		// Play runs once the open animation reports finished. OnDestroy removes the handler again.
		OnOpenFinish += Play;
    }


	void OnDestroy()
	{
		OnOpenFinish -= Play;
	}

	/// <summary>
	/// タップ処理
	/// </summary>
    public void Update()
	{
		// While input is locked, taps are ignored completely, including skip.
		if (DWInput.IsInputLock)
		{
			return;
		}
		
		if (Input.GetMouseButtonDown(0)) 
		{
			// The same tap means skip while playing and open results afterwards.
			// m_IsOpenResultDialog makes sure the result coroutine starts only once.
			if(m_IsPlaying) 
			{
				Skip();
			}
			else 
			{
				if(!m_IsOpenResultDialog) 
				{
					m_IsOpenResultDialog = true;
					StartCoroutine(OpenResultDialogCoroutine());
				}
			}
		}
    }

	/// <summary>
	/// 演出開始
	/// </summary>
	private void Play(DialogBase dlg)
	{
		m_IsPlaying = true;

		if(m_SkipObject != null) {
			m_SkipObject.SafeActive(true);
		}

		m_CurrentIndex = 0;
		m_YieldPlayEffectAll = yieldPlayEffect();
		StartCoroutine(m_YieldPlayEffectAll);
	}

	/// <summary>
	/// ガシャ獲得演出を全部再生するコルーチンを返します。
	/// </summary>
	private System.Collections.IEnumerator yieldPlayEffect()
	{
		foreach (GachaMovieResultItemIcon icon in m_IconList)
		{
			// Stops at the first null or disabled slot, so the enabled icons are expected to come
			// first in the array.
			if(icon == null || !icon.IsEnable) 
			{
				break;
			}
			icon.Play();

			m_YieldPlayIcon = yieldWaitEffect(icon);
			yield return StartCoroutine(m_YieldPlayIcon);

			// A character movie follows only for unit prizes, and the loop waits for it before the
			// next icon starts.
			if (icon.Prize.Unit != null) 
			{
				yield return StartCoroutine(CharaMovieStart(icon.Prize));
			}
			
			// Advanced only after the icon and its movie are done, so during playback it names the
			// icon in progress.
			m_CurrentIndex ++;
		}

		// Normal end: the skip prompt is hidden and the touch prompt shown. From here a tap opens
		// the results.
		m_IsPlaying = false;

		if(m_SkipObject != null) {
			m_SkipObject.SafeActive(false);
		}

		if(m_TouchObject != null) {
			m_TouchObject.SafeActive(true);
		}
	}

	/// <summary>
	/// ガシャ演出停止
	/// </summary>
	private void Skip() 
	{
		// Repeated taps during a skip do nothing.
		if(m_IsSkipping) 
		{
			return;
		}

		m_IsSkipping = true;

		if(m_SkipObject != null) {
			m_SkipObject.SafeActive(false);
		}

		StopCoroutine(m_YieldPlayEffectAll);
		StopCoroutine(m_YieldPlayIcon);

		DestroyCharaMovie();

		// アイテムのジャンプとまとめて表示を行う
		for(int i = m_CurrentIndex + 1; i < m_MaxIconNum; i++ ) 
		{
			if(!m_IconList[i].IsEnable) {
				i --;
				m_IconList[i].IsPlaySound = true;
				break;
			}

			m_IconList[i].IsPlaySound = false;
			m_IconList[i].Play();
		}

		StartCoroutine(yieldSkip());
	}

	/// <summary>
	/// スキップ開始コルーチンを返します。
	/// </summary>
	private System.Collections.IEnumerator yieldSkip()
	{
		// Only the last enabled icon is awaited, because the skipped icons all started in the same
		// frame.
		GachaMovieResultItemIcon icon = System.Array.FindLast(m_IconList, x => (x.IsEnable == true));
		yield return StartCoroutine(yieldWaitEffect(icon));

		m_IsPlaying = false;

		if(m_SkipObject != null) {
			m_SkipObject.SafeActive(false);
		}

		if(m_TouchObject != null) {
			m_TouchObject.SafeActive(true);
		}
	}

	/// <summary>
	/// エフェクトが終わるまで待つ
	/// </summary>
	private System.Collections.IEnumerator yieldWaitEffect(GachaMovieResultItemIcon _item)
	{
		if(_item == null) 
		{
			yield break;
		}

		// Polls once per frame until the icon's effect reports not playing.
		while(_item.IsPlaying)
		{
			yield return null;
		}
	}

	/// <summary>
	/// 結果ダイアログを表示
	/// </summary>
	private System.Collections.IEnumerator OpenResultDialogCoroutine()
	{
		bool menuOpen = false;

		CommonMenuManager menuManager = AppSceneBase.CommonMenuManager;
		// Each dialog open below resets menuOpen. The coroutine then waits until the menu manager
		// raises OnOpenedMenu, which sets it back to true.
		Action onMenuOpened = () => { menuOpen = true; };
		menuManager.OnOpenedMenu += onMenuOpened;

		// ダイアログ表示
		System.Collections.Generic.List<int> _tmp = new System.Collections.Generic.List<int>();
		foreach (GachaMovieResultItemIcon icon in m_IconList)
		{
			if(icon == null || !icon.IsEnable) 
			{
				break;
			}

			if (icon.Prize.Unit == null)
			{
				continue;
			}

			if (!icon.Prize.BonusFirstget)
			{
				continue;
			}

			// Only one dialog is opened per unit item_id. Two prizes with the same unit id, where
			// both have first-get bonus, produce a single dialog.
			if(_tmp.Contains(icon.Prize.Unit.Master.item_id)) 
			{
				continue;
			}
			_tmp.Add(icon.Prize.Unit.Master.item_id);

			menuOpen = false;

			menuManager.OpenCharaInfoDialog(
				TextData.GetText(50104),
				icon.Prize.Unit,
				true,
				false
			);

			while(!menuOpen) 
			{
				yield return null;
			}
		}

		// ダイアログ表示
		menuOpen = false;
		AppSceneBase.OpenDialog((int)GachaScene.MenuType.DialogResultList);
		while(!menuOpen) 
		{
			yield return null;
		}

		// The handler is removed only after the result list has opened, so every wait above can
		// see the event.
		menuManager.OnOpenedMenu -= onMenuOpened;

		AppSceneBase.BackMenu(1,true);
		AppSceneBase.IsAndroidBackButton = true;
	}

	/// <summary>
	/// キャラ獲得演出を再生するコルーチンを返します。
	/// </summary>
	private System.Collections.IEnumerator CharaMovieStart(GachaPrizeData _prize)
	{
		if(_prize == null) 
		{
			yield return null;
		}

		if(_prize.Unit == null) 
		{
			yield return null;
		} 

		// The movie is parented under the current scene's UIPanel when the scene is an
		// AppSceneBase; otherwise it gets a null parent.
		Transform parent = null;
		AppSceneBase _scene = VelveRix.SceneManager.CurrentScene as AppSceneBase;
		if(null != _scene) 
		{
			parent  = _scene.UIPanel.cachedTransform;
		}

		GameObject prefab = ObjectManager.Instantiate(m_CharaMoviePrefab , parent);
		if(prefab != null) 
		{
			m_CharaMovie = prefab.GetComponent<GachaCharaMovie>();
			m_CharaMovie.gameObject.SafeActive(false);

			if(m_IsSkipping) 
			{
				yield return null;
			}

			bool _playing = true;
			// The completion callback destroys the movie and clears _playing, which ends the
			// per-frame wait below.
			StartCoroutine(m_CharaMovie.MovieStart(_prize, ()=> {
				DestroyCharaMovie();
				_playing = false;
			}));
			while(_playing) 
			{
				yield return null;
			}
		}
	}

	/// <summary>
	/// キャラ獲得演出を終了と同時に破棄します。
	/// </summary>
	private void DestroyCharaMovie()
	{
		// Called both when a movie completes and from Skip, to remove a movie that is still
		// running.
		if(m_CharaMovie != null) 
		{
			ObjectManager.Destroy(m_CharaMovie.gameObject);	
		}
	}

	#region リンク関数
	/// <summary>
	/// Link callback run once per created icon. Number must be below m_MaxIconNum.
	/// </summary>
	public void OnCreateIcon(LinkPrefab linkPrefab, GameObject create)
	{
		if(m_IconList == null || m_IconList.Length == 0) 
		{
			m_IconList = new GachaMovieResultItemIcon[m_MaxIconNum];
		}
		GachaMovieResultItemIcon _icon = create.GetComponent<GachaMovieResultItemIcon>();
		m_IconList[linkPrefab.Number] = _icon;
	}
	#endregion
}
