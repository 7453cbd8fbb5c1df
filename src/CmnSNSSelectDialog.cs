/*
 * A share dialog that sends the saved image at SocialUtil.IMAGE_PATH to LINE, Twitter or Facebook
 * through SocialUtil. SetData sets the title and message. It also registers a one-shot handler
 * that deletes the saved images when the dialog starts closing.
 */
using UnityEngine;
using VelveRix;

/// <summary>
/// SNS投稿タイプ選択ダイアログ
/// </summary>
public class CmnSNSSelectDialog : AppDialogBase {

	// ダイアログのタイトル
	[SerializeField]
	[DisplayName("タイトル")]
	private UILabel	m_DialogTitle;

	[DisplayName("文言")]
	[SerializeField]
	private UILabel	m_DialogMessage;

	/// <summary>
	/// 初期データの設定
	/// </summary>
	public void SetData(string _title, string _message)
	{
		m_DialogTitle.SafeText(_title);
		m_DialogMessage.SafeText(_message);

		// The handler is declared as null first so the lambda can refer to itself and unsubscribe.
		// Because it removes itself before deleting the images, each SetData call adds one handler
		// that runs once.
		DialogBase.DialogEventDelegate onClose = null;
		onClose = (DialogBase dlg)=>{
			dlg.OnCloseStart -= onClose;
			ImageDelete();
		};
		OnCloseStart += onClose;
	}
	// 一度保存した画像を削除
	private void ImageDelete()
	{
		SocialUtil.DeleteImages();
	}

	/// <summary>LINEシェアボタンを押した際に呼ばれるメソッド</summary>
	public void OnClickLineButton(){
		SocialUtil.LineImageSend(SocialUtil.IMAGE_PATH);
	}
	/// <summary>Twitterシェアボタンを押した際に呼ばれるメソッド</summary>
	public void OnClickTwitterButton(){
		SocialUtil.TwitterSend(SocialUtil.ShareText, SocialUtil.IMAGE_PATH);
	}
	/// <summary>Facebookシェアボタンを押した際に呼ばれるメソッド</summary>
	public void OnClickFacebookButton(){
		// Facebook receives an empty text, whereas Twitter receives SocialUtil.ShareText.
		SocialUtil.FacebookSend(string.Empty, SocialUtil.IMAGE_PATH);
	}
	/// <summary>閉じるボタンを押した際に呼ばれるメソッド</summary>
	public void OnClickCloseButton(){
		Close();
	}
}
