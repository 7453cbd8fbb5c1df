/*
 * Private handlers that open common menu dialogs, lower the news badge count or open a URL in the
 * browser.
 */
using VelveRix;
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class WebViewEvent : DWBehaviour {
	[SerializeField, DisplayName("WebViewダイアログ")]
	private CommonWebViewDialog	m_WebViewDialog;

#region Coローカル

	/// <summary>
	/// Built once on first use and shared by all instances.
	/// </summary>
	private static List<int> validSubTutorialType;

#endregion

	/// <summary>課金リストダイアログ起動処理</summary>
	private void OnOpenPurchaseListDialog()
	{
		AppSceneBase.CommonMenuManager.OpenPurchaseListDialog(null, true);
	}

	/// <summary>新着情報バッジ解除処理</summary>
	private void OnReadNews()
	{
		int num = RuntimeData.NewsBadgeNum;
		num--;
		// Clamped so that repeated calls at zero keep the badge at 0.
		if (num < 0) num = 0;
		RuntimeData.NewsBadgeNum	= num;
	}

	/// <summary>サブチュートリアルダイアログ起動</summary>
	/// <param name="type">サブチュートリアルに対応する文字列</param>
	private void OnOpenSubTutorialDialog(string type)
	{
		if (null == validSubTutorialType)
		{
			FieldInfo[] field_infos = typeof(SubTutorialType).GetFields();
			validSubTutorialType = new List<int>(field_infos.Length);
			foreach (FieldInfo field_info in field_infos)
			{
				if (typeof(int) == field_info.FieldType) {
					// Collects the values of SubTutorialType's public int fields as the allowed
					// tutorial types.
					validSubTutorialType.Add((int)field_info.GetValue(field_info.Name));
				}
			}
		}

		int tutorial_type_value = 0;
		// Unparsable text leaves the value at 0, so the dialog opens only if 0 is a listed value.
		int.TryParse(type,out tutorial_type_value);
		if (validSubTutorialType.Contains(tutorial_type_value))
		{
			AppSceneBase.CommonMenuManager.OpenSubTutorialDialog(tutorial_type_value);
		}
	}

	/// <summary>導入　TIPSダイアログ起動処理</summary>
	private void OnOpenDownloadTipsDialog()
	{
		AppSceneBase.CommonMenuManager.OpenHelpTipsDialog();
	}

	/// <summary>ブラウザ起動処理</summary>
	/// <param name="url">URL</param>
	private void OnOpenBrowser(string url)
	{
		Application.OpenURL(url);
	}
}
