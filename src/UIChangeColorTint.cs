using UnityEngine;

/// <summary>
/// Tints the widgets of this object and its children with one of a list of colours, or a blend along the list.
/// </summary>
public class UIChangeColorTint : MonoBehaviour
{
	[SerializeField]
	[DisplayName("色リスト")]
	private Color[] m_Colors = new Color[0];

	/// <summary>
	/// m_Colors[index]; an index outside the list does nothing.
	/// </summary>
	public void ChangeColor(int index)
	{
		if( 0 <= index && index < this.m_Colors.Length )
		{
			this.SetColor( this.m_Colors[index] );
		}
	}

	/// <summary>
	/// Blends along the list: 0 is the first colour, 1 the last.
	/// </summary>
	public void ChangeColorRate(float rate)
	{
		if( 0 == this.m_Colors.Length )
		{
			return;
		}
		float position = Mathf.Clamp01( rate ) * (this.m_Colors.Length - 1);
		int index = Mathf.FloorToInt( position );
		int next = Mathf.Min( index + 1, this.m_Colors.Length - 1 );
		this.SetColor( Color.Lerp(this.m_Colors[index], this.m_Colors[next], position - index) );
	}

	private void SetColor(Color color)
	{
		foreach( UIWidget widget in this.GetComponentsInChildren<UIWidget>(true) )
		{
			widget.color = color;
		}
	}
}
