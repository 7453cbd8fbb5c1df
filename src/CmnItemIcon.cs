/*
 * Displays one item as an icon, picking one of six layouts (unit, equipment, crystal, money,
 * texture item, instant-use item) from a numeric item category. Each public SetData overload reads
 * its own source (item ID, item master, item data, equipment, shop product) into the same ten
 * values and passes them to the private SetData. That method hides every layout group and the
 * effect badge, then shows and fills only the group that matches the category. The OnCreate
 * callbacks replace the rarity icon and badge references with components from created link
 * prefabs, and every use of those fields checks for null first. Only the equipment overload turns
 * the icon object itself back on, so the other overloads never re-show an icon that a null call
 * has hidden.
 */
using UnityEngine;
using VelveRix;

/// <summary>
/// アイテムアイコン
/// </summary>
public class CmnItemIcon : DWBehaviour
{
	// ユニット
	// ▽===▽===▽===▽===▽===▽===▽===▽===▽===▽===▽===▽
	/// <summary>ベースオブジェクト</summary>
	[BeginGroup("ユニット")]
	[SerializeField, DisplayName("ベースオブジェクト")]
	private GameObject m_UnitBaseObj = null;
	/// <summary>テクスチャ</summary>
	[DisplayName("テクスチャ")]
	[SerializeField, EndGroup]
	private UITexture m_UnitTexture = null;
	// △===△===△===△===△===△===△===△===△===△===△===△

	// 装備
	// ▽===▽===▽===▽===▽===▽===▽===▽===▽===▽===▽===▽
	/// <summary>ベースオブジェクト</summary>
	[BeginGroup("装備")]
	[SerializeField, DisplayName("ベースオブジェクト")]
	private GameObject m_EquipBaseObj = null;
	/// <summary>背景スプライト</summary>
	[SerializeField, DisplayName("背景スプライト")]
	private UISprite m_EquipBgSprite = null;
	/// <summary>属性スプライト</summary>
	[SerializeField, DisplayName("属性スプライト")]
	private UISprite m_EquipAttributeSprite = null;
	/// <summary>装備カテゴリスプライト</summary>
	[SerializeField, DisplayName("装備カテゴリスプライト")]
	private UISprite m_EquipCategorySprite = null;
	/// <summary>装備中アイコンスプライト</summary>
	[SerializeField, DisplayName("装備中アイコンスプライト")]
	private UISprite m_EquipIconSprite = null;
	/// <summary>装備中キャラテクスチャ</summary>
	[SerializeField, DisplayName("装備中キャラテクスチャ")]
	private UITexture m_EquipUnitTexture = null;
	/// <summary>テクスチャ</summary>
	[SerializeField, DisplayName("テクスチャ")]
	private UITexture m_EquipTexture = null;
	/// <summary>レアリティ表示(Link)</summary>
	[SerializeField, DisplayName("レアリティ表示(Link)")]
	private CmnRarityIcon m_EquipRarityIcon = null;
	/// <summary>バッジ(Link)</summary>
	[DisplayName("バッジ(Link)")]
	[SerializeField, EndGroup]
	private CmnBadgeDisplay m_Badge = null;
	// △===△===△===△===△===△===△===△===△===△===△===△

	// クリスタル
	// ▽===▽===▽===▽===▽===▽===▽===▽===▽===▽===▽===▽
	/// <summary>ベースオブジェクト</summary>
	[BeginGroup("クリスタル")]
	[SerializeField, DisplayName("ベースオブジェクト")]
	private GameObject m_CrystalBaseObj = null;
	/// <summary>背景スプライト</summary>
	[SerializeField, DisplayName("背景スプライト")]
	private UISprite m_CrystalBgSprite = null;
	/// <summary>スプライト</summary>
	[DisplayName("スプライト")]
	[SerializeField, EndGroup]
	private UISprite m_CrystalSprite = null;
	// △===△===△===△===△===△===△===△===△===△===△===△

	// マネー
	// ▽===▽===▽===▽===▽===▽===▽===▽===▽===▽===▽===▽
	/// <summary>ベースオブジェクト</summary>
	[BeginGroup("マネー")]
	[SerializeField, DisplayName("ベースオブジェクト")]
	private GameObject m_MoneyBaseObj = null;
	/// <summary>背景スプライト</summary>
	[SerializeField, DisplayName("背景スプライト")]
	private UISprite m_MoneyBgSprite = null;
	/// <summary>スプライト</summary>
	[DisplayName("スプライト")]
	[SerializeField, EndGroup]
	private UISprite m_MoneySprite = null;
	// △===△===△===△===△===△===△===△===△===△===△===△

