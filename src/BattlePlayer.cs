/*
 * Moves a player unit in battle along a list of touch-line points and reports arrival and
 * collisions through callbacks. SetData binds the battle manager, the callbacks, the sprite and
 * the HP gauges, then hides the unit. SetLineList shows the unit, places it at the first point and
 * restarts the walk from index zero. Each frame, Update first snaps the unit onto the first point
 * and starts the seconds timer. It then steps toward each following point, stretching the previous
 * line segment; on reaching a point it plays an effect, an energy popup and a tap sound.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using VelveRix;

public class BattlePlayer : DWBehaviour
{
	[DisplayNameAttribute("SDキャラ")]
	public UITexture m_Character = null;

	/// <summary>
	/// HP fraction below which the pinch gauge replaces the normal one; with 0.2, a unit at 15 of
	/// 100 HP shows the pinch gauge.
	/// </summary>
	[DisplayNameAttribute("HP割合以下でエフェクト(0.0f～1.0f)")]
	[SerializeField]
	private float m_TargetHpRate = 0.2f;

	[DisplayNameAttribute("体力ゲージ")]
	public CmnGaugeGroup m_HpGauge = null;

	[DisplayNameAttribute("体力ゲージ(ピンチ)")]
	public CmnGaugeGroup m_HpGauge2 = null;

	[DisplayNameAttribute("Secondsゲージ")]
	public BattleSecondsGaugeController m_SecondsGauge = null;

	private BattleManager m_Battle = null;

	/// <summary>
	/// Entries are the points to walk; m_LineIndex is the next point to reach, where 0 means not
	/// yet placed and Count means the walk is finished.
	/// </summary>
	private List<BattleTouch.LineObject> m_LineList;
	private int m_LineIndex;

	/// <summary>
	/// Battle time when the unit was placed on the first point; 0 doubles as "not started" in
	/// GetLineTime.
	/// </summary>
	private float m_AppearFirstTime;

	private System.Action m_FuncArrival;
	private System.Action<Collider> m_FuncTriggerEnter;

	private BoxCollider m_BoxCollider = null;

	private int m_MyGridNo;

	/// <summary>
	/// Played in order for each point reached after the first; points past the end of the array
	/// repeat the last entry.
	/// </summary>
	public string[] m_SETapName = new string[] { "SE_SE_0007_01", "SE_SE_0007_02", "SE_SE_0007_03", "SE_SE_0007_04", "SE_SE_0007_05", "SE_SE_0007_06", "SE_SE_0007_07", "SE_SE_0007_08", "SE_SE_0007_09", "SE_SE_0007_10" };

	/// <summary>
	/// Base movement speed per second, multiplied by m_PlayerSpeedRate and the battle's baseSpeed
	/// in Update.
	/// </summary>
	private float m_PlayerSpeedParam = 400;
	private float m_PlayerSpeedRate = 1;
	/// <summary>
	/// Last HP/max ratio; SetActiveGauge uses it to pick which gauge is shown.
	/// </summary>
	private float m_GaugeRate = 1.0f;

	/// <summary>
	/// While set, SetView, both SetPosition overloads and movement in Update do nothing.
	/// </summary>
	private bool m_LockEnable;

	public void Awake()
	{
		// The collider's enabled state also serves as the visibility flag read by IsView.
		m_BoxCollider = GetComponent<BoxCollider>();

		Reset();
	}

	public void SetData(BattleManager battle, string resourceName, float _hp, float _hpMax, System.Action funcArrival, System.Action<Collider> funcTriggerEnter)
	{
		m_Battle = battle;
		m_FuncArrival = funcArrival;
		m_FuncTriggerEnter = funcTriggerEnter;

		AppUtil.ChangeUnitTexture(m_Character, resourceName, UnitViewType.SUPER_DEFORMED, UnitExpressionType.OPEN_EYES);

		// The ratio is stored before any gauge toggling so that the gauge choice reflects the new
		// HP.
		m_GaugeRate = _hp / _hpMax;
		if (m_HpGauge != null)
		{
			m_HpGauge.SetValue(_hp, _hpMax);
		}
		if (m_HpGauge2 != null)
		{
			m_HpGauge2.SetValue(_hp, _hpMax);
		}
		if (m_SecondsGauge != null)
		{
			m_SecondsGauge.SetData(battle);
		}

		SetActiveGauge(false);

		SetView(false);
	}

	public void SetLineList(List<BattleTouch.LineObject> lineList)
	{
		SetView(true);
		// With an empty list the position is left unchanged, and Update then keeps resetting and
		// does not move.
		if (lineList.Count > 0)
		{
			SetPosition(lineList[0].gridNo);
		}
		m_LineList = lineList;
		m_LineIndex = 0;
	}

	public void SetSpeedParam(float speed)
	{
		m_PlayerSpeedParam = speed;
	}

	public void SetSpeedRate(float rate)
	{
		m_PlayerSpeedRate = rate;
	}

	public void SetView(bool enable)
	{
		if (m_LockEnable)
		{
			return;
		}

		if (m_Character != null)
		{
			m_BoxCollider.enabled = enable;
			m_Character.gameObject.SetActive(enable);
		}

		// Gauges are shown whether enable is true or false; Update hides them again once the
		// character is inactive and the HP gauge has stopped animating.
		SetActiveGauge(true);
	}

	public bool IsView()
	{
		return m_BoxCollider.enabled;
	}

	public void SetLock(bool enable)
	{
		m_LockEnable = enable;
	}

	public void SetPosition(int gridNo)
	{
		if (m_LockEnable)
		{
			return;
		}

		Vector2 pos = m_Battle.m_Territory.battleGrid.GetGridPos(gridNo);
		transform.localPosition = pos;

		// Clears the rotation and flip that Update applies while the unit is moving.
		m_Character.transform.localRotation = Quaternion.identity;
		m_Character.flip = UIBasicSprite.Flip.Nothing;
	}

	public void SetPosition(Vector2 pos)
	{
		if (m_LockEnable)
		{
			return;
		}

		transform.localPosition = pos;

		m_Character.transform.localRotation = Quaternion.identity;
		m_Character.flip = UIBasicSprite.Flip.Nothing;
	}

	public void Reset()
	{
		m_LineIndex = 0;
		m_AppearFirstTime = 0;
	}

	public int GetMyGridNo()
	{
		return m_MyGridNo;
	}

	/// <summary>
	/// Returns elapsed battle time since the unit was placed on the first point, or 0 before that.
	/// </summary>
	public float GetLineTime()
	{
		if (m_AppearFirstTime == 0)
		{
			return 0.0f;
		}

		return m_Battle.battleTime - m_AppearFirstTime;
	}

	/// <summary>
	/// Unlike SetData, this animates both gauges toward the new value over _sec.
	/// </summary>
	public void SetHp(float _hp, float _hpMax, float _sec)
	{
		m_GaugeRate = _hp / _hpMax;
		if (m_HpGauge != null)
		{
			m_HpGauge.SetTarget(_hp, _hpMax, _sec);
		}
		if (m_HpGauge2 != null)
		{
			m_HpGauge2.SetTarget(_hp, _hpMax, _sec);
		}

		SetActiveGauge(true);
	}

	public void SetMaxTimer(int no, float maxTm)
	{
		// Only channels 0 and 5 are handled; any other number is ignored.
		if (no == 0)
		{
			m_SecondsGauge.SetMaxTimer(maxTm);
		}
		else if (no == 5)
		{
			m_SecondsGauge.SetMaxTimerFriend(maxTm);
		}
	}
	public void StartTimer()
	{
		m_SecondsGauge.StartTimer(0);
	}

	public void SetActiveGauge(bool enable)
	{
		if (enable)
		{
			// For example, 0.15 < 0.2 shows m_HpGauge2 and hides m_HpGauge.
			if (m_GaugeRate < m_TargetHpRate)
			{
				if (m_HpGauge != null) { m_HpGauge.SetActiveProgressBar(false); }
				if (m_HpGauge2 != null) { m_HpGauge2.SetActiveProgressBar(true); }
			}
			else
			{
				if (m_HpGauge != null) { m_HpGauge.SetActiveProgressBar(true); }
				if (m_HpGauge2 != null) { m_HpGauge2.SetActiveProgressBar(false); }
			}

			GameObjectExtension.SafeActive(m_SecondsGauge.gameObject, true);
		}
		else
		{
			if (m_HpGauge != null) { m_HpGauge.SetActiveProgressBar(false); }
			if (m_HpGauge2 != null) { m_HpGauge2.SetActiveProgressBar(false); }

			GameObjectExtension.SafeActive(m_SecondsGauge.gameObject, false);
		}

		// Refreshes the seconds gauge at once instead of waiting for its next frame.
		m_SecondsGauge.Update();
	}

	public void Update()
	{
		if (m_HpGauge != null && m_Character.gameObject.activeInHierarchy == false && m_HpGauge.IsPlaying == false)
		{
			SetActiveGauge(false);
		}

		// With no points, the index and start time are cleared every frame.
		if (m_LineList == null || m_LineList.Count <= 0)
		{
			Reset();
			return;
		}

		if (m_Battle.isPause)
		{
			return;
		}

		if (m_LockEnable)
		{
			return;
		}

		if (m_LineIndex < m_LineList.Count)
		{
			// The first point is a placement, not a move: the unit snaps there, records grid and
			// start time, starts the timer, and moves only from the next frame.
			if (m_LineIndex == 0)
			{
				m_MyGridNo = m_Battle.m_Territory.battleGrid.GetGridNo( m_Battle.m_Territory.battleGrid.GetGridPosToScreen(m_LineList[m_LineIndex].pos));
				SetPosition(m_LineList[m_LineIndex].pos);

				m_AppearFirstTime = m_Battle.battleTime;

				StartTimer();

				m_LineIndex++;
			}
			else
			{
				// The vector points from the target to the current position, which is why the step
				// is subtracted below.
				Vector3 diffNormalized = Vector3.Normalize(transform.localPosition - new Vector3(m_LineList[m_LineIndex].pos.x, m_LineList[m_LineIndex].pos.y, transform.localPosition.z));

				// For example, 400 * 1 speed, 0.016 deltaTime and a baseSpeed of 1 give a step of
				// 6.4 units this frame.
				Vector3 speed = diffNormalized * m_Battle.deltaTime * (m_PlayerSpeedParam * m_PlayerSpeedRate) * m_Battle.baseSpeed;

				transform.localPosition -= speed;

				// Drags the start of the previous segment's line and the end of its lineChara
				// along with the unit.
				if (m_LineIndex > 0 && m_LineList[m_LineIndex - 1].line != null)
				{
					m_LineList[m_LineIndex - 1].line.SetPosition(0, (Vector2)transform.localPosition);
					m_LineList[m_LineIndex - 1].lineChara.SetView(true);
					m_LineList[m_LineIndex - 1].lineChara.SetPosition(1, (Vector2)transform.localPosition);
				}

				// The unit has arrived when the remaining distance on both axes is no larger than
				// this frame's step; it is then snapped exactly onto the point.
				if (Mathf.Abs(transform.localPosition.x - m_LineList[m_LineIndex].pos.x) <= Mathf.Abs(speed.x))
				{
					if (Mathf.Abs(transform.localPosition.y - m_LineList[m_LineIndex].pos.y) <= Mathf.Abs(speed.y))
					{
						m_MyGridNo = m_Battle.m_Territory.battleGrid.GetGridNo( m_Battle.m_Territory.battleGrid.GetGridPosToScreen((Vector2)transform.localPosition));
						m_Battle.m_EffectManager.CreateEffect( "ef_btl_chain_01", m_Battle.m_EffectManager.scrollParent.transform, transform.localPosition, Quaternion.identity);
						SetPosition(m_LineList[m_LineIndex].pos);

						if (m_LineIndex > 0 && m_LineList[m_LineIndex - 1].line != null)
						{
							m_LineList[m_LineIndex - 1].line.SetView(false);
							m_LineList[m_LineIndex - 1].lineChara.SetPosition(1, m_LineList[m_LineIndex].pos);
						}

						// m_LineIndex + 1 is the number of points reached so far, counting the
						// first.
						int num = m_Battle.GetLineEnergyNum(m_LineIndex + 1, false);
						if (num > 0)
						{
							m_Battle.battleScene.CreateEnergyNumberPopup(0, num, transform.localPosition + m_Battle.m_EffectManager.scrollParent.transform.localPosition + new Vector3(0, 0, 0), m_Battle.m_ParentUIGame.transform);
						}

						// The second point plays entry 0; the eleventh point and later all play
						// the last entry.
						if (m_LineIndex - 1 < m_SETapName.Length)
						{
							SEPlayer.Play(m_SETapName[m_LineIndex - 1]);
						}
						else
						{
							SEPlayer.Play(m_SETapName[m_SETapName.Length - 1]);
						}

						m_LineIndex++;
					}
				}
				// The sprite turns to face its motion; when moving left it is also flipped
				// vertically so the rotated image is not drawn upside down.
				if (speed == Vector3.zero)
				{
					m_Character.transform.localRotation = Quaternion.identity;
				}
				else
				{
					m_Character.transform.localRotation = Quaternion.FromToRotation(Vector3.right, speed);
					if (speed.x > 0)
					{
						m_Character.flip = UIBasicSprite.Flip.Nothing;
					}
					else
					{
						m_Character.flip = UIBasicSprite.Flip.Vertically;
					}
				}
			}
		}
		else
		{
			// Once all points are reached, this runs every unpaused, unlocked frame, so the
			// arrival callback repeats until the list is replaced.
			m_MyGridNo = m_Battle.m_Territory.battleGrid.GetGridNo(m_Battle.m_Territory.battleGrid.GetGridPosToScreen((Vector2)transform.localPosition));
			if (m_FuncArrival != null)
			{
				m_FuncArrival();
			}
		}
	}

	/// <summary>
	/// All three tags forward the collider to the same callback; a collider carries a single tag,
	/// so at most one call is made.
	/// </summary>
	private void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.CompareTag("BulletEnemy"))
		{
			// 敵の弾と衝突して時
			if (m_FuncTriggerEnter != null)
			{
				m_FuncTriggerEnter(other);
			}
		}
		else if (other.gameObject.CompareTag("Enemy"))
		{
			// 敵に当たった時
			if (m_FuncTriggerEnter != null)
			{
				m_FuncTriggerEnter(other);
			}
		}
		if (other.gameObject.CompareTag("Debris"))
		{
			// 岩に当たった時
			if (m_FuncTriggerEnter != null)
			{
				m_FuncTriggerEnter(other);
			}
		}
	}
}
