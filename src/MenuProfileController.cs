/*
 * Shows a user profile screen: the favorite party (main unit art, unit icons and parameters) and
 * the profile header (name, ranks, friend code, comment and follow counts). It then switches
 * between a player-only button set for the current user's own profile and a follow-relation button
 * set for anyone else. Button and icon references are collected by link-prefab creation callbacks,
 * which must run before SetData reads them. Each click handler registers a result function on the
 * current MenuScene and then opens a dialog. When that flow reports back, the result function
 * updates the shared MenuScene.Param profile entry or the scene's friend data and redraws the
 * affected parts.
 */
using UnityEngine;
using VelveRix;


public class MenuProfileController : AppMenuBase
{
	/// <summary>
	/// フレンドタイプ
	/// </summary>
    public enum FriendType
    {
        /// <summary>
        /// The member order matters: each value's integer is used as an index into
        /// m_FriendButtonList and as an offset from text ID 100120, so OneSidedFollow is 0 and
        /// Unrelated is 3.
        /// </summary>
        OneSidedFollow,        // 片側からフォロー中
        OneSidedFollower,        // 片側からフォロワー中
        EachOther,        // 相互にフォロー
        Unrelated,        // 無関係
    }

    [SerializeField, DisplayName("メインユニットテクスチャ")]
    private UITexture m_MainUnitTexture = null;		// 流用なのでUspriteとUItextureどっちでもいいから必ずデータを差し替え

    [SerializeField, DisplayName("ユーザ名")]
    private UILabel m_UserNameLabel = null;				// ユーザ名

    [SerializeField, DisplayName("GVGランク画像")]
	private UISprite m_RankSprite = null;					// ランク用画像
	
	[SerializeField, DisplayName("所属勢力の旗画像")]
    private UISprite m_FlagSprite = null;					// 勢力用画像

    [SerializeField, DisplayName("フレンドID")]
	private UILabel m_FriendIdLabel = null;				// フレンドID

    [SerializeField, DisplayName("一言コメント")]
	private UILabel m_CommentLabel = null;				// プロフィールコメント

    [SerializeField, DisplayName("フォロー数")]
	private UILabel m_FollowNumLabel = null;			// フォロー数
	
	[SerializeField, DisplayName("フォロワー数")]
	private UILabel m_FollowerNumLabel = null;			// フォロワー数
	
	[SerializeField, DisplayName("過去最高GVGランク")]
	private UILabel m_PastRankLabel = null;				// 過去最高GVGランク

    [SerializeField, DisplayName("助っ人回数")]
	private UILabel m_HelpCountLabel = null;			// 助っ人成功回数
	
	[SerializeField, DisplayName("パーティ名")]
	private UILabel m_PartyName = null;					// パーティ名
	
	/// <summary>
	/// Filled by OnCreateUnitIcon by link number; DesplayFavoritePartyData fills every entry from
	/// the party's unit list at the same index.
	/// </summary>
	[SerializeField, DisplayName("ユニットアイコンリスト")]
    private CmnUnitIcon[] m_UnitIconList = null;			// 全体編成表示

    [SerializeField, DisplayName("パーティパラメータ表示")]
    private CmnParamDisplay m_ParamDisplay = null;		// パーティパラメータ表示
	
	[SerializeField, DisplayName("プレイヤーTOP")]
    private GameObject m_PlayerTopObj = null;        // プレイヤー専用TOP表示オブジェクト

    /// <summary>
    /// Size used by OnCreatePlayerButton when it allocates m_PlayerButtonList; SetData writes
    /// entries 0 and 1, so this needs to be at least 2.
    /// </summary>
    [SerializeField, DisplayName("プレイヤーボタンの数")]
    private int m_PlayerButtonNum = 0;        // プレイヤーボタンの数

    /// <summary>
    /// Not serialized; it is built only through OnCreatePlayerButton.
    /// </summary>
    private CmnDialogButton[] m_PlayerButtonList = null;        // プレイヤーボタンリスト

    [SerializeField, DisplayName("フレンドTOP")]
    private GameObject m_FriendTopObj = null;        // フレンドTOP表示オブジェクト
    /// <summary>
    /// Set by OnCreateHelperDetailButton; SetData labels it for other users' profiles, so that
    /// callback has to run first.
    /// </summary>
    private CmnDialogButton m_HelperDetailButton = null;
	
