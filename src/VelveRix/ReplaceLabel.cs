using System.Text.RegularExpressions;
using UnityEngine;

namespace VelveRix
{
	/// <summary>
	/// 置換ラベル. Put beside a UILabel: every keyword of GetKeyword in the label's text shows the RuntimeValue of that
	/// name, kept up to date. Text set on the label later becomes the new template.
	/// </summary>
	[RequireComponent(typeof(UILabel))]
	public class ReplaceLabel : MonoBehaviour
	{
		private static readonly Regex s_Keyword = new Regex( @"\{\$(\w+)\}" );

		private UILabel m_Label;
		private string m_Template;
		private string m_Output;

		/// <summary>
		/// The keyword that stands for the RuntimeValue named name.
		/// </summary>
		public static string GetKeyword(string name)
		{
			return "{$" + name + "}";
		}

		private void Awake()
		{
			this.m_Label = this.GetComponent<UILabel>();
		}

		private void LateUpdate()
		{
			if( null == this.m_Label )
			{
				return;
			}
			if( this.m_Label.text != this.m_Output )
			{
				this.m_Template = this.m_Label.text;
			}
			this.m_Output = s_Keyword.Replace( this.m_Template ?? string.Empty, (match) =>
			{
				RuntimeValueSetting.ValueData data = RuntimeValueSetting.Find( match.Groups[1].Value );
				if( null == data )
				{
					return match.Value;
				}
				object value = RuntimeValue.Get<object>( data.id );
				return (null != value) ? value.ToString() : string.Empty;
			} );
			this.m_Label.text = this.m_Output;
		}
	}
}
