/*
 * Lets a drag or pinch pan and zoom a target object inside the area of this object's own
 * BoxCollider. Awake records the target's starting local position and scale for Reset and disables
 * the target's BoxCollider. After each move or rescale, OnDrag and OnPinch briefly enable that
 * collider, compare its world bounds with this object's bounds, and shift the target on x and y to
 * bring it back into range.
 */
using UnityEngine;
using VelveRix;

/// <summary>
/// キャラクターの見え方を制御します.
/// </summary>
[RequireComponent(typeof(BoxCollider))]
public class CharacterViewController : DWBehaviour
{

	/// <summary>
	/// 制御対象
	/// </summary>
	[Tooltip("移動制限をかけるには対象GameObjectにもBoxColliderが必要です")]
	[DisplayName("操作対象GameObject")]
	[DisallowNullOrEmpty]
	[SerializeField]
	GameObject	m_TargetObject;

	/// <summary>
	/// This object's own collider. Its world bounds are the frame the target is held to, and the
	/// Enable property turns it on or off.
	/// </summary>
	BoxCollider m_Collider;
	
	BoxCollider m_TargetCollider;
	
	Vector3 m_TargetDefaultPos;

	Vector3 m_TargetDefaultScale;

	/// <summary>
	/// 拡大最小倍率
	/// </summary>
	[BeginGroup("Scale")]
	[DisplayName("最小値")]
	[SerializeField]
	[FloatClamp(0.01f)]
	float	m_ScaleMin = 1;

	/// <summary>
	/// 拡大最大倍率
	/// </summary>
	[DisplayName("最大値")]
	[SerializeField]
	[FloatClamp(0.01f)]
	float	m_ScaleMax = 2.0f;

	/// <summary>
	/// 拡大補正率
	/// </summary>
	[DisplayName("ピンチに対する補正率")]
	[SerializeField]
	[EndGroup]
	[FloatClamp(0.001f)]
	float	m_ScaleAdjust = 1;

	/// <summary>
	/// 移動量補正率
	/// </summary>
	[DisplayName("ドラッグに対する補正率")]
	[SerializeField]
	[FloatClamp(0.001f)]
	float	m_DragAdjust = 1;

	/// <summary>
	/// 有効無効
	/// </summary>
	public bool Enable
	{
		get{return m_Collider.enabled;}
		set{m_Collider.enabled = value;}
	}
	
	/// <summary>
	/// 初期化.
	/// </summary>
	void Awake()
	{
		m_Collider = GetComponent<BoxCollider>();
		if(null != m_TargetObject)
		{
			m_TargetCollider = m_TargetObject.GetComponent<BoxCollider>();
			if(null != m_TargetCollider)
			{
				m_TargetCollider.enabled=false;
			}
			
			// These values are captured once, in Awake, and are the values Reset writes back.
			m_TargetDefaultPos	= m_TargetObject.transform.localPosition;
			m_TargetDefaultScale= m_TargetObject.transform.localScale;
		}
	}
	
	/// <summary>
	/// 座標、拡大値のリセット
	/// </summary>
	public void Reset()
	{
		if(null != m_TargetObject)
		{
			m_TargetObject.transform.localPosition = m_TargetDefaultPos;
			m_TargetObject.transform.localScale	= m_TargetDefaultScale;
		}
	}
	