	// テクスチャ
	// ▽===▽===▽===▽===▽===▽===▽===▽===▽===▽===▽===▽
	/// <summary>ベースオブジェクト</summary>
	[BeginGroup("テクスチャ")]
	[SerializeField, DisplayName("ベースオブジェクト")]
	private GameObject m_TextureBaseObj = null;
	/// <summary>背景スプライト</summary>
	[SerializeField, DisplayName("背景スプライト")]
	private UISprite m_ItemBgSprite = null;
	/// <summary>レアリティ表示(Link)</summary>
	[SerializeField, DisplayName("レアリティ表示(Link)")]
	private CmnRarityIcon m_ItemRarityIcon = null;
	/// <summary>テクスチャ</summary>
	[DisplayName("テクスチャ")]
	[SerializeField, EndGroup]
	private UITexture m_ItemTexture = null;
	// △===△===△===△===△===△===△===△===△===△===△===△

	// 瞬間消費アイテム
	// ▽===▽===▽===▽===▽===▽===▽===▽===▽===▽===▽===▽
	/// <summary>ベースオブジェクト</summary>
	[BeginGroup("瞬間消費アイテム")]
	[SerializeField, DisplayName("ベースオブジェクト")]
	private GameObject m_ExpendableMomentBaseObj = null;
	/// <summary>背景スプライト</summary>
	[SerializeField, DisplayName("背景スプライト")]
	private UISprite m_ExpendableMomentBgSprite = null;
	/// <summary>スプライト</summary>
	[DisplayName("スプライト")]
	[SerializeField, EndGroup]
	private UISprite m_ExpendableMomentSprite = null;
	// △===△===△===△===△===△===△===△===△===△===△===△

	/// <summary>コライダ</summary>
	[SerializeField, DisplayName("コライダ")]
	private BoxCollider m_IconCollider = null;

	/// <summary>共鳴エフェクト</summary>
	[SerializeField, DisplayName("共鳴エフェクト")]
	private GameObject m_ResonanceEffect = null;
	/// <summary>共鳴エフェクトアニメーション</summary>
	[SerializeField, DisplayName("共鳴エフェクトアニメーション")]
	private Animation m_ResonanceEffectAnimation = null;

	/// <summary>特効バッジ(Link)</summary>
	[SerializeField, DisplayName("特効バッジ(Link)")]
	private CmnBadgeDisplay m_ItemEffectBadge = null;

	/// <summary>
	/// コライダ
	/// </summary>
	public BoxCollider IconCollider { get { return m_IconCollider; } }

	/// <summary>
	/// 表示設定
	/// </summary>
	/// <param name="itemID">アイテムID</param>
	public void SetData(int itemID)
	{
		// The master returned by the lookup is passed straight on, so a failed lookup gives null
		// and the next overload hides the icon.
		ItemMaster item_master = MasterDataManager.GetItemMaster(itemID);
		SetData(item_master);
	}

	/// <summary>
	/// 表示設定
	/// </summary>
	/// <param name="itemMaster">アイテムデータ</param>
	public void SetData(ItemMaster itemMaster)
	{
		// A null source hides the whole icon and returns before the groups are reset, so the
		// groups keep whatever they showed last.
		if (itemMaster == null)
		{
			this.gameObject.SafeActive(false);
			return;
		}
		// Sources other than equipment have no count to show, so the count badge is hidden.
		if (m_Badge != null)
		{
			m_Badge.gameObject.SafeActive(false);
		}
		string resource_name = itemMaster.resource;
		int category = itemMaster.category;
		int rarity = itemMaster.rarity;
		// The equipment-only extras (default flag, equipped marker, resonance, unit face) stay
		// off, because a master gives no owned-instance state.
		int attribute = 0;
		int equip_category = 0;
		bool is_default = false;
		bool is_equip = false;
		bool is_resonance = false;
		string unit_resource = string.Empty;
		// Only equipment categories 501–503 look up the equip master for attribute and equip
		// category, and each stays 0 if that lookup returns null. All other categories keep 0.
		switch (category)
		{
		// 装備品全般
		case 501:
		case 502:
		case 503:
			EquipMaster equip_master = MasterDataManager.GetEquipMaster(itemMaster.item_id);
			if (equip_master != null)
			{
				attribute = equip_master.attribute;
			}
			if (equip_master != null)
			{
				equip_category = equip_master.equip_category;
			}
			break;
		}

		// The item ID is forwarded so that the private SetData can look up the effect-item list
		// for the effect badge.
		SetData(itemMaster.item_id, resource_name, category, rarity, attribute, equip_category, is_default, is_equip, is_resonance, unit_resource);
	}

