/*
 * Drives a message dialog with a title, body and notice text plus either one centre button or a
 * Yes/No pair, and reports the user's choice through a single callback. Linked button prefabs are
 * captured into ButtonData records as they are created, and the SetData overloads then fill the
 * labels, show or hide buttons, choose sprites and store the callback. A button press plays its
 * sound, invokes the callback, and closes the dialog if that button allows it. After opening
 * finishes, a close that does not come from a closing button press still invokes the callback with
 * Cancel.
 */
using UnityEngine;

using VelveRix;
using VelveRix.Sound;

public class CommonDialog : AppDialogBase {

	/// <summary>
	/// Receives OK from the Yes and centre buttons, and Cancel from the No button or from a close
	/// not started by a button.
	/// </summary>
	public delegate void OnButtonClickDelegate(DialogResult result);

	[DisplayName("タイトルラベル")][DrawSeparator(false)][SerializeField] protected UILabel m_LabelTitle;	// タイトルラベル
	[DisplayName("本文ラベル")][SerializeField] protected UILabel m_LabelMessage;	// 本文ラベル

	[DisplayName("警告文ラベル")][SerializeField] protected UILabel m_LabelNotice;	// 警告文ラベル
	
	[CallFunction("DrawSpriteName")][BeginGroup("ボタンスプライト")][DisplayName("ポジティブ")][SerializeField] protected string m_PositiveSpriteName;	// ボタンのスプライト
	[CallFunction("DrawSpriteName")][DisplayName("ネガティブ")][SerializeField] protected string m_NegativeSpriteName;	// ボタンのスプライト
	[CallFunction("DrawSpriteName")][EndGroup][DisplayName("ニュートラル")][SerializeField] protected string m_NeutralSpriteName;	// ボタンのスプライト

	/// <summary>
	/// Held by value in the fields below, so the helpers that change it take it by ref to write
	/// back to the stored field rather than to a copy.
	/// </summary>
	protected struct ButtonData {
		public GameObject gameObject;
		public UILabel label;
		public UIButton button;
		/// <summary>
		/// When false, pressing the button still calls the callback but leaves the dialog open.
		/// </summary>
		public bool closeEnable;

		public CmnDialogButton commonButtonObj;
		/// <summary>
		/// Used only when the button has no CmnDialogButton; otherwise the sound name is handed to
		/// that component instead.
		/// </summary>
		public string soundName;
	}

	protected ButtonData m_ButtonYes;	// ボタン情報
	protected ButtonData m_ButtonNo;	// ボタン情報
	protected ButtonData m_ButtonCenter;	// ボタン情報

	/// <summary>
	/// Shared by all three buttons and by OnDialogCloseStart; every SetData overload replaces it,
	/// and the text-only overload sets it to null.
	/// </summary>
	protected OnButtonClickDelegate m_ButtonClickDelegate = null;	// ボタンを押したときの通知
	
	//! 初回オープン完了リスナ
	protected override void Awake() {
		base.Awake();

		// Attaching the close handler only once opening has finished means a close before that
		// point reports nothing; the handler removes itself when it runs.
		this.OnOpenFinish += (dlg) => {
			// ダイアログ終了の直前の処理を仕込む
			OnCloseStart += OnDialogCloseStart;
		};
	}
	
	//! ダイアログのイベント
	protected void OnCreateLinkButtonYes(LinkPrefab linkPrefab, GameObject create) {
		// SetData reads these records, so the linked prefabs must have been created before it is
		// called.
		m_ButtonYes = CreateButtonData(create);
	}

	protected void OnCreateLinkButtonNo(LinkPrefab linkPrefab, GameObject create) {
		m_ButtonNo = CreateButtonData(create);
	}

	protected void OnCreateLinkButtonCenter(LinkPrefab linkPrefab, GameObject create) {
		m_ButtonCenter = CreateButtonData(create);
	}

	/// <summary>
	/// Components are searched anywhere under the instance, so label, button or commonButtonObj may
	/// each be null; closeEnable starts true and no sound name is set.
	/// </summary>
	protected ButtonData CreateButtonData(GameObject go) {
		return new ButtonData() {
			gameObject = go,
			label = go.GetComponentInChildren<UILabel>(),
			button = go.GetComponentInChildren<UIButton>(),
			closeEnable = true,
			commonButtonObj = go.GetComponentInChildren<CmnDialogButton>(),
			soundName = null,
		};
	}

