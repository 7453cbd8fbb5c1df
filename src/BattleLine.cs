/*
 * Draws a line with a LineRenderer and keeps a child BoxCollider stretched along it, passing
 * trigger hits to a callback along with this line. Awake links the child BattleLineCollider to
 * CallTriggerEnter. SetData then stores the type and callback and collapses the line to a single
 * point. Update counts down a flashing damage colour and advances a texture scroll offset, raising
 * flags. OnWillRenderObject consumes those flags when it writes to the shared materials and sets
 * their render queue from Depth.
 */
using System;
using UnityEngine;

public class BattleLine : DWBehaviour
{
	public enum LineType
	{
		Non,
		Hand,
		Chara,
		BarrierHand,
		BarrierChara
	}

	[DisplayName("Depth")]
	public int m_Depth;

	[SerializeField]
	[DisplayName("通常カラー")]
	private Color m_NormalColor;

	[SerializeField]
	[DisplayName("ダメージ中Animカラー")]
	private Color m_DamageAnimColor;

	[SerializeField]
	[DisplayName("ライン方向スクロールスピード")]
	private float m_AddOffsetX;

	[SerializeField]
	[DisplayName("Anim切り替え回数")]
	private int m_DamageAnimNum = 20;

	private LineRenderer m_LineRender;

	private BoxCollider m_Collider;

	/// <summary>
	/// Index of the last renderer vertex; it starts at 1 for a two-point line, and AddPosition
	/// increments it before writing.
	/// </summary>
	private int m_LineNum = 1;

	private Vector2 m_StartPos;

	private Vector2 m_EndPos;

	private float m_OffsetX;

	private LineType m_Type;

	private int m_DamageAnimCount;

	private Color m_AnimColor;

	private bool m_AnimColorEnable;

	private bool m_UVScrollEnable;

	private Action<Collider, BattleLine> m_FuncTriggerEnter;

	public LineType type => m_Type;
	public Vector2 startPos => m_StartPos;
	public Vector2 endPos => m_EndPos;

	public void Awake()
	{
		m_LineRender = GetComponent<LineRenderer>();
		m_Collider = GetComponentInChildren<BoxCollider>();
		BattleLineCollider battleLineCollider = GetComponentInChildren<BattleLineCollider>();
		battleLineCollider.SetData(CallTriggerEnter);
	}

	public void SetData(LineType type, Action<Collider, BattleLine> triggerEnter, Vector2 pos)
	{
		m_Type = type;
		m_FuncTriggerEnter = triggerEnter;
		m_StartPos = pos;
		m_EndPos = pos;
		// Only renderer vertex 0 is moved, but both stored ends equal pos, so the collider gets
		// zero length.
		SetPosition(0, pos);
		ResetAnim();
	}

	public void SetPosition(Vector2 start, Vector2 end)
	{
		m_LineRender.SetPosition(0, start);
		m_LineRender.SetPosition(1, end);
		m_StartPos = start;
		m_EndPos = end;
		// The collider sits at the segment midpoint, so start (0,0) and end (4,2) give (2,1). Its
		// local up is turned toward start, and its height equals the segment length.
		m_Collider.transform.localPosition = new Vector2(start.x + (end.x - start.x) / 2f, start.y + (end.y - start.y) / 2f);
		Vector2 normalized = (start - end).normalized;
		m_Collider.transform.localRotation = Quaternion.FromToRotation(Vector2.up, normalized);
		m_Collider.center = Vector2.zero;
		m_Collider.size = new Vector2(m_Collider.size.x, Vector2.Distance(start, end));
	}

	public void SetPosition(int index, Vector2 pos)
	{
		m_LineRender.SetPosition(index, pos);
		if (index == 1)
		{
			m_EndPos = pos;
		}
		else if (index == 0)
		{
			m_StartPos = pos;
		}
		// The midpoint and length are recomputed from both stored ends, so moving either end
		// refits the collider.
		m_Collider.transform.localPosition = new Vector2(m_StartPos.x + (m_EndPos.x - m_StartPos.x) / 2f, m_StartPos.y + (m_EndPos.y - m_StartPos.y) / 2f);
		Vector2 normalized = (m_StartPos - m_EndPos).normalized;
		m_Collider.transform.localRotation = Quaternion.FromToRotation(Vector2.up, normalized);
		m_Collider.center = Vector2.zero;
		m_Collider.size = new Vector2(m_Collider.size.x, Vector2.Distance(m_StartPos, m_EndPos));
	}

	public void AddPosition(Vector2 pos)
	{
		m_LineNum++;
		// Extra vertices change only the renderer; the stored ends and the collider still follow
		// vertices 0 and 1.
		m_LineRender.SetVertexCount(m_LineNum + 1);
		m_LineRender.SetPosition(m_LineNum, pos);
	}

	public void SetView(bool viewEnable)
	{
		base.gameObject.SetActive(viewEnable);
	}

	public bool IsView()
	{
		return base.gameObject.activeSelf;
	}

	public void StartAnim()
	{
		// Update flips the colour once per frame. With 20, counts 19, 17… show the damage colour
		// and 18, 16… 0 show the normal one, ending on normal.
		m_DamageAnimCount = m_DamageAnimNum;
	}

	public void ResetAnim()
	{
		m_DamageAnimCount = 0;
		m_AnimColor = m_NormalColor;
		m_AnimColorEnable = true;
		m_UVScrollEnable = true;
	}

	private void CallTriggerEnter(Collider other)
	{
		if (m_FuncTriggerEnter != null)
		{
			// Passing this lets one handler serve many lines and tell them apart.
			m_FuncTriggerEnter(other, this);
		}
	}

	public BoxCollider GetCollider()
	{
		return m_Collider;
	}

	private void Update()
	{
		if (m_DamageAnimCount > 0)
		{
			m_DamageAnimCount--;
			if (m_DamageAnimCount % 2 == 0)
			{
				m_AnimColor = m_NormalColor;
			}
			else
			{
				m_AnimColor = m_DamageAnimColor;
			}
			m_AnimColorEnable = true;
		}
		m_OffsetX += m_AddOffsetX;
		if (m_AddOffsetX != 0f)
		{
			m_UVScrollEnable = true;
		}
	}

	private void OnWillRenderObject()
	{
		Material[] array = null;
		if (GetComponent<Renderer>() != null && GetComponent<Renderer>().sharedMaterials != null)
		{
			array = GetComponent<Renderer>().sharedMaterials;
		}
		if (array == null)
		{
			return;
		}
		UIPanel uIPanel = null;
		uIPanel = NGUITools.FindInParents<UIPanel>(base.transform.parent.gameObject);
		for (int i = 0; i < array.Length; i++)
		{
			Material material = array[i];
			if (m_AnimColorEnable)
			{
				material.SetColor("_glow_color", m_AnimColor);
				// The flag is cleared inside the loop, so only the first material receives the
				// colour; the scroll offset below works the same way.
				m_AnimColorEnable = false;
			}
			if (m_UVScrollEnable)
			{
				material.SetTextureOffset("_MainTex", new Vector2(m_OffsetX, 0f));
				m_UVScrollEnable = false;
			}
			if (uIPanel != null)
			{
				int startingRenderQueue = 0;
				// With a panel starting queue of 3000 and Depth 5, the queue becomes 3005.
				startingRenderQueue = uIPanel.startingRenderQueue + m_Depth;
				if (material.renderQueue != startingRenderQueue)
				{
					material.renderQueue = startingRenderQueue;
				}
			}
			else if (material.renderQueue != m_Depth)
			{
				material.renderQueue = m_Depth;
			}
		}
	}
}
