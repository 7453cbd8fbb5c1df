/*
 * Shows the player's user code, grouped by hyphens into fours, with two buttons. The callback
 * receives the unhyphenated code captured when SetData ran on OK, and null for any other result;
 * pressing Yes does not close the dialog by itself.
 */
using UnityEngine;
using VelveRix;

/// <summary>
/// お問い合わせ時利用コードダイアログ
/// </summary>
public class CommonUserCodeDialog : CommonDialog 
{
	public delegate void OnInputCodeDelegate(string code);

	#region 変数
	[SerializeField]
	[DisplayName("お問い合わせID表示ラベル")]
	private UILabel m_LabelCode;
	#endregion

	#region データ設定

	/// <summary>
	/// データのセット
	/// </summary>
	/// <param name="callback">ボタンクリック時の処理</param>
	public void SetData(OnInputCodeDelegate callback)
	{
		string strTitle = TextData.GetText(101001);
		string strNotice = TextData.GetText(101000);
		string strNo = TextData.GetText(20008);
		string strClose = TextData.GetText(20004);
		string code = RuntimeData.UserCode;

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

		// No supplement text is passed, and the second button reports as neutral.
		SetData(strTitle, strNotice, null, DialogButtonCategory.Positive, strNo, DialogButtonCategory.Neutral, strClose, onClick);

		// Shows the grouped form only, while the callback still receives the raw code.
		m_LabelCode.SafeText(ConvertCode(code));

		m_ButtonYes.closeEnable = false;
	}

	/// <summary>
	/// コードに(-)を挿入する
	/// </summary>
	/// <param name="code"></param>
	/// <returns></returns>
	private string ConvertCode(string code)
	{
		// Same grouping as the transfer code dialog, e.g. a 12-character code becomes three groups
		// of four; the code must not be null.
		int DIVIDED_LENGTH = 4;

		System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();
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
}