	[SerializeField, DisplayName("フォロー関係テキスト")]
    private UILabel m_RelationLabel = null;        // フォロー関係のテキスト

    /// <summary>
    /// One entry per FriendType, in enum order; DesplayFriendRelation activates only the entry
    /// whose index equals the current type.
    /// </summary>
    [SerializeField, DisplayName("フレンドボタンリスト")]
    private MenuProfileFriendRelationButton[] m_FriendButtonList = null;        // フォロー関係別フレンドボタンリスト

    public void SetData(ProfileDataGroup profile_data)
    {
        // A null profile leaves the screen unchanged.
        if (null == profile_data)
        {
            return;
        }

        // パーティー情報表示
        PartyData party_data = AppUtil.GetFavoritePartyData(profile_data.party_data_group.Convert());
        DesplayFavoritePartyData(party_data);
		
        // プロフィールTOP情報表示
        DesplayProfileTopData(profile_data);

        // Comparing the profile's user_id with the logged-in user decides which top object is
        // active; exactly one of the two is shown.
        if (RuntimeData.UserID == profile_data.user_id)
        {
            // プレイヤー用
            m_PlayerButtonList[0].Label = TextData.GetText(100100);  //プロフィールを編集する
            m_PlayerButtonList[1].Label = TextData.GetText(100101);  //お気に入りパーティを変更する
			
            m_PlayerTopObj.SetActive(true);
            m_FriendTopObj.SetActive(false);
        }
        else
        {
            // 他プレイヤー用
            for (int i = 0, n = m_FriendButtonList.Length; i < n; ++i)
			{
				// Each button gets the labels for the type matching its index, so every variant is
				// ready and DesplayFriendRelation only has to toggle visibility.
				m_FriendButtonList[i].SetData((FriendType)i);
			}
			// Example: is_follow true and is_follower false gives OneSidedFollow, so button 0 is
			// shown and the relation label reads text 100120.
			FriendType friend_type = GetFriendTypeFromFollowFlag(profile_data.is_follow, profile_data.is_follower);
			
            // フォロー状態によってフレンド登録、解除どちらのボタンを表示するか決める
            DesplayFriendRelation(friend_type);

            m_HelperDetailButton.Label = TextData.GetText(100102);      // 助っ人詳細を見る
			
            m_PlayerTopObj.SetActive(false);
            m_FriendTopObj.SetActive(true);
        }
		
		// The sub-tutorial dialog opens only on the user's own profile, once the main tutorial is
		// finished and while the profile sub-tutorial is not yet cleared; TutorialManager is
		// initialized for the current user before these checks.
		TutorialManager.Initialize(RuntimeData.UserID);
        if (RuntimeData.UserID == profile_data.user_id && TutorialManager.IsFinished() && !TutorialManager.IsClearSubTutorial(SubTutorialType.PROFILE))
        {
            AppSceneBase.CommonMenuManager.OpenSubTutorialDialog(SubTutorialType.PROFILE);
        }
    }

    /// <summary>
    /// フォロー/フォロワーフラグからFriendType取得
    /// </summary>
	public FriendType GetFriendTypeFromFollowFlag(bool is_follow, bool is_follower)
	{
		// Maps the two flags to the four types: both true gives EachOther, only is_follow gives
		// OneSidedFollow, only is_follower gives OneSidedFollower, and neither gives Unrelated.
		if (is_follow)
		{
			if (is_follower)
			{
				return FriendType.EachOther;
			}
			else
			{
				return FriendType.OneSidedFollow;
			}
		}
		else
		{
			if (is_follower)
			{
				return FriendType.OneSidedFollower;
			}
			else
			{
				return FriendType.Unrelated;
			}
		}
		
	}
	
