/*
 * Runs the force selection dialog. Linked prefab callbacks fill a three-slot character array by
 * link number, and SetData fills the labels and gives each slot a fixed force and unit item.
 * Characters created after SetData stay unfilled, because SetData skips a null list or null slots.
 * The arrow buttons move a wrapping selection index. OnClickYesButton passes the selected
 * character's force ID to the caller's delegate and closes only when it returns true, or closes at
 * once when there is no delegate.
 */
using UnityEngine;
using VelveRix;

/// <summary>
/// アイドル選択ダイアログの操作クラス
/// </summary>
public class TutorialSelectForcesDialog : AppDialogBase
{
	/// <summary>タイトル名</summary>
	[SerializeField, DisplayName( "タイトルラベル" )]
	private UILabel m_TitleLabel;
	/// <summary>表示文言(※後から変更不可)</summary>
	[SerializeField, DisplayName( "注意文ラベル" )]
	private UILabel m_AttentionLabel;
	/// <summary>勢力説明ラベル.</summary>
	[SerializeField, DisplayName( "勢力説明ラベル" )]
	private UILabel m_ForceDescriptionLabel;

	/// <summary>キャラクターの一覧</summary>
	private TutorialSelectForcesCharactor[] m_CharaList = null;

	/// <summary>選択中のインデックス.</summary>
	private int m_SelectIndex = 0;

	/// <summary>"OK"ボタンを押したときのデリゲート.</summary>
	private OnOkClickDelegate m_OkClickDelegate = null;


	//------------------------------------------------
	// パブリック
	//------------------------------------------------
	/// <summary>
	/// データの設定
	/// </summary>
	public void SetData( OnOkClickDelegate _callback )
	{
		m_OkClickDelegate = _callback;

		if( m_TitleLabel != null )
		{
			m_TitleLabel.SafeText( "所属勢力選択" );
		}

		if( m_AttentionLabel != null )
		{
			m_AttentionLabel.SafeText( "※後から変更は出来ません" );
		}

		if( m_CharaList != null )
		{
			if( m_CharaList[ 0 ] != null )
			{
				// Slot 0 gets force 1, slot 1 force 2 and slot 2 force 3; the third argument is
				// the item master ID used for the texture.
				m_CharaList[ 0 ].SetData( 0, 1, 40000101 );
			}
			if( m_CharaList[ 1 ] != null )
			{
				m_CharaList[ 1 ].SetData( 1, 2, 40000801 );
			}
			if( m_CharaList[ 2 ] != null )
			{
				m_CharaList[ 2 ].SetData( 2, 3, 40001001 );
			}
		}

		// The selection always restarts at the first character.
		m_SelectIndex = 0;
		SetSelectCharacter();
	}

	//------------------------------------------------
	// プライベート
	//------------------------------------------------
	/// <summary>
	/// キャラクターの選択処理.
	/// </summary>
	private void SetSelectCharacter()
	{
		if( m_CharaList == null )
		{
			return;
		}

		for( int i = 0; i < m_CharaList.Length; i++ )
		{
			if( m_CharaList[ i ] == null )
			{
				continue;
			}

			if( i == m_SelectIndex )
			{
				m_CharaList[ i ].SetSelected( true );
			}
			else
			{
				m_CharaList[ i ].SetSelected( false );
			}
		}

		if( m_ForceDescriptionLabel != null )
		{
			m_ForceDescriptionLabel.SafeText( "TODO : 選択によって変更する" );
		}
	}

	//------------------------------------------------
	// リンク
	//------------------------------------------------
	/// <summary>
	/// キャラクター生成時.
	/// </summary>
	private void OnCreateCharacter( LinkPrefab linkPrefab, GameObject create )
	{
		if( m_CharaList == null || m_CharaList.Length == 0 )
		{
			// 生成可能数で初期化
			m_CharaList = new TutorialSelectForcesCharactor[3];
		}

		TutorialSelectForcesCharactor _charactor_item = create.GetComponentInChildren<TutorialSelectForcesCharactor>();
		m_CharaList[ linkPrefab.Number ] = _charactor_item;
	}

	//------------------------------------------------
	// イベント
	//------------------------------------------------
	/// <summary>
	/// 十字ボタン←を押したときに呼ばれるメソッド.
	/// </summary>
	public void OnClickLeftArrowButton()
	{
		// Wraps around: with three slots, pressing left at 0 moves to 2.
		m_SelectIndex = ( ( m_SelectIndex - 1 ) >= 0 ) ? ( m_SelectIndex - 1 ) : ( m_CharaList.Length - 1 );
		SetSelectCharacter();
	}

	/// <summary>
	/// 十字ボタン→を押したときに呼ばれるメソッド.
	/// </summary>
	public void OnClickRightArrowButton()
	{
		// Wraps around: with three slots, pressing right at 2 moves back to 0.
		m_SelectIndex = ( ( m_SelectIndex + 1 ) < m_CharaList.Length ) ? ( m_SelectIndex + 1 ) : 0;
		SetSelectCharacter();
	}

	/// <summary>
	/// Yesボタン生成時.
	/// </summary>
	private void OnCreateYesButton( LinkPrefab linkPrefab, GameObject create )
	{
	}

	public void OnClickYesButton()
	{
		// A delegate that returns false keeps the dialog open, so the caller can reject the
		// choice.
		if( m_OkClickDelegate != null )
		{
			// OK押されたら
			if( m_OkClickDelegate( m_CharaList[ m_SelectIndex ].AffiliationForces ) )
			{
				Close();
			}
		}
		else
		{
			Close();
		}
	}

	//================================================================================
	// デリゲートの定義
	//================================================================================
	/// <summary>
	/// OKボタンを押したときのデリゲート.
	/// </summary>
	public delegate bool OnOkClickDelegate( int _select_force );
}
