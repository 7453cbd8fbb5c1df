/*
 * Shows the account transfer code on one dialog in two modes. SetDataConfirm displays the current
 * code from RuntimeData, split by hyphens into groups of four, in an input that cannot be touched.
 * SetDataInput clears the input, enables typing and keeps the Yes button disabled until something
 * has been typed. OnInputChanged filters typed text to letters and digits, caps it at 12
 * characters and toggles the Yes button. Awake records the supplement label's starting height so
 * that each mode can restore or offset it.
 */
using UnityEngine;
using VelveRix;
using System.Text.RegularExpressions;
using System.Collections.Generic;

/// <summary>
/// 引き継ぎコードダイアログ
/// </summary>
public class CommonTransferCodeDialog : CommonDialog 
{
	public delegate void OnInputCodeDelegate(string code);

	#region 変数
	[SerializeField]
	[DisplayName("補足テキストラベル")]
	private UILabel m_LabelSupplement;
	
	[SerializeField]
	[DisplayName("コード入力エリア")]
	private UIInput m_InputCode;

	[SerializeField]
	[DisplayName("コード入力エリアコライダー")]
	private Collider m_InputCollider;

	[SerializeField]
	[DisplayName("補足テキストが表示されない時の注意文オフセット")]
	[Tooltip("補足テキストが表示されない時の注意文オフセット")]
	private float m_NoticeOffsetY = 45f;

	/// <summary>
	/// Captured once in Awake and used as the base height by both modes.
	/// </summary>
	private float m_LabelSupplementDefaultY;
	#endregion

	#region Mono
	protected override void Awake()
	{
		base.Awake();

		if(null != m_LabelSupplement)
		{
			m_LabelSupplementDefaultY = m_LabelSupplement.transform.localPosition.y;
		}
	}
	#endregion // Mono

	#region データ設定

	/// <summary>
	/// データのセット
	/// </summary>
	/// <param name="callback">ボタンクリック時の処理</param>
	public void SetDataConfirm(OnInputCodeDelegate callback)
	{
		string strTitle = TextData.GetText(100701);
		string strNotice = TextData.GetText(100700);
		string strSupplement = TextData.GetText(100703);
		string strNo = TextData.GetText(20008);
		string strClose = TextData.GetText(20004);
		// The code is captured here, so the OK callback receives this value even if RuntimeData
		// changes later.
		string code = RuntimeData.TransferCode;

		// ボタン選択時のコールバック関数
		CommonDialog.OnButtonClickDelegate onClick = delegate(DialogResult result)
		{
			if (callback != null)
			{
				if (result == DialogResult.OK)
				{
					callback(code);
				}
				else
				{
					callback(null);
				}
			}
		};

		// The confirm mode has no Yes label, and its second button reports as neutral.
		SetData(strTitle, strNotice, strSupplement, DialogButtonCategory.Positive, strNo, DialogButtonCategory.Neutral, strClose, onClick);

		if (null != m_LabelSupplement)
		{
			m_LabelSupplement.transform.SetLocalPositionY(m_LabelSupplementDefaultY);
			m_LabelSupplement.text = TextData.GetText(100702);
		}

		if (null != m_InputCode)
		{
			if (null != m_InputCollider)
			{
				// A disabled collider blocks touches and makes OnInputChanged return early, so the
				// hyphens in the shown code are not stripped.
				m_InputCollider.enabled = false;
			}
			string strCode = ConvertCode(code);
			// A limit of 0 removes the 14-character limit set by input mode, so the hyphenated
			// code is not cut.
			m_InputCode.characterLimit = 0;
			m_InputCode.defaultText = strCode;
			m_InputCode.value = strCode;
		}

		// Pressing Yes in this mode does not close the dialog.
		m_ButtonYes.closeEnable = false;
	}