    /// <summary>
    ///  フレンド状態を表示する
    /// </summary>
    public void DesplayFriendRelation(FriendType friend_type = FriendType.Unrelated)
    {
		// The text ID is offset by the enum value, so EachOther (2) reads text 100122; called with
		// no argument, it uses the Unrelated text 100123.
		m_RelationLabel.SafeText(TextData.GetText(100120 + (int)friend_type));
		
        // 登録中ボタン
        for (int i = 0, n = m_FriendButtonList.Length; i < n; ++i)
        {
            // Only the button matching friend_type stays active; any entries beyond the enum range
            // are hidden.
            if (i == (int)friend_type)
            {
                m_FriendButtonList[i].gameObject.SetActive(true);

            }
            else
            {
                m_FriendButtonList[i].gameObject.SetActive(false);
            }
        }
    }
	
    /// <summary>
    /// パーティー情報表示
    /// 下部にはいつものUIッぽいものが含まれております
    /// </summary>
    /// <param name="party">相手のお気に入りパーティー情報</param>
    public void DesplayFavoritePartyData(PartyData party)
    {
        // The main texture uses the party's first unit, so UnitList must not be empty.
        AppUtil.ChangeUnitTexture(m_MainUnitTexture, party.UnitList[0].ResourceName, UnitViewType.FULL, UnitExpressionType.OPEN_EYES);

        // パーティ名
		m_PartyName.SafeText(party.Formation.PartyName);
			
        // 所持ユニットアイコン追加
        for(int i = 0, n = m_UnitIconList.Length; i < n; ++i)
        {
            // Icons are filled by index, so the party's UnitList must have at least
            // m_UnitIconList.Length entries.
            m_UnitIconList[i].SetData(party.UnitList[i], UnitViewType.ICON, false);

            // ユニット拡大を押されてもシーン変わらないよする (* ´艸｀)
            m_UnitIconList[i].SetColliderEnable(false);
        }

        // パラメーター
        m_ParamDisplay.SetData(party);
    }

    /// <summary>
    /// プロフィールTOP情報表示
    /// </summary>
    /// <param name="profile_data">表示するプロフィールデータ</param>
    public void DesplayProfileTopData(ProfileDataGroup profile_data)
    {
        // Rewrites every header field from profile_data; the follow result functions call this
        // too, so the follow and follower counts refresh after a change.
        m_UserNameLabel.SafeText(profile_data.name);
        AppUtil.ChangeUserRankSprite(m_RankSprite, profile_data.gvg_rank);
		AppUtil.ChangeInfluenceFlagSprite(m_FlagSprite, profile_data.affiliation_forces);
        m_FriendIdLabel.SafeText(profile_data.friend_code);
        m_CommentLabel.SafeText(profile_data.profile_comment);

        // フォロー数
        m_FollowNumLabel.SafeText(TextData.GetText(100103, profile_data.follow_num, profile_data.follow_max));

        // フォロワー数
        m_FollowerNumLabel.SafeText(TextData.GetText(100104, profile_data.follower_num, profile_data.follower_max));

        m_PastRankLabel.SafeText(profile_data.best_gvg_rank.ToString());       // 過去最高GVGランク
        m_HelpCountLabel.SafeText(TextData.GetText(100105, profile_data.help_count));
    }

    /// <summary>
    /// Favoriteパーティー編集で返ってくるData型による終着点
    /// </summary>
    private void UpdateFavoritePartyResultFunc(PartyData _party)
    {
        // Receives the party chosen in the favorite-party dialog, which was registered in
        // OnClickFavoritePartySelectButton; its party_id decides which formation becomes the
        // favorite.
        int party_id = _party.Formation.party_id;
		
        // 代入したつもり
        PartyFormationData[] tmp_param = MenuScene.Param.profile_list[MenuScene.Param.FocusProfileKey].party_data_group.party_formation_data;
        // Formations whose party_id matches are flagged favorite and all others are cleared; if
        // none matches, none stays flagged.
        for (int i = 0, n = tmp_param.Length; i < n; ++i)
        {
            if (tmp_param[i].party_id == party_id)
            {
                tmp_param[i].is_favorite = true;
            }
            else
            {
                tmp_param[i].is_favorite = false;
            }
        }
        // The array is written back to the focused profile entry in MenuScene.Param, so the
        // favorite lookup below reads the updated flags.
        MenuScene.Param.profile_list[MenuScene.Param.FocusProfileKey].party_data_group.party_formation_data = tmp_param;

        // お気に入りパーティー表示
        PartyData party_data = AppUtil.GetFavoritePartyData(MenuScene.Param.profile_list[MenuScene.Param.FocusProfileKey].party_data_group.Convert());
        // Redraws from the updated profile data rather than from _party directly, so the shown
        // party is whatever GetFavoritePartyData resolves.
        DesplayFavoritePartyData(party_data);
        RuntimeData.LoadingCharaResource = _party.UnitList[0].ResourceName;
    }

