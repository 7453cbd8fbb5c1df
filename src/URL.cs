using UnityEngine;

using VelveRix;

/// ##########################################################################
/// 
/// URL
/// ウェブブラウザで表示されるURLのリンク項目に使用される
/// 
/// ##########################################################################
public static class URL
{
	/// <summary>
	/// アプリストアのURL
	/// </summary>
	public static string APP_STORE { get { return "market://details?id=YOUR_APP_PACKAGE_ID"; } }

	/// <summary>
	/// ストアのレビューのURL
	/// </summary>
	public static string STORE_REVIEW { get { return "market://details?id=YOUR_APP_PACKAGE_ID"; } }

	/// <summary>
	/// お知らせ
	/// </summary>
	public static string INFOMATION { get { return NetworkSetting.UseNetworkInfo != null ? NetworkSetting.UseNetworkInfo.appUrl + "info/Index/" : string.Empty; } }

	/// <summary>
	/// お知らせ
	/// </summary>
	public static string INFOMATION_DETAIL { get { return NetworkSetting.UseNetworkInfo != null ? NetworkSetting.UseNetworkInfo.appUrl + "info/Detail/?news_id={0}" : string.Empty; } }

	/// <summary>
	/// ヘルプ＆サポート
	/// </summary>
	public static string SUPPORT { get { return NetworkSetting.UseNetworkInfo != null ? NetworkSetting.UseNetworkInfo.appUrl + "support/Index/" : string.Empty; } }

	/// <summary>
	/// プライバシーポリシー
	/// </summary>
	public static string PRIVACY_POLICY { get { return NetworkSetting.UseNetworkInfo != null ? NetworkSetting.UseNetworkInfo.appUrl + "html/PrivacyPolicy/" : string.Empty; } }

	/// <summary>
	/// クレジット＆ライセンス
	/// </summary>
	public static string CREDIT_AND_LICENSE { get { return NetworkSetting.UseNetworkInfo != null ? NetworkSetting.UseNetworkInfo.appUrl + "html/CreditAndLicense/" : string.Empty; } }

	/// <summary>
	/// 特定商取引法
	/// </summary>
	public static string SPECIFIED_COMMERCIAL_TRANSACTION_LAW { get { return NetworkSetting.UseNetworkInfo != null ? NetworkSetting.UseNetworkInfo.appUrl + "html/SpecifiedCommercialTransactionLaw/" : string.Empty; } }

	/// <summary>
	/// 資金決済法
	/// </summary>
	public static string FUND_SETTLEMENT_LAW { get { return NetworkSetting.UseNetworkInfo != null ? NetworkSetting.UseNetworkInfo.appUrl + "html/FundSettlementLaw/" : string.Empty; } }

	/// <summary>
	/// シリアルコード
	/// </summary>
	public static string SERIAL_CODE { get { return NetworkSetting.UseNetworkInfo != null ? NetworkSetting.UseNetworkInfo.appUrl + "serialcode/InputView/" : string.Empty; } }

	/// <summary>
	/// 屋台景品リスト
	/// </summary>
	public static string BANK_PRIZE_LIST { get { return NetworkSetting.UseNetworkInfo != null ? NetworkSetting.UseNetworkInfo.appUrl + "bank/PrizeListView/?bank_id={0}" : string.Empty; } }

	/// <summary>
	/// 道場報酬リスト
	/// </summary>
	public static string SHORT_RANKING_REWARD_LIST { get { return NetworkSetting.UseNetworkInfo != null ? NetworkSetting.UseNetworkInfo.appUrl + "short_ranking/RewardListView/?reward_class_id={0}" : string.Empty; } }

	/// <summary>
	/// 寺報酬リスト
	/// </summary>
	public static string RANKING_EVENT_REWARD_LIST { get { return NetworkSetting.UseNetworkInfo != null ? NetworkSetting.UseNetworkInfo.appUrl + "ranking_event/RewardListView/?event_id={0}&reward_type={1}" : string.Empty; } }

	/// <summary>
	/// ヘルプ
	/// </summary>
	public static string HELP { get { return NetworkSetting.UseNetworkInfo != null ? NetworkSetting.UseNetworkInfo.appUrl + "html/Help/" : string.Empty; } }

	/// <summary>
	/// 規約
	/// </summary>
	public static string AGREEMENT { get { return NetworkSetting.UseNetworkInfo != null ? NetworkSetting.UseNetworkInfo.appUrl + "html/Agreement/" : string.Empty; } }
	
    /// <summary>
	/// アプリの公式ホームページ
	/// </summary>
	public static string OFFICIAL_HOMEPAGE { get { return "http://official-site.example/"; } }

	/// <summary>
	/// アプリの公式WIKI
	/// </summary>
	public static string OFFICIAL_WIKI { get { return "https://gamy.jp/nobunaga-saga"; } }
    
    /// <summary>
    /// 楽天ポイント獲得
    /// </summary>
    public static string RAKUTEN_EARN_POINT { get { return "https://goo.gl/CYyBya"; } }
}
