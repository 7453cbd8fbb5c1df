/*
 * Builds the menus and dialogs of the first-time download scene, using the CreateMenu,
 * CreateCommonDialog and Open helpers of CommonMenuManager. The top screen is created from a named
 * prefab. The two dialogs are opened with Open(menu, false), and their button callbacks reach back
 * into the current DownloadScene to resume or cancel the transfer. Both callbacks cast
 * SceneManager.CurrentScene to DownloadScene, so they only work while that scene is the current
 * one.
 */
using UnityEngine;
using VelveRix;

/// <summary>
/// 初回ダウンロードシーンのメニュー管理クラス.
/// </summary>
public class DownloadMenuManager : CommonMenuManager
{
	//==============================================================================
	//private static変数:
	//==============================================================================
	private static CommonDialog.OnButtonClickDelegate vo;
	//==============================================================================
	//メンバ変数:
	//==============================================================================
	//==============================================================================
	//プロパティ:
	//==============================================================================
	//==============================================================================
	//メソッド:(Public, Overwrite, Event)
	//==============================================================================

	//--------------------------------------------------------------------------
	//メソッド:(Protected, Overwrite, Async)
	//--------------------------------------------------------------------------
	//==============================================================================
	//メソッド:(Public)
	//==============================================================================

	/// <summary>
	/// ダウンロードメニューを開く.
	/// </summary>
	public void OpenDownloadTop()
	{
		// The controller is created from the "Download_Top_01" prefab and opened as soon as the
		// create callback hands it over.
		CreateMenu( "Download_Top_01", ( DownloadTopController menu ) => {
			Open( menu );
		} );
	}
	//==============================================================================
	/// <summary>
	/// ディスクサイズ不足ダイアログを開く.
	/// </summary>
	/// <param name="bytes"> 不足しているバイト数.</param>
	public void OpenDiskSizeShortageDialog( long bytes )
	{
		// Rounds the shortfall up to whole megabytes, so any part of a megabyte counts as one. For
		// example, 1,572,864 bytes is 1.5 MB and is shown as 2.
		long mb = Mathf.CeilToInt( bytes / 1024f / 1024f );
			
		CreateCommonDialog( ( CommonDialog menu ) => {
			// The message takes mb as its argument. With a single Negative-category button, the
			// callback ignores the result and always cancels.
			menu.SetData(
				TextData.GetText( 130400, mb ),
				TextData.GetText( 10000 ),
				string.Empty,
				DialogButtonCategory.Negative,
				TextData.GetText( 20007 ),
				(result)=>{
					// If the current scene is not a DownloadScene, the `as` cast gives null and
					// the next call throws.
					var scene = SceneManager.CurrentScene as DownloadScene;
					scene.DownloadCancel();
				}
			);
			Open( menu, false );
		});
	}
	//==============================================================================
	/// <summary>
	/// ダウンロードエラーダイアログを開く.
	/// </summary>
	public void OpenDownloadErrorDialog()
	{
		// OK resumes the interrupted download. Any other result cancels it and goes back to the
		// title scene.
		CreateCommonDialog( ( CommonDialog menu ) => {
			menu.SetData(
				TextData.GetText( 130500 ),
				TextData.GetText( 10000 ),
				string.Empty,
				TextData.GetText( 20006 ),
				TextData.GetText( 20007 ),
				(result)=>{
					var scene = SceneManager.CurrentScene as DownloadScene;
					if( result == DialogResult.OK )
					{
						// Resumes the interrupted list download through DWResources rather than
						// restarting DownloadSequence from the beginning.
						scene.DownloadRestart();
					}
					else
					{
						scene.DownloadCancel();
					}
				}
			);
			Open( menu, false );
		});
	}
	//==============================================================================
	//メソッド:(Protected)
	//==============================================================================

	//==============================================================================
	//メソッド:(Private)
	//==============================================================================

}//class DownloadMenuManager : CommonMenuManager
