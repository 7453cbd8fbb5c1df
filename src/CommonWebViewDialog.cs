/*
 * Shows a web page inside a dialog, posting the user code and a platform value to the URL. One
 * SetData overload gives a close button plus an optional back button for in-page navigation; the
 * other gives two buttons with labels chosen by the caller. Both go through SetDataCore, which
 * sets the title and loads the page. Update hides the web view while an HTTP request is running
 * and shows it otherwise.
 */
using UnityEngine;
using VelveRix;

/// <summary>
/// 汎用WebViewダイアログ
/// </summary>
public class CommonWebViewDialog : CommonDialog
{
	[SerializeField]
	[DisplayName("ボタンGrid")]
	private UIGrid m_ButtonGrid;
	
	[SerializeField]
	[DisplayName("WebView")]
	private WebView m_WebView;

	private OnButtonClickDelegate m_CloseClickCallback;
	/// <summary>
	/// Set by OnWebBackButtonEnable and cleared once the back button has used it.
	/// </summary>
	private string m_BackButtonURL; //戻るボタンで戻るページのURL

	/// <summary>
	/// データのセット
	/// </summary>
	public void SetData(string title, string url, OnButtonClickDelegate callback = null, bool enableBackButton = false)
	{
		// 閉じるボタンで汎用
		base.SetData(null, title, null, DialogButtonCategory.Neutral, TextData.GetText(20004) /* T20004 = 閉じる */, OnButtonClickClose);
		SetButtonSE("SE_SE_0002", "SE_SE_0002");
		SetButtonSE("SE_SE_0002");

		// Stored separately because OnButtonClickClose is registered as the dialog's handler and
		// forwards to this callback.
		m_CloseClickCallback = callback;

		// 戻るボタン制御
		if(enableBackButton)
		{
			// The back button reuses the No button, which reports Cancel; it starts disabled until
			// a back URL is supplied.
			m_ButtonNo.gameObject.SafeActive(true);
			m_ButtonNo.label.SafeText(TextData.GetText(20011));	//戻る
			m_ButtonNo.closeEnable = false;	//自分でCloseするのでfalse
			OnWebBackButtonDisable();
		}
		if(null != m_ButtonGrid)
		{
			m_ButtonGrid.repositionNow = true;
		}

		SetDataCore(title, url);
	}

	/// <summary>
	/// データのセット(はい、いいえボタンの文言を変更したい場合)
	/// </summary>
	public void SetData(string title, string url, string okButtonLabel, string cancelButtonLabel, OnButtonClickDelegate callback = null)
	{
		SetData(null, title, null, DialogButtonCategory.Positive, okButtonLabel, DialogButtonCategory.Negative, cancelButtonLabel, callback);
		SetButtonSE("SE_SE_0003", "SE_SE_0002");

		m_ButtonNo.closeEnable = true;	//自動的にCloseしたいのでtrueに変更

		if(null != m_ButtonGrid)
		{
			m_ButtonGrid.repositionNow = true;
		}

		SetDataCore(title, url);
	}

	private void SetDataCore(string title, string url)
	{
		string urlSetting = "android";

		// With user code "ABC", this gives "ucode=ABC&platform=android"; the platform value is
		// fixed.
		string postData = string.Format("ucode={0}&platform={1}", RuntimeData.UserCode, urlSetting);

		// ダイアログ中身
		m_LabelTitle.SafeText(title ?? string.Empty);

		m_WebView.LoadPost(url, postData);
	}

	/// <summary>
	/// 更新
	/// </summary>
	private void Update()
	{
		if(null == m_WebView)
		{
			return;
		}

		// The XOR is false when requesting and visibility match, so the view is hidden while
		// requesting and shown when idle, e.g. requesting while visible leads to
		// SetVisible(false).
		if(IsOpen && false == (AppHttpRequest.IsRequesting ^ m_WebView.Visible))
		{
			m_WebView.SetVisible(false == AppHttpRequest.IsRequesting, false);
		}
	}
	
	private void OnButtonClickClose(DialogResult result)
	{
		// A back press loads the stored URL, disables the button and clears the URL, and the
		// caller's callback still receives Cancel afterwards.
		if(DialogResult.Cancel == result && null != m_ButtonNo.gameObject && m_ButtonNo.gameObject.activeSelf)	//戻るボタンによる処理
		{
			if(null != m_WebView && false == string.IsNullOrEmpty(m_BackButtonURL))
			{
				m_WebView.Url = m_BackButtonURL;
				m_ButtonNo.button.isEnabled = false;
				m_BackButtonURL = null;
			}
		}
		if(null != m_CloseClickCallback)
		{
			m_CloseClickCallback(result);
		}
	}

	private void OnWebBackButtonDisable()
	{
		if(null != m_ButtonNo.button)
		{
			m_ButtonNo.button.isEnabled = false;
		}
	}

	private void OnWebBackButtonEnable(string url)
	{
		if(null != m_ButtonNo.button)
		{
			m_ButtonNo.button.isEnabled = true;
		}
		// Remembers where the back button should return to.
		m_BackButtonURL = url;
	}
}
