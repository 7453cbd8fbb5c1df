using UnityEngine;
using VelveRix;

/// <summary>
/// 大バナー用クラス.
/// </summary>
public class CmnBigBannerPoster : DWBehaviour
{
	/// <summary>
	/// バナーテクスチャ
	/// </summary>
	[DisplayName("バナーテクスチャ")]
	[SerializeField]
	private UITexture	m_Texture;

	/// <summary>
	/// 設定データ
	/// </summary>
	private Data		m_Data;

	/// <summary>
	/// データ設定
	/// </summary>
	/// <param name="_resource">リソース名</param>
	/// <param name="_click_funk">クリック時処理</param>
	public void SetData(string _resource,System.Action _click_funk=null)
	{
		Data data	=new Data();
		data.resource_name			= _resource;
		data.click_func				= _click_funk;
		SetData(data);
	}

	/// <summary>
	/// データ設定
	/// </summary>
	/// <param name="_data">設定データ</param>
	public void SetData(Data _data)
	{
		m_Data					= _data;
		// _data is dereferenced here and must not be null.
		AppUtil.ChangeBannerTexture(m_Texture, m_Data.resource_name);
	}

	/// <summary>
	/// クリック時の動作.
	/// </summary>
	public void OnClickFunc()
	{
		// Does nothing before SetData or when no click action was given.
		if (m_Data != null && m_Data.click_func != null)
		{
			m_Data.click_func.Invoke();
		}
	}

	/// <summary>
	/// Resource name and click action for one banner. The list items pass this directly to the
	/// poster.
	/// </summary>
	public class Data
	{
		/// <summary>
		/// リソース名.
		/// </summary>
		public string		resource_name;
		
		/// <summary>
		/// クリック時処理.
		/// </summary>
		public System.Action	click_func;		
	}
};
