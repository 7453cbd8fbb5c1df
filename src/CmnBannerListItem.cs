/*
 * Shows one banner's texture in a list row. When pressed, it reports the click to the server and
 * then opens whatever the banner's scene_name names, with param as its argument. Some scene names
 * get their own handling: a dialog, a browser, or the quest scene with a selected quest. Any other
 * valid scene name is opened by a scene change, with param read as an integer.
 */
using UnityEngine;
using VelveRix;

/// <summary>
/// バナーリストアイテム
/// </summary>
public class CmnBannerListItem : ListItemGeneric<BannerData>
{
	#region Variables ///////////////////////////////////////////////////////////

	/// <summary>
	/// バナーテクスチャ
	/// </summary>
	[DisplayName("バナーテクスチャ")]
	[SerializeField]
	private UITexture m_Texture;
	
	/// <summary>
	/// バナーデータ.
	/// </summary>
	private BannerData m_Data;

	// Methods ------------------------------------------------

	/// <summary>
	/// アイテムを表示したときの処理を記述します.
	/// </summary>
	/// <param name="index">Index.</param>
	/// <param name="item">Item.</param>
	protected override void OnItemShow(int index, BannerData item)
	{
		// 個別にパラメータをセットする処理を記述する
        m_Data = item;
		// m_Data, set just above, is what OnButtonClick reads later.
		AppUtil.ChangeBannerTexture(m_Texture, item.resource);
    }

	/// <summary>
	/// 非表示になったときの処理.
	/// </summary>
	/// <param name="index">Index.</param>
	/// <param name="item">Item.</param>
	protected override void OnItemHide(int index, BannerData item)
	{
	}

	/// <summary>
	/// アイテムを破棄したときの処理を記述します.
	/// </summary>
	/// <param name="index">Index.</param>
	/// <param name="item">Item.</param>
	protected override void OnItemRelease(int index, BannerData item)
	{
	}

	/// <summary>
	/// ボタンが押されたときの処理.
	/// </summary>
	private void OnButtonClick()
	{
        RequestData_KpiBannerClick body = new RequestData_KpiBannerClick()
        {
            banner_data = m_Data == null ? null : m_Data,
        };
        // The click report is sent first and its result is not awaited. The success handler does
        // nothing, and the error handler returns true for every error code.
        AppHttpRequest.Send<ResponseData_KpiBannerClick>(
            APINames.KPI_BANNERCLICK,
            body,
            (response) =>
        {
            // リクエスト成功
            return;
        },
            (error_code, response) =>
        {
            return true;
        },
            null
            );

        // シーン時は特別処理がある
        switch (m_Data.scene_name)
        {
        // Every case here ends with return, so the generic scene change at the end runs only for
        // names not listed.
        case "WebView_Info":
            int infoID = 0;
            // A param that is not a number leaves infoID at 0.
            int.TryParse(m_Data.param, out infoID);
            AppSceneBase.CommonMenuManager.OpenInfomationDialog(false, false, infoID);
            return;
        case "WebView_Help":
            AppSceneBase.CommonMenuManager.OpenWebViewDialog(TextData.GetText(100008), URL.HELP, false, false, false, false);
            return;
        case "Shop":
            AppSceneBase.CommonMenuManager.OpenPurchaseListDialog(null, false);
            return;
        case "Browser":
            string url = m_Data.param;
            // The user code and auth token are appended as query parameters, joined with & if the
            // URL already has a query and with ? otherwise. For example, page?id=3 becomes
            // page?id=3&ucode=…&token=….
            if (url.Contains("?"))
            {
                url += "&ucode=" + RuntimeData.UserCode + "&token=" + RuntimeData.AuthToken;
            }
            else
            {
                url += "?ucode=" + RuntimeData.UserCode + "&token=" + RuntimeData.AuthToken;
            }
            UnityEngine.Application.OpenURL(url);
            return;
        case "RankingEventTop":
            {
                QuestScene.QuestSceneParam param = null;
                int mode = 0;
                int quest_id = 0;
                // Without a numeric quest id, the quest scene opens with mode 0 and no parameters.
                if (int.TryParse(m_Data.param, out quest_id))
                {
                    mode = BattleCategory.RANKING_EVENT_QUEST;
                    param = new QuestScene.QuestSceneParam()
                    {
                        quest_type = BattleCategory.RANKING_EVENT_QUEST,
                        select_quest_id = quest_id,
                    };
                }
                AppSceneBase.ChangeScene("Quest", true, mode, param);
            }
            return;
        case "QuestStage_Event":
            {
                QuestScene.QuestSceneParam param = null;
                int mode = 0;
                int quest_id = 0;
                if (int.TryParse(m_Data.param, out quest_id))
                {
                    mode = 1;
                    param = new QuestScene.QuestSceneParam()
                    {
                        quest_type = BattleCategory.EVENT_QUEST,
                        select_quest_id = quest_id,
                    };
                }
                AppSceneBase.ChangeScene("Quest", true, mode, param);
            }
            return;
        case "Quest":
            {
                QuestScene.QuestSceneParam param = null;
                int quest_id = 0;

                // IDでなければクエストのモードとして扱う.
                if (!int.TryParse(m_Data.param, out quest_id))
                {
                    var mode = -1;

                    switch (m_Data.param)
                    {
                        case "Normal":
                            mode = BattleCategory.NORMAL_QUEST;
                            break;
                        case "Hard":
                            mode = BattleCategory.FORCE_QUEST;
                            break;
                        case "Event":
                            mode = BattleCategory.EVENT_QUEST;
                            break;
                    }

                    // 有効なクエストのモードならばクエストタイプを付ける.
                    if (0 < mode)
                    {
                        // An unrecognised name leaves mode at -1, so no parameters are built.
                        param = new QuestScene.QuestSceneParam()
                        {
                            quest_type = mode,
                        };
                    }
                }

                // クエスト画面へ
                AppSceneBase.ChangeScene(m_Data.scene_name, true, quest_id, param);
            }
            return;
        }

        // シーンチェンジ
        if(AppUtil.IsValidSceneName(m_Data.scene_name))
        {
            // Scene names not handled above open only if AppUtil.IsValidSceneName accepts them,
            // and a non-numeric param is passed as 0.
            int paramInt = 0;
            int.TryParse(m_Data.param, out paramInt);
            AppSceneBase.ChangeScene(m_Data.scene_name, true, paramInt);
        }
    }

	#endregion
}