	public void SetData(string message, string title, string notice, DialogButtonStyle style, OnButtonClickDelegate callback) {
		// A style not listed here changes nothing, not even the texts; for example OK shows only
		// the centre button with the Positive sprite.
		switch(style) {
		case DialogButtonStyle.YesNo:
			SetData(message, title, notice, TextData.GetText(20000), TextData.GetText(20001), callback);
			break;
		case DialogButtonStyle.OK:
			SetData(message, title, notice, DialogButtonCategory.Positive, TextData.GetText(20002), callback);
			break;
		case DialogButtonStyle.Close:
			SetData(message, title, notice, DialogButtonCategory.Neutral, TextData.GetText(20004), callback);
			break;
		}
	}

	//! データをセットする
	public void SetData(string message, string title, string notice) {
		// Null texts become empty strings; hiding every button and dropping the callback leaves a
		// dialog whose later close reports nothing.
		m_LabelMessage.SafeText(message ?? string.Empty);
		m_LabelTitle.SafeText(title ?? string.Empty);
		m_LabelNotice.SafeText(notice ?? string.Empty);
		
		// ボタンの表示を制御する
		m_ButtonYes.gameObject.SafeActive(false);
		m_ButtonNo.gameObject.SafeActive(false);
		m_ButtonCenter.gameObject.SafeActive(false);
		
		m_ButtonClickDelegate = null;
	}

	//! データをセットする
	public void SetData(string message, string title, string notice, DialogButtonCategory category, string buttonLabel, OnButtonClickDelegate callback) {
		m_LabelMessage.SafeText(message ?? string.Empty);
		m_LabelTitle.SafeText(title ?? string.Empty);
		m_LabelNotice.SafeText(notice ?? string.Empty);

		// ボタンの表示を制御する
		m_ButtonYes.gameObject.SafeActive(false);
		m_ButtonNo.gameObject.SafeActive(false);
		// Only the centre button is shown, with its sprite taken from the given category.
		m_ButtonCenter.gameObject.SafeActive(true);
		m_ButtonCenter.label.SafeText(buttonLabel);
		this.ChangeButtonSprite(ref m_ButtonCenter, category);

		m_ButtonClickDelegate = callback;
	}
	
	//! データをセットする
	public void SetData(string message, string title, string notice, string okButtonLabel, string cancelButtonLabel, OnButtonClickDelegate callback) {
		// The Yes button gets the Positive sprite and the No button the Negative one.
		this.SetData(message, title, notice, DialogButtonCategory.Positive, okButtonLabel, DialogButtonCategory.Negative, cancelButtonLabel, callback);
	}
	
	//! データをセットする
	public void SetData(string message, string title, string notice, DialogButtonCategory okButtonCategory, string okButtonLabel, DialogButtonCategory cancelButtonCategory, string cancelButtonLabel, OnButtonClickDelegate callback) {
		m_LabelMessage.SafeText(message ?? string.Empty);
		m_LabelTitle.SafeText(title ?? string.Empty);
		m_LabelNotice.SafeText(notice ?? string.Empty);

		// ボタンの表示を制御する
		m_ButtonYes.gameObject.SafeActive(true);
		m_ButtonYes.label.SafeText(okButtonLabel);
		m_ButtonNo.gameObject.SafeActive(true);
		m_ButtonNo.label.SafeText(cancelButtonLabel);
		m_ButtonCenter.gameObject.SafeActive(false);

		// ボタンスプライトを変更する
		this.ChangeButtonSprite(ref m_ButtonYes, okButtonCategory);
		this.ChangeButtonSprite(ref m_ButtonNo, cancelButtonCategory);

		m_ButtonClickDelegate = callback;
	}

	public void SetButtonSE(string seName) {
		// SetData never resets a sound name, so it stays in effect for later uses of this dialog
		// instance.
		this.SetButtonSEName(ref m_ButtonCenter, seName);
	}

