using UnityEngine;
using VelveRix;

/// <summary>
/// Message dialog with a text input; its buttons report the result with the text typed, and
/// the OK buttons are enabled only while the text is valid (not blank, within the limit).
/// </summary>
public class CmnInputDialog : CommonDialog
{
	public new delegate void OnButtonClickDelegate(DialogResult result, string text);

	[SerializeField]
	[DisplayName("入力エリア")]
	private UIInput m_Input;

	private OnButtonClickDelegate m_InputCallback = null;

	private string InputText { get { return (m_Input != null) ? m_Input.value : string.Empty; } }

	public void SetData(string preset, string message, string title, string notice, int character_limit, string okButtonLabel, string cancelButtonLabel, OnButtonClickDelegate callback)
	{
		SetData(message, title, notice, okButtonLabel, cancelButtonLabel, OnButtonClick);
		m_InputCallback = callback;
		SetPreset(preset);
		SetCharacterLimit(character_limit);
		CheckInput();
	}

	public void SetData(string message, string title, string notice, DialogButtonCategory category, string buttonLabel)
	{
		SetData(message, title, notice, category, buttonLabel, OnButtonClick);
	}

	public void SetCallback(OnButtonClickDelegate callback)
	{
		m_InputCallback = callback;
	}

	public void SetPreset(string text)
	{
		if (m_Input != null)
		{
			m_Input.value = text ?? string.Empty;
		}
	}

	public void SetCharacterLimit(int limit)
	{
		if (m_Input != null)
		{
			m_Input.characterLimit = limit;
		}
	}

	public void SetCenterButtonCloseEnable(bool enable)
	{
		m_ButtonCenter.closeEnable = enable;
	}

	public void CheckInput()
	{
		string text = InputText;
		bool valid = !string.IsNullOrEmpty(text.Trim()) && (m_Input == null || m_Input.characterLimit <= 0 || text.Length <= m_Input.characterLimit);
		if (m_ButtonYes.button != null)
		{
			m_ButtonYes.button.isEnabled = valid;
		}
		if (m_ButtonCenter.button != null)
		{
			m_ButtonCenter.button.isEnabled = valid;
		}
	}

	/// <summary>
	/// The input's change event.
	/// </summary>
	public void OnInputChanged()
	{
		CheckInput();
	}

	/// <summary>
	/// Closes without reporting a cancel.
	/// </summary>
	public void ForceClose()
	{
		OnCloseStart -= OnDialogCloseStart;
		Close();
	}

	private void OnButtonClick(DialogResult result)
	{
		if (m_InputCallback != null)
		{
			m_InputCallback(result, InputText);
		}
	}
}