	/// <summary>
	/// 表示設定
	/// </summary>
	/// <param name="_item">アイテムデータ</param>
	public void SetData(ItemData _item)
	{
		if (_item == null)
		{
			this.gameObject.SafeActive(false);
			return;
		}

		if (m_Badge != null)
		{
			m_Badge.gameObject.SafeActive(false);
		}

		string resource_name = _item.resource;
		int category = _item.category;
		int rarity = _item.rarity;
		// ItemData carries its own attribute, but equip_category stays 0, so an equipment category
		// shown through this path gets category sprite 0.
		int attribute = _item.attribute;
		int equip_category = 0;
		bool is_default = false;
		bool is_equip = false;
		bool is_resonance = false;
		string unit_resource = string.Empty;

		SetData(_item.item_id, resource_name, category, rarity, attribute, equip_category, is_default, is_equip, is_resonance, unit_resource);
	}

	/// <summary>
	/// 表示設定
	/// </summary>
	/// <param name="_equip">装備品</param>
	public void SetData(EquipData _equip, int _badge_num = 0, bool _inactive_equip_state = false)
	{
		if (_equip == null)
		{
			this.gameObject.SafeActive(false);
			return;
		}
		if (m_Badge != null)
		{
			// The badge is shown only for a count above 0. SetData is still called with 0, so the
			// badge contents are refreshed even while hidden.
			m_Badge.gameObject.SafeActive(_badge_num > 0);
			m_Badge.SetData(_badge_num, true);
		}
		// This overload undoes a hide left by an earlier null call, which the other overloads
		// never do.
		this.gameObject.SafeActive(true);

		string resource_name = _equip.Master.resource;
		int category = _equip.Master.category;
		int rarity = _equip.Master.rarity;
		int attribute = _equip.Master.attribute;
		int equip_category = _equip.Master.equip_category;
		bool is_default = _equip.IsDefault;
		// The equipped marker depends on a non-zero unit slot, unless the caller suppresses equip
		// state. For example, slot 3 with the flag false gives true, and slot 3 with the flag true
		// gives false.
		bool is_equip = (!_inactive_equip_state && _equip.InventoryData.unit_slot_no != 0);
		bool is_resonance = _equip.IsResonance;
		// An empty string means no unit face. The private SetData also drops the face for default
		// equipment.
		string unit_resource = (_inactive_equip_state || _equip.Unit == null) ? string.Empty : _equip.Unit.ResourceName;

		SetData(_equip.Master.item_id, resource_name, category, rarity, attribute, equip_category, is_default, is_equip, is_resonance, unit_resource);
	}

	/// <summary>
	/// ショップ商品表示設定
	/// </summary>
	/// <param name="_product"></param>
	public void SetData(ShopProductItemData _product)
	{
		if (_product == null)
		{
			this.gameObject.SafeActive(false);
			return;
		}

		if (m_Badge != null)
		{
			m_Badge.gameObject.SafeActive(false);
		}

		string resource_name = _product.goods_resource;
		// Shop goods are always given category 201, which falls in the crystal branch, so
		// goods_resource is used directly as a sprite name. Item ID 0 is passed because no item ID
		// is available here.
		int category = 201;
		int rarity = 0;
		int attribute = 0;
		int equip_category = 0;
		bool is_default = false;
		bool is_equip = false;
		bool is_resonance = false;
		string unit_resource = string.Empty;

		SetData(0, resource_name, category, rarity, attribute, equip_category, is_default, is_equip, is_resonance, unit_resource);
	}

