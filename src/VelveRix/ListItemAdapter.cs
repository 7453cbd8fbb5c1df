/*
 * Shows a long list inside a clipped scroll panel but keeps item views only for the lines near the
 * visible range, handing each view from entry to entry through a pool of indices. The list is
 * built in one of two ways: Start adopts existing children, or Create makes one container per data
 * element and instantiates the prefab only when needed. SetupMatrix maps each line and slot to an
 * entry, SetScrollBounds derives the page, line and scroll sizes, and Reposition places the
 * containers. Every LateUpdate turns the scroll offset into LineIndex, PageIndex and Index, then
 * hides and pools views that left the range and fills lines that entered it. In fit modes the drag
 * callbacks snap to a line or page through SmoothScrollByLine or SmoothScrollByPage, which pick a
 * wrap period when looping. The editor methods derive grid counts, margins, page padding and the
 * clip region from the parent panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace VelveRix
{
	/// <summary>
	/// UIScrollViewを利用したリストです。
	/// 
	/// パフォーマンス向上の為に全アイテムを常に生成しておくのではなく、
	/// 表示範囲内の行のアイテムのみを生成し、範囲外に出たアイテムは再利用する仕組み。
	/// </summary>
	[ExecuteInEditMode]
	[AddComponentMenu("VelveRix/UI/List Item Adapter")]
	public class ListItemAdapter : DWBehaviour, IEnumerable
	{
		#region SerializeField

		/// <summary>アイテムを自動配置時のアイテムプレハブ</summary>
		[SerializeField]
		private GameObject m_Prefab;

		/// <summary>trueの場合、はみ出たスクロールを端から端まで繰り返すようにします。(ループすると表示崩れが起こることがあるので注意)</summary>
		[SerializeField]
		private bool m_ListLoop;

		/// <summary>スクロール時の区切り単位(LineFitは1つ毎、PageFitは1ページ毎に静止する)</summary>
		[SerializeField]
		private FitType m_FitType = FitType.None;

		/// <summary>リストアイテムの展開方向(自動配置の場合のみの機能)</summary>
		[SerializeField]
		private Direction m_ItemDir = Direction.Horizontal;

		/// <summary>ページングスクロールする際の切り替わるタイミングに挿入する空間(PageFit選択時のみ使用、自動配置の場合のみの機能)</summary>
		[SerializeField]
		private float m_PagePadding;

		/// <summary>スクロール領域の左余白(自動配置の場合のみの機能)</summary>
		[SerializeField]
		private float m_ScrollLeftMargin;

		/// <summary>スクロール領域の右余白(自動配置の場合のみの機能)</summary>
		[SerializeField]
		private float m_ScrollRightMargin;

		/// <summary>スクロール領域の下余白(自動配置の場合のみの機能)</summary>
		[SerializeField]
		private float m_ScrollBottomMargin;

		/// <summary>スクロール領域の上余白(自動配置の場合のみの機能)</summary>
		[SerializeField]
		private float m_ScrollTopMargin;

		#endregion

		#region public member

		/// <summary>
		/// One entry per list element in display order. Its position in this array is the item
		/// index that m_ItemMatrix, m_ItemPool and Index refer to. It is null before Start or
		/// Create and after Clear or OnDestroy.
		/// </summary>
		private ItemData[] m_Items;

		#endregion

		#region private member

		/// <summary>
		/// Cached once by Initialize from the nearest parent UIPanel. The scroll view and its
		/// transform are taken from that same object.
		/// </summary>
		private UIPanel m_ScrollPanel;
		private DWUIScrollView m_ScrollView;
		private Transform m_ScrollTrans;
		/// <summary>
		/// The panel's local position when Initialize ran. ScrollValue and Scroll measure every
		/// offset from here, so an offset of 0 means the list start sits at its original place.
		/// </summary>
		private Vector2 m_ScrollPanelDefaultPos = new Vector2();
		/// <summary>
		/// m_ItemMatrix[line, slot] holds an item index, or -1 for an empty slot. It has one row
		/// per line, or PageCount * LinePerPage rows in PageFit so that the last page is padded to
		/// full lines.
		/// </summary>
		private int[,] m_ItemMatrix = new int[0, 0];

		/// <summary>
		/// Indices of entries whose view has been hidden and may be taken by another entry. An
		/// index can stay queued after its entry was shown again, so LateUpdate skips any dequeued
		/// index whose unused flag is false.
		/// </summary>
		private Queue<int> m_ItemPool;

		/// <summary>
		/// Line range handled by the previous LateUpdate. The pair 0 and -1 is an empty range, so
		/// the next pass treats every line in the new range as entering.
		/// </summary>
		private int m_OldLineMin;
		private int m_OldLineMax = -1;

		private bool m_IsInitialized;

		/// <summary>
		/// Set when a drag ends. LateUpdate then watches the scroll view momentum until it falls
		/// below m_ScrollStopMomentum.
		/// </summary>
		private bool m_IsScrollMomentum;

		/// <summary>
		/// Scaled lengths along the scroll axis, set by SetScrollBounds: one page including
		/// m_PagePadding, the step between lines inside a page, and the step from the last line of
		/// a page to the next page.
		/// </summary>
		private float m_PageSize;
		private float m_LineSize;
		private float m_LineLastSize;

		/// <summary>
		/// m_ScrollSize is the scaled content length plus one page padding, which is one wrap
		/// period when looping. m_UnscaledScrollSize is the same length in container-local units.
		/// m_ScrollValueLimit is the largest scroll offset and is never below 0.
		/// </summary>
		private float m_ScrollSize;
		private float m_UnscaledScrollSize;
		private float m_ScrollValueLimit;

		/// <summary>
		/// Last line and page requested by a smooth scroll. MoveScrollByLine and MoveScrollByPage
		/// add to these, and LateUpdate resets them to the current position whenever no spring
		/// animation is running.
		/// </summary>
		private int m_SmoothTarget;
		private int m_SmoothTargetPage;

		private int _Index;
		private int _LineIndex;
		private int _PageIndex;
		private int _ItemCount;

		#endregion

		#region event

		/// <summary>
		/// Raised at the end of Create and Start, after layout and the first LateUpdate pass.
		/// </summary>
		public event Action OnCreated;
		/// <summary>改行に差し掛かった際にコールバック</summary>
		public event Action OnIndexChanged;
		/// <summary>
		/// Raised only when PageIndex actually changes value.
		/// </summary>
		public event Action OnPageChanged;
		/// <summary>スクロールが開始した際にコールバック</summary>
		public event Action OnScrollStarted;
		/// <summary>スクロールが終了した際にコールバック</summary>
		public event Action OnScrollStopped;

		#endregion

		#region public property

		/// <summary>
		/// TRUE:自動検出の場合は検出したアイテムのパラメータを、
		/// スクロールの値制限に合わせて調整して挙動が適切になるよう再設定する
		/// </summary>
		[SerializeField] private bool m_IsAutoDetailSetting = true;

		/// <summary>
		/// Setting the count also derives PageCount and LineCount, so the row and column counts
		/// must already be final. Only the last page can hold fewer lines than LinePerPage.
		/// </summary>
		public int ItemCount
		{
			get { return _ItemCount; }
			private set
			{
				_ItemCount = value;
				// Example: vertical scroll with 3 rows and 2 columns (ItemPerLine 2, LinePerPage
				// 3) and 8 items gives PageCount = ceil(8/6) = 2.
				PageCount = Mathf.CeilToInt((float)ItemCount / (float)(m_ItemRowCount * m_ItemColumnCount));
				// Continuing the example, the full pages hold 3 * (2 - 1) = 3 lines, so restItems
				// = 8 - 3 * 2 = 2. With zero items PageCount is 0, LineCount starts at
				// -LinePerPage and restItems equals ItemPerPage, so every branch adds LinePerPage
				// back and LineCount ends at 0.
				LineCount = LinePerPage * (PageCount - 1);
				int restItems = ItemCount - LineCount * ItemPerLine;
				if (restItems > 0)
				{
					// When the item direction matches the scroll direction, items run along the
					// lines of a page first, so the remaining items occupy up to LinePerPage
					// lines. Otherwise they fill lines across, ItemPerLine at a time.
					if (m_ScrollDir == Direction.Horizontal)
					{
						if (m_ItemDir == Direction.Horizontal)
						{
							LineCount += Mathf.Min(restItems, LinePerPage);
						}
						else
						{
							LineCount += (restItems - 1) / ItemPerLine + 1;
						}
					}
					else if (m_ItemDir == Direction.Horizontal)
					{
						// In the example the item direction is horizontal and the scroll is
						// vertical, so LineCount grows by (2 - 1) / 2 + 1 = 1 and ends at 4.
						LineCount += (restItems - 1) / ItemPerLine + 1;
					}
					else
					{
						LineCount += Mathf.Min(restItems, LinePerPage);
					}
				}
			}
		}

		/// <summary>
		/// Setting the data calls OnItemShow again only when the entry currently holds a visible
		/// view. Hidden or pooled entries pass the new data on the next time they are shown.
		/// </summary>
		public object this[int index]
		{
			get { return m_Items[index].data; }
			set
			{
				m_Items[index].data = value;
				if ((null != m_Items[index].item) && (!m_Items[index].unused))
				{
					OnItemShow(m_Items[index]);
				}
			}
		}

		/// <summary>
		/// Builds a new wrapper on each call. The wrapper reads the adapter live while it is
		/// enumerated.
		/// </summary>
		public BehaviourCollection Behaviours { get { return new BehaviourCollection(this); } }

		public ObjectCollection Objects { get { return new ObjectCollection(this); } }
		/// <summary>
		/// Without looping the value is clamped to 0..ItemCount-1, and with looping it is reduced
		/// modulo ItemCount. With zero items it is forced to 0. OnIndexChanged fires only when the
		/// stored value changes.
		/// </summary>
		public int Index
		{
			get { return _Index; }
			private set
			{
				int newIndex = value;
				if (m_ListLoop)
				{
					newIndex = (0 >= ItemCount) ? 0 : newIndex % ItemCount;
				}
				else
				{
					newIndex = (0 >= ItemCount) ? 0 : Mathf.Clamp(value, 0, ItemCount - 1);
				}

				if (_Index != newIndex)
				{
					_Index = newIndex;
					if (null != OnIndexChanged) OnIndexChanged();
				}
			}
		}

		/// <summary>
		/// Wraps or clamps against LineCount in the same way as Index, but raises no event.
		/// </summary>
		public int LineIndex
		{
			get { return _LineIndex; }
			private set
			{
				int newIndex = value;
				if (m_ListLoop)
				{
					newIndex = (0 >= LineCount) ? 0 : newIndex % LineCount;
				}
				else
				{
					newIndex = (0 >= LineCount) ? 0 : Mathf.Clamp(value, 0, LineCount - 1);
				}

				if (_LineIndex != newIndex) _LineIndex = newIndex;
			}
		}

		/// <summary>
		/// Wraps or clamps against PageCount and raises OnPageChanged only on a real change.
		/// </summary>
		public int PageIndex
		{
			get { return _PageIndex; }
			private set
			{
				int newIndex = value;
				if (m_ListLoop)
				{
					newIndex = (0 >= PageCount) ? 0 : newIndex % PageCount;
				}
				else
				{
					newIndex = (0 >= PageCount) ? 0 : Mathf.Clamp(value, 0, PageCount - 1);
				}

				if (_PageIndex != newIndex)
				{
					_PageIndex = newIndex;
					if (null != OnPageChanged) OnPageChanged();
				}
			}
		}

		public int LineCount { get; private set; }

		public int PageCount { get; private set; }

		/// <summary>
		/// ItemPerLine is the number of items across one line, perpendicular to the scroll: columns
		/// for a vertical scroll, rows for a horizontal one. LinePerPage is the number of lines
		/// along the scroll axis in one page.
		/// </summary>
		public int ItemPerLine { get { return (m_ScrollDir == Direction.Vertical) ? m_ItemColumnCount : m_ItemRowCount; } }

		public int LinePerPage { get { return (m_ScrollDir == Direction.Vertical) ? m_ItemRowCount : m_ItemColumnCount; } }

		public int ItemPerPage { get { return m_ItemColumnCount * m_ItemRowCount; } }

		/// <summary>
		/// Distance scrolled forward along the axis from the default position. Horizontal content
		/// moves left as it scrolls, so x is negated; vertical content moves up, so y is used as
		/// is.
		/// </summary>
		public float ScrollValue
		{
			get
			{
				float ret;
				if (Direction.Horizontal == m_ScrollDir)
				{
					Vector3 pos = m_ScrollTrans.localPosition;
					ret = -pos.x + m_ScrollPanelDefaultPos.x;
				}
				else
				{
					ret = m_ScrollTrans.localPosition.y - m_ScrollPanelDefaultPos.y;
				}

				return ret;
			}
		}

		public bool IsLoop { get { return m_ListLoop; } }

		public bool IsLineFit { get { return m_FitType == FitType.LineFit; } }

		public bool IsPageFit { get { return m_FitType == FitType.PageFit; } }

		/// <summary>
		/// True only when the items do not all fit on one page. The loop direction choice in the
		/// smooth scroll methods depends on it.
		/// </summary>
		public bool CanMove { get { return ItemCount > ItemPerPage; } }

		public bool IsProgrammable { get { return m_IsProgrammable; } }
		
		#endregion

		#region Scroll param define

		/// <summary>
		/// Initialize locks the scroll view movement to this axis.
		/// </summary>
		[SerializeField] private Direction m_ScrollDir = Direction.Vertical;

		/// <summary>fitType選択時、直前スクロール量に対しドラッグ終了時の移動量が何％を超えたら次のフィットポジションに移動するか(自動配置)</summary>
		[SerializeField] private float m_ScrollFitFactor = 0.3f;

		/// <summary>ドラッグ停止後の移動処理が何以下になったら移動を辞めるか</summary>
		[SerializeField] private float m_ScrollStopMomentum = 0.01f;

		#endregion

		#region Item param define

		/// <summary>アイテムの横幅(自動配置の場合のみの機能)</summary>
		[SerializeField]
		private float m_ItemWidth = 100;

		/// <summary>アイテムの縦幅(自動配置の場合のみの機能)</summary>
		[SerializeField]
		private float m_ItemHeight = 100;

		/// <summary>アイテムの縦横の空間(自動配置の場合のみの機能)</summary>
		[SerializeField]
		private Vector2 m_ItemPadding = new Vector2(0, 0);

		/// <summary>スクロール領域に同時に表示される数(自動配置の場合のみの機能)</summary>
		[SerializeField]
		private int m_ItemRowCount = 1;

		/// <summary>リストアイテム全体の列数 (自動配置の場合のみの機能)</summary>
		[SerializeField]
		private int m_ItemColumnCount = 1;

		#endregion

		/// <summary>
		/// 初期は、子アイテムが指定されているものとして動作する。
		/// Create関数が呼ばれた後は、プレハブからリスト項目を生成するモードとなる。
		/// </summary>
		private bool m_IsProgrammable;

		/// <summary>リスト走査</summary>
		IEnumerator IEnumerable.GetEnumerator()
		{
			foreach (var item in m_Items)
			{
				yield return item.data;
			}
		}

		#region public functions

		/// <summary>リストからアイテムを取得する T:任意</summary>
		public T First<T>()
		{
			// Index is the first item of the current line, so this returns the data of the entry
			// at the leading edge of the view.
			return (T)m_Items[Index].data;
		}

		/// <summary>リストからアイテムを取得する T:任意</summary>
		public T GetItem<T>(int index)
		{
			return (T)m_Items[index].data;
		}

		/// <summary>リストからアイテムを取得する</summary>
		public MonoBehaviour GetBehaviour(int index)
		{
			return m_Items[index].item;
		}

		/// <summary>リストからオブジェクトを取得する</summary>
		public Transform GetObject(int index)
		{
			// In programmable mode the container holds the instantiated view as its first child,
			// so this returns null when no view is attached at the moment. In child mode the
			// container is the child itself.
			if (IsProgrammable)
			{
				if (0 != m_Items[index].container.childCount)
				{
					return m_Items[index].container.GetChild(0);
				}
				return null;
			}

			return m_Items[index].container;
		}

		/// <summary>アイテムのリストから項目の生成を行います</summary>
		public void Create<T>(T[] items)
		{
			// Nothing happens without a prefab, because views are instantiated from it.
			if (null == m_Prefab) return;

			Initialize();

			// The first Create after child mode destroys the adopted children before switching to
			// prefab mode.
			if (!IsProgrammable)
			{
				Clear();
			}
			m_IsProgrammable = true;

			var itemDatas = new List<T>(items);
			// Set before any layout work, because SetupMatrix, SetScrollBounds and Reposition read
			// LineCount and PageCount derived here.
			ItemCount = itemDatas.Count;
			m_ItemPool = new Queue<int>();

			var newitems = new ItemData[ItemCount];
			if (null != m_Items)
			{
				// Entries present in both the old and new arrays are kept. Surplus old entries are
				// released and destroyed, and extra new indices get fresh entries. Example: with 5
				// old and 3 new items, entries 0–2 are reused and 3–4 are released and destroyed.
				for (int i = 0, imax = newitems.Length, m = m_Items.Length; i < imax || i < m; i++)
				{
					if (i < imax && i < m)
					{
						newitems[i] = m_Items[i];
					}
					else if (i < m)
					{
						if (null != m_Items[i].item && (!m_Items[i].unused))
						{
							OnItemRelease(m_Items[i]);
						}
						if (null != m_Items[i].item)
						{
							ObjectManager.DestroyImmediate(m_Items[i].item.gameObject);
						}
						if (null != m_Items[i].container)
						{
							ObjectManager.DestroyImmediate(m_Items[i].container.gameObject);
						}
					}
					else
					{
						newitems[i] = new ItemData();
					}
				}
			}
			else
			{
				for (int i = 0, imax = newitems.Length; i < imax; i++)
				{
					newitems[i] = new ItemData();
				}
			}
			m_Items = newitems;

			// m_ItemMatrixを作る
			SetupMatrix();

			// ColumnPos配置
			Transform baseTrans = transform;
			for (int i = 0; i < ItemCount; i++)
			{
				// A reused entry takes the new data. If it holds a view, that view is hidden and
				// pooled, so LateUpdate reassigns views for the new contents.
				if (null != m_Items[i].container)
				{
					m_Items[i].unused = false;
					m_Items[i].index = i;
					m_Items[i].data = itemDatas[i];
					m_Items[i].container.name = i.ToString();

					if (m_Items[i].item != null)
					{
						OnItemHide(m_Items[i]);
						m_ItemPool.Enqueue(i);
						m_Items[i].unused = true;
					}
				}
				else
				{
					// A new entry gets an empty container named by its index on this object's
					// layer. Its view is created later, in LateUpdate, when its line comes into
					// range.
					m_Items[i].unused = false;
					m_Items[i].index = i;
					m_Items[i].data = itemDatas[i];
					m_Items[i].item = null;
					GameObject container = ObjectManager.Create(i.ToString(), baseTrans);
					container.layer = gameObject.layer;
					m_Items[i].container = container.transform;
				}
			}

			// scrollの移動範囲設定
			SetScrollBounds();
			// Order matters here. Reposition places the containers, SetupContainerPosition stores
			// those positions and resets the old range, and the direct LateUpdate call shows the
			// visible views right away.
			Reposition();
			SetupContainerPosition();
			LateUpdate();

			if (null != OnCreated) OnCreated();
		}

		/// <summary>リストを空にします</summary>
		public void Clear()
		{
			// Releases visible views and destroys every view and container. Setting ItemCount to 0
			// makes PageCount and LineCount 0, so the final Scroll call only resets the scroll
			// view position.
			if (null != m_Items)
			{
				foreach (var item in m_Items)
				{
					if ((null != item.item) && (!item.unused))
					{
						OnItemRelease(item);
					}
					if (null != item.item)
					{
						ObjectManager.DestroyImmediate(item.item.gameObject);
					}
					if (null != item.container)
					{
						ObjectManager.DestroyImmediate(item.container.gameObject);
					}
				}
			}

			m_Items = null;
			m_ItemMatrix = null;
			m_ItemPool = null;
			Index = 0;
			LineIndex = 0;
			PageIndex = 0;
			ItemCount = 0;
			Scroll(Index);
		}

		/// <summary>コレクションの要素に対して、指定した比較子を使用して並べ替えを行う</summary>
		public void Sort<T>(Comparison<T> comparison)
		{
			// Works only in prefab mode, after initialization, on a non-empty list. Each element's
			// data must be castable to T.
			if (!IsProgrammable) return;
			if (!m_IsInitialized) return;
			if (m_Items == null || ItemCount <= 0) return;

			// アイテム情報をリストに変換
			var lstItem = new List<ItemData>(m_Items);
			// アイテムを並び替え
			lstItem.Sort((x, y) => comparison((T)x.data, (T)y.data));
			// アイテム情報を更新
			m_Items = lstItem.ToArray();
			lstItem = null;

			// 再度並び順で配置を変更
			// m_ItemMatrixを作る
			SetupMatrix();
			// ColumnPos配置
			m_ItemPool = new Queue<int>();
			// After sorting, every entry is renumbered and renamed, and every entry holding a view
			// is hidden and pooled. The following LateUpdate then gives views out again by the new
			// order.
			for (int i = 0; i < ItemCount; i++)
			{
				m_Items[i].index = i;
				m_Items[i].container.name = i.ToString();

				if (m_Items[i].item != null)
				{
					OnItemHide(m_Items[i]);
					m_ItemPool.Enqueue(i);
					m_Items[i].unused = true;
				}
			}

			Reposition();
			SetupContainerPosition();
			LateUpdate();
		}

		/// <summary>
		/// 全アイテムのデータを再設定する。
		/// 直接m_Itemsの中身を設定した場合に使用する。
		/// </summary>
		public void Refresh()
		{
			// Calls OnItemShow again only for entries with a visible view, so the views pick up
			// data changed in place.
			for (int i = 0; i < ItemCount; i++)
			{
				if ((m_Items[i].item != null) && (!m_Items[i].unused))
				{
					OnItemShow(m_Items[i]);
				}
			}
		}

		/// <summary>スクロールを位置指定で移動する</summary>
		/// <param name="position">移動位置</param>
		/// <param name="smooth">なめらかに移動するか</param>
		public void Scroll(Vector3 position, bool smooth)
		{
			// position is in scaled content-local coordinates, as returned by CalcScaledPosition.
			// Without an initialized adapter the call does nothing, and with no items it only
			// resets the scroll view.
			if (!m_IsInitialized) return;
			if (0 == ItemCount)
			{
				m_ScrollView.ResetPosition();
				return;
			}

			// The target and the allowed range are shifted by the panel's default position. The
			// target is then turned into a forward distance (vertical y flipped), and unless
			// looping it is clamped between 0 and m_ScrollValueLimit after that shift.
			float dirMin = 0f;
			float dirMax = m_ScrollValueLimit;
			if (m_ScrollDir == Direction.Horizontal)
			{
				position.x -= m_ScrollPanelDefaultPos.x;
				dirMax -= m_ScrollPanelDefaultPos.x;
				dirMin -= m_ScrollPanelDefaultPos.x;
			}
			else
			{
				position.y -= m_ScrollPanelDefaultPos.y;
				dirMax += m_ScrollPanelDefaultPos.y;
				dirMin += m_ScrollPanelDefaultPos.y;
			}

			float posDir = 0;
			if (m_ScrollDir == Direction.Horizontal)
			{
				posDir = position.x;
			}
			else
			{
				posDir = -(position.y);
			}

			if (false == m_ListLoop)
			{
				posDir = Mathf.Clamp(posDir, dirMin, dirMax);
			}

			if (smooth)
			{
				Vector3 move = m_ScrollTrans.localPosition;
				if (m_ScrollDir == Direction.Horizontal)
				{
					move.x = -posDir;
				}
				else
				{
					move.y = posDir;
				}

				// If a running spring is already heading to this exact target, the call returns so
				// the animation is not restarted. A spring with strength 13 starts only when the
				// target differs from the current position.
				SpringPanel sp = m_ScrollView.GetComponent<SpringPanel>();
				if ((null != sp) && sp.enabled
					&& (move.x == sp.target.x) && (move.y == sp.target.y))
				{
					return;
				}

				if ((move.x != m_ScrollTrans.localPosition.x) || (move.y != m_ScrollTrans.localPosition.y))
				{
					SpringPanel.Begin(m_ScrollView.gameObject, move, 13);
				}
			}
			else
			{
				// Moves by the difference between target and current position. Horizontal target x
				// is -posDir, so the move is -x - posDir; vertical target y is posDir, so the move
				// is posDir - y.
				if (m_ScrollDir == Direction.Horizontal)
				{
					float moveX = -m_ScrollTrans.localPosition.x - posDir;
					m_ScrollView.MoveRelative(new Vector3(moveX, 0f, 0f));
				}
				else
				{
					float moveY = -m_ScrollTrans.localPosition.y + posDir;
					m_ScrollView.MoveRelative(new Vector3(0f, moveY, 0f));
				}

				// Disables any running spring so that an earlier smooth scroll does not pull the
				// panel away from the position just set.
				SpringPanel sp = m_ScrollView.GetComponent<SpringPanel>();
				if (null != sp)
				{
					sp.enabled = false;
				}
			}
		}

		/// <summary>現在のスクロール位置を加味し、指定アイテムが表示範囲外にある場合は表示されるようにスクロール位置を調整する</summary>
		/// <param name="index">指定アイテムのインデックス</param>
		/// <param name="smooth">なめらかに移動するか</param>
		public void LookScroll(int index, bool smooth)
		{
			// If the item starts before the current offset, the view scrolls back to put it at the
			// start. Otherwise, if the item lies past the last fully visible line, the view
			// scrolls so that the item becomes that last line. An item already inside the view
			// causes no scroll.
			if (!m_IsInitialized) return;
			if (0 == ItemCount)
			{
				m_ScrollView.ResetPosition();
				return;
			}

			index = Mathf.Clamp(index, 0, ItemCount - 1);
			Vector3 pos = CalcScaledPosition(m_Items[index].container.localPosition);
			float posDir = (m_ScrollDir == Direction.Horizontal) ? pos.x : -(pos.y);

			if (posDir < ScrollValue)
			{
				Scroll(pos, smooth);
			}
			else
			{
				// Example: vertical, item height 100, padding 10, 3 lines per page and no page
				// padding give m_PageSize 320 and m_LineSize 110. An item at 550 gives 550 - (320
				// - 110) = 340: a scroll at 200 moves to 340, while a scroll at 400 already shows
				// the item.
				posDir -= (m_PageSize - m_PagePadding) - m_LineSize;
				if (posDir > ScrollValue)
				{
					if (m_ScrollDir == Direction.Horizontal)
					{
						pos.x = posDir;
					}
					else
					{
						pos.y = -posDir;
					}
					Scroll(pos, smooth);
				}
			}
		}

		/// <summary>アイテムの値でスクロールを位置指定で移動する</summary>
		/// <param name="index">移動するアイテムのインデックス, または値</param>
		public void Scroll(int index)
		{
			if (!m_IsInitialized) return;
			if (0 == ItemCount)
			{
				m_ScrollView.ResetPosition();
				return;
			}

			index = Mathf.Clamp(index, 0, ItemCount - 1);
			// Jumps with no animation so that the item's container sits at the start of the view.
			Scroll(CalcScaledPosition(m_Items[index].container.localPosition), false);
		}

		/// <summary>アイテムの値でスクロールを位置指定でなめらかに移動する</summary>
		/// <param name="index">移動するアイテムのインデックス, または値</param>
		public void SmoothScroll(int index)
		{
			if (!m_IsInitialized) return;
			if (0 == ItemCount)
			{
				m_ScrollView.ResetPosition();
				return;
			}

			index = Mathf.Clamp(index, 0, ItemCount - 1);
			// Turns an item index into its line, using the SetupMatrix layout. Example with
			// matching directions, LinePerPage 3 and 6 per page: item 7 is on page 1, so the line
			// is 1 * 3 + 7 % 3 = 4. With other directions and ItemPerLine 2, it is 7 / 2 = 3.
			index = (m_ScrollDir == m_ItemDir)
				? ((index / ItemPerPage) * LinePerPage + (index % LinePerPage))
				: (index / ItemPerLine);

			SmoothScrollByLine(index);
		}

		/// <summary>任意の行数でスクロールを位置指定でなめらかに移動する</summary>
		/// <param name="index">移動する行数</param>
		public void SmoothScrollByLine(int index)
		{
			if (!m_IsInitialized) return;
			if (0 == ItemCount)
			{
				m_ScrollView.ResetPosition();
				return;
			}

			// ループ中は、min,maxを超えたIndexを加工する
			int baseIndex = index;
			// When looping, the double modulo maps indices outside the range onto real lines; for
			// example -1 becomes 4 with 5 lines. Without looping the index is clamped. baseIndex
			// keeps the raw request so the tie case below can tell the intended direction.
			int maxLine = LineCount;
			if (m_ListLoop)
			{
				index = (index % maxLine + maxLine) % maxLine;
			}
			else
			{
				// LineCount以上は移動しないのでそれでクリップ
				index = Mathf.Clamp(index, 0, LineCount - 1);
			}
			int baseLineIndex = index;

			// 移動先のアイテムを検索
			index = m_ItemMatrix[index, 0];

			Vector3 pos;
			// Without looping, or in child mode, the target is the container's current position.
			// In looping prefab mode the stored containerPosition is used instead, because
			// LateUpdate moves containers by whole periods, and the right period is added
			// afterwards.
			if (!m_ListLoop || !IsProgrammable)
			{
				pos = CalcScaledPosition(m_Items[index].container.localPosition);
			}
			else
			{
				float posDir = ScrollValue;

				// loopShift counts how many whole periods the current offset lies beyond. Example:
				// a period of 1000 and ScrollValue 2300 give loopShift 2 and posDir 300.
				int loopShift = Mathf.FloorToInt(posDir / m_ScrollSize);
				posDir -= loopShift * m_ScrollSize;
				posDir = Mathf.Clamp(posDir, 0, m_ScrollSize);

				bool isSmoothed = false;
				SpringPanel sp = m_ScrollView.GetComponent<SpringPanel>();
				if ((null != sp) && sp.enabled)
				{
					isSmoothed = true;
				}

				// 末端到達直前
				if ((LineIndex == 0) || (LineCount - 1 == LineIndex))
				{
					// 末端越え直前
					if ((m_ScrollSize - m_LineLastSize) < posDir)
					{
						if (isSmoothed)
						{
							// ダイレクト移動＋スムーズ移動なら末端移動後の移動先は鏡の位置となるのでその調整
							if (m_ScrollDir == Direction.Horizontal)
							{
								if (sp.target.x < sp.transform.localPosition.x)
								{
									loopShift += 1;
								}
							}
							else
							{
								if (sp.target.y > sp.transform.localPosition.y)
								{
									loopShift += 1;
								}
							}
						}
					}
				}

				// Chooses the shorter way round the loop compared with the previous target. At
				// exactly half of LineCount, a raw request past either end decides the direction.
				// Beyond half, the scroll crosses the seam instead. Example: LineCount 10,
				// previous target 9 and request 10 wrap to 0; the distance of 9 exceeds 5, so
				// loopShift grows by 1 and the scroll moves one line forward.
				if (CanMove)
				{
					int maxLineCount = LineCount / 2;
					int loopDistance = Mathf.Abs(baseLineIndex - m_SmoothTarget);
					if (maxLineCount == loopDistance)
					{
						if (baseIndex >= LineCount)
						{
							// 後ろ寄りにスクロールしたい
							loopShift += 1;
						}
						else if (0 > baseIndex)
						{
							// 前寄りにスクロールしたい
							loopShift -= 1;
						}
					}
					else if (maxLineCount < loopDistance)
					{
						if (baseLineIndex > m_SmoothTarget)
						{
							// 前寄りにスクロールしたい
							loopShift -= 1;
						}
						else
						{
							// 後ろ寄りにスクロールしたい
							loopShift += 1;
						}
					}
				}

				// A horizontal scroll adds whole periods to x; a vertical one subtracts them from
				// y, because content lies below the origin.
				pos = CalcScaledPosition(m_Items[index].containerPosition);
				if (m_ScrollDir == Direction.Horizontal)
				{
					pos.x += loopShift * m_ScrollSize;
				}
				else
				{
					pos.y -= loopShift * m_ScrollSize;
				}
			}
			// Stores the wrapped line so that MoveScrollByLine counts from the requested target
			// even while an animation is still running.
			m_SmoothTarget = baseLineIndex;

			// スクロール移動
			Scroll(pos, true);
		}

		/// <summary>任意のページ数でスクロールを位置指定する</summary>
		/// <param name="index">移動するページ数</param>
		public void ScrollByPage(int index)
		{
			if (!m_IsInitialized) return;
			if (0 == ItemCount)
			{
				m_ScrollView.ResetPosition();
				return;
			}

			if (m_ListLoop)
			{
				// Wraps or clamps the page number. Items of one page are contiguous in the
				// SetupMatrix layout, so page * ItemPerPage is that page's first item. The jump
				// itself has no animation.
				index = (index % PageCount + PageCount) % PageCount;
			}
			else
			{
				index = Mathf.Clamp(index, 0, PageCount - 1);
			}
			index *= m_ItemRowCount * m_ItemColumnCount;

			Vector3 pos = CalcScaledPosition(m_Items[index].container.localPosition);

			// スクロール移動
			Scroll(pos, false);
		}

		/// <summary>任意のページ数でスクロールを位置指定でなめらかに移動する</summary>
		/// <param name="index">移動するページ数</param>
		public void SmoothScrollByPage(int index)
		{
			if (!m_IsInitialized) return;
			if (0 == ItemCount)
			{
				m_ScrollView.ResetPosition();
				return;
			}

			// ループ中は、min,maxを超えたIndexを加工する
			int baseIndex = index;
			if (m_ListLoop)
			{
				index = (index % PageCount + PageCount) % PageCount;
			}
			else
			{
				// PageCount以上は移動しないのでそれでクリップ
				index = Mathf.Clamp(index, 0, PageCount - 1);
			}
			int basePageIndex = index;

			// 移動先のアイテムを検索
			index *= m_ItemRowCount * m_ItemColumnCount;

			Vector3 pos;
			if (!m_ListLoop || !IsProgrammable)
			{
				pos = CalcScaledPosition(m_Items[index].container.localPosition);
			}
			else
			{
				float posDir = ScrollValue;

				int loopShift = Mathf.FloorToInt(posDir / m_ScrollSize);
				posDir -= loopShift * m_ScrollSize;
				posDir = Mathf.Clamp(posDir, 0, m_ScrollSize);

				bool isSmoothed = false;
				SpringPanel sp = m_ScrollView.GetComponent<SpringPanel>();
				if ((null != sp) && sp.enabled)
				{
					isSmoothed = true;
				}

				// 末端到達直前
				if ((PageIndex == 0) || (PageCount - 1 == PageIndex))
				{
					// 末端越え直前
					if ((m_PageSize * (PageCount - 1)) < posDir)
					{
						if (isSmoothed)
						{
							// ダイレクト移動＋スムーズ移動なら末端移動後の移動先は鏡の位置となるのでその調整
							if (m_ScrollDir == Direction.Horizontal)
							{
								if (sp.target.x < sp.transform.localPosition.x)
								{
									loopShift += 1;
								}
							}
							else
							{
								if (sp.target.y > sp.transform.localPosition.y)
								{
									loopShift += 1;
								}
							}
						}
						else
						{
							if (0 == PageIndex)
							{
								loopShift += 1;
							}
						}
					}
				}

				if (CanMove)
				{
					int maxPageCount = PageCount / 2;
					int loopDistance = Mathf.Abs(basePageIndex - m_SmoothTargetPage);
					if (maxPageCount == loopDistance)
					{
						if (baseIndex >= PageCount)
						{
							// 後ろ寄りにスクロールしたい
							loopShift += 1;
						}
						else if (0 > baseIndex)
						{
							// 前寄りにスクロールしたい
							loopShift -= 1;
						}
					}
					else if (maxPageCount < loopDistance)
					{
						if (basePageIndex > m_SmoothTargetPage)
						{
							// 前寄りにスクロールしたい
							loopShift -= 1;
						}
						else
						{
							// 後ろ寄りにスクロールしたい
							loopShift += 1;
						}
					}
				}

				pos = CalcScaledPosition(m_Items[index].containerPosition);
				if (m_ScrollDir == Direction.Horizontal)
				{
					pos.x += loopShift * m_ScrollSize;
				}
				else
				{
					pos.y -= loopShift * m_ScrollSize;
				}
			}
			// Stores the wrapped page for MoveScrollByPage and for the next shortest-way
			// comparison.
			m_SmoothTargetPage = basePageIndex;

			// スクロール移動
			Scroll(pos, true);
		}

		/// <summary>現在位置から指定した行数分スクロールを位置指定でなめらかに移動する</summary>
		/// <param name="offset">移動する行数</param>
		public void MoveScrollByLine(int offset)
		{
			// Counts from the last requested target, not from LineIndex, so quick repeated calls
			// during an animation add up.
			SmoothScrollByLine(m_SmoothTarget + offset);
		}

		/// <summary>現在位置から指定したページ数分スクロールを位置指定する</summary>
		/// <param name="offset">移動するページ数</param>
		public void MoveScrollByPage(int offset)
		{
			SmoothScrollByPage(m_SmoothTargetPage + offset);
		}

		#endregion

		#region MonoBehaviour functions

		private void OnEnable()
		{
			// Runs only in play mode. It jumps back to Index, and before Initialize the Scroll
			// call does nothing.
			if (!Application.isPlaying)	{ return; }

			Scroll(Index);
		}

		private void Start()
		{
			// Start does not adopt children when Create already ran first, and it does nothing
			// when there are no children.
			if (IsProgrammable) { return; }	// プログラマブルモードで動かしている場合は、Start()で子アイテムを検索しない
			if (0 >= transform.childCount) { return; }

			Initialize();

			m_IsProgrammable = false;
			ItemCount = transform.childCount;

			var ChildlenList = new List<Transform>();
			// Children are sorted by name, so name order rather than hierarchy order sets the item
			// indices.
			foreach (Transform child in transform)
			{
				ChildlenList.Add(child);
			}

			// 名前でソートしておく
			ChildlenList.Sort(UIGrid.SortByName);

			m_Items = new ItemData[ItemCount];
			for (int i = 0; i < ItemCount; i++)
			{
				// Each child becomes its own container, and its first MonoBehaviour becomes the
				// view. The data starts as null, and every entry counts as visible.
				var components = ChildlenList[i].GetComponents<MonoBehaviour>();
				m_Items[i] = new ItemData();
				m_Items[i].unused = false;
				m_Items[i].index = i;
				m_Items[i].data = null;
				m_Items[i].item = (components.Length > 0) ? components[0] : null;
				m_Items[i].container = ChildlenList[i];
				m_Items[i].containerPosition = ChildlenList[i].localPosition;
			}

			// m_ItemMatrixを作る
			SetupMatrix();

			// Lays out the adopted children, jumps to Index, and runs one LateUpdate pass before
			// OnCreated.
			SetScrollBounds();
			Reposition();
			Scroll(Index);
			LateUpdate();

			if (null != OnCreated) OnCreated();
		}

		private void OnDestroy()
		{
			// Runs only in play mode. Visible views in prefab mode get OnItemRelease. All events
			// and cached references are then cleared.
			if (!Application.isPlaying) { return; }

			if ((m_Items != null) && IsProgrammable)
			{
				foreach (var item in m_Items)
				{
					if ((item.item != null) && (!item.unused))
					{
						OnItemRelease(item);
					}
				}
			}

			OnCreated = null;
			OnIndexChanged = null;
			OnPageChanged = null;
			OnScrollStarted = null;
			OnScrollStopped = null;
			m_Items = null;
			m_ItemMatrix = null;
			m_ScrollPanel = null;
			m_ScrollView = null;
			m_ScrollTrans = null;
			m_ItemPool = null;
			Index = 0;
			LineIndex = 0;
			PageIndex = 0;
		}

		/// <summary> Update the list layout </summary>
		private void LateUpdate()
		{
			if (!Application.isPlaying) { return; }

			// スクロールバーのスクロール終了チェック
			if (m_IsScrollMomentum)
			{
				if (0f >= m_ScrollStopMomentum)
				{
					m_IsScrollMomentum = false;
				}
				else
				{
					var pos = m_ScrollView.currentMomentum;
					if (pos.magnitude < m_ScrollStopMomentum)
					{
						// 終了
						m_ScrollView.currentMomentum = m_ScrollView.currentMomentum.normalized * 0.00011f;
						m_IsScrollMomentum = false;
					}
				}
			}

			// An empty list only resets the indices. The rest of the method needs a non-empty
			// matrix.
			if (ItemCount == 0)
			{
				Index = 0;
				LineIndex = 0;
				PageIndex = 0;
				return;
			}

			int maxLine = m_ItemMatrix.GetLength(0);
			int maxItemPerLine = m_ItemMatrix.GetLength(1);

			// 現在位置から一番端に出ている行数を求める
			float posDir = ScrollValue;

			// ScrollPosを0〜m_ScrollSizeの間に正規化
			int loopShift = Mathf.FloorToInt(posDir / m_ScrollSize);
			if (m_ListLoop)
			{
				posDir -= loopShift * m_ScrollSize;
			}
			posDir = Mathf.Clamp(posDir, 0, m_ScrollSize);

			// PageIndex is the nearest page, rounded. The line work below uses the floored page
			// instead.
			PageIndex = Mathf.RoundToInt(posDir / m_PageSize);

			// 余りを加味して行数を丸める
			int partLineIndex = 0;
			// Splits the offset into a whole page plus a remainder counted in line steps. Lines
			// other than the last of the page are rounded. The last line steps to the next page by
			// m_LineLastSize, so the part past the full lines is divided by that. Single-line
			// pages floor or ceil depending on which side of the start the scroll is on.
			int pageIndex = Mathf.FloorToInt(posDir / m_PageSize);
			float lastPageRest = posDir - (pageIndex * m_PageSize);
			float lineCountFloat = lastPageRest / m_LineSize;
			int pageItems = (pageIndex > PageCount - 1) ? maxLine % LinePerPage : LinePerPage;
			int lineCount = Mathf.FloorToInt(lineCountFloat);
			if (lineCount < (pageItems - 1))
			{
				// 最後の行以外は、最後の行への残り分計算は普通の丸め込みでOK
				partLineIndex = (pageIndex * LinePerPage) + Mathf.RoundToInt(lineCountFloat);
			}
			else
			{
				if (1 == LinePerPage)
				{
					// ページ単位のリストに関しては、リストのスタート座標によって求め方が異なる
					if (0 <= loopShift)
					{
						partLineIndex = (pageIndex * LinePerPage) + lineCount
							+ Mathf.FloorToInt((lastPageRest - (lineCount * m_LineSize)) / m_LineLastSize);
					}
					else
					{
						partLineIndex = (pageIndex * LinePerPage) + lineCount
							+ Mathf.CeilToInt((lastPageRest - (lineCount * m_LineSize)) / m_LineLastSize);
					}
				}
				else
				{
					partLineIndex = (pageIndex * LinePerPage) + lineCount
						+ Mathf.RoundToInt((lastPageRest - (lineCount * m_LineSize)) / m_LineLastSize);
				}
			}

			LineIndex = partLineIndex;
			Index = m_ItemMatrix[LineIndex, 0];

			// While no spring is animating, the smooth targets follow the current position, so
			// relative moves start from where a drag left the list.
			SpringPanel sp = m_ScrollView.GetComponent<SpringPanel>();
			if ((null == sp) || (false == sp.enabled))
			{
				if (m_ListLoop)
				{
					m_SmoothTarget = partLineIndex;
				}
				else
				{
					m_SmoothTarget = LineIndex;
				}
				m_SmoothTargetPage = PageIndex;
			}

			// 可視外チェック実行確認部分
			int min = partLineIndex - 1;
			// LinePerPage*2 ではなく +1 は端っこが中途半端に見えてしまうのを防ぐ為
			int max = partLineIndex + ((LinePerPage < 2) ? LinePerPage : (LinePerPage + 1));

			if (m_ListLoop && (ItemCount > (ItemPerLine * LinePerPage)))
			{
				// ループしかつ、スクロールする
				int lineLength = m_ItemMatrix.GetLength(0);
				if (1 == lineLength)
				{
					min = 0;
					max = 0;	// １つだけだと相互干渉する為、１つだけ表示することにしておく
				}

				// ページ単位のリストに関しては、リストのスタート座標によって求め方が異なる
				else if ((1 == LinePerPage) && (0 > loopShift))
				{
					min -= 1;
					max -= 1;
				}

				min += (loopShift * lineLength);
				max += (loopShift * lineLength);
			}
			else
			{
				// ループじゃない場合は範囲外を作らない
				min = Mathf.Clamp(min, 0, LineCount - 1);
				max = Mathf.Clamp(max, 0, LineCount - 1);
			}

			// 範囲に変動がないようなら処理しない
			if (min == m_OldLineMin && max == m_OldLineMax)
			{
				return;
			}

			// コレクションが生成されている場合は、範囲外/内のアイテム処理を実行
			if ((m_Items != null) && IsProgrammable)
			{
				// 行範囲外処理
				for (int i = m_OldLineMin; i < min; ++i)
				{
					for (int j = 0; j < maxItemPerLine; ++j)
					{
						var line = i;
						if (m_ListLoop)
						{
							line = (i % maxLine + maxLine) % maxLine;
						}

						var index = m_ItemMatrix[line, j];
						if (index == -1) { continue; }
						if ((m_Items[index].item != null) && (!m_Items[index].unused))
						{
							OnItemHide(m_Items[index]);
							m_ItemPool.Enqueue(index);
							m_Items[index].unused = true;	// Avoid being re-added to the pool
						}
					}
				}

				// 行範囲外処理
				for (int i = m_OldLineMax; i > max; --i)
				{
					for (int j = 0; j < maxItemPerLine; ++j)
					{
						var line = i;
						if (m_ListLoop)
						{
							line = (i % maxLine + maxLine) % maxLine;
						}

						var index = m_ItemMatrix[line, j];
						if (index == -1) { continue; }
						if ((m_Items[index].item != null) && (!m_Items[index].unused))
						{
							OnItemHide(m_Items[index]);
							m_ItemPool.Enqueue(index);
							m_Items[index].unused = true;   // Avoid being re-added to the pool
						}
					}
				}

				// 行入り口処理
				bool bPanelRefresh = false;	// 新規アイテム追加時、右パネルへの描画漏れ防止フラグ
				for (int i = min; i <= max; ++i)
				{
					for (int j = 0; j < maxItemPerLine; ++j)
					{
						var line = i;
						if (m_ListLoop)
						{
							line = (i % maxLine + maxLine) % maxLine;
						}

						var index = m_ItemMatrix[line, j];
						if (index == -1) { continue; }

						if (m_ListLoop)
						{
							// 最終行を担当しているコンテナ達を、
							// 先頭行の座標に合わせる。この処理が無いと、他のAdapter共存時だと表示崩れが発生する
							Vector3 pos = m_Items[index].containerPosition;
							// When looping, each container in range is placed at its stored
							// position plus one period per wrap of the unwrapped line i. The floor
							// division gives -1 for i = -1 and 1 for i = 12 when maxLine is 10.
							int sign = (0 <= i) ? (i / maxLine) : ((i + 1) / maxLine - 1);
							if (m_ScrollDir == Direction.Horizontal)
							{
								pos.x += sign * m_UnscaledScrollSize;
							}
							else
							{
								pos.y -= sign * m_UnscaledScrollSize;
							}
							m_Items[index].container.localPosition = pos;
						}

						// It may take a moment, but fill this item using the pool
						if (null == m_Items[index].item)
						{
							// An entry with no view takes one from the pool, skipping stale
							// indices, or instantiates a fresh one from the prefab when the pool
							// is empty. The new view must carry an IListItem component; otherwise
							// a warning is logged and the entry keeps no view.
							while (true)
							{
								if (0 != m_ItemPool.Count)
								{
									int recycleIndex = m_ItemPool.Dequeue();
									if (!m_Items[recycleIndex].unused)
									{
										continue;
									}

									m_Items[index].item = m_Items[recycleIndex].item;
									m_Items[recycleIndex].item = null;
									m_Items[recycleIndex].unused = false;

									// 一度外したトランスフォームが戻ってくるので、座標補正を行う
									Vector3 pos = m_Items[index].item.transform.localPosition;
									m_Items[index].item.transform.parent = m_Items[index].container;
									m_Items[index].item.transform.localPosition = pos;
									bPanelRefresh = true;
								}
								else
								{
									GameObject go = ObjectManager.Instantiate(m_Prefab, m_Items[index].container);
									m_Items[index].item = go.GetComponent(typeof(IListItem)) as MonoBehaviour;
									if (null == m_Items[index].item)
									{
										DWDebug.LogWarning("リストアイテムがIListItemを実装しているコンポーネントではありません。");
									}
								}

								break;
							}
							OnItemShow(m_Items[index]);
						}
						else if (m_Items[index].unused)
						{
							// アイテムを再利用する
							OnItemShow(m_Items[index]);
							m_Items[index].unused = false;
						}
					}
				}

				// 念の為クリッピング範囲内に新規生成が入った場合、DrawCallの更新を行っておく
				if (bPanelRefresh)
				{
					// Refreshes the panel's draw calls only when a pooled view moved to another
					// container during this pass.
					m_ScrollPanel.Refresh();
				}
			}

			m_OldLineMin = min;
			m_OldLineMax = max;
		}
		#endregion

		#region private functions

		/// <summary>
		/// コンポーネントにデータを設定する
		/// </summary>
		private void Initialize()
		{
			// Runs once. Every public scroll method returns early until this has run.
			if (m_IsInitialized) { return; }
			m_IsInitialized = true;

			m_ScrollPanel = TransformExtension.FindParentComponent<UIPanel>(transform);
			m_ScrollView = m_ScrollPanel.GetComponent<DWUIScrollView>();
			m_ScrollTrans = m_ScrollView.transform;
			m_ScrollPanelDefaultPos = m_ScrollPanel.transform.localPosition;

			// FitTypeに合わせてイベントコールバック追加
			if (FitType.None != m_FitType)
			{
				// These assignments replace any callbacks already set on the scroll view and
				// scroll bars, and they are hooked only in LineFit or PageFit.
				m_ScrollView.onDragStarted = OnDragStarted;
				m_ScrollView.onDragFinished = OnDragFinished;
				if (null != m_ScrollView.horizontalScrollBar)
				{
					m_ScrollView.horizontalScrollBar.onDragFinished = OnDragFinished;
				}
				if (null != m_ScrollView.verticalScrollBar)
				{
					m_ScrollView.verticalScrollBar.onDragFinished = OnDragFinished;
				}
				m_ScrollView.onStoppedMoving = OnStoppedMoving;
			}

			// UIScrollの向き的に都合が悪いので、向きと方向を固定
			if (m_ScrollDir == Direction.Horizontal)
			{
				m_ScrollView.movement = UIScrollView.Movement.Horizontal;
			}
			else
			{
				m_ScrollView.movement = UIScrollView.Movement.Vertical;
			}

			// 表示できない状態ではドラッグ不可状態にしておく
			if (m_ScrollView.showScrollBars == UIScrollView.ShowCondition.OnlyIfNeeded)
			{
				m_ScrollView.disableDragIfFits = true;
			}

			// 状態を合わせる
			m_ScrollView.restrictWithinPanel = !m_ListLoop;
			m_ScrollView.iOSDragEmulation = !m_ListLoop;
		}

		private void SetupMatrix()
		{
			// In PageFit the matrix gets PageCount * LinePerPage rows, so a short last page still
			// spans full lines.
			int maxLine = LineCount;
			int maxItemPerLine = ItemPerLine;
			if (m_FitType == FitType.PageFit)
			{
				maxLine = PageCount * LinePerPage;
			}

			// 行ごとに配置するオブジェクトの位置を算出する
			m_ItemMatrix = new int[maxLine, maxItemPerLine];

			// インデックスを-1で初期化
			for (int i = 0; i < maxLine; ++i)
			{
				for (int j = 0; j < maxItemPerLine; ++j)
				{
					m_ItemMatrix[i, j] = -1;	// Empty
				}
			}

			int index = 0;
			int line = 0;
			int item = 0;
			int itemSkeep = 0;
			while (index < ItemCount)
			{
				m_ItemMatrix[line, item] = index;
				if (m_ScrollDir == m_ItemDir)
				{
					if (0 == (++line % LinePerPage))
					{
						if (0 == (++item % ItemPerLine))
						{
							item = 0;
							++itemSkeep;
						}
						line = LinePerPage * itemSkeep;
					}
				}
				else
				{
					// With different directions, lines fill across, ItemPerLine items each, before
					// moving to the next line.
					if (0 == (++item % ItemPerLine))
					{
						item = 0;
						++line;
					}
				}
				++index;
			}
		}

		/// <summary> Calculate the scrolling bounds </summary>
		private void SetScrollBounds()
		{
			// Example: vertical, item 100, padding 10, page padding 40, 3 lines per page and a
			// 6-row matrix over 2 pages. The axis length is 600 + 10 * 4 + 40 = 680 and
			// m_ScrollSize is 720, which is two page periods of 360.
			Vector3 center = Vector3.zero;
			Vector3 bounds = Vector3.zero;

			Vector3 scale = transform.localScale;
			var dirLocalScale = (m_ScrollDir == Direction.Horizontal) ? scale.x : scale.y;
			var maxLine = m_ItemMatrix.GetLength(0);
			var renewVec2 = new Vector2(m_ItemWidth * m_ItemColumnCount + ((m_ItemColumnCount - 1) * m_ItemPadding.x),
									m_ItemHeight * m_ItemRowCount + ((m_ItemRowCount - 1) * m_ItemPadding.y));

			// Caluculate scrolling size
			if (m_ScrollDir == Direction.Horizontal)
			{
				m_PageSize = (m_ItemWidth * LinePerPage + m_ItemPadding.x * (LinePerPage - 1)) + m_PagePadding;
				m_LineSize = m_ItemWidth + m_ItemPadding.x;
				m_LineLastSize = m_ItemWidth + m_PagePadding;
			}
			else
			{
				m_PageSize = (m_ItemHeight * LinePerPage + m_ItemPadding.y * (LinePerPage - 1)) + m_PagePadding;
				m_LineSize = m_ItemHeight + m_ItemPadding.y;
				m_LineLastSize = m_ItemHeight + m_PagePadding;
			}
			m_PageSize *= dirLocalScale;
			m_LineSize *= dirLocalScale;
			m_LineLastSize *= dirLocalScale;

			// Caluculate panel bounds
			if (m_ScrollDir == Direction.Horizontal)
			{
				if (0 < maxLine)
				{
					// Lines inside a page are separated by the item padding and pages by the page
					// padding, which gives maxLine - PageCount item gaps and PageCount - 1 page
					// gaps.
					bounds.x = m_ItemWidth * maxLine
											+ (m_ItemPadding.x * (maxLine - PageCount))
											+ (m_PagePadding * (PageCount - 1));
				}
				bounds.y = renewVec2.y;
			}
			else
			{
				if (0 < maxLine)
				{
					bounds.y = m_ItemHeight * maxLine
											+ (m_ItemPadding.y * (maxLine - PageCount))
											+ (m_PagePadding * (PageCount - 1));
				}
				bounds.x = renewVec2.x;
			}

			// Caluculate scrolling size
			if (m_ScrollDir == Direction.Horizontal)
			{
				m_ScrollSize = bounds.x + m_PagePadding;
			}
			else
			{
				m_ScrollSize = bounds.y + m_PagePadding;
			}

			// Caluculate scrolling size
			m_UnscaledScrollSize = m_ScrollSize;

			// Caluculate scrolling size
			m_ScrollSize *= dirLocalScale;

			// Caluculate panel bounds
			bounds.x += m_ScrollLeftMargin + m_ScrollRightMargin;
			bounds.y += m_ScrollBottomMargin + m_ScrollTopMargin;

			// Recalcuration using local scale
			bounds.Scale(scale);

			// Recalcuration using panel
			if (m_ScrollDir == Direction.Horizontal)
			{
				// Margins and scale are applied first. The bounds are then centred so that the
				// content starts at the clip region edge, shifted inward by the clip softness.
				center.x = m_ScrollPanel.baseClipRegion.x + ((bounds.x - m_ScrollPanel.baseClipRegion.z) / 2);
				center.y = m_ScrollPanel.baseClipRegion.y;
				center.x += m_ScrollPanel.clipSoftness.x;
			}
			else
			{
				center.x = m_ScrollPanel.baseClipRegion.x;
				center.y = m_ScrollPanel.baseClipRegion.y - ((bounds.y - m_ScrollPanel.baseClipRegion.w) / 2);
				center.y -= m_ScrollPanel.clipSoftness.y;
			}

			// Caluculate scrolling limit
			if (m_ScrollDir == Direction.Horizontal)
			{
				// The scroll limit is the content length minus the clip width plus both softness
				// edges, floored at 0 when the content fits.
				m_ScrollValueLimit = bounds.x - m_ScrollPanel.baseClipRegion.z + (m_ScrollPanel.clipSoftness.x * 2);
			}
			else
			{
				m_ScrollValueLimit = bounds.y - m_ScrollPanel.baseClipRegion.w + (m_ScrollPanel.clipSoftness.y * 2);
			}
			if (0 > m_ScrollValueLimit)
			{
				m_ScrollValueLimit = 0;
			}

			// Set panel bounds
			m_ScrollView.SetBounds(new Bounds(center, bounds));
		}

		/// <summary>
		/// Walks the matrix row by row. Inside a line each slot moves across the axis, empty slots
		/// included, so columns stay aligned. After each line the cross position resets and the
		/// axis position moves by one item plus either the item padding or, after a page's last
		/// line, the page padding.
		/// </summary>
		private void Reposition()
		{
			// Initial position
			int maxLine = m_ItemMatrix.GetLength(0);
			int maxItemPerLine = m_ItemMatrix.GetLength(1);
			Vector3 pos = Vector3.zero;

			for (int i = 0; i < maxLine; ++i)
			{
				for (int j = 0; j < maxItemPerLine; ++j)
				{
					int index = m_ItemMatrix[i, j];
					if (index != -1)
					{
						m_Items[index].container.localPosition = pos;
					}

					if (m_ScrollDir == Direction.Horizontal)
					{
						pos.y -= m_ItemHeight + m_ItemPadding.y;
					}
					else
					{
						pos.x += m_ItemWidth + m_ItemPadding.x;
					}
				}

				// Apply the padding
				if (m_ScrollDir == Direction.Horizontal)
				{
					pos.y = 0f;
					pos.x += (m_ItemWidth + (i % LinePerPage == (LinePerPage - 1) ? m_PagePadding : m_ItemPadding.x));
				}
				else
				{
					pos.x = 0f;
					pos.y -= (m_ItemHeight + (((i % LinePerPage) == (LinePerPage - 1)) ? m_PagePadding : m_ItemPadding.y));
				}
			}
		}

		/// <summary>
		/// Stores each container's laid-out position, which looping later offsets by whole periods,
		/// and empties the old range so the next LateUpdate reassigns every view.
		/// </summary>
		private void SetupContainerPosition()
		{
			if (m_Items != null)
			{
				for (int i = 0, imax = ItemCount; i < imax; ++i)
				{
					m_Items[i].containerPosition = m_Items[i].container.localPosition;
				}

				m_OldLineMin = 0;
				m_OldLineMax = -1;
			}
		}

		/// <summary>
		/// Scales only the axis component, to match the scaled values used by ScrollValue and
		/// Scroll.
		/// </summary>
		private Vector3 CalcScaledPosition(Vector3 pos)
		{
			if (Direction.Horizontal == m_ScrollDir)
			{
				pos.x *= transform.localScale.x;
			}
			else
			{
				pos.y *= transform.localScale.y;
			}

			return pos;
		}
		#endregion

		#region editor functions
		/// <summary>
		/// エディタ上からの実行専用アイテム位置の再設定
		/// </summary>
		public void EditorReposition()
		{
			if (Application.isEditor && !Application.isPlaying)
			{
				// Edit mode only. Lays out the direct children in hierarchy order without building
				// the matrix, using the same item sizes, paddings and page padding as Reposition.
				int maxLine = (m_ScrollDir == Direction.Horizontal) ? m_ItemColumnCount : m_ItemRowCount;
				int maxItemPerLine = (m_ScrollDir == Direction.Horizontal) ? m_ItemRowCount : m_ItemColumnCount;
				int item = 0;
				int page = 0;
				int innerLine = 0;
				Vector3 pos = Vector3.zero;
				foreach (Transform child in transform)
				{
					child.transform.localPosition = pos;

					// 方向が異なるので、アイテムは直行方向に展開させていく
					if (m_ScrollDir == m_ItemDir)
					{
						++item;
						// 追加方向へ１ライン分移動
						if (m_ItemDir == Direction.Horizontal)
						{
							pos.x += m_ItemWidth + m_ItemPadding.x;
						}
						else
						{
							pos.y -= m_ItemHeight + m_ItemPadding.y;
						}

						// ラインが折り返した場合の座標補正
						if (0 == (item % maxLine))
						{
							// 注目の行の１行下へ移動
							++innerLine;
							if (m_ItemDir == Direction.Horizontal)
							{
								pos.y -= m_ItemHeight + m_ItemPadding.y;
							}
							else
							{
								pos.x += m_ItemWidth + m_ItemPadding.x;
							}

							// 行が満たされた場合は、右側の行先頭アイテムへ移動
							if (0 == (innerLine % maxItemPerLine))
							{
								innerLine = 0;
								++page;

								// 行も列も満たされた場合は、右下の列の先頭アイテムに移動
								if (m_ItemDir == Direction.Horizontal)
								{
									pos.y = 0;
								}
								else
								{
									pos.x = 0;
								}
							}

							item = maxLine * page;
							if (m_ItemDir == Direction.Horizontal)
							{
								pos.x = page * (m_ItemWidth * m_ItemColumnCount + m_ItemPadding.x * (m_ItemColumnCount - 1) + m_PagePadding);
							}
							else
							{
								pos.y = page * -(m_ItemHeight * m_ItemRowCount + m_ItemPadding.y * (m_ItemRowCount - 1) + m_PagePadding);
							}
						}
					}
					else
					{
						// 追加方向へ１ライン分移動
						++innerLine;
						if (m_ItemDir == Direction.Horizontal)
						{
							pos.x += m_ItemWidth + m_ItemPadding.x;
						}
						else
						{
							pos.y -= m_ItemHeight + m_ItemPadding.y;
						}

						// ラインが折り返した場合の座標補正
						if (0 == (innerLine % maxItemPerLine))
						{
							innerLine = 0;
							++item;
							if (m_ItemDir == Direction.Horizontal)
							{
								pos.x = 0;
								pos.y -= m_ItemHeight + ((0 == (item % maxLine)) ? m_PagePadding : m_ItemPadding.y);
							}
							else
							{
								pos.y = 0;
								pos.x += m_ItemWidth + ((0 == (item % maxLine)) ? m_PagePadding : m_ItemPadding.x);
							}
						}
					}
				}
			}
			else
			{
				DWDebug.LogWarning("ListItemAdapter.EditorReposition()は使用できません。");
			}
		}

		/// <summary>
		/// エディタ上、かつ、エディタ実行時によるスクロールの再定義を行う。
		/// </summary>
		public void EditorScrollPositioning()
		{
			if (Application.isEditor && !Application.isPlaying)
			{
				UIPanel panel = transform.FindParentComponent<UIPanel>();
				if (panel.hasClipping)
				{
					// 量が多いので一時変数
					Vector4 cr = panel.finalClipRegion;
					Vector3 localScale = transform.localScale;
					float itemWidth = m_ItemWidth * localScale.x;
					float itemHeight = m_ItemHeight * localScale.y;
					float itemPadddingX = m_ItemPadding.x * localScale.x;
					float itemPadddingY = m_ItemPadding.y * localScale.y;
					float clipX = cr.z;
					float clipY = cr.w;

					// ソフトクリッピングの分を表示領域から除く
					if (panel.clipping == UIDrawCall.Clipping.SoftClip)
					{
						clipX -= panel.clipSoftness.x * 2f;
						clipY -= panel.clipSoftness.y * 2f;
					}

					// 最大表示行数＋非表示行数と行パディングでクリッピング領域を満たせない場合は、
					// 非表示を切り捨てて表示数に組み込む
					int maxColumn = Mathf.CeilToInt(clipX / itemWidth);
					if ((clipX - (itemWidth * maxColumn)) < (itemPadddingX * (maxColumn - 1)))
					{
						--maxColumn;
					}

					int maxRow = Mathf.CeilToInt(clipY / itemHeight);
					if ((clipY - (itemHeight * maxRow)) < (itemPadddingY * (maxRow - 1)))
					{
						--maxRow;
					}

					m_ItemColumnCount = maxColumn = Mathf.Max(1, maxColumn);
					m_ItemRowCount = maxRow = Mathf.Max(1, maxRow);

					// 縦横それぞれの余白を算出する
					float rest_x = (clipX - ((maxColumn * itemWidth) + ((maxColumn - 1) * itemPadddingX))) / 2f;
					float rest_y = (clipY - ((maxRow * itemHeight) + ((maxRow - 1) * itemPadddingY))) / 2f;

					// Outside PageFit the leftover along the scroll axis is dropped and the page
					// padding equals the item padding, so pages are spaced like lines. In PageFit
					// the page padding is twice the leftover, which puts a page exactly in the
					// clip after each snap.
					if (m_FitType != FitType.PageFit)
					{
						if (m_ScrollDir == Direction.Horizontal)
						{
							rest_x = 0;
						}
						else
						{
							rest_y = 0;
						}

						// ページ幅は、１リストアイテム幅
						m_PagePadding = (m_ScrollDir == Direction.Horizontal) ? itemPadddingX : itemPadddingY;
					}
					else
					{
						// ページ幅 = スクロール方向の余りの２倍、ちょうど収まる場合は余白０
						m_PagePadding = (m_ScrollDir == Direction.Horizontal) ? (rest_x * 2) : (rest_y * 2);
						if (0f > m_PagePadding)
						{
							m_PagePadding = (m_ScrollDir == Direction.Horizontal) ? itemPadddingX : itemPadddingY;
						}
					}

					// 左右（上下）余白を同じ値を使用して、タッチ領域とする
					m_ScrollLeftMargin = m_ScrollRightMargin = Mathf.Max(0, Mathf.RoundToInt(rest_x));
					m_ScrollTopMargin = m_ScrollBottomMargin = Mathf.Max(0, Mathf.RoundToInt(rest_y));

					// ページングの中に横に複数列ある場合は、横並びで見えるようにオートを横にして表示する
					if (m_ScrollDir == Direction.Horizontal)
					{
						if (m_FitType == FitType.PageFit)
						{
							m_ItemDir = Direction.Horizontal;
						}
						else
						{
							m_ItemDir = Direction.Vertical;
						}
					}
					else
					{
						m_ItemDir = Direction.Horizontal;
					}

					// クリッピング領域の左上端から余白分の位置へ移動
					Vector3 pos = new Vector3(cr.x - (cr.z / 2) + m_ScrollLeftMargin, cr.y + (cr.w / 2) - m_ScrollTopMargin, 0);

					// ソフトクリッピングの分移動する
					if (panel.clipping == UIDrawCall.Clipping.SoftClip)
					{
						pos.x += panel.clipSoftness.x;
						pos.y -= panel.clipSoftness.y;
					}
					pos.x += itemWidth / 2;
					pos.y -= itemHeight / 2;

					// 位置を整数丸め
					pos.x = Mathf.RoundToInt(pos.x);
					pos.y = Mathf.RoundToInt(pos.y);

					transform.localPosition = pos;

				}
				else
				{
					Debug.LogWarning("UIPanelにクリッピング設定がされていない為、自動パラメータ調整は行われませんでした。");
				}

				EditorReposition();
			}
			else
			{
				DWDebug.LogWarning("ListItemAdapter.EditorScrollPositioning()は使用できません。");
			}
		}

		/// <summary>
		/// エディタ上、かつ、エディタ実行時の自動補正時によるクリッピング領域の調整を行う。
		/// </summary>
		public void EditorClippingAreaSetting()
		{
			// Works the other way round from EditorScrollPositioning: sizes the clip region from
			// the row and column counts, paddings, margins and softness.
			if (Application.isEditor && !Application.isPlaying)
			{
				// EditorScrollPositioning()参照
				UIPanel panel = transform.FindParentComponent<UIPanel>();
				Vector4 clipArea = panel.baseClipRegion;
				Vector3 localScale = transform.localScale;
				float itemWidth = m_ItemWidth * localScale.x;
				float itemHeight = m_ItemHeight * localScale.y;
				float itemPadddingX = m_ItemPadding.x * localScale.x;
				float itemPadddingY = m_ItemPadding.y * localScale.y;

				clipArea.z = (itemWidth * m_ItemColumnCount) + ((m_ItemColumnCount - 1) * itemPadddingX);
				clipArea.w = (itemHeight * m_ItemRowCount) + ((m_ItemRowCount - 1) * itemPadddingY);

				// 余白切りしろを追加する
				clipArea.z += (m_ScrollLeftMargin + m_ScrollRightMargin) * localScale.x;
				clipArea.w += (m_ScrollTopMargin + m_ScrollBottomMargin) * localScale.y;

				// ソフトクリッピングも設定時は追加する
				if (panel.clipping == UIDrawCall.Clipping.SoftClip)
				{
					clipArea.z += panel.clipSoftness.x * 2f;
					clipArea.w += panel.clipSoftness.y * 2f;
				}

				clipArea.z = Mathf.RoundToInt(clipArea.z);
				clipArea.w = Mathf.RoundToInt(clipArea.w);

				// Odd sizes are raised by one so that the halves used for the position below are
				// whole numbers.
				if ((0 != (Mathf.RoundToInt(clipArea.z) & 1)))
				{
					clipArea.z += 1;
				}
				if ((0 != (Mathf.RoundToInt(clipArea.w) & 1)))
				{
					clipArea.w += 1;
				}

				panel.baseClipRegion = clipArea;
				Vector4 clippingRegion = panel.finalClipRegion;
				Vector3 pos = new Vector3(clippingRegion.x - (clippingRegion.z / 2) + (m_ScrollLeftMargin * localScale.x), clippingRegion.y + (clippingRegion.w / 2) - (m_ScrollTopMargin * localScale.y), 0);

				if (panel.clipping == UIDrawCall.Clipping.SoftClip)
				{
					pos.x += panel.clipSoftness.x;
					pos.y -= panel.clipSoftness.y;
				}
				pos.x += itemWidth / 2;
				pos.y -= itemHeight / 2;

				pos.x = Mathf.RoundToInt(pos.x);
				pos.y = Mathf.RoundToInt(pos.y);
				transform.localPosition = pos;
			}
			else
			{
				DWDebug.LogWarning("ListItemAdapter.EditorClippingAreaSetting()は使用できません。");
			}
		}
		#endregion

		#region EventHundles
		private float m_DragStartScrollValue;

		private void OnDragStarted()
		{
			// Stores the offset at drag start, which OnStoppedMoving compares against to choose a
			// snap.
			m_DragStartScrollValue = ScrollValue;
			if (null != OnScrollStarted) OnScrollStarted();
		}

		private void OnDragFinished()
		{
			// Makes LateUpdate watch the momentum until it has nearly run out.
			m_IsScrollMomentum = true;
		}

		private void OnStoppedMoving()
		{
			int delta = Mathf.RoundToInt(ScrollValue - m_DragStartScrollValue);

			switch (m_FitType)
			{
				case FitType.LineFit:
					{
						int rest = delta % Mathf.RoundToInt(m_LineSize);
						int posLAbs = Mathf.Abs(rest);
						int index = 0;

						if (posLAbs < (m_LineSize / 2f))
						{
							// 前ライン
							if (posLAbs > (m_LineSize * m_ScrollFitFactor))
							{
								index = (0 <= rest) ? 1 : -1;
							}
						}
						else
						{
							// Past half a line, a move is made only when the remainder is also
							// under line * factor, which needs a factor above 0.5.
							if (posLAbs < (m_LineSize * m_ScrollFitFactor))
							{
								index = (0 >= rest) ? 1 : -1;
							}
						}

						// 移動決定
						SmoothScrollByLine(LineIndex + index);
					}
					break;
				case FitType.PageFit:
					{
						// Uses the same rule as LineFit, measured in page sizes and applied
						// through SmoothScrollByPage.
						int rest = delta % Mathf.RoundToInt(m_PageSize);
						int posPAbs = Mathf.Abs(rest);
						int index = 0;

						if (posPAbs < (m_PageSize / 2f))
						{
							// 前ページ
							if (posPAbs > (m_PageSize * m_ScrollFitFactor))
							{
								index = (0 <= rest) ? 1 : -1;
							}
						}
						else
						{
							if (posPAbs < (m_PageSize * m_ScrollFitFactor))
							{
								index = (0 >= rest) ? 1 : -1;
							}
						}

						// 移動決定
						SmoothScrollByPage(PageIndex + index);
					}
					break;
				default: break;
			}

			// Raised after the snap has been requested, whatever the fit type.
			if (null != OnScrollStopped) OnScrollStopped();
		}
		#endregion

		#region ItemControlHundles

		private void OnItemShow(ItemData item)
		{
			// Forwards to the view only when it implements IListItem. In child mode the view is
			// just the child's first MonoBehaviour and may not.
			IListItem controller = item.item as IListItem;
			if (null != controller) controller.OnItemShow(item.index, item.data, this);
		}

		private void OnItemHide(ItemData item)
		{
			IListItem controller = item.item as IListItem;
			if (null != controller) controller.OnItemHide(item.index, item.data, this);
		}

		private void OnItemRelease(ItemData item)
		{
			IListItem controller = item.item as IListItem;
			if (null != controller) controller.OnItemRelease(item.index, item.data, this);
		}
		#endregion

		#region enum
		public enum Direction
		{
			Horizontal,
			Vertical,
		}

		public enum FitType
		{
			None,
			LineFit,
			PageFit,
		}
		#endregion

		#region class
		/// <summary>
		/// Yields, in item order, only the entries that currently hold a view.
		/// </summary>
		public sealed class BehaviourCollection : IEnumerable<MonoBehaviour>
		{
			private ListItemAdapter adapter = null;

			public BehaviourCollection(ListItemAdapter adapter)
			{
				this.adapter = adapter;
			}

			IEnumerator IEnumerable.GetEnumerator()
			{
				return this.GetEnumerator();
			}

			public IEnumerator<MonoBehaviour> GetEnumerator()
			{
				for (int i = 0, imax = adapter.ItemCount; i < imax; ++i)
				{
					MonoBehaviour mb = adapter.GetBehaviour(i);
					if (null != mb)
					{
						yield return mb;
					}
				}
			}
		}

		/// <summary>
		/// Yields the non-null results of GetObject, so in prefab mode entries without an attached
		/// view are skipped.
		/// </summary>
		public sealed class ObjectCollection : IEnumerable<Transform>
		{
			private ListItemAdapter adapter = null;

			public ObjectCollection(ListItemAdapter adapter)
			{
				this.adapter = adapter;
			}

			IEnumerator IEnumerable.GetEnumerator()
			{
				return this.GetEnumerator();
			}

			public IEnumerator<Transform> GetEnumerator()
			{
				for (int i = 0, imax = adapter.ItemCount; i < imax; ++i)
				{
					Transform t = adapter.GetObject(i);
					if (null != t)
					{
						yield return t;
					}
				}
			}
		}

		/// <summary>
		/// A reference type, so Sort and Create move these objects between arrays without copying
		/// them, and the show, hide and release callbacks read the live entry.
		/// </summary>
		private class ItemData
		{
			public bool unused;                 // 非表示でプールに入っているか
			public int index;                   // 一覧上のアイテムのインデックス
			public object data;                 // 任意のデータ
			public MonoBehaviour item;          // 任意のアイテム
			public Transform container;         // アイテムを格納した空ゲームオブジェクト
			public Vector3 containerPosition;   // コンテナの配置位置を保存しておく
		}

		#endregion
	}
}
