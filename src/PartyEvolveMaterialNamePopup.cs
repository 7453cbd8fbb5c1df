/*
 * Shows a material's name in a popup placed over the pressed icon. Open returns early unless the
 * material, its item data, the label and the base object are all set. It then sets the name,
 * clamps the icon's x so the label's edge stays within plus or minus m_ScreenWidth, moves
 * m_BaseObject there and shows it. Close hides the base object.
 */
using UnityEngine;
using VelveRix;

public class PartyEvolveMaterialNamePopup : DWBehaviour
{
	[DisplayName( "素材名ラベル" )]
	[SerializeField]
	private UILabel m_NameLabel;

	[DisplayName( "ベースオブジェクト" )]
	[SerializeField]
	public GameObject m_BaseObject;

	// カメラの横幅
	[DisplayName( "画面の幅" )]
	[SerializeField]
	public float m_ScreenWidth = 610.0f;

	// アイコンまでの高さ
	[DisplayName( "アイコンの高さ" )]
	[SerializeField]
	public float m_IconHeight = 240.0f;

	/// <summary>
	/// ラベルの幅を取得する
	/// </summary>
	public float GetWidth()
	{
		return m_NameLabel.GetComponent<UIWidget>().width;
	}

	/// <summary>
	/// ラベルの高さを取得する
	/// </summary>
	public float GetHeight()
	{
		return m_NameLabel.GetComponent<UIWidget>().height;
	}

	// ポップアップのオープン処理
	public void Open( CmnItemListDisplayListItem _material )
	{
		// nullなら処理しない
		if( _material == null )		return;
		if( _material.GetData() == null )		return;
		if( _material.GetData().item_data == null )		return;

		if( m_NameLabel == null )	return;
		if( m_BaseObject == null )	return;

		DWDebug.Log( "OnPressMaterialItemIcon : " + _material.GetData().item_data.name );
		// 名前の変更
		m_NameLabel.SafeText( _material.GetData().item_data.name );

		// ポップアップ位置の変更
		float posX = _material.transform.localPosition.x;
		float posWidth = GetWidth();

		// An x of exactly 0 skips both branches and keeps the icon's position unchanged.
		float tempWidth;
		if( posX < 0.0f )
		{
			// tempWidth is m_ScreenWidth plus the label's left edge. With a width setting of 610,
			// posX of -600 and a label width of 40, the left edge is -620, so tempWidth is -10 and
			// posX moves right to -590.
			tempWidth = m_ScreenWidth - ( posX - ( posWidth / 2.0f ) ) * -1.0f;
			if( tempWidth < 0.0f )
			{
				posX += -1.0f * tempWidth;
			}
		}
		else if( posX > 0.0f )
		{
			// This is the overshoot of the label's right edge. With posX 600 and a label width of
			// 40 the edge is 620, so against 610 posX moves left by 10 to 590.
			tempWidth = ( posX + ( posWidth / 2.0f ) ) - m_ScreenWidth;
			if( tempWidth > 0.0f )
			{
				posX -= tempWidth;
			}
		}

		// Only x is replaced. The base object's y and z stay as they were.
		Vector3 popupPos = m_BaseObject.transform.localPosition;
		popupPos.x = posX;
		m_BaseObject.transform.localPosition = popupPos;
		m_BaseObject.SafeActive( true );
	}

	// ポップアップのクローズ処理
	public void Close()
	{
		if( m_BaseObject != null )
		{
			m_BaseObject.SafeActive( false );
		}
	}
}