	/// <summary>
	/// 表示設定
	/// </summary>
	/// <param name="_item_id">アイテムID</param>
	/// <param name="_rarity">レアリティ</param>
	/// <param name="_resource">リソース名</param>
	/// <param name="_category">アイテム種別</param>
	/// <param name="_attribute">属性</param>
	/// <param name="_equip_category">装備品カテゴリ</param>
	/// <param name="_is_default">初期装備状態か</param>
	/// <param name="_is_equip">装備中か</param>
	/// <param name="_is_resonance">開花しているか</param>
	/// <param name="_unit_resource">装備中ユニットのリソース名</param>
	private void SetData(int _item_id, string _resource, int _category, int _rarity, int _attribute, int _equip_category
		, bool _is_default, bool _is_equip, bool _is_resonance,string _unit_resource)
	{
		// Every group is hidden first so that a reused icon switching category shows nothing
		// stale. A category not handled by the switch ends with all groups hidden.
		if (m_UnitBaseObj != null)
		{
			m_UnitBaseObj.SetActive(false);
		}
		if (m_EquipBaseObj != null)
		{
			m_EquipBaseObj.SetActive(false);
		}
		if (m_CrystalBaseObj != null)
		{
			m_CrystalBaseObj.SetActive(false);
		}
		if (m_MoneyBaseObj != null)
		{
			m_MoneyBaseObj.SetActive(false);
		}
		if (m_ExpendableMomentBaseObj != null)
		{
			m_ExpendableMomentBaseObj.SetActive(false);
		}
		if (m_TextureBaseObj != null)
		{
			m_TextureBaseObj.SetActive(false);
		}

		// The effect badge starts hidden, and only the equipment and unit-fragment branches can
		// turn it back on.
		if (m_ItemEffectBadge != null)
		{
            this.m_ItemEffectBadge.gameObject.SafeActive(false);
		}

        switch (_category)
		{
		// 装備品
		case 501:
		case 502:
		case 503:
			if (m_EquipBaseObj != null)
			{
				m_EquipBaseObj.SetActive(true);
			}
			if (m_EquipBgSprite != null)
			{
				// The background sprite name is built from the rarity padded to two digits. For
				// example, rarity 5 gives "Icon_Item_05" and rarity 12 gives "Icon_Item_12".
				m_EquipBgSprite.spriteName = "Icon_Item_" + string.Format("{0:D2}", _rarity);
			}
			if (m_EquipRarityIcon != null)
			{
				m_EquipRarityIcon.SetData(_rarity);
			}
			AppUtil.ChangeAttributeIconSprite(m_EquipAttributeSprite, _attribute);
			if (m_EquipCategorySprite != null)
			{
				AppUtil.ChangeEquipCategorySprite(m_EquipCategorySprite, _equip_category);
				// The category sprite is always updated but is shown only for non-default
				// equipment.
				m_EquipCategorySprite.gameObject.SafeActive(!_is_default);
			}
			if (m_EquipIconSprite != null)
			{
				m_EquipIconSprite.gameObject.SetActive(_is_equip);
			}
			if (m_EquipUnitTexture != null)
			{
				// The unit face appears only when a unit resource is given and the equipment is
				// not default, and it uses the super-deformed view.
				if (_unit_resource != string.Empty && !_is_default)
				{
					AppUtil.ChangeUnitTexture(m_EquipUnitTexture, _unit_resource, UnitViewType.SUPER_DEFORMED, UnitExpressionType.OPEN_EYES);
					m_EquipUnitTexture.gameObject.SafeActive(true);
				}
				else
				{
					m_EquipUnitTexture.gameObject.SafeActive(false);
				}
			}
			if (m_ResonanceEffect != null)
			{
				m_ResonanceEffect.SetActive(_is_resonance);
			}
			if (m_ResonanceEffectAnimation != null)
			{
				// The animation follows the same flag as the effect object, so a hidden effect is
				// also stopped.
				if (_is_resonance)
				{
					m_ResonanceEffectAnimation.Play();
				}
				else
				{
					m_ResonanceEffectAnimation.Stop();
				}
			}
			if (m_EquipTexture != null)
			{
				AppUtil.ChangeEquipTexture(m_EquipTexture, _resource);
			}

			if (m_ItemEffectBadge != null)
			{
				// The effect badge shows only when the effect list for this item ID is non-null
				// and has at least one entry.
				EffectItemMaster[] master_list_for_effects = ParamData.GetEffectItemMasterList(_item_id);
                this.m_ItemEffectBadge.gameObject.SafeActive(master_list_for_effects != null && master_list_for_effects.Length > 0);
			}
			break;
		// クリスタル
		case 104:
		case 105:
		// Categories 104, 105, 201 and 202 share the crystal layout, where the resource string is
		// used directly as the sprite name.
		case 201:
		case 202:
			if (m_CrystalBaseObj != null)
			{
				m_CrystalBaseObj.SetActive(true);
			}
			if (m_CrystalSprite != null)
			{
				m_CrystalSprite.spriteName = _resource;
			}
			if (m_CrystalBgSprite != null)
			{
				m_CrystalBgSprite.gameObject.SetActive(true);
			}
			break;
		// マネー
		case 101:
		// The money categories work the same way as the crystal group, using their own sprite and
		// background.
		case 102:
			if (m_MoneyBaseObj != null)
			{
				m_MoneyBaseObj.SetActive(true);
			}
			if (m_MoneySprite != null)
			{
				m_MoneySprite.spriteName = _resource;
			}
			if (m_MoneyBgSprite != null)
			{
				m_MoneyBgSprite.gameObject.SetActive(true);
			}
			break;
		// ユニットの欠片
		case 401:
			if (m_UnitBaseObj != null)
			{
				m_UnitBaseObj.SetActive(true);
			}
			if (m_UnitTexture != null)
			{
				// Unit fragments use the ICON view, unlike the super-deformed view used for the
				// equipped unit face.
				AppUtil.ChangeUnitTexture(m_UnitTexture, _resource, UnitViewType.ICON, UnitExpressionType.OPEN_EYES);
			}
			if (m_ItemEffectBadge != null)
			{
				EffectItemMaster[] master_list_for_effects = ParamData.GetEffectItemMasterList(_item_id);
				this.m_ItemEffectBadge.gameObject.SafeActive(master_list_for_effects != null && master_list_for_effects.Length > 0);
			}

			break;
		// 素材アイテム/瞬間消費以外
		case 304:
		// Categories 304–306 use the texture layout, which has a rarity icon and an evolve-style
		// texture loaded from the resource name.
		case 305:
		case 306:
			if (m_TextureBaseObj != null)
			{
				m_TextureBaseObj.SetActive(true);
			}
			if (m_ItemRarityIcon != null)
			{
				m_ItemRarityIcon.SetData(_rarity);
			}
			if (m_ItemTexture != null)
			{
				AppUtil.ChangeEvolveTexture(m_ItemTexture, _resource);
			}
			if (m_ItemBgSprite != null)
			{
				m_ItemBgSprite.gameObject.SetActive(true);
			}
			break;
		// 瞬間消費アイテム
		case 301:
			// Category 301 shows the resource as a sprite name, like the crystal and money
			// layouts.
			if (m_ExpendableMomentBaseObj != null)
			{
				m_ExpendableMomentBaseObj.SetActive(true);
			}
			if (m_ExpendableMomentSprite != null)
			{
				m_ExpendableMomentSprite.spriteName = _resource;
			}
			if (m_ExpendableMomentBgSprite != null)
			{
				m_ExpendableMomentBgSprite.gameObject.SetActive(true);
			}
			break;
		}
	}

