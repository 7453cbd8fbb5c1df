/*
 * Closes this background dialog only when DialogManager raises OnCloseStartDialogLast; direct
 * calls to Close are ignored.
 */
using UnityEngine;
using VelveRix;

public class DialogBackgroundController : AnimationDialog {

	private void Start()
	{
		DialogManager.OnCloseStartDialogLast += OnCloseStartLastDialog;
	}

	private void Destroy()
	{
		DialogManager.OnCloseStartDialogLast -= OnCloseStartLastDialog;
	}

	private void OnDestroy()
	{
		Destroy();
	}

	public override void Close ()
	{
	}

	private void OnCloseStartLastDialog()
	{
		base.Close();
	}
}
