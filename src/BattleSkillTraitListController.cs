/*
 * Shows a row of buff and debuff icons with their remaining uses or seconds, using a fixed pool of
 * m_ViewNum icon objects built in SetData. CalcView gathers the player-side buff and debuff traits
 * from normal or enemy skills in both managers, with duplicates dropped. It returns shown entries
 * whose trait is gone to the pool and keeps the ones still present. It then takes pool entries for
 * new traits until the pool is empty. Last, each shown entry is laid out at its list index times
 * m_ViewDir, its animation is replayed if its slot changed, and its remaining value is
 * recalculated.
 */
#define DISABLE_SBC

using UnityEngine;
using System;
using System.Collections.Generic;
using VelveRix;

public class BattleSkillTraitListController : DWBehaviour
{
	/// <summary>
	/// Pairs one pooled icon object with the trait it shows and its last layout position; the copy
	/// constructor copies neither anim nor pos.
	/// </summary>
	public class ViewData
	{
		public BattleTraitManager.TraitTarget	trait;
		public BattleSkillTraitController		skillInfo;
		public BattleValuePopup	valueInfo;
		public Animation anim;
		public Vector2 pos;

		public ViewData(ViewData data)
		{
			trait = data.trait;
			skillInfo = data.skillInfo;
			valueInfo = data.valueInfo;
		}

		public ViewData(BattleTraitManager.TraitTarget tr, BattleSkillTraitController si, BattleValuePopup vi)
		{
			trait = tr;
			skillInfo = si;
			valueInfo = vi;

			//アニメーション初期化
			anim = skillInfo.gameObject.GetComponentInChildren<Animation>();
		}

		public void SetData(BattleTraitManager.TraitTarget tr, Vector2 ps, float battleTime)
		{
			trait = tr;

			int no = trait.memberNo;
			if(no < 0) no = 0;

			// ポジション設定
			SetPosition(ps);

			// 情報設定
			skillInfo.SetData(tr.traitData.icon_no);
			skillInfo.gameObject.SafeActive(true);

			// 表示時間計算
			CalcValue(battleTime);
		}

		public void Close()
		{
			//0秒目でアニメーションを停止・値設定
			anim.Stop();

			skillInfo.gameObject.SafeActive(false);
		}

		public void CalcValue(float battleTime)
		{
			// Count mode applies only when num > 0 and time <= 0, and shows num - count. Otherwise
			// time is in ten-thousandths of a second: timeStart 5, time 30000 and battleTime 6.2
			// give 1.8, which rounds up to 2. Negative results show 0.
			if((trait.traitData.num > 0) && (trait.traitData.time <= 0))
			{
				// 回数
				valueInfo.SetData(trait.traitData.num - trait.count);
			}
			else
			{
				// 時間
				float tm = trait.timeStart + (trait.traitData.time / 10000.0f) - battleTime;
				int ins = Mathf.CeilToInt(tm);
				if(ins < 0) ins = 0;
				valueInfo.SetData(ins);
			}
		}

		public void SetPosition(Vector2 ps)
		{
			pos = ps;

			//ノーマルのtransformに設定
			skillInfo.transform.localPosition = ps;

			// Sets the clip to normalized time 1 at full weight, samples that pose, then disables
			// the state so the icon holds it until Play. Toggling the component off and on resets
			// it.
			if(anim.clip != null)
			{
				//アニメーションにalphaを乗算して設定　クリップ指定していないamin[name]だと動かない
				anim[anim.clip.name].normalizedTime = 1;
				anim[anim.clip.name].weight = 1;
				anim[anim.clip.name].enabled = true;
			}

			//ビュワー上で0秒目のアニメーションの値を設定する為サンプリング
			anim.Sample();

			if(anim.clip != null)
			{
				//サンプリング後アニメーションを切る
				anim[anim.clip.name].enabled = false;
			}

			//アニメーションをオフにして　再度0秒目のアニメーションからオンにして元の画像UIに近い状態で再生成する
			anim.enabled = false;
			anim.enabled = true;
		}

		public Vector2 GetPosition()
		{
			return pos;
		}

		public void Play()
		{
			anim.Stop();
			anim.Play(anim.clip.name);
		}
	};

	[DisplayName("スキル効果情報")]
	[SerializeField]	private GameObject m_ObjSkillTrait;
	private BattleManager m_Battle;
	private List<ViewData> m_ViewList = new List<ViewData>();
	private List<ViewData> m_PoolViewList = new List<ViewData>();

	[SerializeField][DisplayName("表示個数")]	private int m_ViewNum = 6;
	[DisplayName("並べる方向")]	[SerializeField]	private Vector2 m_ViewDir = new Vector2(70, 0);

	public void SetData(BattleManager battle)
	{
		m_Battle = battle;

		//プールを作成　アイコンだけ作っておいて表示場所を制御して並び順を変える
		if(m_ObjSkillTrait != null)
		{
			// Icons are instantiated under this object and start inactive in the pool; calling
			// SetData again adds another m_ViewNum entries.
			for(int i = 0; i < m_ViewNum; ++i)
			{
				GameObject obj;
				BattleSkillTraitController skillInfo;
				BattleValuePopup valueInfo;

				// スキルコントローラ生成
				obj = ObjectManager.Instantiate(m_ObjSkillTrait, transform);
				skillInfo = obj.GetComponent<BattleSkillTraitController>();
				valueInfo = obj.GetComponent<BattleValuePopup>();

				m_PoolViewList.Add(new ViewData(null, skillInfo, valueInfo));
				obj.SafeActive(false);
			}
		}
	}

