/*
 * Shows a maintenance notice with two Positive-styled buttons; the second reports Cancel but
 * leaves the dialog open.
 */
using UnityEngine;
using VelveRix;

public class CommonMaintenanceDialog : CommonDialog {
	
	public void SetData(string message, OnButtonClickDelegate callback) {
		string title = TextData.GetText(120100);
		string notice = TextData.GetText(120101);
		string ok = TextData.GetText(20002);
		string close = TextData.GetText(20009);

		SetData(message, title, notice, DialogButtonCategory.Positive, ok, DialogButtonCategory.Positive, close, callback);
		
		// The flag persists for this instance, and the close handler stays attached, so a later
		// close reports Cancel again.
		m_ButtonNo.closeEnable = false;
	}
}
