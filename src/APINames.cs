
/// <summary>
/// Holds a fixed set of HttpRequestData descriptors, one for each server endpoint. Each descriptor
/// pairs a relative action path with an indicator flag. Every member is a public static readonly
/// field built with an object initializer, so callers pass a named descriptor wherever an
/// HttpRequestData is accepted instead of writing the path inline. In every entry the action has
/// the form "area/Name/" with a trailing slash, and the field name is that area and name in upper
/// case, joined by an underscore. Eight entries set indicator to false and all others set it to
/// true.
/// </summary>
public class APINames
{
	/// <summary>
	/// The constructor is empty and the class has no instance fields, so an instance carries no
	/// state; the descriptors are read through the type name.
	/// </summary>
	public APINames()
	{
	}
	/// <summary>
	/// Static field initializers run once, in declaration order, before the class's static fields
	/// are first used. No entry refers to another, so the order of entries does not affect any
	/// value, and a new entry can go anywhere in the class.
	/// </summary>
	public static readonly HttpRequestData DOWNLOAD_MASTERDATA = new HttpRequestData
	{
		action = "download/MasterData/",
		indicator = true
	};

	/// <summary>
	/// Init sets indicator to false while Startup, Transfer and Resume in the same login area set
	/// it to true. The flag is chosen for each endpoint, not for each area, so a new entry cannot
	/// copy its flag from a neighbour without checking.
	/// </summary>
	public static readonly HttpRequestData LOGIN_INIT = new HttpRequestData
	{
		action = "login/Init/",
		indicator = false
	};

	public static readonly HttpRequestData LOGIN_STARTUP = new HttpRequestData
	{
		action = "login/Startup/",
		indicator = true
	};

	/// <summary>
	/// Auth is the second login entry whose indicator is false.
	/// </summary>
	public static readonly HttpRequestData LOGIN_AUTH = new HttpRequestData
	{
		action = "login/Auth/",
		indicator = false
	};

	public static readonly HttpRequestData LOGIN_TRANSFER = new HttpRequestData
	{
		action = "login/Transfer/",
		indicator = true
	};

	public static readonly HttpRequestData LOGIN_RESUME = new HttpRequestData
	{
		action = "login/Resume/",
		indicator = true
	};

	/// <summary>
	/// RegisterDevice sets indicator to false, like Init and Auth.
	/// </summary>
	public static readonly HttpRequestData LOGIN_REGISTERDEVICE = new HttpRequestData
	{
		action = "login/RegisterDevice/",
		indicator = false
	};

	/// <summary>
	/// This login-area product list sets indicator to false. The shop area's ProductList entry
	/// further down is a separate path, "shop/ProductList/", and sets it to true.
	/// </summary>
	public static readonly HttpRequestData LOGIN_SHOPPRODUCTLIST = new HttpRequestData
	{
		action = "login/ShopProductList/",
		indicator = false
	};

	/// <summary>
	/// Both title-area entries set indicator to true.
	/// </summary>
	public static readonly HttpRequestData TITLE_MAINTENANCE = new HttpRequestData
	{
		action = "title/Maintenance/",
		indicator = true
	};

	public static readonly HttpRequestData TITLE_CHECKRESOURCEUPDATE = new HttpRequestData
	{
		action = "title/CheckResourceUpdate/",
		indicator = true
	};

	public static readonly HttpRequestData HOME_INIT = new HttpRequestData
	{
		action = "home/Init/",
		indicator = true
	};

	public static readonly HttpRequestData HOME_GETPRESENTBOX = new HttpRequestData
	{
		action = "home/GetPresentBox/",
		indicator = true
	};

	public static readonly HttpRequestData HOME_RECEIVEPRESENTBOX = new HttpRequestData
	{
		action = "home/ReceivePresentBox/",
		indicator = true
	};

	/// <summary>
	/// An area made of two words keeps its underscore inside the path, as in "short_ranking/". The
	/// field name then has three underscore-separated parts, so the prefix alone does not show
	/// where the area ends.
	/// </summary>
	public static readonly HttpRequestData SHORT_RANKING_INIT = new HttpRequestData
	{
		action = "short_ranking/Init/",
		indicator = true
	};