	/// <summary>
	/// ドラッグ時の処理.
	/// </summary>
	/// <param name="delta">Delta.</param>
	void OnDrag(Vector2 delta)
	{
		if(null != m_TargetObject)
		{
			// delta is multiplied by m_DragAdjust and added in local space. The Vector2 cast gives
			// a z of 0, so depth is unchanged.
			Vector3	move = m_TargetObject.transform.localPosition+(Vector3)(delta*m_DragAdjust);
			m_TargetObject.transform.localPosition = move;
			
			// コリジョンで是正 ------------------------------------------------
			if(null != m_TargetCollider)
			{
				// A disabled Collider reports empty bounds in Unity, so the target's collider is
				// enabled only for these two reads and is disabled again right after.
				m_TargetCollider.enabled=true;
				Bounds	bound		= m_Collider.bounds;
				Bounds	targetBound = m_TargetCollider.bounds;
				m_TargetCollider.enabled=false;
				
				float	offsetX=0;
				float	offsetY=0;
				
				// A target wider than the frame must keep covering it, so a rightward drag that
				// opens a gap at the left edge is pushed back. For example, with a frame of x
				// -5..5 and a target of -4..10, offsetX is -1, which moves the target to -5..9.
				if(targetBound.size.x > bound.size.x)
				{
					if(delta.x > 0)
					{
						if(targetBound.min.x > bound.min.x)
						{
							offsetX -= targetBound.min.x-bound.min.x;
						}
					}
					else
					{
						if(targetBound.max.x < bound.max.x)
						{
							offsetX += bound.max.x-targetBound.max.x;
						}
					}
				}
				else
				{
					// A target no wider than the frame must stay inside it, so the edge on the
					// side it moved toward is clamped to the frame's edge.
					if(delta.x > 0)
					{
						if(targetBound.max.x > bound.max.x)
						{
							offsetX -= targetBound.max.x-bound.max.x;
						}
					}
					else
					{
						if(targetBound.min.x < bound.min.x)
						{
							offsetX += bound.min.x-targetBound.min.x;
						}
					}
					
				}
				// The y axis follows the same two rules as x, using delta.y.
				if(targetBound.size.y > bound.size.y)
				{
					if(delta.y > 0)
					{
						if(targetBound.min.y > bound.min.y)
						{
							offsetY -= targetBound.min.y-bound.min.y;
						}
					}
					else
					{
						if(targetBound.max.y < bound.max.y)
						{
							offsetY += bound.max.y-targetBound.max.y;
						}
					}
				}
				else
				{
					if(delta.y > 0)
					{
						if(targetBound.max.y > bound.max.y)
						{
							offsetY -= targetBound.max.y-bound.max.y;
						}
					}
					else
					{
						if(targetBound.min.y < bound.min.y)
						{
							offsetY += bound.min.y-targetBound.min.y;
						}
					}
				}
				// Bounds are in world space, so the correction is applied to the world position,
				// not to localPosition.
				Vector3 pos = m_TargetObject.transform.position;
				pos.x += offsetX;
				pos.y += offsetY;
				m_TargetObject.transform.position = pos;
			}
			// -----------------------------------------------------------------
		}
	}
	
	/// <summary>
	/// ピンチ時の処理.
	/// </summary>
	/// <param name="delta">Delta.</param>
	void OnPinch(float delta)
	{
		if(null != m_TargetObject)
		{
			Vector3 scale = m_TargetObject.transform.localScale;
			// Only scale.x feeds the new size, and x and y get the same value. For example,
			// scale.x 1.5 with delta 0.8 and m_ScaleAdjust 1 gives 2.3, which is clamped to
			// m_ScaleMax 2.0.
			float	size =Mathf.Clamp(scale.x+delta*m_ScaleAdjust,m_ScaleMin,m_ScaleMax);
			m_TargetObject.transform.localScale = new Vector3(size,size);
			
			// コリジョンで是正 ------------------------------------------------
			if(null != m_TargetCollider)
			{
				m_TargetCollider.enabled=true;
				Bounds	bound		= m_Collider.bounds;
				Bounds	targetBound = m_TargetCollider.bounds;
				m_TargetCollider.enabled=false;
				
				float	offsetX=0;
				float	offsetY=0;
				
				// After a zoom, only a target larger than the frame is corrected, and with no drag
				// direction the min-edge gap is checked before the max edge. A target smaller than
				// the frame is left where it is.
				if(targetBound.size.x > bound.size.x)
				{
					if(targetBound.min.x > bound.min.x)
					{
						offsetX -= targetBound.min.x-bound.min.x;
					}
					else if(targetBound.max.x < bound.max.x)
					{
						offsetX += bound.max.x-targetBound.max.x;
					}
				}
				if(targetBound.size.y > bound.size.y)
				{
					if(targetBound.min.y > bound.min.y)
					{
						offsetY -= targetBound.min.y-bound.min.y;
					}
					else if(targetBound.max.y < bound.max.y)
					{
						offsetY += bound.max.y-targetBound.max.y;
					}
				}
				Vector3 pos = m_TargetObject.transform.position;
				pos.x += offsetX;
				pos.y += offsetY;
				m_TargetObject.transform.position = pos;
			}
			// -----------------------------------------------------------------
		}
	}
}
