/////////////////////////////////////////////////////////////////////////////////
//
//  共通報酬
//
/////////////////////////////////////////////////////////////////////////////////
public class RewardData
{
	public int reward_id;   /** 共通報酬ID */
	public int item_id;     /** アイテムID */
	public int num;         /** 数量 */
	public int level;	   	/** 報酬アイテムレベル */

	public RewardData(){}

	/// <summary>
	/// アイテムマスターデータ取得
	/// </summary>
	public ItemMaster ConvertToItemMaster() { return MasterDataManager.GetItemMaster(this.item_id); }

	/// <summary>
	/// アイテムデータ取得
	/// </summary>
	public ItemData ConvertToItemData()
	{
		// Builds the item from its master but takes level and num from the reward. The master
		// found for item_id must exist, because its fields are read without a null check.
		ItemData data = new ItemData();

		ItemMaster item_master = MasterDataManager.GetItemMaster( this.item_id );
		data.category		  = item_master.category;
		data.description	  = item_master.description;
		data.item_id		  = item_master.item_id;
		data.level			  = this.level;
		data.name			  = item_master.name;
		data.num			  = this.num;
		data.num_max		  = item_master.num_max;
		data.rarity			  = item_master.rarity;
		data.resource		  = item_master.resource;

		EquipMaster master = null;
		// Only categories 501, 502 and 503 fetch an equip master for the attribute. Any other
		// category, or a missing equip master, leaves attribute at 0.
		if( data.category == 501 ||
			data.category == 502 ||
			data.category == 503 )
		{
			master = MasterDataManager.GetEquipMaster( this.item_id );
		}
		data.attribute = (master == null) ? 0 : master.attribute;

		return data;
	}

	/// <summary>
	/// 装備品データ取得
	/// </summary>
	public EquipData ConvertToEquipData() { return new EquipData( this.item_id, this.level, 0 ); }
	
	/// <summary>
	/// ユニットデータ取得
	/// </summary>
	public UnitData ConvertToUnitData() { return new UnitData( this.item_id, this.level); }
}

/// <summary>
/// 武器屋ルーレット報酬
/// </summary>
public class BankPrizeMaster
{
	public int  bank_prize_id;		/** 報酬ID */
	public int  bank_id;   			/** ルーレットID */
	public int  require_point;   	/** 必要ポイント */
	public int	item_id;			/** 報酬アイテムID */
	public int	num;				/** 報酬アイテム個数 */
	public int	level;				/** 報酬アイテムレベル */

	public BankPrizeMaster(){}

	/// <summary>
	/// 報酬データに変換
	/// </summary>
	public RewardData ConvertToRewardData()
	{
		// Carries over the item id, level and count, and reward_id takes bank_prize_id. bank_id
		// and require_point do not become part of the reward.
		RewardData data = new RewardData();

		data.reward_id = this.bank_prize_id;
		data.item_id   = this.item_id;
		data.level     = this.level;
		data.num       = this.num;

		return data;
	}
}

/// <summary>
/// アイテムデータ
/// </summary>
public class ItemData : ItemMaster
{
	public int attribute;               /** 装備品強化時の属性抽選、武器屋ルーレットの属性共通報酬で使用 */

	public int num;                     /** 個数 */
	public int level;					/** アイテムレベル(報酬でのみ使用) */

	public ItemData(){}

	public ItemData( ItemInventoryData _inv )
	{
		// Only the inventory's item_id and num are used, and level falls back to SetData's default
		// of 1.
		ItemMaster master = MasterDataManager.GetItemMaster( _inv.item_id );
		SetData( master, _inv.num );
	}

	public void SetData( ItemMaster _master, int _num, int _level = 1 )
	{
		// An unknown master leaves the object untouched, so an item built from an unresolvable
		// inventory entry keeps default values, including num 0.
		if( _master == null )
			return;
	
		this.category		= _master.category;
		this.description	= _master.description;
		this.item_id		= _master.item_id;
		this.level			= _level;
		this.name			= _master.name;
		this.num			= _num;
		this.num_max		= _master.num_max;
		this.rarity			= _master.rarity;
		this.resource		= _master.resource;
		// attribute is reset to 0 on every call, so reusing an instance clears any attribute left
		// over from a previous item.
		attribute			= 0;
	}

	/// <summary>
	/// クローン
	/// </summary>
	public ItemData Clone()
	{
		// Fills a new ItemData directly from these fields plus num, level and attribute, without a
		// master lookup, so the copy keeps this instance's level and attribute as they are.
		ItemData com = new ItemData();
		com.category    		 = this.category;
		com.description 		 = this.description;
		com.item_id     		 = this.item_id;
		com.level       		 = this.level;
		com.name        		 = this.name;
		com.num         		 = this.num;
		com.num_max     		 = this.num_max;
		com.rarity      		 = this.rarity;
		com.resource    		 = this.resource;
		com.attribute   		 = this.attribute;
		
		return com;
	}
}
