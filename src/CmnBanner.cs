/*
 * Shows a paged banner list and has Update advance it one page each time m_BannerChangeInterval
 * seconds pass. The adapter's scroll start and stop events pause and resume this timer. Setting
 * data, enabling the object, a click or the end of a manual scroll each restart the interval from
 * the current time. Banners can be given as BannerData or as texture names, which are wrapped so
 * that a click also turns the page.
 */
using UnityEngine;
using VelveRix;

/// <summary>
/// 小バナー用クラス.
/// </summary>
public class CmnBanner : DWBehaviour
{
	/// <summary>
	/// バナーAdapter.
	/// </summary>
	[DisplayName("バナーAdapter")]
	[SerializeField]
	private ListItemAdapter m_BannerAdapter;

	/// <summary>
	/// バナーを切り替える間隔(秒.
	/// </summary>
	[DisplayName("バナーを切り替える間隔(秒)")]
	[SerializeField]
	private float m_BannerChangeInterval;

	/// <summary>
	/// 最後にバナーを切り替えた時間.
	/// </summary>
	private float m_LastBannerChangeTime;
	
	/// <summary>
	/// バナーの自動スクロールを可能にする.
	/// </summary>
	private bool m_EnableBannerAutoScroll = true;

	/// <summary>
	/// Awake関数.
	/// </summary>
	private void Awake()
	{
		// AdapterのデリゲートにOnStartとOnStopを追加しておく.
		if (null != this.m_BannerAdapter)
		{
			// These handlers are added in Awake and removed in OnDestroy, so they stay attached
			// for the component's lifetime.
			this.m_BannerAdapter.OnScrollStarted +=this.OnBannerScrollStart;
			this.m_BannerAdapter.OnScrollStopped += this.OnBannerScrollStop;
		}
	}
	
	/// <summary>
	/// ボタンが破棄された時.
	/// </summary>
	private void OnDestroy()
	{
		// AdapterのデリゲートにOnStartとOnStopを外しておく.
		if (null != this.m_BannerAdapter)
		{
			this.m_BannerAdapter.OnScrollStarted -=this.OnBannerScrollStart;
			this.m_BannerAdapter.OnScrollStopped -= this.OnBannerScrollStop;
		}
	}
	
	/// <summary>
	/// このオブジェクトが有効になった時.
	/// </summary>
	private void OnEnable()
	{
		// Restarting the timer here stops a banner from flipping the moment the object is shown
		// again.
		m_LastBannerChangeTime = Time.time;
	}
	
	/// <summary>
	/// バナー一覧を設定する.
	/// </summary>
	/// <param name="banner_list">バナーリスト.</param>
	public void SetData(BannerData[] banner_list)
	{
		if (banner_list != null)
		{
			if (null != this.m_BannerAdapter)
			{
				this.m_BannerAdapter.Create(banner_list);
			}
			gameObject.SafeActive(true);
		}
		else
		{
			gameObject.SafeActive(false);
		}

		m_LastBannerChangeTime = Time.time;
	}
	
	/// <summary>
	/// バナー一覧を設定する. 
	/// ※クリックするとバナーを次のページへ送る
	/// </summary>
	/// <param name="texture_list">テクスチャ名リスト.</param>
	public void SetData(string[] texture_list)
	{
		if (texture_list != null)
		{
			// Each name becomes a poster entry whose click calls OnClickScroll, so tapping any
			// banner moves to the next page.
			CmnBigBannerPoster.Data[] data_list = new CmnBigBannerPoster.Data[texture_list.Length];

			for(int i=0;i<texture_list.Length;i++)
			{
				string name = texture_list[i];
				CmnBigBannerPoster.Data data = new CmnBigBannerPoster.Data();
				data.resource_name = name;
				data.click_func = OnClickScroll;
				data_list[i] = data;
			}
			
			if (null != this.m_BannerAdapter)
			{
				this.m_BannerAdapter.Create(data_list);
			}
			gameObject.SafeActive(true);
		}
		else
		{
			gameObject.SafeActive(false);
		}
		
		m_LastBannerChangeTime = Time.time;
	}
	
	/// <summary>
	/// アップデート関数.
	/// </summary>
	void Update()
	{
		// For example, with an interval of 5 and the last change at time 10, the page turns on the
		// first frame after time 15. While the user is scrolling, the flag blocks this.
		if(m_EnableBannerAutoScroll && Time.time - m_LastBannerChangeTime > m_BannerChangeInterval)
		{
            if (null != this.m_BannerAdapter)
            {
                this.m_BannerAdapter.MoveScrollByPage(1);
            }
			m_LastBannerChangeTime = Time.time;
		}
	}
	
	/// <summary>
	/// バナースクロールを開始した時に呼ばれる.
	/// </summary>
	private void OnBannerScrollStart()
	{
		m_EnableBannerAutoScroll = false;
	}
	
	/// <summary>
	/// バナースクロールを終了した時に呼ばれる.
	/// </summary>
	private void OnBannerScrollStop()
	{
		m_EnableBannerAutoScroll = true;
		// Timing from the end of a manual scroll gives the user a full interval before the next
		// automatic turn.
		m_LastBannerChangeTime = Time.time;
	}
	
	/// <summary>
	/// クリック時に呼ばれる.
	/// </summary>
	private void OnClickScroll()
	{
        if (null != this.m_BannerAdapter)
        {
            this.m_BannerAdapter.MoveScrollByPage(1);
        }
        m_LastBannerChangeTime = Time.time;
    }
}