    /// <summary>
    /// プロフィール変更で返ってくるData型による終着点
    /// </summary>
    private void UpdateProfileResultFunc(string _input_text)
    {
        // Stores the edited comment in the focused profile entry first, then redraws the label
        // from that entry; a missing label only skips the redraw.
        MenuScene.Param.profile_list[MenuScene.Param.FocusProfileKey].profile_comment = _input_text;

        if (null != m_CommentLabel)
        {
            m_CommentLabel.SafeText(MenuScene.Param.profile_list[MenuScene.Param.FocusProfileKey].profile_comment);
        }
    }
	
    /// <summary>
    /// フォローさせていただく通信の副作用
    /// </summary>
    private void AddFollowResultFunc()
    {
        MenuScene scene = SceneManager.CurrentScene as MenuScene;
        // Runs after the add-follow dialog's network call succeeds. The scene updates its friend
        // data for target_user_id first, and the flags and counts are read afterwards, so the
        // redraw reflects whatever that update changed in the focused profile.
        scene.FriendDataUpdateAtAddFollow(MenuScene.Param.target_user_id);
        
        // モーダルのSceneChangeで良い感じにしているので
        ProfileDataGroup profile_data = MenuScene.Param.profile_list[MenuScene.Param.FocusProfileKey];
		FriendType friend_type = GetFriendTypeFromFollowFlag(profile_data.is_follow, profile_data.is_follower);
		
        DesplayProfileTopData(MenuScene.Param.profile_list[MenuScene.Param.FocusProfileKey]);
        DesplayFriendRelation(friend_type);
    }   
    
    /// <summary>
    /// フォロー解除の通信副作用
    /// </summary>
    private void DeleteFollowResultFunc()
    {
        MenuScene scene = SceneManager.CurrentScene as MenuScene;
        // Same order as AddFollowResultFunc, using the scene's delete-follow update.
        scene.FriendDataUpdateAtDeleteFollow(MenuScene.Param.target_user_id);

        // モーダルのSceneChangeで良い感じにしているので
        ProfileDataGroup profile_data = MenuScene.Param.profile_list[MenuScene.Param.FocusProfileKey];
		FriendType friend_type = GetFriendTypeFromFollowFlag(profile_data.is_follow, profile_data.is_follower);
		
        DesplayProfileTopData(MenuScene.Param.profile_list[MenuScene.Param.FocusProfileKey]);
        DesplayFriendRelation(friend_type);
    }   
    
    /// <summary>
    /// フォロワー解除の通信副作用
    /// </summary>
    private void DeleteFollowerResultFunc()
    {
        MenuScene scene = SceneManager.CurrentScene as MenuScene;
        // Same order again, using the scene's delete-follower update.
        scene.FriendDataUpdateAtDeleteFollower(MenuScene.Param.target_user_id);

        // モーダルのSceneChangeで良い感じにしているので
        ProfileDataGroup profile_data = MenuScene.Param.profile_list[MenuScene.Param.FocusProfileKey];
		FriendType friend_type = GetFriendTypeFromFollowFlag(profile_data.is_follow, profile_data.is_follower);
		
        DesplayProfileTopData(MenuScene.Param.profile_list[MenuScene.Param.FocusProfileKey]);
        DesplayFriendRelation(friend_type);
    }   

    /// <summary>
    /// プロフィール編集ボタンを押した時のコールバック
    /// </summary>
    public void OnClickUpdateCommentButton()
    {
        MenuScene scene = SceneManager.CurrentScene as MenuScene;
        // The delegate is set before the dialog opens, so the edit dialog's result reaches
        // UpdateProfileResultFunc.
        scene.ProfileCommentDelegate = UpdateProfileResultFunc;
        // 編集ダイアログ呼び出し
        AppSceneBase.OpenDialog((int)MenuScene.MenuType.ProfileUpdateComment);
    }

