/*
 * Provides helpers for sharing to social apps on Android. They name a screenshot file under the
 * persistent data path with a timestamp, build the share text and delete old share images. Text
 * and image paths go either to a native Java object or to a URL scheme. Where an install check is
 * made and the app is missing, a yes/no dialog offers its store page, and only OK runs that
 * callback.
 */
using System;
using UnityEngine;
using VelveRix;

public class SocialUtil
{
	public const string ImageTextFormat = "territory_{0}.png";

	public static string m_ImageName;      // 画像ファイル名
	static AndroidJavaObject SocialConnect;

	// Schemeの定義
	public static string LineScheme		{get{return "jp.naver.line.android";}}
	public static string LineStoreUrl	{get{return "https://play.google.com/store/apps/details?id=jp.naver.line.android";}}
	public static string FacebookScheme	{get{return "com.facebook.katana";}}
	public static string LobiScheme		{get{return "com.kayac.nakamap";}}


	/// <summary>
    /// 画像ファイル名
	/// </summary>
    public static string ImageName {
		get{
			// The name is fixed on first read from the current time in yyyy-MM-dd-HH-mm-ss form
			// and then reused, so ImageName and IMAGE_PATH agree until the name is reset to null
			// or empty.
			if ( string.IsNullOrEmpty(m_ImageName) ) {
				m_ImageName = string.Format( ImageTextFormat, DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss") );
			}
			return m_ImageName;
		}
		set{
			m_ImageName	= value;
		}
    }

	/// <summary>
	/// 画像のパスを取得
	/// </summary>
	public static string IMAGE_PATH { get{ return Application.persistentDataPath + "/"+ ImageName; } }

	/// <summary>
	/// 共通化したタイトルテキストを返します
	/// </summary>
	public static string ShareText {
		get {
			// Pending-version builds share only the text, without URL.OFFICIAL_HOMEPAGE appended.
			if( RuntimeData.IsPendingVersion ) {
				return TextData.GetText( 52410 );
			} else {
				return TextData.GetText( 52410 ) + " " + URL.OFFICIAL_HOMEPAGE;
			}
		}
	}

	/// <summary>
	/// SNS共有用画像ファイル削除
	/// </summary>
	public static void DeleteImages() {
		string path				= Application.persistentDataPath;
		// Formatting the name pattern with an asterisk gives a wildcard that matches every file
		// name built from ImageTextFormat in that folder.
		string[] find_files		= System.IO.Directory.GetFileSystemEntries( path, string.Format( ImageTextFormat, "*" ) );
		foreach( string file in find_files ) {
			System.IO.File.Delete( file );
		}
		// 念の為
		ImageName				= null;
	}

	private static void Initialize()
	{
		// The native object is created once and reused by every later send.
		if( SocialConnect == null )
		{
			SocialConnect = new AndroidJavaObject( "territory.plugin.sns.SocialConnecter" );
			DWDebug.Log( "initialized" );
		}
	}
		
	/// <summary>
	/// アラートダイアログを開く
	/// </summary>
	/// <param name="title"></param>
	/// <param name="message"></param>
	/// <param name="dlg_button_style"></param>
	private static void OpenAlertDialog( string title, string message, DialogButtonStyle dlg_button_style = DialogButtonStyle.Close, Action yes_callback = null)
	{
		AppSceneBase.CommonMenuManager.OpenAlertDialog( title, message, dlg_button_style, ( DialogResult result ) => {
			// The callback runs only on OK; any other result does nothing here.
			if ( result == DialogResult.OK ) {
				if ( yes_callback != null ) {
					yes_callback();
				}
			}
		} );
	}

	/// <summary>
	/// ツイッター送信
	/// </summary>
	/// <param name="text">ツイート文章 TEXT形式</param>
	/// <param name="image_path">画像パス</param>
	public static void TwitterSend(string text, string image_path)
	{
		DWDebug.Log( "twitter send execute" );
		Initialize();
		// The app name comes from text 52402 and is passed ahead of the text and the image path.
		string app_name = TextData.GetText(52402);
		SocialConnect.Call( "sendToTwitter", app_name, text, image_path );
	}

	/// <summary>
	/// Facebook送信
	/// </summary>
	/// <param name="text">テキスト</param>
	/// <param name="image_path">画像パス</param>
	public static void FacebookSend(string text, string image_path)
	{
		// Only an installed app receives the share; otherwise the user is asked whether to open
		// the store.
		if ( NativeAccessor.IsInstalled( FacebookScheme ) ) {

			Initialize();
			SocialConnect.Call( "sendToFacebook", text, image_path );

		} else {

			string title		= TextData.GetText(52422);
			string msg			= TextData.GetText(52423);
			DialogButtonStyle	style		= DialogButtonStyle.YesNo;
			Action yes_callback = delegate() {
				NativeAccessor.OpenStore( FacebookScheme );
			};
			OpenAlertDialog( title, msg, style, yes_callback );

		}
	}

	/// <summary>
	/// Line送信
	/// </summary>
	/// <param name="text"></param>
	public static void LineSend(string text)
	{
		// If the app is installed, it is opened through its URL scheme with the text; if not, the
		// store page is offered.
		if ( NativeAccessor.IsInstalled( LineScheme ) ) {

			Application.OpenURL( "line://msg/text/" + text );

		} else {

			string title		= TextData.GetText(52426);
			string msg			= TextData.GetText(52427);
			DialogButtonStyle	style		= DialogButtonStyle.YesNo;
			Action yes_callback = delegate() {
				NativeAccessor.OpenStore( LineScheme );
			};
			OpenAlertDialog( title, msg, style, yes_callback );

		}
	}
	
	/// <summary>
	/// Line送信 ( Imageのみ )
	/// </summary>
	public static void LineImageSend(string image_path)
	{
		if ( NativeAccessor.IsInstalled( LineScheme ) ) {

			Application.OpenURL( "line://msg/image/" + image_path );

		} else {

			string title		= TextData.GetText(52426);
			string msg			= TextData.GetText(52427);
			DialogButtonStyle	style		= DialogButtonStyle.YesNo;
			Action yes_callback = delegate() {
				NativeAccessor.OpenStore( LineScheme );
			};
			OpenAlertDialog( title, msg, style, yes_callback );

		}
	}
}
