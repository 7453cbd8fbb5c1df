/*
 * Shows the game settings dialog: sound volumes with on/off buttons, push-notification switches,
 * game-setting toggles and buttons that open web pages. SetData loads the user save data, keeps a
 * clone as a snapshot, fills every control from it, and registers a pre-fade hook. The OnCreate
 * callbacks must run first, because SetData indexes the arrays they fill. Every handler writes
 * straight into the live user data, and volume changes reach the players at once. When the dialog
 * closes with OK, the data is compared with the snapshot: a remote-push or auto-sale change sends
 * the options to the server and then closes, any other change only saves on the device, and no
 * change just closes.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using VelveRix;

/// <summary>
/// ゲーム設定画面.
/// </summary>
public class CommonOptionDialog : CommonDialog
{
    /// <summary>
    /// 音の種類.
    /// </summary>
    private enum SoundType
    {
        /// <summary>
        /// The values 0, 1 and 2 are the button numbers given to sound_button.SetData in SetData,
        /// and OnClickSoundButton casts the number back to this type, so the order must stay the
        /// same.
        /// </summary>
        BGM,
        SE,
        Voice
    }

    /// <summary>
    /// 音に関する設定.
    /// </summary>
    [System.Serializable]
    public class SoundSetting
    {
        //! タイトルのラベル.
        [DisplayName("タイトルラベル")]
        public UILabel title_label;
        //! サウンドボタン.
        [DisplayName("サウンドボタン")]
        public CmnButtonTabDisplay sound_button;
        //! サウンドスライダー.
        [DisplayName("スライダー")]
        public UISlider slider;
        //! 複数の場合のコライダー.
        [DisplayName("コライダ群")]
        public BoxCollider[] colliders;
        //! 値のラベル.
        [DisplayName("値ラベル")]
        public UILabel label;

        /// <summary>
        /// 値の設定.
        /// </summary>
        public void SetValue(float value)
        {
            slider.value = value;
        }

        /// <summary>
        /// ラベルの更新.
        /// </summary>
        public void UpdateLabel()
        {
            // 音の大きさを変更.
            int v = (int)(slider.value * 100.0f);
            // The label shows the slider value as a truncated percentage, so a value of 0.756
            // becomes "75".
            label.SafeText(v.ToString());
        }

        /// <summary>
        /// 有効、無効を設定する.
        /// </summary>
        /// <param name="active">true:有効/false:無効</param>
        public void SetEnable(bool active)
        {
            // Turning off the slider and every collider stops the slider from being dragged while
            // this sound is off. The same flag goes to the button, so it matches the slider's
            // state.
            slider.enabled = active;

            foreach (var collider in colliders)
            {
                collider.enabled = active;
            }
            sound_button.SetActive(active);
        }
    }

    /// <summary>
    /// プッシュ通知のボタンタイプ.
    /// </summary>
    private enum PushButtonType
    {
        /// <summary>
        /// SetData casts the loop index to this type, and OnClickSwitchButton uses the same numbers
        /// 0 and 1, so the order must match.
        /// </summary>
        HP,
        Remote
    }
    /// <summary>
    /// ゲーム設定のボタンタイプ.
    /// </summary>
    private enum GameSettingType
    {
        /// <summary>
        /// SetData casts the toggle index to this type and reads text 51110+i for its label.
        /// OnChangeToggle uses cases 0 to 2 in the same order.
        /// </summary>
        CutIn,
        AutoSale,
        StoryOnce
    }

    /// <summary>
    /// 見出しラベルリスト.
    /// </summary>
    [SerializeField, DisplayName("見出しラベルリスト")]
    private UILabel[] m_HeadlineLabelList;
    /// <summary>
    /// BGMの設定.
    /// </summary>
    [SerializeField, DisplayName("BGM"), BeginGroup("サウンド")]
    private SoundSetting m_BGMSetting;
    /// <summary>
    /// SEの設定.
    /// </summary>
    [SerializeField, DisplayName("SE")]
    private SoundSetting m_SESetting;
    /// <summary>
    /// Voiceの設定.
    /// </summary>
    [SerializeField, DisplayName("Voice"), EndGroup]
    private SoundSetting m_VoiceSetting;
    /// <summary>
    /// プッシュボタンリスト.
    /// </summary>
    private CmnButtonSwitch[] m_SwitchButtonList;
    /// <summary>
    /// ゲーム設定ラベルリスト.
    /// </summary>
    [SerializeField, DisplayName("ゲーム設定ラベル")]
    private UILabel[] m_GameSettingLabelList;
    /// <summary>
    /// トグルリスト.
    /// </summary>
    private UIToggle[] m_ToggleList;
    /// <summary>
    /// 下部ボタンリスト.
    /// </summary>
    private CmnDialogButton[] m_BottomButtonList;
    /// <summary>
    /// ユーザーデータ.
    /// </summary>
    private SDUserData m_SDUserData;
    /// <summary>
    /// 変更前のユーザーデータ.
    /// </summary>
    private SDUserData.UserData m_PreUserData;

    /// <summary>
    /// プッシュボタン数.
    /// </summary>
    private int m_SwitchButtonNum = 2;
    /// <summary>
    /// トグル数.
    /// </summary>
    private int m_ToggleNum = 3;
    /// <summary>
    /// Sizes the array allocated in OnCreateBottomButton. The labels read texts 51120 to 51123, the
    /// same ids the web-view buttons use as titles.
    /// </summary>
    private int m_BottomButtonNum = 4;

    /// <summary>
    /// ダイアログの情報を設定.
    /// </summary>
    public void SetData()
    {
        // Loads the save data only when it isn't loaded yet, so an existing in-memory copy is
        // reused.
        if (!SaveDataAccessor<SDUserData>.IsLoaded)
        {
            SaveDataAccessor<SDUserData>.Load();
        }
        m_SDUserData = SaveDataAccessor<SDUserData>.Data;
        // With no user data the method returns before any control is filled and before the
        // pre-fade hook is registered.
        if (m_SDUserData == null)
        {
            return;
        }

        // 変更前の設定を控えておく.
        m_PreUserData = m_SDUserData.user.Clone();

        // Sets the base dialog's title to text 51100 with a Close button style, and routes the
        // result to CloseFunc.
        SetData(null, TextData.GetText(51100), null, DialogButtonStyle.Close, CloseFunc);

        // 見出し.
        if (m_HeadlineLabelList != null)
        {
            // The headline labels read consecutive texts, so the third label (i = 2) gets text
            // 51103.
            for (int i = 0, n = m_HeadlineLabelList.Length; i < n; i++)
            {
                m_HeadlineLabelList[i].SafeText(TextData.GetText(51101 + i));
            }
        }

        // サウンド.
        m_BGMSetting.title_label.SafeText(TextData.GetText(51130));
        m_SESetting.title_label.SafeText(TextData.GetText(51131));
        m_VoiceSetting.title_label.SafeText(TextData.GetText(51132));

        // Applies the stored volume to the slider and player, or 0 when the sound is off, and
        // turns the matching controls on or off.
        SetSoundButton(SoundType.BGM, m_SDUserData.user.enableBgmVolume);
        SetSoundButton(SoundType.SE, m_SDUserData.user.enableSeVolume);
        SetSoundButton(SoundType.Voice, m_SDUserData.user.enableVoiceVolume);

        // Button numbers 0, 1 and 2 equal the SoundType values, so OnClickSoundButton can cast the
        // number it receives.
        m_BGMSetting.sound_button.SetData(0, string.Empty, OnClickSoundButton);
        m_SESetting.sound_button.SetData(1, string.Empty, OnClickSoundButton);
        m_VoiceSetting.sound_button.SetData(2, string.Empty, OnClickSoundButton);

        // プッシュ通知.
        for (int i = 0; i < m_SwitchButtonNum; i++)
        {
            // This indexes the switch array directly, so both switches must already exist from
            // OnCreateSwitchButton.
            m_SwitchButtonList[i].SetData(i, GetPushActiveFromUserData((PushButtonType)i), OnClickSwitchButton);
        }

        // ゲーム設定.
        for (int i = 0; i < m_ToggleNum; i++)
        {
            if (m_ToggleList.Length <= i)
            {
                break;
            }
            m_ToggleList[i].value = GetGameSettingActiveFromUserData((GameSettingType)i);
            // In NGUI, group 0 means the toggle is not part of a radio group, so each setting
            // switches on its own.
            m_ToggleList[i].group = 0;
            // Only the second toggle's label text is formatted with an argument.
            if (i == 1)
            {
                m_GameSettingLabelList[i].SafeText(TextData.GetText(51110 + i, 2));
            }
            else
            {
                m_GameSettingLabelList[i].SafeText(TextData.GetText(51110 + i));
            }

            // The delegate is bound by the method name "OnChangeToggle", so renaming that method
            // breaks the binding. Parameter 0 carries the index, so the handler knows which toggle
            // fired.
            EventDelegate del = new EventDelegate(this, "OnChangeToggle");
            del.parameters[0].value = i;
            EventDelegate.Add(m_ToggleList[i].onChange, del);
        }

        // 下部ボタン.
        for (int i = 0; i < m_BottomButtonNum; i++)
        {
            // Bottom buttons are null-checked, so a button whose prefab did not produce a
            // CmnDialogButton is skipped.
            if (m_BottomButtonList[i] != null)
            {
                m_BottomButtonList[i].Label = TextData.GetText(51120 + i);
            }
        }

        m_LoadingVoiceCount = 0;
        // Registers yieldPreFade so the current options are sent to the server before a scene
        // fade. CloseFunc removes it again.
        SceneManager.PreFadeCallback.Add(yieldPreFade, 127, true);
    }

    /// <summary>
    /// 閉じるボタンを押した時の処理.
    /// </summary>
    public void CloseFunc(DialogResult result)
    {
        // Only an OK result runs the save or send path. Any other result just removes the pre-fade
        // hook.
        if (result == DialogResult.OK)
        {
            // 端末にのみ保存する設定が変わったか.
            bool is_local_changed = false;
            // サーバーに送る設定が変わったか.
            bool is_server_changed = false;

            // These fields are only stored on the device.
            if (m_SDUserData.user.bgmVolume != m_PreUserData.bgmVolume ||
                m_SDUserData.user.enableBgmVolume != m_PreUserData.enableBgmVolume ||
                m_SDUserData.user.seVolume != m_PreUserData.seVolume ||
                m_SDUserData.user.enableSeVolume != m_PreUserData.enableSeVolume ||
                m_SDUserData.user.voiceVolume != m_PreUserData.voiceVolume ||
                m_SDUserData.user.enableVoiceVolume != m_PreUserData.enableVoiceVolume ||
                m_SDUserData.user.useHPPush != m_PreUserData.useHPPush ||
                m_SDUserData.user.useCutIn != m_PreUserData.useCutIn ||
                m_SDUserData.user.playStoryOnce != m_PreUserData.playStoryOnce)
            {
                is_local_changed = true;
            }
            // A change to remote push or auto-sale needs a server request.
            if (m_SDUserData.user.useRemotePush != m_PreUserData.useRemotePush ||
                m_SDUserData.user.useAutoSale != m_PreUserData.useAutoSale)
            {
                is_server_changed = true;
            }

            // The server path takes priority. Both of its callbacks save the data locally too, so
            // local-only changes made at the same time are still kept.
            if (is_server_changed)
            {
                StartCoroutine(yieldClose());
            }
            else if (is_local_changed)
            {
                SaveDataAccessor<SDUserData>.Data = m_SDUserData;
                SaveDataAccessor.Save(typeof(SDUserData));
                Close();
            }
            else
            {
                Close();
            }
        }
        // This runs for every result, even while the yieldClose coroutine is still waiting for the
        // server.
        SceneManager.PreFadeCallback.Remove(yieldPreFade);
    }

    /// <summary>
    /// 設定を送信してから閉じる.
    /// </summary>
    private IEnumerator yieldClose()
    {
        // Waits for the server round trip to finish, success or failure, before the dialog closes.
        yield return StartCoroutine(yieldUpdateOptionData());
        base.Close();
    }

    /// <summary>
    /// シーン遷移のフェード前に設定を送信する.
    /// </summary>
    private IEnumerator yieldPreFade(SceneEventArgs _args)
    {
        // Sends the options on every scene transition while the hook is registered, even if
        // nothing changed.
        yield return StartCoroutine(yieldUpdateOptionData());
    }

    /// <summary>
    /// 設定をサーバーに送信して保存する.
    /// </summary>
    private IEnumerator yieldUpdateOptionData()
    {
        // On success the server's returned options are applied and saved. On failure the data is
        // rebuilt from the snapshot, the returned options are laid over it when present, and the
        // result is saved, so unconfirmed changes are rolled back.
        yield return StartCoroutine(AppSceneBase.CommonMenuManager.RequestUpdateOptionData(
            m_SDUserData.user.GetOptionData(),
            (OptionData option) =>
            {
                // 成功: 結果を反映して保存.
                m_SDUserData.user.SetOptionData(option);
                SaveDataAccessor<SDUserData>.Data = m_SDUserData;
                SaveDataAccessor.Save(typeof(SDUserData));
            },
            (OptionData option) =>
            {
                // 失敗: 変更前の設定に戻して保存.
                SDUserData.UserData user = new SDUserData.UserData();
                // The rollback is built in a new UserData, so the snapshot itself is not written.
                user.SetData(m_PreUserData);
                if (option != null)
                {
                    user.SetOptionData(option);
                }
                m_SDUserData.user.SetData(user);
                SaveDataAccessor<SDUserData>.Data = m_SDUserData;
                SaveDataAccessor.Save(typeof(SDUserData));
            }));
    }

    /// <summary>
    /// 指定した通知の状態を取得する.
    /// </summary>
    private bool GetPushActiveFromUserData(PushButtonType type)
    {
        // Any value outside the enum reads as off.
        switch (type)
        {
            case PushButtonType.HP:
                return m_SDUserData.user.useHPPush;

            case PushButtonType.Remote:
                return m_SDUserData.user.useRemotePush;

            default:
                return false;
        }
    }

    /// <summary>
    /// 指定したゲーム設定項目の状態を取得する.
    /// </summary>
    private bool GetGameSettingActiveFromUserData(GameSettingType type)
    {
        switch (type)
        {
            case GameSettingType.CutIn:
                return m_SDUserData.user.useCutIn;
            case GameSettingType.AutoSale:
                return m_SDUserData.user.useAutoSale;
            case GameSettingType.StoryOnce:
                return m_SDUserData.user.playStoryOnce;

            default:
                return false;
        }
    }


    #region ボタンシステム.
    /// <summary>
    /// サウンドボタンのセットをする.
    /// </summary>
    private void SetSoundButton(SoundType type, bool is_active)
    {
        // When the sound is off, 0 is passed. It lies in range, so the slider, label and player
        // all drop to 0 while the stored volume is kept. For example, turning BGM off with
        // bgmVolume 0.6 shows 0, and turning it back on restores 0.6.
        switch (type)
        {
            case SoundType.BGM:

                // 音の大きさの変更.
                UpdateVolume(SoundType.BGM, is_active ? m_SDUserData.user.bgmVolume : 0f);

                // 有効にする.
                m_BGMSetting.SetEnable(is_active);
                break;

            case SoundType.SE:
                // 音の大きさの変更.
                UpdateVolume(SoundType.SE, is_active ? m_SDUserData.user.seVolume : 0f);

                // 有効にする.
                m_SESetting.SetEnable(is_active);
                break;

            case SoundType.Voice:
                // 音の大きさの変更.
                UpdateVolume(SoundType.Voice, is_active ? m_SDUserData.user.voiceVolume : 0f);

                // Voice再生を止める.
                if (!is_active)
                {
                    // Stops any voice that is already playing right away, with no fade.
                    AppUtil.StopCurrentSound(SeCategoryType.VOICE, 0f);
                }

                // 有効にする.
                m_VoiceSetting.SetEnable(is_active);
                break;
        }
    }

    /// <summary>
    /// サウンドボタンを押した時の処理.
    /// </summary>
    public void OnClickSoundButton(int button_no)
    {
        bool is_active = false;

        // The button number is the SoundType value set in SetData.
        SoundType type = (SoundType)button_no;
        switch (type)
        {
            // The enable flag is saved before SetSoundButton moves the slider. If the slider's
            // change handler then runs, it sees the new flag and does not copy the forced 0 into
            // the stored volume.
            case SoundType.BGM:
                // ON/OFFを反転.
                is_active = !m_BGMSetting.sound_button.IsActive;
                // ユーザーデータに保存.
                m_SDUserData.user.enableBgmVolume = is_active;
                // サウンドボタンの設定.
                SetSoundButton(type, is_active);
                break;

            case SoundType.SE:
                // ON/OFFを反転.
                is_active = !m_SESetting.sound_button.IsActive;
                // ユーザーデータに保存.
                m_SDUserData.user.enableSeVolume = is_active;
                // サウンドボタンの設定.
                SetSoundButton(type, is_active);
                break;

            case SoundType.Voice:
                // ON/OFFを反転.
                is_active = !m_VoiceSetting.sound_button.IsActive;
                // ユーザーデータに保存.
                m_SDUserData.user.enableVoiceVolume = is_active;
                // サウンドボタンの設定.
                SetSoundButton(type, is_active);
                break;
        }
    }
    #endregion


    #region スライダーシステム.
    /// <summary>
    /// BGMのスライダーの値が変わった時の処理.
    /// </summary>
    public void OnBGMValueChange()
    {
        // スライダーの値の更新.
        UpdateVolume(SoundType.BGM);

        // The stored volume is only updated while BGM is on. While it is off the slider sits at 0
        // and must not overwrite the saved level.
        if (m_SDUserData.user.enableBgmVolume)
        {
            // ユーザーデータに保存.
            m_SDUserData.user.bgmVolume = m_BGMSetting.slider.value;
        }
    }

    /// <summary>
    /// SEのスライダーの値が変わった時の処理.
    /// </summary>
    public void OnSEValueChange()
    {
        // スライダーの値の更新.
        UpdateVolume(SoundType.SE);

        if (m_SDUserData.user.enableSeVolume)
        {
            // ユーザーデータに保存.
            m_SDUserData.user.seVolume = m_SESetting.slider.value;
        }
    }

    /// <summary>
    /// Voiceのスライダーの値が変わった時の処理.
    /// </summary>
    public void OnVoiceValueChange()
    {
        // スライダーの値の更新.
        UpdateVolume(SoundType.Voice);

        if (m_SDUserData.user.enableVoiceVolume)
        {
            // ユーザーデータに保存.
            m_SDUserData.user.voiceVolume = m_VoiceSetting.slider.value;
        }
    }

    /// <summary>
    /// サウンドの音量の更新.
    /// </summary>
    /// <param name="soundType">音の種類.</param>
    /// <param name="value">値: 0f～1f.</param>
    private void UpdateVolume(SoundType soundType, float value = -1f)
    {
        // The default of -1 is out of range and means "read the slider". A value from 0 to 1 is
        // first pushed into the slider. Either way the label and player are then updated from the
        // same value.
        switch (soundType)
        {
            case SoundType.BGM:
                // スライダーの値をセットする.
                if (0.0f <= value && value <= 1.0f)
                {
                    m_BGMSetting.SetValue(value);
                }
                else
                {
                    value = m_BGMSetting.slider.value;
                }
                // The BGM player gets the slider value times 0.5, so a full slider of 1.0 plays at
                // 0.5.
                m_BGMSetting.UpdateLabel();

                // 音の大きさを変更.
                BGMPlayer.SetVolume(value * 0.5f);
                break;

            case SoundType.SE:
                // スライダーの値をセットする.
                if (0.0f <= value && value <= 1.0f)
                {
                    m_SESetting.SetValue(value);
                }
                else
                {
                    value = m_SESetting.slider.value;
                }
                // The SE player gets the slider value times 0.8. For example, 0.5 gives 0.4.
                m_SESetting.UpdateLabel();

                // 音の大きさを変更.
                SEPlayer.SetVolume(value * 0.8f);
                break;

            case SoundType.Voice:
                // スライダーの値をセットする.
                if (0.0f <= value && value <= 1.0f)
                {
                    m_VoiceSetting.SetValue(value);
                }
                else
                {
                    value = m_VoiceSetting.slider.value;
                }
                // The voice player gets the slider value unchanged.
                m_VoiceSetting.UpdateLabel();

                // 音の大きさを変更.
                VoicePlayer.SetVolume(value * 1.0f);
                break;
        }
    }

    /// <summary>
    /// SEのスライダーを離した時の処理.
    /// </summary>
    public void OnReleaseSESlider()
    {
        // 音の大きさを更新.
        UpdateVolume(SoundType.SE);

        // SE再生.
        SEPlayer.Play("SE_SE_0003");
    }

    // Voice再生のロード中のカウント.
    private int m_LoadingVoiceCount = 0;

    /// <summary>
    /// Voiceのスライダーを離した時の処理.
    /// </summary>
    public void OnReleaseVoiceSlider()
    {
        // 音の大きさを更新.
        UpdateVolume(SoundType.Voice);

        // 都度取得の為動的に読み込んでいる.
        List<UnitVoiceMaster> voice_master = MasterDataManager.GetUnitVoiceMasterList(4);
        // A voice only plays when the master list has at least one entry.
        if (voice_master != null && 0 < voice_master.Count)
        {
            // The same fade time is used to stop the previous voice and to fade out voices that
            // finish loading late.
            const float fadeout_sec = 0.3f;
            // Random.Range with int bounds excludes the upper bound, so any index from 0 to
            // Count-1 can be picked.
            UnitVoiceMaster master = voice_master[UnityEngine.Random.Range(0, voice_master.Count)];

            // すでにVoice再生中だったら止める.
            AppUtil.StopCurrentSound(SeCategoryType.VOICE, fadeout_sec);

            // Voice再生.
            ++m_LoadingVoiceCount;
            // The counter goes up before Play and down in the callback. With two quick releases
            // the count reaches 2: the first callback brings it to 1 and fades its sound out, and
            // the second brings it to 0 and lets its sound play.
            VoicePlayer.Play(master.resource, 1.0f, 1.0f,
                (snd) =>
                {
                    --m_LoadingVoiceCount;
                    if (m_LoadingVoiceCount > 0)
                    {
                        // 最後に完了したSoundPlayerの呼び出し中でない限り、
                        // 少し待ってからフェードアウト.
                        snd.FadeOut(fadeout_sec);
                    }
                }
            );
        }
    }
    #endregion


    #region トグルシステム.
    /// <summary>
    /// プッシュボタンを押された時.
    /// </summary>
    public void OnClickSwitchButton(int button_no, bool is_switch_on)
    {
        // ユーザーデータに設定を保存.
        switch (button_no)
        {
            // Numbers 0 and 1 match PushButtonType.HP and PushButtonType.Remote.
            case 0:
                m_SDUserData.user.useHPPush = is_switch_on;
                break;
            case 1:
                m_SDUserData.user.useRemotePush = is_switch_on;
                break;
        }
    }

    /// <summary>
    /// ゲーム設定のトグルが変わった時.
    /// </summary>
    public void OnChangeToggle(int toggle_no)
    {
        // toggle_no is the index stored in the EventDelegate parameter in SetData.
        bool is_on = m_ToggleList[toggle_no].value;

        // ユーザーデータに設定を保存.
        switch (toggle_no)
        {
            // Cases 0 to 2 follow the GameSettingType order.
            case 0:
                m_SDUserData.user.useCutIn = is_on;
                break;
            case 1:
                m_SDUserData.user.useAutoSale = is_on;
                break;
            case 2:
                m_SDUserData.user.playStoryOnce = is_on;
                break;
        }
    }
    #endregion


    #region ボタンイベント.
    /// <summary>
    /// プライバシーポリシーのボタンを押した時.
    /// </summary>
    public void OnClickPrivacyButton()
    {
        // Each web-view title reuses the bottom-button label text, ids 51120 to 51123.
        AppSceneBase.CommonMenuManager.OpenWebViewDialog(TextData.GetText(51120), URL.PRIVACY_POLICY, true, false, false, false);
    }

    /// <summary>
    /// クレジットページボタンを押した時.
    /// </summary>
    public void OnClickCreditButton()
    {
        AppSceneBase.CommonMenuManager.OpenWebViewDialog(TextData.GetText(51121), URL.CREDIT_AND_LICENSE, true, false, false, false);
    }

    /// <summary>
    /// 特定商取引法に基づく表記のボタンを押した時.
    /// </summary>
    public void OnClickSpecifiedButton()
    {
        AppSceneBase.CommonMenuManager.OpenWebViewDialog(TextData.GetText(51122), URL.SPECIFIED_COMMERCIAL_TRANSACTION_LAW, true, false, false, false);
    }

    /// <summary>
    /// 資金決済に関する法律に基づく表記のボタンを押した時.
    /// </summary>
    public void OnClickFundSettlementButton()
    {
        AppSceneBase.CommonMenuManager.OpenWebViewDialog(TextData.GetText(51123), URL.FUND_SETTLEMENT_LAW, true, false, false, false);
    }
    #endregion


    #region 生成コールバック.
    /// <summary>
    /// サウンドボタン生成時のコールバック関数.
    /// </summary>
    public void OnCreateSoundButton(LinkPrefab linkPrefab, GameObject create)
    {
        CmnButtonTabDisplay button = null;
        // Numbers 0, 1 and 2 replace the sound_button of BGM, SE and Voice. Any other number, or a
        // missing component, leaves it unchanged.
        switch (linkPrefab.Number)
        {
            case 0:
                button = create.GetComponent<CmnButtonTabDisplay>();
                if (button != null)
                {
                    m_BGMSetting.sound_button = button;
                }
                break;
            case 1:
                button = create.GetComponent<CmnButtonTabDisplay>();
                if (button != null)
                {
                    m_SESetting.sound_button = button;
                }
                break;
            case 2:
                button = create.GetComponent<CmnButtonTabDisplay>();
                if (button != null)
                {
                    m_VoiceSetting.sound_button = button;
                }
                break;
        }
    }

    /// <summary>
    /// プッシュボタン生成時のコールバック関数.
    /// </summary>
    public void OnCreateSwitchButton(LinkPrefab linkPrefab, GameObject create)
    {
        // Allocated on first use with two slots, so linkPrefab.Number must be 0 or 1.
        if (m_SwitchButtonList == null)
        {
            m_SwitchButtonList = new CmnButtonSwitch[m_SwitchButtonNum];
        }
        CmnButtonSwitch button = create.GetComponent<CmnButtonSwitch>();
        if (button != null)
        {
            m_SwitchButtonList[linkPrefab.Number] = button;
        }
    }

    /// <summary>
    /// トグル生成時のコールバック関数.
    /// </summary>
    public void OnCreateToggle(LinkPrefab linkPrefab, GameObject create)
    {
        // Allocated on first use with m_ToggleNum slots. Slots whose prefab has no UIToggle stay
        // null.
        if (m_ToggleList == null)
        {
            m_ToggleList = new UIToggle[m_ToggleNum];
        }
        UIToggle toggle = create.GetComponent<UIToggle>();
        if (toggle != null)
        {
            m_ToggleList[linkPrefab.Number] = toggle;
        }
    }

    /// <summary>
    /// 下部ボタン生成時のコールバック関数.
    /// </summary>
    public void OnCreateBottomButton(LinkPrefab linkPrefab, GameObject create)
    {
        // Allocated on first use with four slots, which is why SetData null-checks each bottom
        // button.
        if (m_BottomButtonList == null)
        {
            m_BottomButtonList = new CmnDialogButton[m_BottomButtonNum];
        }
        CmnDialogButton button = create.GetComponent<CmnDialogButton>();
        if (button != null)
        {
            m_BottomButtonList[linkPrefab.Number] = button;
        }
    }
    #endregion
}