	/// <summary>
	/// データ入力画面のコンテンツをセット
	/// </summary>
	/// <param name="callback"></param>
	public void SetDataInput(OnInputCodeDelegate callback)
	{
		string strTitle = TextData.GetText(100707);
		string strNotice = TextData.GetText(100706);
		string strSupplement = TextData.GetText(100708);
		string strYes = TextData.GetText(20002);
		string strNo = TextData.GetText(20005);

		// ボタン選択時のコールバック関数
		CommonDialog.OnButtonClickDelegate onClick = delegate(DialogResult result)
		{
			if (callback != null)
			{
				if (result == DialogResult.OK)
				{
					// OK yields the typed text, or an empty string when there is no input, while
					// any other result yields null, so callers can tell OK from cancel.
					callback(null != m_InputCode ? m_InputCode.value ?? string.Empty : string.Empty);
				}
				else
				{
					callback(null);
				}
			}
		};
		
		
		SetData(strTitle, strNotice, strSupplement, DialogButtonCategory.Positive, strYes, DialogButtonCategory.Negative, strNo, onClick);

		if (null != m_LabelSupplement)
		{
			// Shifts the label by the configured offset because its text is empty in this mode.
			m_LabelSupplement.transform.SetLocalPositionY(m_LabelSupplementDefaultY + m_NoticeOffsetY);
			m_LabelSupplement.SafeText(string.Empty);
		}

		if (null != m_InputCode)
		{
			if (null != m_InputCollider)
			{
				m_InputCollider.enabled = true;
			}
			m_InputCode.defaultText = TextData.GetText(100709);
			m_InputCode.value = string.Empty;
			// The input accepts up to 14 characters, and OnInputChanged trims the filtered text to
			// 12, e.g. "ABCD-EFGH-IJKL" becomes "ABCDEFGHIJKL".
			m_InputCode.characterLimit = 14;
		}

		if (null != m_ButtonYes.button)
		{
			// Starts disabled until OnInputChanged sees a non-empty value.
			m_ButtonYes.button.isEnabled = false;
		}

		// Unlike the confirm mode, Yes closes the dialog here.
		m_ButtonYes.closeEnable = true;
	}

	/// <summary>
	/// 引き継ぎコードに(-)を挿入する
	/// </summary>
	/// <param name="code"></param>
	/// <returns></returns>
	private string ConvertCode(string code)
	{
		// Splits the code into groups of four joined by hyphens, e.g. "ABCDEFGHIJ" (10 characters,
		// 3 groups) becomes "ABCD-EFGH-IJ", and an empty code gives an empty string; the code must
		// not be null.
		int DIVIDED_LENGTH = 4;

		List<string> list = new List<string>();
		int length = code.Length;
		for (int i = 0, roundup = Mathf.CeilToInt((float)code.Length / (float)DIVIDED_LENGTH); i < roundup; i++)
		{
			int pos = DIVIDED_LENGTH * i;
			if (length <= pos)
			{
				break;
			}
			if (length < pos + (DIVIDED_LENGTH))
			{
				list.Add(code.Substring(pos));
			}
			else
			{
				list.Add(code.Substring(pos, DIVIDED_LENGTH));
			}
		}

		return string.Join("-", list.ToArray());
	}
	#endregion

	#region 値の変更
	public void OnInputChanged()
	{
		// The collider is enabled only in input mode, so changes are ignored in confirm mode.
		if(null != m_InputCollider && false == m_InputCollider.enabled)
		{
			//引き継ぎコード入力UIが動作していなければ処理しない
			return;
		}

		if (null != m_InputCode)
		{
			//入力値制限
			if (m_InputCode.value.Length > 0)
			{
				//半角英数字以外を除去
				string input = Regex.Replace(m_InputCode.value, @"[^a-zA-Z0-9]", string.Empty);
				// Anything past 12 filtered characters is dropped, e.g. 15 letters keep the first
				// 12.
				if (input.Length > 12)
				{
					m_InputCode.value = input.Substring(0, 12);
				}
				else
				{
					m_InputCode.value = input;
				}
			}
			// The Yes button is enabled only while the filtered value is non-empty.
			bool enable = m_InputCode.value.Length > 0;
			//読み込みボタンの有効状態を更新
			if (null != m_ButtonYes.button)
			{
				m_ButtonYes.button.isEnabled = enable;
			}
		}
	}
	#endregion
}