    /// <summary>
    /// お気に入りパーティ変更ボタンを押した時のコールバック
    /// </summary>
    public void OnClickFavoritePartySelectButton()
    {
        MenuScene scene = SceneManager.CurrentScene as MenuScene;
        // Routes the favorite-party dialog's selection to UpdateFavoritePartyResultFunc.
        scene.PartyDelegate = UpdateFavoritePartyResultFunc;

        AppSceneBase.OpenDialog((int)MenuScene.MenuType.SelectFavoritePerty);
    }

    /// <summary>
    /// フォローボタンを押した時のコールバック
    /// </summary>
    public void OnClickAddFollowButton()
    {
        MenuScene scene = SceneManager.CurrentScene as MenuScene;
        // NetworkSuccessFunc is one slot shared by the three follow actions; each click overwrites
        // it with the handler for its own dialog.
        scene.NetworkSuccessFunc = AddFollowResultFunc;

        AppSceneBase.OpenDialog((int)MenuScene.MenuType.AddFollow);
    }

    /// <summary>
    /// フォロー中ボタンを押した時のコールバック
    /// </summary>
    public void OnClickDeleteFollowButton()
    {
        MenuScene scene = SceneManager.CurrentScene as MenuScene;
        scene.NetworkSuccessFunc = DeleteFollowResultFunc;

        AppSceneBase.OpenDialog((int)MenuScene.MenuType.DeleteFollow);
    }

    /// <summary>
    /// フォロワー解除ボタンを押した時
    /// </summary>
    public void OnClickDeleteFollowerButton()
    {
        MenuScene scene = SceneManager.CurrentScene as MenuScene;
        scene.NetworkSuccessFunc = DeleteFollowerResultFunc;

        AppSceneBase.OpenDialog((int)MenuScene.MenuType.DeleteFollower);
    }

    /// <summary>
    /// 助っ人成功回数の詳細ボタンを押した時
    /// </summary>
    public void OnClickHelperDetailButton()
    {
        // Opens the CharaInfo dialog without registering any result callback.
        AppSceneBase.OpenDialog((int)MenuScene.MenuType.CharaInfo);
    }

    /// <summary>
    ///  CmnUnitIcon配置終了コールバック
    /// </summary>
    public void OnCreateUnitIcon(LinkPrefab linkPrefab, GameObject create)
    {
        // Allocates a 5-slot array when none exists or the current one is shorter, and later
        // callbacks reuse it; linkPrefab.Number picks the slot, so it must be 0 to 4.
        if(null == m_UnitIconList || m_UnitIconList.Length < 5)
        {
            m_UnitIconList = new CmnUnitIcon[5];
        }

        // Component取得
        CmnUnitIcon unit_icon = create.GetComponent<CmnUnitIcon>();
        // An object without a CmnUnitIcon leaves its slot empty.
        if(null != unit_icon)
        {
            m_UnitIconList[linkPrefab.Number] = unit_icon;
        }
    }
    
    /// <summary>
    ///  プレイヤー用ボタン配置終了コールバック
    /// </summary>
    public void OnCreatePlayerButton(LinkPrefab linkPrefab, GameObject create)
    {
        // Same pattern, sized by m_PlayerButtonNum; the array is allocated only when missing or
        // too short, so successive callbacks fill the same array.
        if(null == m_PlayerButtonList || m_PlayerButtonList.Length < m_PlayerButtonNum)
        {
            m_PlayerButtonList = new CmnDialogButton[m_PlayerButtonNum];
        }

        // Component取得
        CmnDialogButton button = create.GetComponent<CmnDialogButton>();
        if(null != button)
        {
            m_PlayerButtonList[linkPrefab.Number] = button;
        }
    }

    /// <summary>
    /// 助っ人成功回数の詳細ボタン配置終了コールバック
    /// </summary>
    public void OnCreateHelperDetailButton(LinkPrefab linkPrefab, GameObject create)
    {
        // Component取得
        CmnDialogButton button = create.GetComponent<CmnDialogButton>();
        // Only a created object that has a CmnDialogButton replaces the stored button.
        if (null != button)
        {
            m_HelperDetailButton = button;
        }
    }
}