	public static readonly HttpRequestData SHORT_RANKING_RANKING = new HttpRequestData
	{
		action = "short_ranking/Ranking/",
		indicator = true
	};

	public static readonly HttpRequestData SHORT_RANKING_REWARDLIST = new HttpRequestData
	{
		action = "short_ranking/RewardList/",
		indicator = true
	};

	/// <summary>
	/// Every shop entry sets indicator to true except BillingSettlement.
	/// </summary>
	public static readonly HttpRequestData SHOP_INIT = new HttpRequestData
	{
		action = "shop/Init/",
		indicator = true
	};

	public static readonly HttpRequestData SHOP_STAMINARECOVERY = new HttpRequestData
	{
		action = "shop/StaminaRecovery/",
		indicator = true
	};

	public static readonly HttpRequestData SHOP_INVENTORYEXTEND = new HttpRequestData
	{
		action = "shop/InventoryExtend/",
		indicator = true
	};

	public static readonly HttpRequestData SHOP_UNITSLOTEXTEND = new HttpRequestData
	{
		action = "shop/UnitSlotExtend/",
		indicator = true
	};

	public static readonly HttpRequestData SHOP_BATTLECONTINUE = new HttpRequestData
	{
		action = "shop/BattleContinue/",
		indicator = true
	};

	public static readonly HttpRequestData SHOP_PRODUCTLIST = new HttpRequestData
	{
		action = "shop/ProductList/",
		indicator = true
	};

	/// <summary>
	/// BillingSettlement is the only shop entry whose indicator is false.
	/// </summary>
	public static readonly HttpRequestData SHOP_BILLINGSETTLEMENT = new HttpRequestData
	{
		action = "shop/BillingSettlement/",
		indicator = false
	};

	/// <summary>
	/// The list endpoints each have their own descriptor for each quest kind: normal, force, event
	/// and specific event. The helper list has one as well.
	/// </summary>
	public static readonly HttpRequestData QUEST_NORMALQUESTLIST = new HttpRequestData
	{
		action = "quest/NormalQuestList/",
		indicator = true
	};

	public static readonly HttpRequestData QUEST_FORCEQUESTLIST = new HttpRequestData
	{
		action = "quest/ForceQuestList/",
		indicator = true
	};

	public static readonly HttpRequestData QUEST_EVENTQUESTLIST = new HttpRequestData
	{
		action = "quest/EventQuestList/",
		indicator = true
	};

	public static readonly HttpRequestData QUEST_SPECIFICEVENTQUESTLIST = new HttpRequestData
	{
		action = "quest/SpecificEventQuestList/",
		indicator = true
	};

	public static readonly HttpRequestData QUEST_HELPERLIST = new HttpRequestData
	{
		action = "quest/HelperList/",
		indicator = true
	};

	/// <summary>
	/// Decision descriptors exist for the normal, force and event kinds, each with its own path,
	/// and each pairs with a list descriptor above it.
	/// </summary>
	public static readonly HttpRequestData QUEST_NORMALDECISION = new HttpRequestData
	{
		action = "quest/NormalDecision/",
		indicator = true
	};

	public static readonly HttpRequestData QUEST_FORCEDECISION = new HttpRequestData
	{
		action = "quest/ForceDecision/",
		indicator = true
	};

	public static readonly HttpRequestData QUEST_EVENTDECISION = new HttpRequestData
	{
		action = "quest/EventDecision/",
		indicator = true
	};


	/// <summary>
	/// The ranking-event kind appears here only as a decision path. The ranking_event area further
	/// down has its own Init, Entry and Ranking paths.
	/// </summary>
	public static readonly HttpRequestData QUEST_RANKINGEVENTDECISION = new HttpRequestData
	{
		action = "quest/RankingEventDecision/",
		indicator = true
	};

	/// <summary>
	/// Init, Ready and Retire in the battle area set indicator to true.
	/// </summary>
	public static readonly HttpRequestData BATTLE_INIT = new HttpRequestData
	{
		action = "battle/Init/",
		indicator = true
	};

	public static readonly HttpRequestData BATTLE_READY = new HttpRequestData
	{
		action = "battle/Ready/",
		indicator = true
	};

	public static readonly HttpRequestData BATTLE_RETIRE = new HttpRequestData
	{
		action = "battle/Retire/",
		indicator = true
	};

