/*
 * Saves per-user settings: volumes with their enable flags, notification, display and auto-sale
 * options, and a few last-used values. The user getter creates a default entry at index 0 when the
 * list is empty and returns the selected entry without range-checking selectedIndex. UserData can
 * copy another instance in place, build a separate copy, and exchange its push and auto-sale flags
 * with OptionData.
 */
using UnityEngine;
using System.Collections.Generic;
using VelveRix;

public class SDUserData : SaveDataBase 
{
	public UserDataList userData = new UserDataList();

	public class UserDataList
	{
		public int selectedIndex = 0;
		public List<UserData> userList = new List<UserData>();
	}

	public class UserData
	{
		// 音量
		public float bgmVolume = 1.0f;
		/// <summary>
		/// Each channel keeps a level and a separate enable flag; this class does not combine them.
		/// </summary>
		public bool enableBgmVolume = true;

		public float seVolume = 1.0f;
		public bool enableSeVolume = true;

		public float voiceVolume = 1.0f;
		public bool enableVoiceVolume = true;

		// 通知系
		public bool useHPPush = true;
		public bool useRemotePush = true;

		// 演出系
		public bool useCutIn = true;

		// ストーリー閲覧状態
		public bool playStoryOnce;

		// 売却自動設定
		public bool useAutoSale = false;

		// 最後にランキングのお知らせ確認した時間
		public int lastInfomationOpenDay = 0;

		// ランキングイベントのお知らせの確認済みリスト
		public List<int> rankingEventInfoCheckList = new List<int>();

		// 最後に使用したパーティ
		public int lastUsePartyId = 0;

		/// <summary>
		/// スクロールボタンの表示
		/// </summary>
		public bool scrollButtonEnable = false;

		/// <summary>
		/// 最後にレビューを表示したバージョン
		/// </summary>
		public int lastReviewOpenVersion = 0;

        /// <summary>
        /// SDデータをコピー
        /// </summary>
        public void SetData(SDUserData.UserData user_data)
        {
            // rankingEventInfoCheckList is not copied here.
            bgmVolume           = user_data.bgmVolume;
            // SetData overwrites this instance in place, so every holder of a reference sees the
            // new values, whereas Clone returns an independent object. A field added to UserData
            // is carried over only if it is listed in both methods.
            enableBgmVolume     = user_data.enableBgmVolume;
            seVolume            = user_data.seVolume;
            enableSeVolume      = user_data.enableSeVolume;
            voiceVolume         = user_data.voiceVolume;
            enableVoiceVolume   = user_data.enableVoiceVolume;
            useHPPush           = user_data.useHPPush;
            useRemotePush       = user_data.useRemotePush;
            useCutIn            = user_data.useCutIn;
            playStoryOnce       = user_data.playStoryOnce;
            useAutoSale         = user_data.useAutoSale;
            lastInfomationOpenDay = user_data.lastInfomationOpenDay;
            lastUsePartyId      = user_data.lastUsePartyId;
            scrollButtonEnable  = user_data.scrollButtonEnable;
            lastReviewOpenVersion = user_data.lastReviewOpenVersion;
        }

        /// <summary>
        /// オプションデータをセットする
        /// </summary>
        public void SetOptionData(OptionData option_data)
        {
            // Only these two fields are read from OptionData; useHPPush and the other settings
            // keep their current values.
            useRemotePush = option_data.use_push_notification;
            useAutoSale = option_data.use_auto_sale;
        }

        /// <summary>
        /// オプションデータ取得
        /// </summary>
        public OptionData GetOptionData()
        {
            // オプションデータ作成
            OptionData optionData = new OptionData();

            // 各項目をセットする
            optionData.use_push_notification    = useRemotePush;
            // The OptionData built here carries only these two flags; its other members keep
            // whatever OptionData's constructor sets.
            optionData.use_auto_sale            = useAutoSale;
            
            // 戻す
            return optionData;
        }

        /// <summary>
        /// クローン作成
        /// </summary>
        public SDUserData.UserData Clone() 
        {
            // This copy leaves out the ranking event check list. The clone keeps its default
            // instead.
            var clone = new SDUserData.UserData();

            // Fields are copied one by one, so the clone and the original can be edited without
            // affecting each other.
            clone.bgmVolume = this.bgmVolume;
            clone.enableBgmVolume = this.enableBgmVolume;
            clone.seVolume = this.seVolume;
            clone.enableSeVolume = this.enableSeVolume;
            clone.voiceVolume = this.voiceVolume;
            clone.enableVoiceVolume = this.enableVoiceVolume;
            clone.useHPPush = this.useHPPush;
            clone.useRemotePush = this.useRemotePush;
            clone.useCutIn = this.useCutIn;
            clone.playStoryOnce = this.playStoryOnce;
            clone.useAutoSale = this.useAutoSale;
            clone.lastInfomationOpenDay = this.lastInfomationOpenDay;
            clone.lastUsePartyId = this.lastUsePartyId;
            clone.scrollButtonEnable = this.scrollButtonEnable;
            clone.lastReviewOpenVersion = this.lastReviewOpenVersion;

            return clone;
        }
	}

	public UserData user
	{
		get
		{
			if (userData.userList.Count == 0)
			{
				userData.selectedIndex = 0;
				// An empty list gets a default entry so the getter has something to return; an
				// out-of-range selectedIndex still throws ArgumentOutOfRangeException.
				userData.userList.Add(new UserData());
			}
			return userData.userList[userData.selectedIndex];
		}
	}
}
