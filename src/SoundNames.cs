/// <summary>
/// サウンド名
///  自動生成なのでいじらない事
/// </summary>
public class SoundNames
{
	/// <summary>
	/// BGM
	/// </summary>
	public class BGM 
	{
		/// <summary>
		/// Each value equals the constant's own name. As const fields, these strings are compiled
		/// into every caller, so a changed value reaches other assemblies only after they are
		/// rebuilt.
		/// </summary>
		public const string BGM_001 = "BGM_001";
		public const string BGM_002 = "BGM_002";
		public const string BGM_003 = "BGM_003";
		public const string BGM_004 = "BGM_004";
		public const string BGM_005 = "BGM_005";
		/// <summary>
		/// The BGM constants are numbered 001 to 006 and have no descriptions.
		/// </summary>
		public const string BGM_006 = "BGM_006";
	}
	
	/// <summary>
	/// SE
	/// </summary>
	public class SE 
	{
		/// <summary>
		/// The SE values follow the same rule of matching the constant name; the trailing comment
		/// is the only description of each sound.
		/// </summary>
		public const string SE_JIN_0001 = "SE_JIN_0001";	//ジン用
		public const string SE_SE_0001 = "SE_SE_0001";	//SE_0001
		public const string SE_SE_0002 = "SE_SE_0002";	//SE_0002
		/// <summary>
		/// ResultTopController plays this one when a tap moves past the finished result effects.
		/// </summary>
		public const string SE_SE_0003 = "SE_SE_0003";	//進む決定
		public const string SE_SE_0004 = "SE_SE_0004";	//戻る
		/// <summary>
		/// These two share one description and differ only by suffix, so the description alone does
		/// not say which to use.
		/// </summary>
		public const string SE_SE_0005_1 = "SE_SE_0005_1";	//配置
		public const string SE_SE_0005_2 = "SE_SE_0005_2";	//配置
		public const string SE_SE_0006 = "SE_SE_0006";	//配置はずし
		/// <summary>
		/// Ten charge variants in three groups share descriptions; each group is a separate set of
		/// constants.
		/// </summary>
		public const string SE_SE_0007_01 = "SE_SE_0007_01";	//攻撃スキルチャージ
		public const string SE_SE_0007_02 = "SE_SE_0007_02";	//攻撃スキルチャージ
		public const string SE_SE_0007_03 = "SE_SE_0007_03";	//攻撃スキルチャージ
		public const string SE_SE_0007_04 = "SE_SE_0007_04";	//ヒールスキルチャージ
		public const string SE_SE_0007_05 = "SE_SE_0007_05";	//ヒールスキルチャージ
		public const string SE_SE_0007_06 = "SE_SE_0007_06";	//ヒールスキルチャージ
		public const string SE_SE_0007_07 = "SE_SE_0007_07";	//回避スキルチャージ
		public const string SE_SE_0007_08 = "SE_SE_0007_08";	//回避スキルチャージ
		public const string SE_SE_0007_09 = "SE_SE_0007_09";	//回避スキルチャージ
		public const string SE_SE_0007_10 = "SE_SE_0007_10";	//回避スキルチャージ
		public const string SE_SE_0008 = "SE_SE_0008";	//クリア
		public const string SE_SE_0009 = "SE_SE_0009";	//失敗
		public const string SE_SE_0010 = "SE_SE_0010";	//歓声
		public const string SE_SE_0011 = "SE_SE_0011";	//レベルアップ
		/// <summary>
		/// From here the constants run in per-character groups for throwing, being hit and skill
		/// activation, and a few characters have two entries in a group.
		/// </summary>
		public const string SE_SE_0012 = "SE_SE_0012";	//投球_ニコル
		public const string SE_SE_0013 = "SE_SE_0013";	//投球_ユウリ
		public const string SE_SE_0014 = "SE_SE_0014";	//投球_リリス
		public const string SE_SE_0015 = "SE_SE_0015";	//投球_ミュウ
		public const string SE_SE_0016 = "SE_SE_0016";	//投球_タイタン
		public const string SE_SE_0017 = "SE_SE_0017";	//投球_ミレイヤ
		public const string SE_SE_0018 = "SE_SE_0018";	//投球_レーネ
		public const string SE_SE_0019 = "SE_SE_0019";	//投球_ルナ
		public const string SE_SE_0020 = "SE_SE_0020";	//被弾_ニコル_男
		public const string SE_SE_0021 = "SE_SE_0021";	//被弾_ニコル_女
		public const string SE_SE_0022 = "SE_SE_0022";	//被弾_ユウリ
		public const string SE_SE_0023 = "SE_SE_0023";	//被弾_リリス
		public const string SE_SE_0024 = "SE_SE_0024";	//被弾_ミュウ
		public const string SE_SE_0025 = "SE_SE_0025";	//被弾_タイタン
		public const string SE_SE_0026 = "SE_SE_0026";	//被弾_ミレイヤ
		public const string SE_SE_0027 = "SE_SE_0027";	//被弾_レーネ_男
		public const string SE_SE_0028 = "SE_SE_0028";	//被弾_レーネ_女
		public const string SE_SE_0029 = "SE_SE_0029";	//被弾_ルナ
		public const string SE_SE_0030 = "SE_SE_0030";	//技発動_ニコル
		public const string SE_SE_0031 = "SE_SE_0031";	//技発動_ユウリ
		public const string SE_SE_0032 = "SE_SE_0032";	//技発動_リリス
		public const string SE_SE_0033 = "SE_SE_0033";	//技発動_ミュウ
		public const string SE_SE_0034 = "SE_SE_0034";	//技発動_タイタン_S
		public const string SE_SE_0035 = "SE_SE_0035";	//技発動_タイタン_R
		public const string SE_SE_0036 = "SE_SE_0036";	//技発動_ミレイヤ
		public const string SE_SE_0037 = "SE_SE_0037";	//技発動_レーネ
		public const string SE_SE_0038 = "SE_SE_0038";	//技発動_ルナ
		public const string SE_SE_0039 = "SE_SE_0039";	//ドッジボールヒット_味方
		public const string SE_SE_0040 = "SE_SE_0040";	//ドッジボールヒット_敵
		public const string SE_SE_0041 = "SE_SE_0041";	//エナジー回収
		public const string SE_SE_0042 = "SE_SE_0042";	//エナジー接触
		public const string SE_SE_0043 = "SE_SE_0043";	//ストレス投入
		public const string SE_SE_0044 = "SE_SE_0044";	//ストレス爆発
		public const string SE_SE_0045 = "SE_SE_0045";	//エントリー
		public const string SE_SE_0046 = "SE_SE_0046";	//ドローン退場
		public const string SE_SE_0047 = "SE_SE_0047";	//助っ人キャラ
		public const string SE_SE_0048 = "SE_SE_0048";	//敵キャラ退場
		/// <summary>
		/// The gacha constants come in pairs of rehearsal and announcement variants for each banner
		/// kind.
		/// </summary>
		public const string SE_SE_0049 = "SE_SE_0049";	//ガチャ_リハーサル発表_特別
		public const string SE_SE_0050 = "SE_SE_0050";	//ガチャ_告知_特別_
		public const string SE_SE_0051 = "SE_SE_0051";	//ガチャ_リハーサル発表_フェス
		public const string SE_SE_0052 = "SE_SE_0052";	//ガチャ_告知_フェス
		public const string SE_SE_0053 = "SE_SE_0053";	//ガチャ_リハーサル発表_共通
		public const string SE_SE_0054 = "SE_SE_0054";	//ガチャ_告知_共通
		public const string SE_SE_0056 = "SE_SE_0056";	//エピソード再生直後
		public const string SE_SE_0058 = "SE_SE_0058";	//プレゼント獲得
		public const string SE_SE_0060 = "SE_SE_0060";	//強化売却
		public const string SE_SE_0061 = "SE_SE_0061";	//スピン
		/// <summary>
		/// Suffixes such as _1 to _4 group related stages under one base number.
		/// </summary>
		public const string SE_SE_0062_1 = "SE_SE_0062_1";	//ガチャ演出中_リハーサル発表
		public const string SE_SE_0062_2 = "SE_SE_0062_2";	//ガチャ演出中_告知
		public const string SE_SE_0062_3 = "SE_SE_0062_3";	//登壇
		public const string SE_SE_0062_4 = "SE_SE_0062_4";	//演出①
		public const string SE_SE_0063_1 = "SE_SE_0063_1";	//ガチャ結果演出_リハーサルスキップ_キャラ出現
		public const string SE_SE_0063_2 = "SE_SE_0063_2";	//ガチャ結果演出_告知スキップ_キャラ出現
		public const string SE_SE_0063_3 = "SE_SE_0063_3";	//場内から花
		public const string SE_SE_0065 = "SE_SE_0065";	//ドッジボール予告
		/// <summary>
		/// The quiz sounds run from the question to the correct answer; 0068 and 0069 are separate
		/// parts of the correct-answer effect.
		/// </summary>
		public const string SE_SE_0066 = "SE_SE_0066";	//クイズ出題中
		public const string SE_SE_0067 = "SE_SE_0067";	//クイズ正解演出
		public const string SE_SE_0068 = "SE_SE_0068";	//クイズ正解演出_凱旋門の凱の文字
		public const string SE_SE_0069 = "SE_SE_0069";	//クイズ正解演出_凱旋門
	}
	
	/// <summary>
	/// VOICE
	/// </summary>
	public class VOICE 
	{
	}
}