	/// <summary>
	/// Result is the only battle entry whose indicator is false.
	/// </summary>
	public static readonly HttpRequestData BATTLE_RESULT = new HttpRequestData
	{
		action = "battle/Result/",
		indicator = false
	};

	/// <summary>
	/// All five gacha entries set indicator to true.
	/// </summary>
	public static readonly HttpRequestData GACHA_INIT = new HttpRequestData
	{
		action = "gacha/Init/",
		indicator = true
	};

	public static readonly HttpRequestData GACHA_PLAYGACHA = new HttpRequestData
	{
		action = "gacha/PlayGacha/",
		indicator = true
	};

	public static readonly HttpRequestData GACHA_REDRAW = new HttpRequestData
	{
		action = "gacha/Redraw/",
		indicator = true
	};

	public static readonly HttpRequestData GACHA_DECISION = new HttpRequestData
	{
		action = "gacha/Decision/",
		indicator = true
	};

	public static readonly HttpRequestData GACHA_GETRATE = new HttpRequestData
	{
		action = "gacha/GetRate/",
		indicator = true
	};

	/// <summary>
	/// Both party entries set indicator to true.
	/// </summary>
	public static readonly HttpRequestData PARTY_INIT = new HttpRequestData
	{
		action = "party/Init/",
		indicator = true
	};

	public static readonly HttpRequestData PARTY_UPDATEFORMATION = new HttpRequestData
	{
		action = "party/UpdateFormation/",
		indicator = true
	};

	/// <summary>
	/// Unit and equip entries each carry their own path, even where an operation name such as
	/// Reinforce or Sell repeats across the two areas. A descriptor is told apart only by its area
	/// segment.
	/// </summary>
	public static readonly HttpRequestData UNIT_CHANGEMAINEQUIP = new HttpRequestData
	{
		action = "unit/ChangeMainEquip/",
		indicator = true
	};

	public static readonly HttpRequestData UNIT_LIMITBREAK = new HttpRequestData
	{
		action = "unit/Limitbreak/",
		indicator = true
	};

	public static readonly HttpRequestData UNIT_REINFORCE = new HttpRequestData
	{
		action = "unit/Reinforce/",
		indicator = true
	};

	public static readonly HttpRequestData UNIT_SELL = new HttpRequestData
	{
		action = "unit/Sell/",
		indicator = true
	};

	public static readonly HttpRequestData EQUIP_CHANGE = new HttpRequestData
	{
		action = "equip/Change/",
		indicator = true
	};

	public static readonly HttpRequestData EQUIP_REGULARDRESSUPDATE = new HttpRequestData
	{
		action = "equip/RegularDressUpdate/",
		indicator = true
	};

	public static readonly HttpRequestData EQUIP_EVOLVE = new HttpRequestData
	{
		action = "equip/Evolve/",
		indicator = true
	};

	public static readonly HttpRequestData EQUIP_REINFORCE = new HttpRequestData
	{
		action = "equip/Reinforce/",
		indicator = true
	};

	public static readonly HttpRequestData EQUIP_SELL = new HttpRequestData
	{
		action = "equip/Sell/",
		indicator = true
	};

	/// <summary>
	/// Deleting a follow and deleting a follower are separate descriptors with distinct paths,
	/// DeleteFollow and DeleteFollower.
	/// </summary>
	public static readonly HttpRequestData FRIEND_INIT = new HttpRequestData
	{
		action = "friend/Init/",
		indicator = true
	};

	public static readonly HttpRequestData FRIEND_SEARCH = new HttpRequestData
	{
		action = "friend/Search/",
		indicator = true
	};

	public static readonly HttpRequestData FRIEND_ADDFOLLOW = new HttpRequestData
	{
		action = "friend/AddFollow/",
		indicator = true
	};

	public static readonly HttpRequestData FRIEND_DELETEFOLLOW = new HttpRequestData
	{
		action = "friend/DeleteFollow/",
		indicator = true
	};

	public static readonly HttpRequestData FRIEND_DELETEFOLLOWER = new HttpRequestData
	{
		action = "friend/DeleteFollower/",
		indicator = true
	};

	/// <summary>
	/// Each editable profile attribute (comment, user name, affiliation forces, birth date) has its
	/// own update path rather than one shared profile update.
	/// </summary>
	public static readonly HttpRequestData PROFILE_INIT = new HttpRequestData
	{
		action = "profile/Init/",
		indicator = true
	};