	/// <summary>
	/// レアリティ表示Link
	/// </summary>
	/// <param name="linkPrefab"></param>
	/// <param name="create"></param>
	public void OnCreateRarityIcon(LinkPrefab linkPrefab, GameObject create)
	{
		// This replaces the serialized reference with the component on the created link object. If
		// that component is missing, the field becomes null and SetData skips it.
		this.m_EquipRarityIcon = create.GetComponent<CmnRarityIcon>();
	}

	/// <summary>
	/// レアリティ表示Link(アイテム)
	/// </summary>
	/// <param name="linkPrefab"></param>
	/// <param name="create"></param>
	public void OnCreateItemRarityIcon(LinkPrefab linkPrefab, GameObject create)
	{
		// This is the rarity icon for the texture layout, kept separate from the equipment one set
		// above.
		this.m_ItemRarityIcon = create.GetComponent<CmnRarityIcon>();
	}

	/// <summary>
	/// バッジLink
	/// </summary>
	/// <param name="linkPrefab"></param>
	/// <param name="create"></param>
	public void OnCreateBadge(LinkPrefab linkPrefab, GameObject create)
	{
		// Later SetData calls control this badge's visibility and count.
		this.m_Badge = create.GetComponent<CmnBadgeDisplay>();
	}

	/// <summary>
	/// 効果バッジのLink
	/// </summary>
	public void OnItemEffectBadgeBadge(LinkPrefab linkPrefab, GameObject create)
	{
		this.m_ItemEffectBadge = create.GetComponent<CmnBadgeDisplay>();
        // The badge text is set once here, from a text entry looked up by ID. SetData only toggles
        // the badge's visibility afterwards.
        this.m_ItemEffectBadge.SetData(TextData.GetText(53100), true);
	}
}
