/*
 * Builds the quest, stage and mission view objects from master data and play records.
 * QuestDataGroup.Convert first converts all world missions once, then makes one StageData per
 * stage master with its attributes, play record and missions joined in by stage_id. It then groups
 * the stages into QuestData by quest_id and sorts the quests. MissionDataGroup has a per-stage
 * world conversion and an event conversion that also carries achievement records. Completion flags
 * flow upward: MissionContentsData marks its missions, StageData combines its contents, and
 * QuestData combines its stages. RankingUserListGroup pairs ranking entries with person data by
 * user id.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class QuestDataGroup
{
	/// <summary>
	/// クエストマスターデータ
	/// </summary>
	public QuestMaster[] quest_list;

	/// <summary>
	/// ステージマスターデータ
	/// </summary>
	public StageMaster[] stage_list;

	/// <summary>
	/// ステージプレイ情報
	/// </summary>
	public StagePlayData[] play_stage;

	/// <summary>
	/// ミッションをまとめたデータグループ
	/// </summary>
	public MissionDataGroup mission_data_group;

	/// <summary>
	/// ステージ特攻情報
	/// </summary>
	public StageAttributeMaster[] attribute_list;

	public QuestDataGroup()
	{
	}

	public QuestData[] Convert()
	{
		// Missing quest or stage masters give null rather than an empty array. Missing play data,
		// attributes or missions only leave those parts null.
		if( quest_list == null || stage_list == null )
		{
			return null;
		}
		// Missions are converted once for every stage and filtered per stage below, which avoids
		// rescanning the raw mission arrays for each stage. The result is null when there is no
		// mission group or it lacks masters or conditions.
		MissionContentsData[] convert_mission_data = ( mission_data_group == null ) ? null : mission_data_group.Convert( stage_list );
		List<StageData> stage_data_list = new List<StageData>();
		foreach( StageMaster master in stage_list )
		{
			// FindAll collects every attribute row for the stage and may return an empty array.
			// Find returns only the first play record, or null when there is none.
			StageAttributeMaster[] att_data = ( attribute_list == null ) ? null : Array.FindAll( attribute_list, ( StageAttributeMaster x ) => { return x.stage_id == master.stage_id; } );
			StagePlayData play_data = ( play_stage == null ) ? null : Array.Find( play_stage, ( StagePlayData x ) => { return x.stage_id == master.stage_id; } );
			MissionContentsData[] mission_data = ( convert_mission_data == null ) ? null : Array.FindAll( convert_mission_data, ( MissionContentsData x ) => { return x.StageID == master.stage_id; } );
			StageData stage = new StageData( master, att_data, play_data, mission_data );
			if( stage != null )
			{
				stage_data_list.Add( stage );
			}
		}
		List<QuestData> quest_data_list = new List<QuestData>();
		foreach( QuestMaster master in quest_list )
		{
			// A stage is attached only to the quest whose quest_id matches its own. A stage whose
			// quest_id matches no quest master is dropped from the result.
			StageData[] stage_data = Array.FindAll( stage_data_list.ToArray(), ( StageData x ) => { return x.Master.quest_id == master.quest_id; } );
			QuestData quest = new QuestData( master, stage_data );
			if( quest != null )
			{
				quest_data_list.Add( quest );
			}
		}
		// The comparer subtracts a from b, so the order is descending: order_no values 1, 3, 2
		// come out as 3, 2, 1. List.Sort is unstable, so quests with equal order_no can come out
		// in any order.
		quest_data_list.Sort( ( QuestData a, QuestData b ) => { return b.Master.order_no - a.Master.order_no; } );//Master "order_no" Desc.
		return quest_data_list.ToArray();
	}
}

/// <summary>
/// ミッションデータをまとめたクラス
/// </summary>
public class MissionDataGroup
{
	/// <summary>
	/// ミッションマスター配列
	/// </summary>
	public MissionMaster[] mission_list;

	/// <summary>
	/// クリア情報配列
	/// </summary>
	public MissionClearData[] clear_mission;

	/// <summary>
	/// ミッション条件マスター配列
	/// </summary>
	public MissionConditionMaster[] mission_condition;

	/// <summary>
	/// 報酬マスター配列
	/// </summary>
	public RewardData[] reward_list;

	public MissionDataGroup()
	{
	}

	/// <summary>
	/// ワールドミッション用のコンバート
	/// </summary>
	/// <returns>ミッションコンテンツ配列</returns>
	public MissionContentsData[] Convert( StageMaster[] _stage_list )
	{
		if( _stage_list == null || mission_list == null || mission_condition == null )
		{
			return null;
		}
		// These in-place sorts put each stage's missions and each condition's rows next to each
		// other. The FindIndex-then-scan loops below depend on that: they take the first match and
		// stop at the first different id. The sorts reorder the public arrays themselves.
		Array.Sort( mission_list, ( MissionMaster x,MissionMaster y ) => { return x.stage_id - y.stage_id; } );
		Array.Sort( mission_condition, ( MissionConditionMaster x, MissionConditionMaster y ) => { return x.condition_id - y.condition_id; } );
		if( clear_mission != null )
		{
			Array.Sort( clear_mission, ( MissionClearData x, MissionClearData y ) => { return x.stage_id - y.stage_id; } );
		}

		List<MissionContentsData> contents_data_list = new List<MissionContentsData>();
		foreach( StageMaster stage in _stage_list )
		{
			int find_index = -1;
			List<MissionClearData> clear_mission_list = new List<MissionClearData>();
			if( clear_mission != null )
			{
				// For example, clear stage_ids sorted as [1,2,2,3] with stage 2 give index 1. The
				// loop collects indices 1 and 2 and stops at the 3.
				find_index = Array.FindIndex<MissionClearData>( clear_mission, ( MissionClearData x ) => { return x.stage_id == stage.stage_id; } );//Indexの取得
				if( find_index != -1 )
				{
					for( int i = find_index; i < clear_mission.Length; i++ )
					{
						if( clear_mission[i].stage_id != stage.stage_id )
						{
							break;//stageIDが変わったら終了
						}
						clear_mission_list.Add( clear_mission[i] );
					}
				}
			}
			List<MissionMaster> master_list = new List<MissionMaster>();
			find_index = Array.FindIndex<MissionMaster>( mission_list, ( MissionMaster x ) => { return x.stage_id == stage.stage_id; } );//Indexの取得
			if( find_index != -1 )
			{
				for( int i = find_index; i < mission_list.Length; i++ )
				{
					if( mission_list[i].stage_id != stage.stage_id )
					{
						break;//stageIDが変わったら終了
					}
					master_list.Add( mission_list[i] );
				}
			}

			// Each mission master of the stage becomes one MissionContentsData, but only when at
			// least one condition row has its condition_id. Masters without conditions produce
			// nothing.
			if( master_list.Count > 0 )
			{
				foreach( MissionMaster master in master_list )
				{
					List<MissionData> contents_data = new List<MissionData>();
					find_index = Array.FindIndex<MissionConditionMaster>( mission_condition, ( MissionConditionMaster x ) => { return x.condition_id == master.condition_id; } );
					if( find_index != -1 )
					{
						for( int i = find_index; i < mission_condition.Length; i++ )
						{
							if( mission_condition[i].condition_id != master.condition_id )
							{
								break;//条件IDが変わったら終了
							}
							// One MissionData is made per condition row, and each one filters
							// reward_list down to that condition's reward_id.
							contents_data.Add( new MissionData( master, mission_condition[i], reward_list ) );
						}

						// The clear record is looked up only among this stage's clear records and
						// is matched by mission type. It is null when the mission has never been
						// cleared. World missions get no achievement list.
						MissionClearData clear = clear_mission_list.Find( ( MissionClearData x ) => { return x.mission_type == master.mission_type; } );
						contents_data_list.Add( new MissionContentsData( stage.stage_id, master.mission_type, clear, null, contents_data.ToArray() ) );
					}
				}
			}
		}
		return contents_data_list.ToArray();
	}

	/// <summary>
	/// イベントミッション用のコンバート
	/// </summary>
	/// <returns>ミッションコンテンツ配列</returns>
	public MissionContentsData[] Convert( MissionAchievementData[] _achievement_list )
	{
		// Unlike the world conversion, this needs no stage list and leaves mission_list and
		// clear_mission unsorted. Only the condition array is sorted, for the same contiguous
		// scan.
		if( mission_list == null || mission_condition == null )
		{
			return null;
		}
		Array.Sort( mission_condition, ( MissionConditionMaster x, MissionConditionMaster y ) => { return x.condition_id - y.condition_id; } );
		// Every contents entry is tagged with the stage_id of the first mission master. The 0
		// fallback is used only when the list is empty, and then the loop adds nothing.
		int stage_id = ( mission_list.Length > 0 ) ? mission_list[0].stage_id : 0;
		List<MissionContentsData> contents_data_list = new List<MissionContentsData>();
		int find_index = -1;
		if( mission_list.Length > 0 )
		{
			foreach( MissionMaster master in mission_list )
			{
				find_index = Array.FindIndex<MissionConditionMaster>( mission_condition, ( MissionConditionMaster x ) => { return x.condition_id == master.condition_id; } );
				if( find_index != -1 )
				{
					List<MissionData> contents_data = new List<MissionData>();
					for( int i = find_index; i < mission_condition.Length; i++ )
					{
						if( mission_condition[i].condition_id != master.condition_id )
						{
							break;
						}
						contents_data.Add( new MissionData( master, mission_condition[i], reward_list ) );
					}
					// Clear records are searched across the whole clear_mission array by
					// mission_type alone. The first record of that type wins, whatever its stage.
					MissionClearData clear = (clear_mission == null) ? null : Array.Find( clear_mission, ( MissionClearData x ) => { return x.mission_type == master.mission_type; } );
					// The whole achievement array is passed to every entry. MissionContentsData
					// picks out the records that match each mission's type and rank.
					contents_data_list.Add( new MissionContentsData( stage_id, master.mission_type, clear, _achievement_list, contents_data.ToArray() ) );
				}
			}
		}
		return contents_data_list.ToArray();
	}
}

#region Data

/// <summary>
/// クエストデータインスタンス
/// </summary>
public class QuestData
{
	//Private
	private QuestMaster m_Master;
	private StageData[] m_StageList;
	/// <summary>クエスト内の全てのすてーじをクリアしたか</summary>
	private bool m_IsClear;
	/// <summary>クエスト内の全てのすてーじを達成したか</summary>
	private bool m_IsComplete;
	private RankingEventBonus m_RankingEventBonus;

	/// <summary>
	/// インスタンスを生成します
	/// </summary>
	public QuestData( QuestMaster _master, StageData[] _stage_list )
	{
		SetData( _master, _stage_list );
	}

	//Public Get
	public QuestMaster Master { get { return this.m_Master; } }
	public StageData[] StageList { get { return this.m_StageList; } }
	/// <summary>
	/// True as soon as any stage has never been played. A quest with no stage array is never new.
	/// </summary>
	public bool IsNew
	{
		get
		{
			if (m_StageList == null)
			{
				return false;
			}
			foreach (StageData stage in m_StageList)
			{
				if (stage.IsNew)
				{
					return true;
				}
			}
			return false;
		}
	}
	public bool IsClear { get { return this.m_IsClear; } }
	public bool IsComplete { get { return this.m_IsComplete; } }
	/// <summary>
	/// Concatenates the attribute rows of all stages in stage order and skips stages that have
	/// none. Iterating m_StageList requires it to be non-null.
	/// </summary>
	public StageAttributeMaster[] StageAttributeMasterList
	{
		get
		{
			List<StageAttributeMaster> att_list = new List<StageAttributeMaster>();
			foreach( StageData stage in m_StageList )
			{
				if( stage.AttributeMasterList != null )
				{
					att_list.AddRange( stage.AttributeMasterList );
				}
			}
			return att_list.ToArray();
		}
	}
	public RankingEventBonus RankingEventBonus { get { return m_RankingEventBonus; } set { m_RankingEventBonus = value; } }

	/// <summary>
	/// データをセットします
	/// </summary>
	public void SetData( QuestMaster _master, StageData[] _stage_list )
	{
		m_Master = _master;
		m_StageList = _stage_list;
		// Stages are sorted in place, ascending by order_no. In QuestDataGroup.Convert the array
		// is a fresh FindAll result, so no shared array is reordered.
		Array.Sort( this.m_StageList, ( StageData x, StageData y ) => { return x.Master.order_no - y.Master.order_no; } );
		// Both flags start true, so a quest with an empty stage array counts as cleared and
		// complete.
		this.m_IsClear = true;
		this.m_IsComplete = true;
		if( this.m_StageList == null )
		{
			return;
		}
		foreach( StageData stage in this.m_StageList )
		{
			// The first uncleared stage makes the quest both uncleared and incomplete and ends the
			// scan. A cleared but incomplete stage lowers only m_IsComplete. For example, stages
			// [cleared+complete, cleared+incomplete] give IsClear true and IsComplete false. Null
			// entries are skipped.
			if( stage != null && !stage.IsClear )
			{
				this.m_IsClear = false;
				this.m_IsComplete = false;
				break;
			}
			if( stage != null && !stage.IsComplete )
			{
				this.m_IsComplete = false;
			}
		}
	}

	/// <summary>
	/// 指定したステージIDのステージデータを参照します
	/// </summary>
	public StageData GetStageData( int _stage_id )
	{
		if( this.m_StageList == null )
		{
			return null;
		}
		foreach( StageData data in this.m_StageList )
		{
			// Returns the first stage whose master has the requested id. An unknown id gives null.
			if (data.Master.stage_id == _stage_id)
			{
				return data;
			}
		}
		return null;
	}
}

/// <summary>
/// ステージデータインスタンス
/// </summary>
public class StageData
{
	//Private
	private StageMaster m_Master;
	private StageAttributeMaster[] m_AttributeMasterList;
	private StagePlayData m_PlayData;
	private Dictionary<int, MissionContentsData> m_MissionDict;
	private bool m_IsComplete;

	/// <summary>
	/// インスタンスを生成します
	/// </summary>
	public StageData( StageMaster _master, StageAttributeMaster[] _attList, StagePlayData _play_data, MissionContentsData[] _mission_list )
	{
		SetData( _master, _attList, _play_data, _mission_list );
	}

	//Public Get
	public StageMaster Master{ get{ return this.m_Master; } }
	public StageAttributeMaster[] AttributeMasterList { get { return this.m_AttributeMasterList; } }
	public StagePlayData PlayData { get { return this.m_PlayData; } }
	/// <summary>
	/// Returns null, not an empty array, when no missions were ever set. Callers must check for
	/// null, and the order of the dictionary's values is unspecified.
	/// </summary>
	public MissionContentsData[] MissionContentsList { get { return this.m_MissionDict == null ? null : this.m_MissionDict.Values.ToArray(); } } // == null で判定します
	/// <summary>
	/// A stage with no play record counts as new and not cleared. Being cleared needs at least one
	/// clear.
	/// </summary>
	public bool IsNew{ get{ return this.m_PlayData == null || this.m_PlayData.play_count == 0 ;} }
	public bool IsClear{ get{ return this.m_PlayData != null && this.m_PlayData.clear_count > 0 ;} }
	public int PlayCount{ get{ return this.m_PlayData != null ? this.m_PlayData.play_count : 0 ;} }
	public bool IsUnLock { get{ return this.m_Master.is_release;} }
	public bool IsComplete { get{ return this.m_IsComplete; } }

	/// <summary>
	/// データをセットします
	/// </summary>
	public void SetData( StageMaster _master, StageAttributeMaster[] _attList, StagePlayData _play_data, MissionContentsData[] _mission_list )
	{
		this.m_Master = _master;
		this.m_AttributeMasterList = _attList;
		this.m_PlayData = _play_data;
		// Starts true, so a stage without missions counts as complete.
		this.m_IsComplete = true;
		if( _mission_list == null || _mission_list.Length == 0 )
		{
			return;
		}
		// The dictionary is kept across SetData calls and nothing is removed from it. Entries
		// added by an earlier call stay in place.
		if( this.m_MissionDict == null )
		{
			this.m_MissionDict = new Dictionary<int, MissionContentsData>();
		}
		for( int i = _mission_list.Length,j = 0; j < i; j++ )
		{
			int key = _mission_list[j].ContentsMissionType;
			// Only the first entry of each mission type is stored for lookup. A later duplicate is
			// not stored, but its IsComplete still affects m_IsComplete.
			if( !this.m_MissionDict.ContainsKey( key ) )
			{
				this.m_MissionDict.Add( key, _mission_list[j] );
			}
			if( !_mission_list[j].IsComplete )
			{
				this.m_IsComplete = false;
			}
		}
	}

	/// <summary>
	/// 指定したミッションコンテンツの取得
	/// </summary>
	public MissionContentsData GetMissionContents( int _mission_type )
	{
		// An unknown mission type, or a stage without missions, returns null.
		if( this.m_MissionDict == null || !this.m_MissionDict.ContainsKey( _mission_type ) )
		{
			return null;
		}
		return this.m_MissionDict[ _mission_type ];
	}
}

/// <summary>
/// ミッションデータアインスタンス
/// </summary>
public class MissionData
{
	//Private
	private MissionMaster m_Master;
	private MissionConditionMaster m_ConditionMaster;
	private RewardData[] m_RewardList;
	private bool m_IsClear;
	private bool m_IsCurrentClear;

	/// <summary>
	/// インスタンスを生成します
	/// </summary>
	public MissionData( MissionMaster _master, MissionConditionMaster _condition, RewardData[] _reward_list )
	{
		SetData( _master, _condition, _reward_list );
	}

	//Public Get
	public MissionMaster Master { get { return this.m_Master; } }
	public MissionConditionMaster ConditionMaster { get { return this.m_ConditionMaster; } }
	public RewardData[] RewardList { get { return this.m_RewardList; } }
	/// <summary>
	/// These setters are called by MissionContentsData.SetData, which decides both flags from the
	/// clear and achievement data.
	/// </summary>
	public bool IsClear { get { return this.m_IsClear; } set { this.m_IsClear = value; } }
	public bool IsCurrentClear { get { return this.m_IsCurrentClear; } set { this.m_IsCurrentClear = value; } }

	/// <summary>
	/// データをセットします
	/// </summary>
	public void SetData( MissionMaster _master, MissionConditionMaster _condition, RewardData[] _reward_list )
	{
		this.m_Master = _master;
		this.m_ConditionMaster = _condition;
		//条件Masterのreward_idで報酬を絞り込む
		this.m_RewardList = ( _reward_list == null ) ? null : Array.FindAll( _reward_list, ( RewardData x ) =>
		{
			// The lambda reads m_ConditionMaster, so the condition must be assigned before this
			// filter runs. When no reward matches, the result is an empty array; it is null only
			// when no reward list was given.
			return x.reward_id == this.m_ConditionMaster.reward_id;
		} );
	}
}

/// <summary>
/// ミッションコンテンツデータアインスタンス
/// ステージ単位で管理する
/// マスタデータ、データテーブルをここで合体
/// </summary>
public class MissionContentsData
{
	//Private
	private MissionClearData m_ClearData;
	private MissionAchievementData[] m_AchievementList;
	private MissionData[] m_MissionList;
	private int m_StageID;
	private int m_ContentsMissionType;
	private bool m_IsComplete;

	/// <summary>
	/// インスタンスを生成します
	/// </summary>
	public MissionContentsData( int _stage_id, int _type, MissionClearData _clear, MissionAchievementData[] _achievement_list, MissionData[] _mission_list )
	{
		SetData( _stage_id, _type, _clear, _achievement_list, _mission_list );
	}

	//Public Get
	public MissionClearData ClearData { get { return this.m_ClearData;	} }
	public MissionAchievementData[] AchievementList { get { return this.m_AchievementList;	} }
	public MissionData[] MissionList { get { return this.m_MissionList;	} }
	public int StageID { get { return this.m_StageID; } }
	public int ContentsMissionType { get { return this.m_ContentsMissionType; } }
	public bool IsComplete{ get{ return this.m_IsComplete;	} }

	/// <summary>
	/// データをセットします
	/// </summary>
	public void SetData( int _stage_id, int _type, MissionClearData _clear, MissionAchievementData[] _achievement_list, MissionData[] _mission_list )
	{
		m_StageID = _stage_id;
		m_ContentsMissionType = _type;
		m_ClearData = _clear;
		m_AchievementList = _achievement_list;
		m_MissionList = _mission_list;
		// An entry without missions counts as complete.
		m_IsComplete = true;
		if( m_MissionList == null || m_MissionList.Length == 0 )
		{
			return;
		}
		// Missions are sorted in place by ascending condition rank, so lower ranks come first.
		Array.Sort( m_MissionList, ( MissionData x,MissionData y ) =>
		{
			return x.ConditionMaster.rank - y.ConditionMaster.rank;
		} );
		foreach( MissionData mission in m_MissionList )
		{
			if( mission != null )
			{
				// A mission counts as cleared when its rank is at or below the rank in the clear
				// record. For example, a clear rank of 2 with missions ranked 1, 2 and 3 clears
				// the first two. The third stays uncleared, which makes the entry incomplete.
				bool is_clear = (m_ClearData != null) && (mission.ConditionMaster.rank <= m_ClearData.rank);
				mission.IsClear = (is_clear);
				// IsCurrentClear is true only when an achievement has the same mission type and
				// rank. World missions pass no achievement list, so for them it is always false.
				MissionAchievementData achievement = (m_AchievementList == null) ? null : Array.Find( this.m_AchievementList, ( MissionAchievementData x ) => {
					return x.mission_type == mission.Master.mission_type && x.rank == mission.ConditionMaster.rank;
				} );
				mission.IsCurrentClear = !(achievement == null);
				if( !is_clear )
				{
					m_IsComplete = false;
				}
			}
		}
	}
}

/// <summary>
/// ユーザー情報データ
/// </summary>
public class RankingUserListGroup
{
	private RankingUserData m_MyRankingData = null;
	private RankingUserData[] m_RankingDataList;

	public RankingUser my_ranking;
	public RankingUser[] ranking_list;
	public PersonDataGroup[] person_data_group_list;

	public RankingUserData MyRankingData { get { return m_MyRankingData; } }
	public RankingUserData[] RankingDataList { get { return m_RankingDataList; } }

	/// <summary>
	/// Fills MyRankingData and RankingDataList, which stay null until this runs. They also stay
	/// null when person_data_group_list is null.
	/// </summary>
	public void Convert()
	{
		if ( person_data_group_list == null )
		{
			return;
		}
		PersonDataGroup my_person_data_group = GetPersonDataGroup( my_ranking );
		if ( my_ranking != null && my_person_data_group != null )
		{
			m_MyRankingData = new RankingUserData( my_ranking, my_person_data_group );
		}

		if ( ranking_list == null )
		{
			// A missing ranking list gives an empty array, so callers can iterate without a null
			// check.
			m_RankingDataList = new RankingUserData[0];
			return;
		}

		//ランク順に並び替え
		Array.Sort( ranking_list, ( RankingUser x, RankingUser y ) => { return x.rank - y.rank; } );

		List<RankingUserData> ranking_data_list = new List<RankingUserData>();
		// Entries whose member has no matching person data are skipped, so the result can be
		// shorter than ranking_list. Because of the sort above, it is in ascending rank order.
		foreach ( RankingUser r in ranking_list )
		{
			PersonDataGroup person_data_group = GetPersonDataGroup( r );
			if ( r != null && person_data_group != null )
			{
 				ranking_data_list.Add( new RankingUserData( r, person_data_group ) );
			}
		}
		m_RankingDataList = ranking_data_list.ToArray();
	}

	private PersonDataGroup GetPersonDataGroup( RankingUser _user )
	{
		if ( _user == null )
		{
			return null;
		}
		if ( person_data_group_list == null )
		{
			return null;
		}
		foreach ( PersonDataGroup person_data_group in person_data_group_list )
		{
			// Person data is matched to a ranking entry by user_id equal to member, and the first
			// match wins.
			if ( person_data_group.user_id == _user.member )
			{
				return person_data_group;
			}
		}
		return null;
	}
}

/// <summary>
/// ランキングユーザーデータ
/// </summary>
public class RankingUserData
{
	private RankingUser m_RankingUser;
	private PersonDataGroup m_PersonData;

	public RankingUser RankingUser { get { return m_RankingUser; } }
	public PersonDataGroup PersonData { get { return m_PersonData; } }

	/// <summary>
	/// Null arguments or a member/user_id mismatch are only logged as warnings. The object is still
	/// built with whatever was passed.
	/// </summary>
	public RankingUserData( RankingUser _ranking_user, PersonDataGroup _person_data )
	{
		if ( _ranking_user == null )
		{
			VelveRix.DWDebug.LogWarning( "RankingUserData() : _ranking_user == null" );
		}
		if ( _person_data == null )
		{
			VelveRix.DWDebug.LogWarning( "RankingUserData() : _person_data == null" );
		}
		if ( _ranking_user != null && _person_data != null && _ranking_user.member != _person_data.user_id )
		{
			VelveRix.DWDebug.LogWarning( "RankingUserData() : _ranking_user.member != _person_data.user_id" );
		}
		m_RankingUser = _ranking_user;
		m_PersonData = _person_data;
		// When the person data has no LeaderUnit yet, this calls ConvertLeaderUnitData on it. That
		// changes the shared PersonDataGroup instance itself.
		if ( m_PersonData != null && m_PersonData.LeaderUnit == null )
		{
			m_PersonData.ConvertLeaderUnitData();
		}
	}
}

#endregion Data