	public static readonly HttpRequestData PROFILE_UPDATECOMMENT = new HttpRequestData
	{
		action = "profile/UpdateComment/",
		indicator = true
	};

	public static readonly HttpRequestData PROFILE_UPDATEUSERNAME = new HttpRequestData
	{
		action = "profile/UpdateUserName/",
		indicator = true
	};

	public static readonly HttpRequestData PROFILE_UPDATEAFFILIATIONFORCES = new HttpRequestData
	{
		action = "profile/UpdateAffiliationForces/",
		indicator = true
	};

	public static readonly HttpRequestData PROFILE_UPDATEBIRTHDATE = new HttpRequestData
	{
		action = "profile/UpdateBirthDate/",
		indicator = true
	};

	/// <summary>
	/// The menu entries are not kept together: two sit here and a third is at the end of the class,
	/// so a search by area must cover the whole class.
	/// </summary>
	public static readonly HttpRequestData MENU_UPDATEUSEROPTION = new HttpRequestData
	{
		action = "menu/UpdateUserOption/",
		indicator = true
	};


	public static readonly HttpRequestData MENU_GETPURCHASEHISTORY = new HttpRequestData
	{
		action = "menu/GetPurchaseHistory/",
		indicator = true
	};

	/// <summary>
	/// All three tutorial entries set indicator to true.
	/// </summary>
	public static readonly HttpRequestData TUTORIAL_SETPROGRESS = new HttpRequestData
	{
		action = "tutorial/SetProgress/",
		indicator = true
	};

	public static readonly HttpRequestData TUTORIAL_CLEARSUBTUTORIAL = new HttpRequestData
	{
		action = "tutorial/ClearSubTutorial/",
		indicator = true
	};

	public static readonly HttpRequestData TUTORIAL_TUTORIALBATTLEDECISION = new HttpRequestData
	{
		action = "tutorial/TutorialBattleDecision/",
		indicator = true
	};

	/// <summary>
	/// Both bank entries set indicator to true.
	/// </summary>
	public static readonly HttpRequestData BANK_INIT = new HttpRequestData
	{
		action = "bank/Init/",
		indicator = true
	};

	public static readonly HttpRequestData BANK_OPEN = new HttpRequestData
	{
		action = "bank/Open/",
		indicator = true
	};

	/// <summary>
	/// The ranking_event area keeps its underscore in the path, as short_ranking does, and all
	/// three of its entries set indicator to true.
	/// </summary>
	public static readonly HttpRequestData RANKING_EVENT_INIT = new HttpRequestData
	{
		action = "ranking_event/Init/",
		indicator = true
	};

	public static readonly HttpRequestData RANKING_EVENT_ENTRY = new HttpRequestData
	{
		action = "ranking_event/Entry/",
		indicator = true
	};

	public static readonly HttpRequestData RANKING_EVENT_RANKING = new HttpRequestData
	{
		action = "ranking_event/Ranking/",
		indicator = true
	};

	/// <summary>
	/// BannerClick sets indicator to false, like the other non-gameplay calls such as
	/// BillingSettlement and CheckInterstitial.
	/// </summary>
	public static readonly HttpRequestData KPI_BANNERCLICK = new HttpRequestData
	{
		action = "kpi/BannerClick/",
		indicator = false
	};

	/// <summary>
	/// The two applovin entries differ in their flag: CheckInterstitial uses false and Verify uses
	/// true.
	/// </summary>
	public static readonly HttpRequestData APPLOVIN_CHECKINTERSTITIAL = new HttpRequestData
	{
		action = "applovin/CheckInterstitial/",
		indicator = false
	};

	public static readonly HttpRequestData APPLOVIN_VERIFY = new HttpRequestData
	{
		action = "applovin/Verify/",
		indicator = true
	};

	/// <summary>
	/// This menu entry comes after the applovin ones. Where an entry sits in the class has no
	/// effect, because each field is initialized on its own.
	/// </summary>
	public static readonly HttpRequestData MENU_RECEIVEREVIEWREWARD = new HttpRequestData
	{
		action = "menu/ReceiveReviewReward/",
		indicator = true
	};
}
