/*
 * When clickable, a click saves a screenshot of the whole screen as a PNG at SocialUtil.IMAGE_PATH
 * and then opens the SNS selection dialog. The capture runs as a nested coroutine, so the dialog
 * opens only after the file is written.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using VelveRix;

/// <summary>
/// SNS投稿ボタンクラス
/// </summary>
public class CmnButtonSNS : DWBehaviour
{
    /// <summary>
    /// クリック可能か
    /// </summary>
    private bool m_IsClickable = true;

    /// <summary>
    /// クリック可能性取得・設定
    /// </summary>
    public bool IsClickable
    {
        get
        {
            return m_IsClickable;
        }

        set
        {
            m_IsClickable = value;
        }
    }

    /// <summary>
    /// ボタンが押されたときの処理
    /// </summary>
    private void OnButtonClick()
    {
        if (m_IsClickable)
        {
            OpenSNSDialog();
        }
    }

    /// <summary>
    /// SNSダイアログを開く
    /// </summary>
    public void OpenSNSDialog()
    {
        StartCoroutine(YieldOpenSNSDialog());
    }

    /// <summary>
    /// SNSダイアログを表示
    /// </summary>
    private IEnumerator YieldOpenSNSDialog()
    {
        yield return StartCoroutine(SaveScreenCaptureImage(SocialUtil.IMAGE_PATH));

        AppSceneBase.CommonMenuManager.OpenSNSSelectDialog(true);
    }

    /// <summary>
    /// スクリーンキャプチャ画像を保存
    /// </summary>
    /// <param name="image_path">保存先パス</param>
    private IEnumerator SaveScreenCaptureImage(string image_path)
    {
        // ReadPixels needs the frame to be fully rendered, so the capture waits for the end of the
        // frame.
        yield return new WaitForEndOfFrame();

        var screenShotTexture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);

        screenShotTexture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        screenShotTexture.Apply();

        var imageBytes = screenShotTexture.EncodeToPNG();

        File.WriteAllBytes(image_path, imageBytes);

        // A Texture2D is a Unity object that is not released by garbage collection, so it is
        // destroyed once its bytes are written.
        Destroy(screenShotTexture);
    }
}
