/*
 * Asks the player to confirm watching a rewarded video ad. SetData picks the banner, title,
 * message and yes-button text by reward type; only type 1 has entries, so any other type leaves
 * the texts empty and shows no banner. On OK, if an ad is ready, the reward type is stored in
 * RuntimeData before the ad is shown; if no ad is ready, nothing happens.
 */
using UnityEngine;
using VelveRix;

/// <summary>
/// リワード広告再生確認ダイアログ
/// </summary>
public class CommonRewardAdvertisementDialog : CommonDialog 
{
	[SerializeField]
	[DisplayName("バナーテクスチャ")]
	private UITexture m_BannerTexture;

	[SerializeField]
	[DisplayName("警告文ラベル")]
	private UILabel m_LabelCaution;

	private int m_RewardType;	//リワードタイプ

	/// <summary>
	/// データのセット
	/// </summary>
	/// <param name="rewardType"></param>
	public void SetData(int rewardType)
	{
		m_RewardType = rewardType;

		string adverTexName = null;
		string strTitle = string.Empty;
		string strMessage = string.Empty;
		string strYes = string.Empty;

		switch(m_RewardType)
		{
			case 1:	//リスポーン
				adverTexName = MasterDataManager.GetConstantMaster<string>("rewarded_video_banner_resource_01");
				strTitle = TextData.GetText(53300);	//T53300:動画を再生してリスポーンする
				strMessage = TextData.GetText(53301);	//T53301:動画を再生してキャラクターのリスポーンを行いますか？
				strYes = TextData.GetText(53302);		//T53302:再生する
				break;
		}

		if(false == string.IsNullOrEmpty(adverTexName) && null != m_BannerTexture)
		{
			// Skipped when no banner resource name was found for the reward type.
			AppUtil.ChangeAdvertiseTexture(m_BannerTexture, adverTexName);
		}

		m_LabelCaution.SafeText(TextData.GetText(53303));//T53303:再生中に動画がスキップされた場合は報酬はもらえませんので、ご注意ください。

		SetData(strMessage, strTitle, strYes, DialogButtonStyle.YesNo, delegate(DialogResult result) {
			if(DialogResult.OK == result)
			{
				if(AppLovin.IsIncentInterstitialReady())
				{
					RuntimeData.CurrentRewardedVideoType = m_RewardType;
					AppLovin.ShowRewardedInterstitial();
				}
			}
		});
	}
}
