/// <summary>
/// プロフィールデータ
/// </summary>
public class ProfileDataGroup : PersonDataGroup
{
	/// <summary>
	/// プロフィールコメント
	/// </summary>
	public string profile_comment;

	/// <summary>
	/// フレンドコード
	/// </summary>
	public string friend_code;

	/// <summary>
	/// フォロー中
	/// </summary>
	public int follow_num;

	/// <summary>
	/// フォロワー
	/// </summary>
	public int follower_num;

	/// <summary>
	/// 最大フォロー人数
	/// </summary>
	public int follow_max;

	/// <summary>
	/// 最大フォロワー人数
	/// </summary>
	public int follower_max;

	/// <summary>
	/// 最高ランク
	/// </summary>
	public int best_gvg_rank;

	/// <summary>
	/// ヘルプしてくれた回数
	/// </summary>
	public int help_count;

	/// <summary>
	///  パーティーデータ
	/// </summary>
	public PartyDataGroup party_data_group;

	public ProfileDataGroup()
	{
	}

	/// <summary>
	/// PersonDataGroupデータに変換
	/// </summary>
	/// <returns>PersonDataGroupインスタンス</returns>
	public PersonDataGroup GetConvertPersonData()
	{
		// Without a party there is no leader to derive, so the caller gets null rather than this
		// object.
		if( party_data_group == null )
		{
			return null;
		}
		// Takes the first unit as leader; a non-null but empty unit_inventory_list throws here.
		leader_unit_inventory = ( party_data_group.unit_inventory_list == null ) ? null : party_data_group.unit_inventory_list[0];
		equip_inventory_list = party_data_group.equip_inventory_list;
		// This is the same instance, not a copy: the leader and equipment fields of this profile
		// are overwritten.
		PersonDataGroup returnData = this;
		returnData.ConvertLeaderUnitData();
		return returnData;
	}
}
