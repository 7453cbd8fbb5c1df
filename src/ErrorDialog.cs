/*
 * Provides a single shared error dialog reached through static members via Instance. The host
 * object hides itself once its linked CommonDialog is created. SetData configures the message,
 * title and buttons from a ButtonStyle, and Open must follow to show it. Open activates the host
 * before opening the dialog and cancels any pending hide. When the dialog finishes closing, a
 * coroutine waits until the dialog object is inactive and then hides the host, so IsOpen follows
 * the host's active state.
 */
using System.Collections;
using UnityEngine;
using VelveRix;

/// <summary>
/// 汎用警告ダイアログ
/// </summary>
public class ErrorDialog : DWBehaviour<ErrorDialog>
{
	/// <summary>
	/// Each style maps to one button layout in SetData; RetryTitle and RetryQuit give two buttons,
	/// and the others give one.
	/// </summary>
	public enum ButtonStyle
	{
		OK,
		Close,
		Retry,
		Title,
		RetryTitle,
		Quit,
		RetryQuit,
	}

	private CommonDialog m_Dialog;
	/// <summary>
	/// The pending hide coroutine, kept so that Open can stop it.
	/// </summary>
	private IEnumerator m_WaitRoutine;
	
	#region プロパティ
	public static bool IsOpen
	{
		get
		{
			// Reports false when no instance exists yet.
			if(null == Instance)
			{
				return false;
			}

			return Instance.gameObject.activeSelf;
		}
	}
	#endregion

	#region インスタンス生成
	private void OnCreateLinkCommonDialog(LinkPrefab linkPrefab, GameObject create)
	{
		m_Dialog = create.GetComponent<CommonDialog>();
		if(null != m_Dialog)
		{
			m_Dialog.OnCloseFinish += OnDialogCloseFinish;
		}

		//ダイアログが閉じきっている時にGameObjectをdeactive
		gameObject.SetActive(false);
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();

		if(null != m_Dialog)
		{
			m_Dialog.OnCloseFinish -= OnDialogCloseFinish;
		}
	}
	#endregion

	#region データ設定
	public static void SetData(string message, string title, ErrorDialog.ButtonStyle style, CommonDialog.OnButtonClickDelegate callback)
	{
		CommonDialog dlg = Instance.m_Dialog;
		// Returns silently until the linked dialog has been created.
		if(null == dlg)
		{
			return;
		}
		// Sets only the dialog's content; an unlisted style leaves the dialog unchanged.
		switch(style)
		{
			case ErrorDialog.ButtonStyle.OK:
				dlg.SetData(message, title, string.Empty, DialogButtonCategory.Positive, TextData.GetText(20002), callback);
				dlg.SetButtonSE("SE_SE_0003");
				break;
			case ErrorDialog.ButtonStyle.Close:
				dlg.SetData(message, title, string.Empty, DialogButtonCategory.Neutral, TextData.GetText(20004), callback);
				dlg.SetButtonSE("SE_SE_0002");
				break;
			case ErrorDialog.ButtonStyle.Retry:
				dlg.SetData(message, title, string.Empty, DialogButtonCategory.Positive, TextData.GetText(20006), callback);
				dlg.SetButtonSE("SE_SE_0001");
				break;
			case ErrorDialog.ButtonStyle.Title:
				dlg.SetData(message, title, string.Empty, DialogButtonCategory.Neutral, TextData.GetText(20007), callback);
				dlg.SetButtonSE("SE_SE_0002");
				break;
			case ErrorDialog.ButtonStyle.RetryTitle:
				dlg.SetData(message, title, string.Empty, DialogButtonCategory.Positive, TextData.GetText(20006), DialogButtonCategory.Neutral, TextData.GetText(20007), callback);
				dlg.SetButtonSE("SE_SE_0001", "SE_SE_0002");
				break;
			case ErrorDialog.ButtonStyle.Quit:
				dlg.SetData(message, title, string.Empty, DialogButtonCategory.Negative, TextData.GetText(20010), callback);
				dlg.SetButtonSE("SE_SE_0002");
				break;
			case ErrorDialog.ButtonStyle.RetryQuit:
				dlg.SetData(message, title, string.Empty, DialogButtonCategory.Positive, TextData.GetText(20006), DialogButtonCategory.Negative, TextData.GetText(20010), callback);
				dlg.SetButtonSE("SE_SE_0001", "SE_SE_0002");
				break;
		}
	}
	#endregion

	/// <summary>
	/// ダイアログを開く
	/// </summary>
	public static void Open()
	{
		CommonDialog dlg = Instance.m_Dialog;
		if(null == dlg)
		{
			return;
		}

		// Stops a pending hide so that reopening right after a close is not deactivated by the old
		// coroutine.
		if(null != Instance.m_WaitRoutine)
		{
			Instance.StopCoroutine(Instance.m_WaitRoutine);
			Instance.m_WaitRoutine = null;
		}

		//Dialog.Openの前にGameObject.activeにする必要がある
		Instance.gameObject.SetActive(true);
		dlg.Open();
	}

	#region イベント
	private void OnDialogCloseFinish(DialogBase dlg)
	{
		//ダイアログが閉じきっている時にGameObjectをdeactive
		m_WaitRoutine = WaitDialogDeactive();
		StartCoroutine(m_WaitRoutine);
	}

	/// <summary>
	/// Polls once per frame until the dialog object is inactive, then deactivates the host.
	/// </summary>
	private IEnumerator WaitDialogDeactive()
	{
		while(m_Dialog.gameObject.activeSelf)
		{
			yield return null;
		}

		m_WaitRoutine = null;
		gameObject.SetActive(false);
	}
	#endregion // イベント
}
