/*
 * Runs the menu scene, with the shared static MenuSceneParam as the store for everything the menus
 * show. Initialize fetches server data for the current MenuType into that param, and OpenMenuCore
 * and OpenDialogCore then pass it to the MenuMenuManager. Follow, unfollow, profile and
 * present-receive flows put a one-shot completion action in NetworkSuccessFunc before the dialog
 * opens or the request is sent. OpenDialogCore hands that action to the manager and clears it, and
 * RequestProfileInit runs and clears it after storing the profile. The FriendDataUpdate methods
 * then bring friend_data_list and the cached profiles' follow flags and counts in line with the
 * completed action.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The scene subclass that makes its own manager and parameter types through CreateMenuManager and
/// CreateSceneControlParam, and turns integer menu IDs into MenuType cases.
/// </summary>
public class MenuScene : AppSceneBase
{
	//===========================================
	// Enum
	//===========================================
	public enum MenuType
	{
		/// <summary>
		/// Each value cast to int is a menu ID used with OpenMenu, OpenDialog and CurrentMenuID, so
		/// the numbers come from declaration order and inserting or reordering values changes them.
		/// </summary>
		PresentBox,
		Profile,
		Friend,
		PurchaseHistory,
		Option,
		HelpInfo,
		DataTakeover,
		Bank,
		ShortRanking,
		SelectFavoritePerty,
		ProfileUpdateComment,
		AddFollow,
		DeleteFollow,
		DeleteFollower,
		CharaInfo,
		PurchaseHistoryDetail,
		PresentRecieve,
		BankOpenConfirm,
		News,
		BigSummon,
		NoblessNews,
	}

	//===============================================================================
	// SceneControlParam
	//===============================================================================
	public class MenuSceneParam : AppSceneBase.SceneControlParam
	{
		// public
		public int				target_user_id;
		/// <summary>
		/// Cache of fetched profiles, searched linearly by user_id; it is read only through
		/// profile_list, which creates it on first use.
		/// </summary>
		private List<ProfileDataGroup>	m_profile_list;
		public int				follow_max;
		public int				follower_max;
		public List<PersonDataGroup>	friend_data_list;
		public PurchaseHistory[]		purchase_history_list;
		public MenuPurchaseHistoryTopController.MonthData focus_purchase_month;
		public int[]							target_present_box_ids;
		public int								present_max;
		public int								present_history_max;
		public List<PresentContents>	present_contents;
		public PresentMail[]					present_mails;
		public List<PresentContents>	present_contents_history;
		public PresentMail[]					present_mails_history;
		public ResponseData_BankInit			bank_data;
		public PaymentMaster					bank_peyment_master;
		public CommonPaymentSelectConfirmDialog.OnClickDelegate	bank_open_confirm_callback;
		public ResponseData_Short_RankingInit	short_ranking_data;
		
		//===========================================
		//
		//	public Methods
		//
		//===========================================

		public List<ProfileDataGroup> profile_list 
		{
			get 
			{
				// Creating the list lazily means profile_list is never null, so the lookups below
				// can run on a fresh param without a check.
				if(m_profile_list == null)
				{
					m_profile_list = new List<ProfileDataGroup>();
				}
				return m_profile_list;
			}
		}

		public ProfileDataGroup FocusProfile
		{
			get 
			{
				// Returns the first cached profile whose user_id equals target_user_id, or null
				// when none matches or the cache is empty.
				for(int i = 0, max = profile_list.Count;i < max;i ++)
				{
					if(profile_list[i].user_id == target_user_id)
					{
						return profile_list[i];
					}
				}
			
				return null;
			}
		}

		public int FocusProfileKey
		{
			get 
			{
				// Uses the same search as FocusProfile but gives the index, or -1 when there is no
				// match; callers use a negative result to decide between appending and replacing.
				for(int i = 0, max = profile_list.Count;i < max;i ++)
				{
					if(profile_list[i].user_id == target_user_id)
					{
						return i;
					}
				}
			
				return -1;
			}
		}

		/// <summary>
		/// Gives the index of the first profile with the given user_id, or -1 if none; the
		/// FriendDataUpdate methods use it to skip profiles that are not cached.
		/// </summary>
		public int GetProfileKey(int user_id)
		{
			for(int i = 0, max = profile_list.Count;i < max;i ++)
			{
				if(profile_list[i].user_id == user_id)
				{
					return i;
				}
			}
			
			return -1;
		}
		
		public void SortPresentList()
		{
			if(present_contents == null) { return; }

			// The comparer subtracts a from b, which sorts by descending present_box_id: ids 3, 7,
			// 5 end up as 7, 5, 3. A null list is left alone.
			present_contents.Sort(delegate(PresentContents a, PresentContents b) 
			{ 
				return b.present_box_id - a.present_box_id;
			});
		}
		
		public void SortPresentHistoryList()
		{
			if(present_contents_history == null) { return; }
			
			present_contents_history.Sort(delegate(PresentContents a, PresentContents b) 
			{ 
				// Newest receive_date comes first. When two dates are equal the larger
				// present_box_id goes first, so ids 10 and 12 with the same date sort as 12, 10.
				int diff_time = b.receive_date - a.receive_date;
				
				if(diff_time == 0)
				{
					if(b.present_box_id > a.present_box_id)
					{
						return 1;
					}
					else if(b.present_box_id < a.present_box_id)
					{
						return -1;
					}
					else
					{
						return 0;
					}
				}
				else
				{
					return diff_time;
				}
			});
		}
	}

	//===============================================================================
	// Delegate
	//===============================================================================
	public delegate void FriendActionCallbackDelegate(PersonDataGroup[] person_data_list);
	/// <summary>
	/// Matches ExecuteAddFollowAction and the two delete methods, which OpenMenuCore gives to the
	/// friend list so the list can start an action and receive the updated person array.
	/// </summary>
	public delegate void FriendActionDelegate(int target_user_id, FriendActionCallbackDelegate callback);

	//===================================================
	// public methods(AppSceneBase Imprement)
	//===================================================

	//===============================================================================
    // SceneControlParameter
	//===============================================================================
	private MenuMenuManager.ProfileCommentDelegate m_ProfileCommentDelegate;
	private MenuFavoritePartyDialog.OnPartyClickDelegate m_PartyDelegate;

	public static MenuSceneParam Param 
	{
		get 
		{
			// The cast holds because CreateSceneControlParam always creates a MenuSceneParam.
			return (MenuSceneParam)CtrlParam;
		}
		set
		{
			CtrlParam = value;
		}
	}
	private MenuMenuManager MenuManager 
	{
		get 
		{
			// The cast holds because CreateMenuManager returns a MenuMenuManager.
			return (MenuMenuManager)m_MenuManager;
		}
	}

	public MenuMenuManager.ProfileCommentDelegate ProfileCommentDelegate
	{
		set { m_ProfileCommentDelegate = value; }
		get { return m_ProfileCommentDelegate; }
	}

	public MenuFavoritePartyDialog.OnPartyClickDelegate PartyDelegate
	{
		set { m_PartyDelegate = value; }
		get { return m_PartyDelegate; }
	}

	/// <summary>
	/// One-shot action run after a network step succeeds; every consumer here clears it after
	/// handing it on or running it.
	/// </summary>
	public System.Action NetworkSuccessFunc{ get; set; }

	protected override IEnumerator Initialize()
	{
		switch((MenuType)CurrentMenuID)
		{
		case MenuType.Profile:
		{
			// A target_user_id of 0 means the player's own profile, so it is replaced with
			// RuntimeData.UserID before the request.
			if(Param.target_user_id == 0)
			{
				Param.target_user_id = RuntimeData.UserID;
			}
			
			yield return StartCoroutine(RequestProfileInit());

			break;
		}
		case MenuType.PurchaseHistory:
		{
			// Purchase history is fetched only when the param has none yet, so reopening the menu
			// reuses the array already stored.
			if(Param.purchase_history_list == null)
			{
				yield return StartCoroutine(RequestGetPurchaseHistory());
			}
			break;
		}
		case MenuType.Friend:
		{
			// A list that is already there is swapped for an empty one so the AddRange in
			// RequestFriendInit does not pile onto old entries; a null list is created by the
			// response handler.
			if(Param.friend_data_list != null)
			{
				Param.friend_data_list = new List<PersonDataGroup>();
			}
			yield return StartCoroutine(RequestFriendInit());

			break;
		}
		case MenuType.PresentBox:
		{
			// Same handling as the friend list: an existing present list is emptied before the
			// fetch appends to it, and a null one is created in RequestGetPresentBox.
			if(Param.present_contents != null)
			{
				Param.present_contents = new List<PresentContents>();
			}

			yield return StartCoroutine(RequestGetPresentBox());

			break;
		}
		case MenuType.Bank:
			yield return StartCoroutine( RequestBankInit() );
			break;
		case MenuType.ShortRanking:
			yield return StartCoroutine(RequestShort_RankingInit());
			break;
		}
	}

	protected override MenuManager CreateMenuManager()
	{
		return new MenuMenuManager();
	}

	protected override SceneControlParam CreateSceneControlParam()
	{
		return new MenuSceneParam();
	}

	protected override bool OpenMenuCore(int menuID)
	{
		// Returns false for any menu ID it does not open, and true once the manager has been asked
		// to open one.
		switch((MenuType)menuID)
		{
		case MenuType.Profile:
		{
			// A cached focus profile opens at once; without one, the profile is fetched first and
			// opened from NetworkSuccessFunc when the response arrives.
			if(Param.FocusProfileKey >= 0)
			{
				MenuManager.OpenProfile(Param.FocusProfile);
			}
			else
			{
				StartCoroutine(OpenProfileWithWaitForProfileInit());
			}
			
			break;
		}
		case MenuType.PurchaseHistory:
		{
			MenuManager.OpenPurchaseHistory(Param.purchase_history_list);
			break;
		}	
		case MenuType.Friend:
		{
			MenuFriendListController.Data data = new MenuFriendListController.Data();
			
			// The controller gets an array copy of the list; later changes reach it through the
			// callback, which always passes a fresh ToArray.
			data.person_data_list		= Param.friend_data_list.ToArray();
			data.follow_max 			= Param.follow_max;
			data.follower_max 			= Param.follower_max;

			// The follow callbacks lead back into this scene, where each one arms
			// NetworkSuccessFunc and opens the matching dialog.
			data.add_follow_func 		= ExecuteAddFollowAction;
			data.delete_follow_func 	= ExecuteDeleteFollowAction;
			data.delete_follower_func 	= ExecuteDeleteFollowerAction;

			data.friend_search_func 		= RequestFriendSearchAndOpenProfile;
			data.open_profile_func			= ExecuteOpenProfile;

			MenuManager.OpenFriendList(data);
			break;
		}
		case MenuType.PresentBox:
		{
			MenuManager.OpenPresentList(Param.present_max, Param.present_history_max);
			break;
		}
		case MenuType.Bank:
			MenuManager.OpenBank( Param.bank_data );
			break;
		case MenuType.ShortRanking:
			MenuManager.OpenShortRanking(Param.short_ranking_data);
			break;
		case MenuType.News:
			MenuManager.OpenInfomationDialog();
			break;
		default:
			return false;
		}

		return true;
	}

	protected override bool OpenDialogCore(int menuID)
	{
		switch((MenuType)menuID)
		{
		case MenuType.SelectFavoritePerty:
		{
			// The favourite party dialog reads FocusProfile, so a profile for target_user_id has
			// to be cached before this ID is opened.
			MenuManager.OpenFavoritePartyDialog(Param.FocusProfile.party_data_group.Convert(), PartyDelegate);
			break;
		}
		case MenuType.ProfileUpdateComment:
		{
			MenuManager.OpenProfileCommentDialog(Param.FocusProfile.profile_comment, ProfileCommentDelegate);
			break;
		}
		case MenuType.AddFollow:
		{
			// The manager is given the stored completion action, and clearing it right away keeps
			// a later request from running it a second time.
			MenuManager.ExecuteAddFollow(Param.target_user_id, NetworkSuccessFunc);
			NetworkSuccessFunc = null;
			break;
		}
		case MenuType.DeleteFollow:
		{
			MenuManager.ExecuteDeleteFollow(Param.target_user_id, NetworkSuccessFunc);
			NetworkSuccessFunc = null;
			break;
		}
		case MenuType.DeleteFollower:
		{
			MenuManager.ExecuteDeleteFollower(Param.target_user_id, NetworkSuccessFunc);
			NetworkSuccessFunc = null;
			break;
		}
		case MenuType.CharaInfo:
		{
			PartyData package_data = AppUtil.GetFavoritePartyData(Param.FocusProfile.party_data_group.Convert());
			// Shows the first unit of the focused profile's favourite party; the last argument is
			// true only when that profile belongs to the current user.
			MenuManager.OpenCharaInfoDialog( VelveRix.TextData.GetText (50100), package_data.UnitList[0], Param.FocusProfile.user_id == RuntimeData.UserID );
			break;
		}
		case MenuType.PurchaseHistoryDetail:
		{
			MenuManager.OpenPurchaseMonthClassificationDialog(Param.focus_purchase_month);
			break;
		}		
		case MenuType.PresentRecieve:
			// The same one-shot handoff as the follow dialogs, applied to the present box ids
			// chosen in target_present_box_ids.
			MenuManager.ExecutePresentReceive(Param.target_present_box_ids, NetworkSuccessFunc);
			NetworkSuccessFunc = null;
			break;
		case MenuType.BankOpenConfirm:
			MenuManager.OpenBankOpenConfirmDialog(Param.bank_peyment_master, Param.bank_open_confirm_callback);
			break;
		default:
			return false;
		}

		return true;
	}

	//===========================================
	//
	//	public Function
	//
	//===========================================
	public IEnumerator OpenProfileWithWaitForProfileInit()
	{
		// The callback is set before the request starts, so the RequestProfileInit response
		// handler stores the profile first and then opens it.
		NetworkSuccessFunc = delegate()
		{
			MenuManager.OpenProfile(Param.FocusProfile);
		};
		
		yield return StartCoroutine(RequestProfileInit());
	}

	public void FriendDataUpdateAtAddFollow(int target_user_id)
	{

		if(Param.friend_data_list != null)
		{
	
			bool is_already_added = false;

			// A target of 0 skips the search, which leaves is_already_added false and leads to the
			// append below.
			if(target_user_id != 0)
			{
				for(int i = 0, max = Param.friend_data_list.Count;i < max;i ++)
				{
					if(Param.friend_data_list[i].user_id == target_user_id)
					{
						Param.friend_data_list[i].is_follow = true;
						is_already_added = true;
						break;
					}
				}
			}

			if(is_already_added == false)
			{
				// The appended entry is the focused profile converted to person data, which fits
				// here because ExecuteAddFollowAction sets target_user_id to this user before the
				// request.
				PersonDataGroup person_data = Param.profile_list[Param.FocusProfileKey].GetConvertPersonData();

				Param.friend_data_list.Add(person_data);
			}
		} 


		// The cached profile, if there is one, is marked as followed and its follower_num goes up
		// by one, so 4 followers becomes 5 and the profile view agrees with the friend list.
		int profile_key = Param.GetProfileKey(target_user_id);
		if(0 <= profile_key)
		{
			Param.profile_list[profile_key].is_follow = true;
			Param.profile_list[profile_key].follower_num ++;
		}
	}

	public void FriendDataUpdateAtDeleteFollow(int target_user_id)
	{
		if(target_user_id != 0)
		{
			// Only the matching friend entry's is_follow flag is cleared, and the entry stays in
			// the list.
			for(int i = 0, max = Param.friend_data_list.Count;i < max;i ++)
			{
				if(Param.friend_data_list[i].user_id == target_user_id)
				{
					Param.friend_data_list[i].is_follow = false;
					break;
				}
			}
		}

		int profile_key = Param.GetProfileKey(target_user_id);
		if(0 <= profile_key)
		{
			Param.profile_list[profile_key].is_follow = false;
			// Lowers the cached profile's follower_num by one to match the unfollow.
			Param.profile_list[profile_key].follower_num --;
		}
	}

	public void FriendDataUpdateAtDeleteFollower(int target_user_id)
	{
		if(target_user_id != 0)
		{
			for(int i = 0, max = Param.friend_data_list.Count;i < max;i ++)
			{
				if(Param.friend_data_list[i].user_id == target_user_id)
				{
					// Clears is_follower on the first friend entry with this user_id and keeps the
					// entry.
					Param.friend_data_list[i].is_follower = false;
					break;
				}
			}
		}
		
		int profile_key = Param.GetProfileKey(target_user_id);
		if(0 <= profile_key)
		{
			Param.profile_list[profile_key].is_follower = false;
			// Lowers the cached profile's follow_num by one after the follower is removed.
			Param.profile_list[profile_key].follow_num --;
		}
	}

	public void ExecuteOpenProfile(int target_user_id)
	{
		// Changing target_user_id first makes OpenMenuCore look up or fetch this user's profile.
		Param.target_user_id = target_user_id;
		OpenMenu((int)MenuType.Profile);
	}

	public void ExecuteAddFollowAction(int target_user_id, FriendActionCallbackDelegate friend_action_callback)
	{
		// Order matters: the callback is armed, then the target is set, then the dialog is opened.
		// OpenDialogCore reads both values and passes the callback to the manager, and the friend
		// list is only updated after the network step has succeeded.
		NetworkSuccessFunc = delegate()
		{
			FriendDataUpdateAtAddFollow(target_user_id);
			friend_action_callback(Param.friend_data_list.ToArray());
		};

		Param.target_user_id = target_user_id;
		OpenDialog((int)MenuType.AddFollow);
	}

	public void ExecuteDeleteFollowAction(int target_user_id, FriendActionCallbackDelegate friend_action_callback)
	{
		NetworkSuccessFunc = delegate()
		{
			FriendDataUpdateAtDeleteFollow(target_user_id);
			friend_action_callback(Param.friend_data_list.ToArray());
		};

		Param.target_user_id = target_user_id;
		OpenDialog((int)MenuType.DeleteFollow);
	}
	
	public void ExecuteDeleteFollowerAction(int target_user_id, FriendActionCallbackDelegate friend_action_callback)
	{
		NetworkSuccessFunc = delegate()
		{
			FriendDataUpdateAtDeleteFollower(target_user_id);
			friend_action_callback(Param.friend_data_list.ToArray());
		};

		Param.target_user_id = target_user_id;
		OpenDialog((int)MenuType.DeleteFollower);
	}

	//===========================================
	//
	//	通信
	//
	//===========================================
	public IEnumerator RequestProfileInit()
	{
		RequestData_ProfileInit req = 
			new RequestData_ProfileInit();
		req.target_user_id	= Param.target_user_id;
		
		VelveRix.DWDebug.Log("RequestProfileInit : \"user_id\":{0},\"target_user_id\":{1}"
							            ,req.user_id
							            ,req.target_user_id);

		// The coroutine waits for the send to finish, which lets Initialize and
		// OpenProfileWithWaitForProfileInit go on only after the handler has run.
		yield return AppHttpRequest.Send(
			APINames.PROFILE_INIT,
			req,
			delegate(ResponseData_ProfileInit response)
			{
				// A new profile is appended and an already cached one is replaced in place at its
				// index, so the cache never holds two entries for the focused user.
				if(Param.FocusProfileKey < 0)
				{
					Param.profile_list.Add(response.profile_data_group);
				}
				else
				{
					Param.profile_list[Param.FocusProfileKey] = response.profile_data_group;
				}

				if(NetworkSuccessFunc != null)
				{
					// The action is run and then cleared, so one that
					// OpenProfileWithWaitForProfileInit set up opens the profile only once.
					NetworkSuccessFunc();
					NetworkSuccessFunc = null;
				}
			}
			);
	}

	public IEnumerator RequestGetPurchaseHistory()
	{
		RequestData_MenuGetPurchaseHistory req = new RequestData_MenuGetPurchaseHistory();
		
		yield return AppHttpRequest.Send(
			APINames.MENU_GETPURCHASEHISTORY,
			req,
			delegate(ResponseData_MenuGetPurchaseHistory response)
			{
				Param.purchase_history_list = response.purchase_history_list;
			}
			);
	}

	public IEnumerator RequestFriendInit()
	{
		RequestData_FriendInit req = 
			new RequestData_FriendInit();
		
		yield return AppHttpRequest.Send(
			APINames.FRIEND_INIT,										
			req,										
			delegate(ResponseData_FriendInit response)
			{
				// A null list is created here; Initialize empties an existing list before the
				// request, and the response entries are then appended.
				if(Param.friend_data_list == null)
				{
					Param.friend_data_list = new List<PersonDataGroup>();
				}

				Param.follow_max 				= response.follow_max;
				Param.follower_max 				= response.follower_max;
				
				// A null friend group adds nothing, but follow_max and follower_max are still
				// updated.
				if(response.friend_data_group != null)
				{
					Param.friend_data_list.AddRange(response.friend_data_group);
				}
			}
			);
	}
	
	public void RequestFriendSearchAndOpenProfile(string friend_code)
	{
		RequestData_FriendSearch req = 
			new RequestData_FriendSearch();
		req.friend_code	= friend_code;
		
		// The send is not yielded; everything happens in the response handler, which focuses the
		// found user and opens their profile menu.
		AppHttpRequest.Send (
			APINames.FRIEND_SEARCH,
			req,
			delegate(ResponseData_FriendSearch response)
			{
				Param.target_user_id = response.profile_data_group.user_id;

				// The found profile is cached only when that user is not cached yet, and an
				// existing cached entry is kept as it is.
				if(Param.FocusProfileKey < 0)
				{
					Param.profile_list.Add(response.profile_data_group);
				}

				OpenMenu((int)MenuType.Profile);
			}
			);
	}
	
	public IEnumerator RequestGetPresentBox(bool is_received = false)
	{
		RequestData_HomeGetPresentBox req = new RequestData_HomeGetPresentBox();
		
		req.received = is_received;

		yield return AppHttpRequest.Send(
			APINames.HOME_GETPRESENTBOX,
			req,
			delegate(ResponseData_HomeGetPresentBox response)
			{
				// is_received picks the store: true fills the received history, and false fills
				// the list of presents still waiting to be claimed.
				if(is_received == true)
				{
					if(Param.present_contents_history == null)
					{
						Param.present_contents_history = new List<PresentContents>();
					}

					// Contents are appended only when both contents and mail are present, because
					// each entry takes its subject from the mail array.
					if(response.contents != null && response.mail != null)
					{
						Param.present_contents_history.AddRange(response.contents);
						Param.present_mails_history = response.mail;
						
						// The loop runs over the whole list, entries from earlier fetches
						// included, and applies the newest mail array to each one and marks it
						// received and read.
						for(int i = 0, max = Param.present_contents_history.Count;i < max;i ++)
						{
							Param.present_contents_history[i].ApplySubjectByMail(Param.present_mails_history);
							Param.present_contents_history[i].is_received = is_received;
							Param.present_contents_history[i].is_read = true;
						}
					} 
					Param.SortPresentHistoryList();
				}
				else
				{
					if(Param.present_contents == null)
					{
						Param.present_contents = new List<PresentContents>();
					}

					if(response.contents != null && response.mail != null)
					{
						Param.present_contents.AddRange(response.contents);
						Param.present_mails = response.mail;
						
						// Unclaimed entries get their subject and is_received false here, and
						// their is_read value is left as it was.
						for(int i = 0, max = Param.present_contents.Count;i < max;i ++)
						{
							Param.present_contents[i].ApplySubjectByMail(Param.present_mails);
							Param.present_contents[i].is_received = is_received;
						}
					} 
					Param.SortPresentList();
				}

				// Both maximum counts are copied from every response, whichever list the response
				// was for.
				Param.present_max = response.present_max;
				Param.present_history_max = response.present_history_max;
			}
			);
	}

	public IEnumerator RequestBankInit()
	{
		// 接続
		RequestData_BankInit req = 
			new RequestData_BankInit();

		yield return AppHttpRequest.Send(
			APINames.BANK_INIT,										
			req,										
			delegate(ResponseData_BankInit response)
			{
			// The whole response is stored, and OpenMenuCore passes it to OpenBank.
			Param.bank_data = response;
			}
			);
	
	}
	
	// ランキング初期化要求
	public IEnumerator RequestShort_RankingInit()
	{
		var req = new RequestData_Short_RankingInit();
		yield return AppHttpRequest.Send(
			APINames.SHORT_RANKING_INIT,
			req,
			delegate(ResponseData_Short_RankingInit response)
			{
				// The whole response is stored, and OpenMenuCore passes it to OpenShortRanking.
				Param.short_ranking_data = response;
			}
			);
	}
}