	public void Reset()
	{
		//全て削除（アニメーションを0秒目の状態に戻して非表示）
		for(int i = m_ViewList.Count - 1; i >= 0; --i)
		{
			ViewData data = m_ViewList[i];

			data.Close();

			RemoveView(data);
		}
	}

	public void CalcView(BattleTraitManager playerTrait, BattleTraitManager enemyTrait)
	{
		List<BattleTraitManager.TraitTarget> targetList = new List<BattleTraitManager.TraitTarget>();

		// 表示するトレイト情報リスト整理
		if(playerTrait != null) CheckViewList(targetList, playerTrait.GetTargetListData());	// プレイヤー
		if(enemyTrait != null) CheckViewList(targetList, enemyTrait.GetTargetListData());	// 相手

		// 表示中のトレイト情報削除
		targetList = CheckNonSameDelete(targetList);

		// 整理したスキル内容を表示
		foreach(var target in targetList)
		{
			//プールを使います
			if(m_PoolViewList.Count <= 0)
			{
				break;
			}

			//外側で移動量を計算　次の位置を先に計算する
			Vector2 pos = Vector2.zero;

			//逆順比較で最後の位置　最後が移動していない場合はズレず　移動している場合は現在の移動している位置より移動するから（なければ0）
			if(m_ViewList.Count > 0)
			{
				Vector3 m_pos = m_ViewList[m_ViewList.Count - 1].skillInfo.transform.localPosition;
				pos = new Vector2(m_pos.x, m_ViewList[m_ViewList.Count - 1].skillInfo.transform.localPosition.y);
				pos += m_ViewDir;
			}

			//プールから持ってくるので増やす際と同様に比較を追加して作成（作成＝アイコン位置とアニメーションの変更）
			AddView(target, pos);
		}

		//移動
		int count = 0;
		foreach(var data in m_ViewList)
		{
			// Slots are index times m_ViewDir. When an earlier entry is removed, later entries now
			// differ from their slot, so they move and replay.
			Vector2 pos = m_ViewDir * count;

			if(data.GetPosition() != pos)
			{
				data.SetPosition(pos);
				data.Play();
			}

			//残り時間計算
			data.CalcValue(m_Battle.battleTime);
			++count;
		}
	}

	private void CheckViewList(List<BattleTraitManager.TraitTarget> targetList, List<BattleTraitManager.TraitTarget> list)
	{
		foreach(var trait in list)
		{
			//プレイヤース以外　スキル以外　バフ以外を除く
			if(trait.unit_type != BattleType.EUnitType.ePlayer
				|| (trait.skillKind != BattleTraitManager.ESkillKind.eNormal && trait.skillKind != BattleTraitManager.ESkillKind.eEnemy)
				|| (trait.effectType != BattleTraitManager.EEffect.eBuff && trait.effectType != BattleTraitManager.EEffect.eDBuff))
			{
				continue;
			}

			//攻撃ID　トレイトID　ジョブナンバー
			if(CheckViewTargetList(targetList, trait))
			{
				continue;
			}

			if(trait.effectType == BattleTraitManager.EEffect.eBuff || trait.effectType == BattleTraitManager.EEffect.eDBuff)
			{
				targetList.Add(trait);
			}
		}
	}

	private bool CheckViewTargetList(List<BattleTraitManager.TraitTarget> targetList, BattleTraitManager.TraitTarget trait)
	{
		//攻撃ID　トレイトID　ジョブナンバー
		foreach(var target in targetList)
		{
			// Two traits count as the same if attack_id, trait_id and job_no all match; the first
			// one kept wins, and the player list is gathered first.
			if(target.attack_id == trait.attack_id
				&& target.trait_id == trait.trait_id
				&& target.traitData.job_no == trait.traitData.job_no)
			{
				return true;
			}
		}
		return false;
	}

	// 保持しているのをリスト比較して違う物を省く
	private List<BattleTraitManager.TraitTarget> CheckNonSameDelete(List<BattleTraitManager.TraitTarget> targetList)
	{
		for(int i = m_ViewList.Count - 1; i >= 0; --i)
		{
			ViewData data = m_ViewList[i];

			// Traits are compared with ==. Entries still present are removed from targetList so
			// that only new traits remain to be added.
			if(!CheckTraitTarget(targetList, data.trait))
			{
				// プールに戻す
				data.Close();

				RemoveView(data);
			}
			else
			{
				targetList.Remove(data.trait);
			}
		}

		return targetList;
	}

	//存在するかどうか
	private bool CheckTraitTarget(List<BattleTraitManager.TraitTarget> targetList, BattleTraitManager.TraitTarget trait)
	{
		foreach(var target in targetList)
		{
			if(target == trait)
			{
				return true;
			}
		}

		return false;
	}

	//プール渡し
	private void AddView(BattleTraitManager.TraitTarget target, Vector2 pos)
	{
		if(m_PoolViewList.Count <= 0)
		{
			return;
		}

		// Always takes pool index 0 and appends it to the end of the view list; returned entries
		// go to the end of the pool.
		m_PoolViewList[0].SetData(target, pos, m_Battle.battleTime);
		m_ViewList.Add(m_PoolViewList[0]);

		m_PoolViewList.RemoveAt(0);
	}

	private void RemoveView(ViewData view)
	{
		m_ViewList.Remove(view);

		m_PoolViewList.Add(view);
	}
}