	public void SetButtonSE(string okButtonSeName, string cancelButtonSeName) {
		this.SetButtonSEName(ref m_ButtonYes, okButtonSeName);
		this.SetButtonSEName(ref m_ButtonNo, cancelButtonSeName);
	}

	//! ボタンを押したときの
	public void OnButtonClickYes() {
		this.PlayButtonSE(m_ButtonYes);

		if(m_ButtonClickDelegate != null) {
			m_ButtonClickDelegate(DialogResult.OK);
		}

		if(m_ButtonYes.closeEnable) {
			// The close handler is detached before Close so the callback is not called again with
			// Cancel; with closeEnable false it stays attached and a later close reports Cancel
			// after this OK.
			this.OnCloseStart -= this.OnDialogCloseStart;
			Close();
		}
	}
	
	//! ボタンを押したときの
	public void OnButtonClickNo() {
		this.PlayButtonSE(m_ButtonNo);

		if(m_ButtonClickDelegate != null) {
			m_ButtonClickDelegate(DialogResult.Cancel);
		}
		
		if(m_ButtonNo.closeEnable) {
			this.OnCloseStart -= this.OnDialogCloseStart;
			Close();
		}
	}
	
	//! ボタンを押したときの
	public void OnButtonClickCenter() {
		this.PlayButtonSE(m_ButtonCenter);

		if(m_ButtonClickDelegate != null) {
			// The centre button reports OK whatever sprite category it shows.
			m_ButtonClickDelegate(DialogResult.OK);
		}
		
		if(m_ButtonCenter.closeEnable) {
			this.OnCloseStart -= this.OnDialogCloseStart;
			Close();
		}
	}

	//! ダイアログの終了の直前の処理
	protected void OnDialogCloseStart(DialogBase dlg) {
		// Detaching first means it runs at most once per subscription.
		OnCloseStart -= OnDialogCloseStart;

		if(m_ButtonClickDelegate != null) {
			m_ButtonClickDelegate(DialogResult.Cancel);
		}
	}


	//! ボタンスプライトの変更
	private void ChangeButtonSprite(ref ButtonData btn, DialogButtonCategory category) {
		// A category outside the three cases leaves name null, so the button is left unchanged.
		string name = null;
		switch(category) {
			case DialogButtonCategory.Positive:	name = m_PositiveSpriteName;	break;
			case DialogButtonCategory.Negative:	name = m_NegativeSpriteName; break;
			case DialogButtonCategory.Neutral:	name = m_NeutralSpriteName; break;
		}

		if(!string.IsNullOrEmpty(name)) {
			// A UIButton takes the sprite name directly; otherwise a CmnDialogButton receives only
			// the category, and an empty configured name touches neither.
			if(null != btn.button) {
				btn.button.normalSprite = name;
			} else if(null != btn.commonButtonObj) {
				// カテゴリもここでセットする
				btn.commonButtonObj.Category = category;	// SEについてもこのシステムを使用しているのでカテゴリを先にいれる必要がある
			}
		}
	}

	private void SetButtonSEName(ref ButtonData btn, string seName) {
		if(null != btn.commonButtonObj) {
			btn.commonButtonObj.SEName = seName;	// SEの再生方法が異なるのでコモンボタンかどうかでことなる
		} else {
			btn.soundName = seName;
		}
	}

	private void PlayButtonSE(ButtonData btn) {
		// Buttons with a CmnDialogButton are skipped here entirely.
		if(null == btn.commonButtonObj) {
			if(!string.IsNullOrEmpty(btn.soundName)) {
				SEPlayer.Play(btn.soundName);
			} else if(null != btn.button) {
				// Without an explicit sound name, the current normal sprite is compared with the
				// Positive, Negative and Neutral names in that order; the first match wins and an
				// unmatched sprite plays nothing.
				string sprite = btn.button.normalSprite;

				if(sprite == m_PositiveSpriteName) {
					SEPlayer.Play("SE_SE_0003");
				} else if(sprite == m_NegativeSpriteName) {
					SEPlayer.Play("SE_SE_0002");
				}  else if(sprite == m_NeutralSpriteName) {
					SEPlayer.Play("SE_SE_0002");
				}
			}
		}
	}
}
