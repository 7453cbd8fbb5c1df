/*
 * Static helpers shared by the UI layer. They build resource paths and sprite names from ids and
 * apply them to UITexture and UISprite widgets. They turn ids and values into display text through
 * TextData, using a base text id plus an offset, and they update the runtime currency totals by
 * item category. Every texture helper funnels into ChangeTextureCore, which skips the load when
 * the shown texture already has the requested file name. The sprite helpers return early on a null
 * sprite, and several hide the sprite's object for a zero or out-of-range value instead of setting
 * a name.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using VelveRix;
using VelveRix.Sound;

/// <summary>
/// 共通関数
/// </summary>
public class AppUtil
{
	/// <summary>
	/// Filled once by IsValidSceneName and then reused; it stays null until the first call.
	/// </summary>
	static List<string>	validSceneNames;		// 登録されているシーン名のリスト

	/// <summary>
	/// シーン名が登録されたシーン名かどうか
	/// </summary>
	public static bool IsValidSceneName( string name )
	{
		// The list is built lazily: reflection reads every public string field of SceneNames and
		// keeps its value, so adding a scene constant there makes that name valid without changing
		// this method.
		if ( validSceneNames == null )
		{
			FieldInfo[] fieldInfos = typeof( SceneNames ).GetFields();
			validSceneNames = new List<String>( fieldInfos.Length );
			foreach ( FieldInfo fieldInfo in fieldInfos )
			{
				// Only string-typed fields are kept; fields of any other type are skipped.
				if ( typeof( string ) == fieldInfo.FieldType )
				{
					validSceneNames.Add( ( String )fieldInfo.GetValue( fieldInfo.Name ) );
				}
			}
		}

		// Uses the list's default string equality, so the match is exact and case-sensitive.
		if ( validSceneNames.Contains( name ) )
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// テクスチャの差し替え
	/// </summary>
	private static Coroutine ChangeTextureCore( UITexture uiTexture, string path, int cacheGroup = 1 )
	{
		// Every early return below yields null instead of a Coroutine, so callers must accept a
		// null result.
		if ( null == uiTexture )
		{
			return null;
		}

		// A null or empty path clears the displayed texture and loads nothing.
		if ( string.IsNullOrEmpty( path ) )
		{
			uiTexture.mainTexture = null;
			return null;
		}

		// ファイル名が同じ場合は無視するように
		Texture currentTexture = uiTexture.mainTexture;
		// Only the file name is compared. For example, the path Textures/Enemy/e001 is skipped
		// when the current texture is named e001, even if that texture came from another folder.
		if ( null != currentTexture )
		{
			if ( currentTexture.name == System.IO.Path.GetFileNameWithoutExtension( path ) )
			{
				return null;
			}
			else
			{
				// Clearing the old texture before the load request means the previous image is no
				// longer displayed while ChangeTexture runs.
				uiTexture.mainTexture = null;
			}
		}

		// cacheGroup is passed through unchanged; each public wrapper below chooses its own value.
		return uiTexture.ChangeTexture( path, cacheGroup );
	}

	/// <summary>
	/// テクスチャの差し替え（ユニット）
	/// </summary>
	public static Coroutine ChangeUnitTexture( UITexture uiTexture, string resource,
		UnitViewType viewType, UnitExpressionType expType = UnitExpressionType.OPEN_EYES )
	{
		// The suffix is picked by the enum's integer value, so this array's order must match
		// UnitViewType. For example, resource u01 with value 1 gives
		// Textures/Character/u01/u01_Icon, and a value outside 0 to 4 throws.
		string[] folderName = {"_Full", "_Icon", "_HomeIcon", "_Bup", "_SD"};
		string path = "Textures/Character/" + resource + "/" + resource + folderName[(int)viewType];
		int cache_group = 1;
		// Icon views use cache group 10; every other view uses group 1.
		if ( viewType == UnitViewType.ICON )
		{
			cache_group = 10;
		}

		return ChangeTextureCore( uiTexture, path, cache_group );
	}

	/// <summary>
	/// テクスチャの差し替え（敵）
	/// </summary>
	public static Coroutine ChangeEnemyTexture( UITexture uiTexture, string resource )
	{
		string path = "Textures/Enemy/" + resource;

		return ChangeTextureCore( uiTexture, path, 1 );
	}

	/// <summary>
	/// テクスチャの差し替え（装備）
	/// </summary>
	public static Coroutine ChangeEquipTexture( UITexture uiTexture, string resource )
	{
		string path = "Textures/Equip/" + resource;

		return ChangeTextureCore( uiTexture, path, 10 );
	}

	/// <summary>
	/// テクスチャの差し替え（進化素材）
	/// </summary>
	public static Coroutine ChangeEvolveTexture( UITexture uiTexture, string resource )
	{
		string path = "Textures/material/" + resource;

		return ChangeTextureCore( uiTexture, path, 10 );
	}
	
	/// <summary>
	/// テクスチャの差し替え（バナー）
	/// </summary>
	public static Coroutine ChangeBannerTexture( UITexture uiTexture, string resource )
	{
		string path = "Textures/Banner/" + resource;

		return ChangeTextureCore( uiTexture, path, 11 );
	}

    /// <summary>
    /// テクスチャの差し替え（背景）
    /// </summary>
    public static Coroutine ChangeBackgroundTexture(UITexture uiTexture, string resource )
    {
        string path = "Textures/Background/" + resource;

        return ChangeTextureCore(uiTexture, path, 1);
    }

    /// <summary>
    /// テクスチャの差し替え（共通ヘッダー）
    /// </summary>
    public static Coroutine ChangeGlobalHeaderTexture(UITexture uiTexture, string resource)
    {
        string path = "Textures/Common/" + resource;

        return ChangeTextureCore(uiTexture, path, 1);
    }

    /// <summary>
    /// テクスチャの差し替え（ガチャ背景）
    /// </summary>
    public static Coroutine ChangeGachaBackgroundTexture( UITexture uiTexture, bool _is_free ) {
        // The flag chooses between two fixed background resources, which then load from the
        // background folder with cache group 1.
        string resource = _is_free ? "background_Gacha_01" : "background_Gacha_02";
        return ChangeBackgroundTexture( uiTexture, resource );
    }

    /// <summary>
    /// テクスチャの差し替え（サブチュートリアル）
    /// </summary>
    public static Coroutine ChangeSubTutorialTexture( UITexture uiTexture, string resource )
    {
        // The folder and file prefixes differ, so both must match the assets exactly; for example,
        // resource 3 loads Textures/SubTutrial/SubTutorial_3.
        string path = "Textures/SubTutrial/SubTutorial_" + resource;

        return ChangeTextureCore( uiTexture, path, 0 );
    }

    /// <summary>
    /// テクスチャの差し替え（広告バナー）
    /// </summary>
    public static Coroutine ChangeAdvertiseTexture( UITexture uiTexture, string resource )
	{
		string path = "Textures/Advertisement/" + resource;

		return ChangeTextureCore( uiTexture, path, 0 );
	}

	/// <summary>
	/// （属性表示用の）アイコンのスプライトを差し替える
	/// </summary>
	/// <param name="sprite">表示中のスプライト</param>
	/// <param name="attribute_type">属性ID</param>
	public static void ChangeAttributeIconSprite( UISprite sprite, int attribute_type )
	{
		if ( sprite == null )
		{
			return;
		}

		// Attribute 0 hides the sprite's object; any other value shows it and sets a two-digit
		// name, so 3 gives Icon_Attribute_03.
		bool enable = (attribute_type != 0)		// 0 = 属性無し
			? true
			: false;
		sprite.gameObject.SetActive( enable );
		if ( enable )
		{
			sprite.spriteName = GetAttributeIconSpriteName( attribute_type );
		}
	}

	/// <summary>
	/// 属性名-> 属性記号
	/// </summary>
	public static string GetAttributeIconSpriteName( int attribute_type )
	{
		// Returns an empty string for 0; other ids are zero-padded to two digits, so 12 gives
		// Icon_Attribute_12.
		if ( attribute_type == 0 )		// 0 = 属性無し
		{
			return string.Empty;
		}
		else
		{
			return "Icon_Attribute_" + string.Format( "{0:D2}", attribute_type );
		}
	}

	/// <summary>
	/// （ユニット枠用）枠のスプライトを差し替える
	/// </summary>
	/// <param name="sprite">表示中のスプライト</param>
	/// <param name="attribute_type">属性ID</param>
	public static void ChangeUnitFrameSprite( UISprite sprite, int attribute_type )
	{
		if ( sprite == null )
		{
			return;
		}
		// There is no zero check here: attribute 0 yields Frame_Unit_00, and 4 gives
		// Frame_Unit_04.
		sprite.spriteName = "Frame_Unit_" + string.Format("{0:D2}", attribute_type);
	}

	/// <summary>
	/// （拠点効果エンブレム用）枠のスプライトを差し替える
	/// </summary>
	/// <param name="sprite">表示中のスプライト</param>
	/// <param name="influence">勢力</param>
	public static void ChangeInfluenceFlagSprite( UISprite sprite, int influence )
	{
		if ( sprite == null )
		{
			return;
		}

        sprite.spriteName = "Icon_Emblem_02";
	}

	/// <summary>
	/// ユーザーランク用スプライト差し替え
	/// </summary>
	public static void ChangeUserRankSprite( UISprite sprite, int rank )
	{
		if ( sprite == null )
		{
			return;
		}

        // ランクを非表示に （わかりにくいとの指摘があった為）
		sprite.gameObject.SafeActive( false );
	}

	/// <summary>
	/// 装備カテゴリ用スプライト差し替え
	/// </summary>
	/// <param name="sprite">表示中のスプライト</param>
	/// <param name="equip_category">装備カテゴリ</param>
	public static void ChangeEquipCategorySprite( UISprite sprite, int equip_category )
	{
		if( sprite == null )
		{
			return;
		}
		// Unlike the attribute icon, category 0 sets an empty sprite name but leaves the object
		// active.
		sprite.spriteName = GetEquipCategorySpriteName( equip_category );
	}

	/// <summary>
	/// 装備カテゴリ用スプライト名取得
	/// </summary>
	/// <param name="equip_category">装備カテゴリ</param>
	public static string GetEquipCategorySpriteName( int equip_category )
	{
		if( equip_category == 0 )
		{
			return string.Empty;
		}
		else
		{
			// No zero padding is applied here, so category 3 gives Icon_EquipCategory_3.
			return "Icon_EquipCategory_" + equip_category;
		}
	}

	/// <summary>
	/// ガチャ引くボタン用スプライト差し替え
	/// </summary>
	/// <param name="sprite">表示中のスプライト</param>
	/// <param name="rarity">排出されるレアリティ</param>
	public static void ChangeGachaOrbSprite( UISprite sprite, int rarity )
	{
		if ( sprite == null )
		{
			return;
		}
		// Rarity is zero-padded to two digits, so 5 gives Gacha_Orb_05.
		sprite.spriteName = "Gacha_Orb_" + string.Format("{0:D2}", rarity );
	}

	/// <summary>
	/// ガチャ引くボタン用スプライト差し替え (ＳＲ以上のみ)
	/// </summary>
	/// <param name="sprite">表示中のスプライト</param>
	/// <param name="rarity">排出されるレアリティ</param>
	public static void ChangeGachaOrbEffectSprite( UISprite sprite, int rarity )
	{
		if ( sprite == null )
		{
			return;
		}

		// Rarities 1 and 2 share aura 1, and 3 to 5 map to 2 to 4, so rarity 4 gives
		// Gacha_OrbAura_03. Any other value logs a warning and keeps aura 1.
		int index = 1;
		switch( rarity )
		{
		case 1: index = 1;	break;
		case 2: index = 1;	break;
		case 3: index = 2;	break;
		case 4: index = 3;	break;
		case 5: index = 4;	break;
		default: DWDebug.LogWarning("AppUtil.ChangeGachaOrbEffectSprite({0}) : エフェクトタイプを確認してください", rarity );	break;
		}

		sprite.spriteName = "Gacha_OrbAura_" + string.Format("{0:D2}", index );
	}

	/// <summary>
	/// ランキング順位冠用スプライト差し替え
	/// </summary>
	public static void ChangeRankingCrownSprite( UISprite sprite, int ranking )
	{
		if ( sprite == null )
		{
			return;
		}

		// ４位以下は非表示
		if ( ranking >= 4 )
		{
			sprite.gameObject.SafeActive( false );
			return;
		}

		// 表示
		string icon_crown_name = "Icon_Crown_" + string.Format("{0:D2}", ranking );
		// The object is re-activated because an earlier call with rank 4 or more may have hidden
		// it; rank 2 then shows Icon_Crown_02.
		sprite.gameObject.SafeActive( true );
		sprite.spriteName = icon_crown_name;
	}

	/// <summary>
	/// ランキング報酬クラス冠用スプライト差し替え
	/// </summary>
	public static void ChangeRankingRewardClassSprite( UISprite sprite, int reward_class )
	{
		if ( sprite == null )
		{
			return;
		}

		// 表示
		string icon_crown_name = "Icon_Rewardrank_" + string.Format("{0:D2}", reward_class );
		// The object is activated on every call; class 1 shows Icon_Rewardrank_01.
		sprite.gameObject.SafeActive( true );
		sprite.spriteName = icon_crown_name;
	}

	/// <summary>
	/// ミッションクリアランク用スプライト差し替え
	/// </summary>
	public static void ChangeMissionClearRankSprite( UISprite sprite, int rank )
	{
		if ( sprite == null )
		{
			return;
		}

		// 未クリア処理
		if ( rank == 0 )
		{
			sprite.gameObject.SafeActive( false );
			return;
		}

		// 表示
		string icon_name = "Icon_ClearRank_" + string.Format("{0:D2}", rank );
		// The object is re-activated because an earlier call with rank 0 hides it; rank 3 shows
		// Icon_ClearRank_03.
		sprite.gameObject.SafeActive( true );
		sprite.spriteName = icon_name;
	}

	/// <summary>
	/// 仲良し度のアイコン
	/// </summary>
	public static void ChangeClosenessIconSprite( UISprite sprite, int closeness_level )
	{
		if ( sprite == null )
		{
			return;
		}

		// Levels of 0 or below are clamped to 1, so the icon is shown rather than hidden; -2 gives
		// Icon_Friendship_01.
		if ( closeness_level <= 0 )
		{
			closeness_level = 1;
		}

		string icon_name = "Icon_Friendship_" + string.Format("{0:D2}", closeness_level );
		sprite.gameObject.SafeActive( true );
		sprite.spriteName = icon_name;
	}

	/// <summary>
	/// お宝閉じアイコン
	/// </summary>
	public static void ChangeTreasureCloseIconSprite( UISprite sprite, int rarity )
	{
		if ( sprite == null )
		{
			return;
		}

		// Rarity 0 or below is clamped to 1, and the number is not padded, so rarity 2 gives
		// Icon_Treasure_Close_2.
		if ( rarity <= 0 )
		{
			rarity = 1;
		}

		string icon_name = string.Format( "Icon_Treasure_Close_{0}", rarity );
		sprite.gameObject.SafeActive( true );
		sprite.spriteName = icon_name;
	}
	/// <summary>
	/// お宝開けアイコン
	/// </summary>
	public static void ChangeTreasureOpenIconSprite( UISprite sprite, int rarity )
	{
		if ( sprite == null )
		{
			return;
		}

		// Uses the same clamping and unpadded format as the closed icon, so both names stay
		// aligned for a given rarity.
		if ( rarity <= 0 )
		{
			rarity = 1;
		}

		string icon_name = string.Format( "Icon_Treasure_Open_{0}", rarity );
		sprite.gameObject.SafeActive( true );
		sprite.spriteName = icon_name;
	}

	/// <summary>
	/// スキルタイプアイコン
	/// </summary>
	public static void ChangeSkillTypeSprite( UISprite sprite, int _skill_type )
	{
		if ( sprite == null )
		{
			return;
		}

		// Types of 0 or below hide the icon; other types use three digits, so 7 gives
		// Icon_Skill_007.
		if ( _skill_type <= 0 )
		{
			sprite.gameObject.SafeActive( false );
			return;
		}

		string icon_name = "Icon_Skill_" + string.Format( "{0:D3}", _skill_type );
		sprite.gameObject.SafeActive( true );
		sprite.spriteName = icon_name;
	}

	/// <summary>
	/// クエスト配信ランキング報酬ポイントアイコン
	/// </summary>
	public static void ChangeRankingPointIconSprite( UISprite sprite, int _icon_id )
	{
		if ( sprite == null )
		{
			return;
		}

		sprite.spriteName = GetRankingPointIconpriteName( _icon_id );
	}

	/// <summary>
	/// クエスト配信ランキング報酬ポイントアイコンのスプライト名取得
	/// </summary>
	public static string GetRankingPointIconpriteName( int _icon_id )
	{
		// Id 0 selects a fixed ranking-point icon; other ids pick a two-digit event-point icon, so
		// 5 gives Icon_EventPoint_05.
		if ( _icon_id == 0 )
		{
			return "Icon_RankingPoint_01";
		}
		else
		{
			return "Icon_EventPoint_" + string.Format( "{0:D2}", _icon_id );
		}
	}

	/// <summary>
	/// ★★ 装備用。ユニットに対応することを考えてもハードコードするな ★★
	/// </summary>
	public static string GetParamName( int _type )
	{
		// The text id is a base plus the type, so type 3 reads entry 50003; a new type needs a
		// matching text entry.
		return TextData.GetText( 50000 + _type );
	}

	/// <summary>
	/// 属性による攻撃の属性名を表示
	/// </summary>
	public static string GetAttributeAttackName( int _attribute )
	{
		// Uses the same base-plus-offset lookup, so attribute 2 reads entry 51902.
		return TextData.GetText( 51900 + _attribute );
	}

	/// <summary>
	/// ソートキー名
	/// </summary>
	public static string GetSortKeyName( SortKey _key )
	{
		// The enum's integer value is the offset, so reordering SortKey changes which text is
		// shown.
		return TextData.GetText( 52000 + ( int )_key );
	}

	/// <summary>
	/// ミッションのタイトル
	/// </summary>
	public static string GetMissionTitleText( int _type )
	{
		// Title ids start at 40500, and the condition and score texts below start at 40510 and
		// 40520 with the same type offset, so types must stay below 10 to avoid reading into the
		// next block.
		return TextData.GetText( 40500 + _type );
	}

	/// <summary>
	/// ミッションの条件
	/// </summary>
	public static string GetMissionConditionText( int _type, float _value )
	{
		string value = string.Empty;
		// Type 1 values are times shown with two decimals, so 12.5 becomes 12.50; other types are
		// truncated to an integer, so 7.9 becomes 7. The resulting string fills the template at
		// 40510 plus the type.
		if ( _type == 1 )
		{
			value = GetTimeScoreText( _value );
		}
		else
		{
			value = ( ( int )_value ).ToString();
		}
		return TextData.GetText( 40510 + _type, TextData.DefaultAssetName, value );
	}

	/// <summary>
	/// ミッションの記録
	/// </summary>
	public static string GetMissionScoreText( int _type, float _value )
	{
		// Formats the value exactly as GetMissionConditionText does, but fills the template at
		// 40520 plus the type.
		string value = string.Empty;
		if ( _type == 1 )
		{
			value = GetTimeScoreText( _value );
		}
		else
		{
			value = ( ( int )_value ).ToString();
		}
		return TextData.GetText( 40520 + _type, TextData.DefaultAssetName, value );
	}

	/// <summary>
	/// タイムスコア表示
	/// </summary>
	public static string GetTimeScoreText( float _sec )
	{
		// Rounds to two fixed decimals; the decimal separator follows the current culture because
		// no format provider is given.
		return string.Format( "{0:0.00}", _sec );
	}

	/// <summary>
	///	ラストログイン表記
	/// </summary>
	public static string GetLastLoginText( int _sec )
	{
		string login_text = string.Empty;
		// Thresholds are checked from largest down. At 259200 seconds (3 days) or more a fixed
		// text is shown. Below that, whole days are shown (100000 s gives 1), then whole hours
		// (7200 s gives 2). From 1800 s a fixed text is shown, and anything shorter, including
		// negatives, gets the last text.
		if ( _sec >= 60 * 60 * 24 * 3 )
		{
			login_text = TextData.GetText( 60010 );
		}
		else if ( _sec >= 60 * 60 * 24 )
		{
			login_text = TextData.GetText( 60011, _sec / ( 60 * 60 * 24 ) );
		}
		else if ( _sec >= 60 * 60 )
		{
			login_text = TextData.GetText( 60012, _sec / ( 60 * 60 ) );
		}
		else if ( _sec >= 60 * 30 )
		{
			login_text = TextData.GetText( 60013 );
		}
		else
		{
			login_text = TextData.GetText( 60014 );
		}

		return login_text;
	}

	/// <summary>
	/// Lv表記
	/// </summary>
	public static string GetLevelText( int _current )
	{
		// Text 50300 takes the current level; the overload below uses text 50301 with current and
		// max.
		return TextData.GetText( 50300, _current );
	}

	/// <summary>
	/// Lv表記(n/m)
	/// </summary>
	public static string GetLevelText( int _current, int _max )
	{
		return TextData.GetText( 50301, _current, _max );
	}

	/// <summary>
	/// 共鳴タイプ名
	/// </summary>
	public static string GetResonanceTypeName( int _resonance_type )
	{
		return TextData.GetText( 51200 + _resonance_type );
	}

	/// <summary>
	/// 期間（時:分 ～ 時:分）
	/// </summary>
	public static string GetPeriodText( int _start, int _end, string _format = "HH:mm" )
	{
		// Both values are Unix seconds formatted with the same pattern, hours:minutes by default,
		// and joined with a wave dash.
		string start_text = TimeUtility.UnixTimeFormat( _start, _format );
		string end_text = TimeUtility.UnixTimeFormat( _end, _format );

		return start_text + " ～ " + end_text;
	}

	public static string GetEquipSlotName( int _item_category )
	{
		// Only categories 501 to 503 have slot names, mapped to texts 52700 to 52702; anything
		// else gives an empty string.
		switch ( _item_category )
		{
			case 501: return TextData.GetText( 52700 );
			case 502:	return TextData.GetText( 52701 );
			case 503: return TextData.GetText( 52702 );
		}
		return string.Empty;
	}

	/// <summary>
	/// スキルタイプ名
	/// </summary>
	public static string GetSkillTypeName( int _skill_type )
	{
		return TextData.GetText( 150000 + _skill_type );
	}

	/// <summary>
	/// ランキング順位テキスト
	/// </summary>
	public static void SetRankingRankText( int _rank, UILabel _value_label, UILabel _tanni_label = null )
	{
		if ( _value_label == null )
		{
			return;
		}

		// Rank 0 shows text 52800 and blanks the unit label. Without a unit label, the rank is
		// embedded in text 52801. With a unit label, the number and the unit text 52802 go to
		// separate labels, so rank 5 shows 5 beside that unit.
		if ( _rank == 0 )
		{
			_value_label.SafeText( TextData.GetText( 52800 ) );

			if ( _tanni_label != null )
			{
				_tanni_label.SafeText( string.Empty );
			}
		}
		else if ( _tanni_label == null )
		{
			_value_label.SafeText( TextData.GetText( 52801, _rank ) );
		}
		else
		{
			_value_label.SafeText( _rank.ToString() );
			_tanni_label.SafeText( TextData.GetText( 52802 ) );
		}
	}

	/// <summary>
	/// 共通Prefabのパスを取得
	/// </summary>
	public static string GetCommonPrefabPath( string prefabName )
	{
		return "Prefabs/Common/" + prefabName;
	}

	/// <summary>
	/// 共通Dialog化用Prefabのパスを取得
	/// </summary>
	public static string GetCommonDialogPrefabPath( string prefabName )
	{
		return "Prefabs/Common/Dialog/" + prefabName;
	}

	/// <summary>
	/// キャラクターPrefabのパスを取得
	/// </summary>
	public static string GetCharacterPrefabPath( string resource )
	{
		// The resource names both the folder and the prefab, so u01 gives
		// Prefabs/Character/u01/u01.
		return String.Format( "Prefabs/Character/{0}/{0}", resource );
	}

	/// <summary>
	/// ホームPrefabのパスを取得
	/// </summary>
	public static string GetHomePrefabPath( string resource )
	{
		return String.Format( "Prefabs/Home/{0}", resource );
	}

	/// <summary>
	/// ガチャPrefabのパスを取得
	/// </summary>
	public static string GetGachaPrefabPath( string resource )
	{
		return String.Format( "Prefabs/Gacha/{0}", resource );
	}

	/// <summary>
	/// パーティ編成画面Prefabのパスを取得
	/// </summary>
	public static string GetPartyPrefabPath( string resource )
	{
		return String.Format( "Prefabs/Party/{0}", resource );
	}

	/// <summary>
	/// チュートリアルUIのパスを取得
	/// </summary>
	public static string GetTutorialPrefabPath( string resource )
	{
		return String.Format( "Prefabs/Common/Tutorial/{0}", resource );
	}

	/// <summary>
	/// リザルト画面のパスを取得
	/// </summary>
	public static string GetResultPrefabPath( string resource )
	{
		return String.Format( "Prefabs/Result/{0}", resource );
	}
	
	/// <summary>
	/// メニュー画面のパスを取得
	/// </summary>
	public static string GetMenuPrefabPath( string resource )
	{
		return String.Format( "Prefabs/Menu/{0}", resource );
	}
	
	/// <summary>
	/// ダウンロード画面のパスを取得
	/// </summary>
	public static string GetDownloadPrefabPath( string resource )
	{
		return String.Format( "Prefabs/Download/{0}", resource );
	}

	/// <summary>
	/// 通貨タイプの取得
	/// </summary>
	/// <param name="item_id">アイテムID</param>
	public static CurrencyType getCurrencyTypeFromItemId( int item_id )
	{
		// The category groups match those in UpdateCurrency; an unknown category logs a warning
		// and falls back to GameMoney.
		ItemMaster data = MasterDataManager.GetItemMaster( item_id );
		switch(data.category) {
			case 101: case 102:						return CurrencyType.GameMoney;
			case 201: case 202:						return CurrencyType.ChargeVMoney;
			case 104: case 105:						return CurrencyType.FreeVMoney;
			default:
				DWDebug.LogWarning("AppUtil.getCurrencyTypeFromItemId : item category error : item_id=" + item_id + ", category=" + data.category );
				return CurrencyType.GameMoney;
		}
	}

	/// <summary>
	/// 通貨情報の更新 ( アイテムIDで更新 )
	/// </summary>
	public static void UpdateCurrencyByItemId( int item_id, int current_amount, bool whether_to_add = false )
	{
		// Resolves the item's category from master data and delegates, so item ids and raw
		// categories share one update path.
		var data = MasterDataManager.GetItemMaster( item_id );
		UpdateCurrency( data.category, current_amount, whether_to_add );
	}

	/// <summary>
	/// 通貨情報の更新
	/// </summary>
	/// <param name="category">カテゴリー</param>
	/// <param name="current_amount">数量</param>
	/// <param name="whether_to_add">加算かどうか</param>
	public static void UpdateCurrency( int category, int current_amount, bool whether_to_add = false ) {
		// With whether_to_add the amount is added to the stored total; otherwise it replaces the
		// total. For example, GameMoney 100 and amount 50 gives 150 or 50. Categories outside the
		// three groups change nothing.
		switch(category) {
			case 101: case 102:						RuntimeData.GameMoney			= current_amount + ( whether_to_add ? RuntimeData.GameMoney : 0 );		break;
			case 201: case 202:						RuntimeData.ChargeVMoney		= current_amount + ( whether_to_add ? RuntimeData.ChargeVMoney	: 0 );	break;
			case 104: case 105:						RuntimeData.FreeVMoney			= current_amount + ( whether_to_add ? RuntimeData.FreeVMoney	: 0 );	break;
		}
	}

	/// <summary>
	/// お気に入り編成取得
	/// </summary>
	public static PartyData GetFavoritePartyData( PartyData[] party_data_list )
	{
		if (party_data_list == null)
			return null;

		// Returns the first entry marked favorite; if none is marked, element 0 is returned.
		int	favorite_no = 0;
		for(int i = 0, max = party_data_list.Length; i < max; i++)
		{
			if(party_data_list[i].Formation.is_favorite)
			{
				favorite_no	= i;
				break;
			}
		}
		return party_data_list[favorite_no];
	}

	/// <summary>
	/// 該当系統の最高優先度のサウンド以外を停止する
	/// </summary>
	public static void StopCurrentSound( string sound_type, float fadeout_sec = 0F )
	{
		// Does nothing when the manager is missing, or when the player for sound_type is missing
		// or inactive.
		var manager = DWBehaviour< SoundManager >.Instance;
		
		if ( manager != null ) {
			var player = manager.GetPlayer( sound_type );
			if ( player != null && player.gameObject.activeSelf ) {
				// Each active sound object in the player's list fades out over fadeout_sec;
				// inactive ones are left alone.
				var soundObject	= player.PlayList.ToArray();
				foreach( var s in soundObject ) {
					if( s.gameObject.activeSelf ) {
						s.FadeOut( fadeout_sec );
					}
				}
			}
		}
	}
}
