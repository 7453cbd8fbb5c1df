/*
 * Lays list items out as a grid of lines and pages inside a scroll view panel, recycles item
 * instances as lines scroll in and out of view, and tracks which line sits at the focus position.
 * Items come either from Create, which makes one container per data entry and fills it with a
 * pooled or newly made prefab instance, or from Start, which adopts child transforms already
 * placed under this object. Both paths run Initialize, SetupMatrix, SetScrollBounds and Reposition
 * in that order, because bounds and positions are read from the line matrix. Each LateUpdate turns
 * the scroll offset into page, line and item indices, shows and hides items for the visible
 * window, and sends focus callbacks. With a fit type set, a finished drag snaps to a line or page;
 * in loop mode the smooth scroll methods add whole multiples of the content length so the spring
 * travels the short way round.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using VelveRix;

/// <summary>
/// Unity lifecycle methods also run in edit mode, so OnEnable, OnDestroy and LateUpdate return
/// early unless Application.isPlaying is true.
/// </summary>
[ExecuteInEditMode]
public class CenterFocusListItemAdapter : DWBehaviour, IEnumerable
{
	/// <summary>
	/// Used both for the scroll axis (m_ScrollDir) and for the order in which items fill a page
	/// (m_ItemDir).
	/// </summary>
	public enum Direction
	{
		Horizontal,
		Vertical
	}

	/// <summary>
	/// With None, Initialize hooks no drag callbacks and nothing snaps; LineFit snaps to the
	/// nearest line and PageFit to the nearest page, and PageFit also pads the matrix to whole
	/// pages.
	/// </summary>
	public enum FitType
	{
		None,
		LineFit,
		PageFit,
	}

	/// <summary>
	/// Create returns without doing anything while this is null; the prefab needs a component that
	/// implements ICenterFocusListItem.
	/// </summary>
	[SerializeField] private GameObject	m_Prefab;
	[SerializeField] private bool		m_ListLoop;
	[SerializeField] private Direction	m_ScrollDir = Direction.Vertical;
	[SerializeField] private FitType	m_FitType = FitType.None;
	[SerializeField] private Direction	m_ItemDir = Direction.Horizontal;
	/// <summary>
	/// Fraction of a line or page that OnStoppedMoving compares the leftover drag distance against
	/// to decide whether to snap forward, stay or snap back.
	/// </summary>
	[SerializeField] private float		m_ScrollFitFactor = 0.3f;
	/// <summary>
	/// Once a drag ends, momentum below this magnitude is cut off; zero or less turns the cut off.
	/// </summary>
	[SerializeField] private float		m_ScrollStopMomentum = 0.01f;
	/// <summary>
	/// Gap after the last line of each page, used there instead of the item padding.
	/// </summary>
	[SerializeField] private float		m_PagePadding = 0;
	[SerializeField] private float		m_ItemWidth = 100f;
	[SerializeField] private float		m_ItemHeight = 100f;
	[SerializeField] private Vector2	m_ItemPadding = new Vector2(0, 0);
	[SerializeField] private float		m_ScrollLeftMargin = 0;
	[SerializeField] private float		m_ScrollRightMargin = 0;
	[SerializeField] private float		m_ScrollBottomMargin = 0;
	[SerializeField] private float		m_ScrollTopMargin = 0;
	/// <summary>
	/// Rows and columns per page; with horizontal scrolling rows are items per line and columns are
	/// lines per page, and with vertical scrolling the roles swap.
	/// </summary>
	[SerializeField] private int		m_ItemRowCount = 1;
	[SerializeField] private int		m_ItemColumnCount = 1;

	/// <summary>
	/// One slot per data entry. container is the per-index transform that fixes where the slot
	/// sits; item is the instance currently parented there, which can move to another slot; unused
	/// marks an instance that is hidden and queued in m_ItemPool; containerPosition is the base
	/// position within one loop cycle.
	/// </summary>
	private class ItemData
	{
		public bool unused;
		public int index;
		public System.Object data;
		public MonoBehaviour item;
		public Transform container;
		public Vector3 containerPosition;
	}

	/// <summary>
	/// Panel position captured by Initialize; ScrollValue and Scroll measure against it.
	/// </summary>
	private Vector2 m_ScrollPanelDefaultPos = new Vector2();
	private ItemData[] m_Items;
	/// <summary>
	/// Maps [line, slot within line] to an item index, with -1 for empty cells at the end of a
	/// partial line or page.
	/// </summary>
	private int[,] m_ItemMatrix = new int[0, 0];
	private UIPanel m_ScrollPanel;
	private DWUIScrollView m_ScrollView;
	private Transform m_ScrollTrans;
	/// <summary>
	/// Indices whose instances are hidden and can be taken by another slot; an index may be queued
	/// and then shown again, so the consumer checks unused before taking it.
	/// </summary>
	private Queue<int> m_ItemPool;
	/// <summary>
	/// Line window handled by the last LateUpdate; 0 and -1 form an empty range so the next pass
	/// shows every line in view.
	/// </summary>
	private int m_OldLineMin = 0;
	private int m_OldLineMax = -1;
	private bool m_IsInitialized = false;
	/// <summary>
	/// Set by OnDragFinished; LateUpdate then watches the scroll view's momentum until it drops
	/// below m_ScrollStopMomentum.
	/// </summary>
	private bool m_IsScrollMomentum = false;

	/// <summary>
	/// Span of one page along the scroll axis, including its trailing page padding.
	/// </summary>
	private float m_PageSize;
	/// <summary>
	/// One line plus the item padding that follows it inside a page.
	/// </summary>
	private float m_LineSize;
	/// <summary>
	/// The last line of a page, which is followed by page padding instead of item padding.
	/// </summary>
	private float m_LineLastSize;
	/// <summary>
	/// Length of one full content cycle plus one page padding; the period that loop mode wraps by.
	/// </summary>
	private float m_ScrollSize;
	/// <summary>
	/// Largest scroll value allowed without looping; never below 0.
	/// </summary>
	private float m_ScrollValueLimit;
	/// <summary>
	/// Line last aimed at by smooth scrolling; MoveScrollByLine offsets from it and LateUpdate
	/// resyncs it when no spring is running.
	/// </summary>
	private int m_SmoothTarget = 0;
	/// <summary>
	/// Page counterpart of m_SmoothTarget, used by MoveScrollByPage and SmoothScrollByPage.
	/// </summary>
	private int m_SmoothTargetPage = 0;

	private int _Index = 0;
	private int _LineIndex = 0;
	private int _PageIndex = 0;
	private int	_ItemCount = 0;
	/// <summary>
	/// Slot index last passed to an item's focus callback; CheckFocus compares LineIndex against
	/// it.
	/// </summary>
	private int m_LastFocusIndex;
	/// <summary>
	/// Forces CheckFocus to send focus again after Create or Sort, even when the line index did not
	/// change.
	/// </summary>
	private bool IsNeedCheckFocue = false;
	/// <summary>
	/// ScrollValue at drag start; OnStoppedMoving measures the drag distance from it.
	/// </summary>
	private float m_DragStartScrollValue = 0;

	/// <summary>
	/// True after Create; false for lists adopted from editor-placed children. Only programmatic
	/// lists recycle instances in LateUpdate.
	/// </summary>
	private bool m_IsProgrammable = false;

	/*---------------------------------------------------
		イベント
	---------------------------------------------------*/
	/// <summary>
	/// この<see cref="CenterFocusListItemAdapter"/>は作成が完了すると、呼び出される。
	/// </summary>
	public event Action OnCreated;
	/// <summary>
	/// 現在のインデックスが変更されたときに呼び出されます。
	/// </summary>
	public event Action OnIndexChanged;
	/// <summary>
	/// 現在のページが変更されたときに呼び出されます。
	/// </summary>
	public event Action OnPageChanged;
	/// <summary>
	/// スクロールが開始されたときに呼び出されます。
	/// </summary>
	public event Action OnScrollStarted;
	/// <summary>
	/// ドラッグによるスクロールが停止したときに呼び出されます。
	/// </summary>
	public event Action OnScrollStopped;

	/// <summary>
	/// アイテムを列挙します。
	/// </summary>
	IEnumerator IEnumerable.GetEnumerator()
	{
		// Yields each slot's data in slot order, which follows the comparison after Sort; lists
		// adopted from children yield null for every entry.
		foreach (ItemData item in m_Items) {
			yield return item.data;
		}
	}

	/// <summary>
	/// ストアするデータ。
	/// </summary>
	/// <param name="index">インデックス</param>
	public object this[int index] {
		get {
			return m_Items[index].data;
		}
		set {
			// A slot whose instance is shown gets OnItemShow again so it can display the new data;
			// a hidden slot picks it up the next time it is shown.
			m_Items[index].data = value;
			if (null != m_Items[index].item && false == m_Items[index].unused) {
				OnItemShow(m_Items[index]);
			}
		}
	}

	/// <summary>
	/// ItemPrefabにアタッチされた<see cref="MonoBehaviour"/>のコレクションを表すオブジェクト。
	/// </summary>
	public BehaviourCollection Behaviours {
		// A new wrapper on each call; it reads the adapter's state only when enumerated.
		get { return new BehaviourCollection(this); }
	}
	/// <summary>
	/// ItemPrefabにアタッチされた<see cref="GameObject"/>のコレクションを表すオブジェクト。
	/// </summary>
	public ObjectCollection Objects {
		get { return new ObjectCollection(this); }
	}

	/// <summary>
	/// 中心に来ているアイテムのインデックス。<br />
	/// </summary>
	public int Index {
		get { return _Index; }
		private set {
			// In loop mode the value is reduced modulo ItemCount, otherwise it is clamped to the
			// valid range; with no items it becomes 0. For example, 7 items with loop gives 7 % 7
			// = 0. OnIndexChanged fires only when the stored value actually changes.
			int index = value;
			if (m_ListLoop) {
				index = (ItemCount <= 0) ? 0 : index % ItemCount;
			}
			else {
				index = (ItemCount <= 0) ? 0 : Mathf.Clamp(value, 0, ItemCount - 1);
			}
			if (_Index != index) {
				_Index = index;
				if (null != OnIndexChanged) {
					OnIndexChanged();
				}
			}
		}
	}

	/// <summary>
	/// 中心に来ているライン数。
	/// </summary>
	public int LineIndex {
		get { return _LineIndex; }
		private set {
			// Same wrap or clamp as Index but against LineCount, and it raises no event.
			int index = value;
			if (m_ListLoop) {
				index = (LineCount <= 0) ? 0 : index % LineCount;
			}
			else {
				index = (LineCount <= 0) ? 0 : Mathf.Clamp(value, 0, LineCount - 1);
			}
			if (_LineIndex != index) {
				_LineIndex = index;
			}
		}
	}

	/// <summary>
	/// 中心に来ているページ数。
	/// </summary>
	public int PageIndex {
		get { return _PageIndex; }
		private set {
			// Same wrap or clamp against PageCount; OnPageChanged fires only on a real change.
			int index = value;
			if (m_ListLoop) {
				index = (PageCount <= 0) ? 0 : index % PageCount;
			}
			else {
				index = (PageCount <= 0) ? 0 : Mathf.Clamp(value, 0, PageCount - 1);
			}
			if (_PageIndex != index) {
				_PageIndex = index;
				if (null != OnPageChanged) {
					OnPageChanged();
				}
			}
		}
	}

	/// <summary>
	/// アイテム数
	/// </summary>
	public int ItemCount {
		get { return _ItemCount; }
		private set {
			_ItemCount = value;
			// Every page but the last is full, so LineCount starts as LinePerPage times the full
			// pages and the last page's lines are added below.
			PageCount = Mathf.CeilToInt((float)ItemCount / (float)(m_ItemRowCount * m_ItemColumnCount));
			LineCount = LinePerPage * (PageCount - 1);
			// Items left for the last page. With 0 items PageCount is 0, LineCount starts at
			// -LinePerPage, and the added lines bring it back to exactly 0.
			int lastitem = ItemCount - LineCount * ItemPerLine;
			if (0 < lastitem) {
				// When items fill the scroll axis first, the last page has one line per item up to
				// LinePerPage; otherwise it has enough lines to hold the items, ItemPerLine to a
				// line. Example with vertical scroll, 2 rows, 3 columns, 8 items and horizontal
				// item direction: 2 pages, 2 full lines, 2 items left, so 1 more line and
				// LineCount is 3.
				if (Direction.Horizontal == m_ScrollDir) {
					if (Direction.Horizontal == m_ItemDir) {
						LineCount += Mathf.Min(lastitem, LinePerPage);
					}
					else {
						LineCount += (lastitem - 1) / ItemPerLine + 1;
					}
				}
				else {
					if (Direction.Horizontal == m_ItemDir) {
						LineCount += (lastitem - 1) / ItemPerLine + 1;
					}
					else {
						LineCount += Mathf.Min(lastitem, LinePerPage);
					}
				}
			}
		}
	}

	/// <summary>
	/// ライン数
	/// </summary>
	public int LineCount { get; private set; }

	/// <summary>
	/// ページ数
	/// </summary>
	public int PageCount { get; private set; }

	/// <summary>
	/// ラインごとのアイテム数
	/// </summary>
	public int ItemPerLine {
		get {
			// Items across one line, that is, perpendicular to the scroll axis.
			return (Direction.Horizontal == m_ScrollDir) ? m_ItemRowCount : m_ItemColumnCount;
		}
	}

	/// <summary>
	/// ページごとのライン数
	/// </summary>
	public int LinePerPage {
		get {
			// Lines along the scroll axis within one page.
			return (Direction.Horizontal == m_ScrollDir) ? m_ItemColumnCount : m_ItemRowCount;
		}
	}

	/// <summary>
	/// ページごとのアイテム数
	/// </summary>
	public int ItemPerPage {
		get { return m_ItemColumnCount * m_ItemRowCount; }
	}

	/// <summary>
	/// 現在スクロールしている数値(ページ&ライン補正値)
	/// </summary>
	public float ScrollValue {
		get {
			// Positive as content moves toward later lines: a horizontal list moves left, so x is
			// negated; a vertical list moves up, so y is used as is.
			if (Direction.Horizontal == m_ScrollDir) {
				Vector3 panelpos = m_ScrollTrans.localPosition;
				return -panelpos.x + m_ScrollPanelDefaultPos.x;
			}
			return m_ScrollTrans.localPosition.y - m_ScrollPanelDefaultPos.y;
		}
	}

	/// <summary>
	/// ループ機能の有効判定
	/// </summary>
	public bool IsLoop {
		get { return m_ListLoop; }
	}
	
	/// <summary>
	/// ラインフィットが設定されている場合に、trueを返します。
	/// </summary>
	public bool IsLineFit {
		get { return FitType.LineFit == m_FitType; }
	}

	/// <summary>
	/// ページフィットが設定されている場合に、trueを返します。
	/// </summary>
	public bool IsPageFit {
		get { return FitType.PageFit == m_FitType; }
	}

	/// <summary>
	/// スクリプト経由でアイテムが登録されているかを返却する。
	/// </summary>
	public bool IsProgrammable {
		get { return m_IsProgrammable; }
	}
	
	/// <summary>
	/// 先頭の要素を返します。
	/// </summary>
	/// <typeparam name="T">キャスト先の型</typeparam>
	public T First<T>()
	{
		// Returns the data of the slot at the current Index, cast to T; the cast throws if the
		// stored data is of another type.
		return (T)m_Items[Index].data;
	}

	/// <summary>
	/// アイテムを返します。
	/// </summary>
	/// <typeparam name="T">キャスト先の型</typeparam>
	/// <param name="index">インデックス</param>
	public T GetItem<T>(int index)
	{
		return (T)m_Items[index].data;
	}

	/// <summary>
	/// ItemPrefabにアタッチされている<see cref="MonoBehaviour"/>を取得します。
	/// </summary>
	/// <param name="index">インデックス</param>
	public MonoBehaviour GetBehaviour(int index)
	{
		return m_Items[index].item;
	}

	/// <summary>
	/// ItemPrefabにアタッチされている<see cref="Transform"/>を取得します。
	/// </summary>
	/// <param name="index">インデックス</param>
	public Transform GetObject(int index)
	{
		// Programmatic lists return the instance parented under the container, or null once that
		// instance has been taken by another slot; adopted lists return the child transform
		// itself.
		if (IsProgrammable) {
			return (0 != m_Items[index].container.childCount)
					? m_Items[index].container.GetChild(0)
					: null;
		}
		return m_Items[index].container;
	}

	/// <summary>
	/// アイテムリストを作成して、表示します。
	/// このメソッドで作成したアイテムは<see cref="CenterFocusListItemAdapter.GetBehaviour(int)" />または、
	/// <see cref="CenterFocusListItemAdapter.GetObject(int)" />で任意のタイミングで取得できます。
	/// Item Prefabにアタッチされた<see cref="MonoBehaviour"/>を取得したい場合は、
	/// <see cref="CenterFocusListItemAdapter.Behaviours" />も合わせてご利用ください。
	/// Item Prefabにアタッチされた<see cref="Transform"/>を取得したい場合は、
	/// <see cref="CenterFocusListItemAdapter.Objects" />も合わせてご利用ください。
	/// </summary>
	/// <typeparam name="T">ストアするデータ型</typeparam>
	/// <param name="items">ストアするデータ</param>
	public void Create<T>(T[] items)
	{
		if (null == m_Prefab) {
			return;
		}

		// Initialize runs first because SetScrollBounds and Scroll read the panel and scroll view
		// it finds.
		Initialize();
		// Switching from an adopted list to a programmatic one destroys the adopted children; a
		// later Create keeps existing slots so their containers and instances can be reused.
		if (false == IsProgrammable) {
			Clear();
		}
		m_IsProgrammable = true;
		List<T> list = new List<T>(items);
		// Setting ItemCount derives PageCount and LineCount, which SetupMatrix needs next.
		ItemCount = list.Count;

		// Itemが変更された時のみ
		m_ItemPool = new Queue<int>();
		ItemData[] itemsData = new ItemData[ItemCount];
		if (null != m_Items) {
			// Walks both arrays together: indices in both keep the old slot, indices only in the
			// old array are released and destroyed, and indices only in the new array get a fresh
			// slot. Example: old 5, new 3 keeps slots 0 to 2 and destroys 3 and 4.
			for (int i = 0, length = itemsData.Length, oldLength = m_Items.Length; i < length || i < oldLength; i++) {
				if (i < length && i < oldLength) {
					itemsData[i] = m_Items[i];
				}
				else if (i < oldLength) {
					if (null != m_Items[i].item && false == m_Items[i].unused) {
						OnItemRelease(m_Items[i]);
					}
					if (null != m_Items[i].item) {
						ObjectManager.DestroyImmediate(m_Items[i].item.gameObject);
					}
					if (null != m_Items[i].container) {
						ObjectManager.DestroyImmediate(m_Items[i].container.gameObject);
					}
				}
				else {
					itemsData[i] = new ItemData();
				}
			}
		}
		else {
			for (int i = 0, length = itemsData.Length; i < length; i++) {
				itemsData[i] = new ItemData();
			}
		}
		m_Items = itemsData;
		SetupMatrix();

		Transform parent = transform;
		for (int index = 0; index < ItemCount; index++) {
			if (null != m_Items[index].container) {
				// A reused slot takes the new data; if it owns an instance, that instance is
				// hidden and pooled so LateUpdate shows it again with the new data.
				m_Items[index].unused = false;
				m_Items[index].index = index;
				m_Items[index].data = list[index];
				m_Items[index].container.name = index.ToString();
				if (null != m_Items[index].item) {
					OnItemHide(m_Items[index]);
					m_ItemPool.Enqueue(index);
					m_Items[index].unused = true;
				}
			}
			else {
				// A fresh slot gets a container named after its index on this object's layer; its
				// instance is made or pooled later by LateUpdate.
				m_Items[index].unused = false;
				m_Items[index].index = index;
				m_Items[index].data = list[index];
				m_Items[index].item = null;
				GameObject container = ObjectManager.Create(index.ToString(), parent);
				container.layer = gameObject.layer;
				m_Items[index].container = container.transform;
			}
		}

		// Order matters: bounds read the matrix, Reposition places containers, and
		// SetupContainerPosition stores those positions and resets the window so the next
		// LateUpdate handles every visible line.
		SetScrollBounds();
		Reposition();
		SetupContainerPosition();
		IsNeedCheckFocue = true;

		// Keeps the focus index within the new array so CheckFocus can look the slot up.
		if (m_LastFocusIndex >= m_Items.Length) {
			m_LastFocusIndex = Mathf.Max(0, m_Items.Length - 1);
		}

		// Called directly so visible items are shown before OnCreated handlers run.
		LateUpdate();

		if (null != OnCreated) {
			OnCreated();
		}
	}

	/// <summary>
	/// アイテムリストを削除します。
	/// </summary>
	public void Clear()
	{
		// Live instances get OnItemRelease before their objects and containers are destroyed.
		if (null != m_Items) {
			foreach (ItemData itemData in m_Items) {
				if (null != itemData.item && false == itemData.unused) {
					OnItemRelease(itemData);
				}
				if (null != itemData.item) {
					ObjectManager.DestroyImmediate(itemData.item.gameObject);
				}
				if (null != itemData.container) {
					ObjectManager.DestroyImmediate(itemData.container.gameObject);
				}
			}
		}
		m_Items = null;
		m_ItemMatrix = null;
		m_ItemPool = null;

		// ItemCount 0 makes LateUpdate return before it reads the now-null matrix; Scroll then
		// resets the scroll view if Initialize has run.
		Index = 0;
		LineIndex = 0;
		PageIndex = 0;
		ItemCount = 0;
		Scroll(Index);
	}

	/// <summary>
	/// ストアしたデータを並び替えて、アイテムを再配置します。
	/// </summary>
	/// <typeparam name="T">ストアしたデータ型</typeparam>
	/// <param name="comparison">比較メソッド</param>
	public void Sort<T>(Comparison<T> comparison)
	{
		// Only programmatic, initialized, non-empty lists can be sorted.
		if (false == IsProgrammable) {
			return;
		}
		if (false == m_IsInitialized) {
			return;
		}
		if (null == m_Items || 0 >= ItemCount) {
			return;
		}

		// The focused slot is unfocused before slots move, since its index changes;
		// IsNeedCheckFocue below sends focus again afterwards.
		OnItemUnFocus(m_Items[m_LastFocusIndex]);
		List<ItemData> list = new List<ItemData>(m_Items);
		// Slots move as whole units, keeping their containers and instances; the comparison sees
		// their data cast to T.
		list.Sort((x, y) => comparison((T)x.data, (T)y.data));
		m_Items = list.ToArray();
		SetupMatrix();

		m_ItemPool = new Queue<int>();
		// Each slot is renumbered and renamed, and every instance is hidden and pooled so it is
		// shown again with its new index.
		for (int index = 0; index < ItemCount; index++) {
			m_Items[index].index = index;
			m_Items[index].container.name = index.ToString();
			if (null != m_Items[index].item) {
				OnItemHide(m_Items[index]);
				m_ItemPool.Enqueue(index);
				m_Items[index].unused = true;
			}
		}

		// Moves each container to the cell of its new index before the base positions are stored
		// again.
		Reposition();
		SetupContainerPosition();
		IsNeedCheckFocue = true;

		LateUpdate();
	}

	/// <summary>
	/// 表示中のアイテムを再表示します。
	/// </summary>
	public void Refresh()
	{
		// Only shown instances are notified; hidden ones get their data when shown.
		for (int index = 0; index < ItemCount; index++) {
			if (null != m_Items[index].item && false == m_Items[index].unused) {
				OnItemShow(m_Items[index]);
			}
		}
	}

	private void OnEnable()
	{
		if (false == Application.isPlaying) {
			return;
		}
		// Snaps back to the current Index on re-enable; Scroll does nothing until Initialize has
		// run.
		Scroll(Index);
	}

	/// <summary>
	/// 始めからScriptを仕込んでいる場合はItemを登録します。
	/// </summary>
	private void Start()
	{
		// A list built by Create is not overwritten by the children.
		if (IsProgrammable) {
			return;
		}
		// エディターから設定する場合は、ItemをとりまとめるコンテナにCenterFocusListItemAdapterを設定する
		// ※コンテナはスコアリング対象外とすること
		if (0 >= transform.childCount) {
			return;
		}

		Initialize();
		m_IsProgrammable = false;

		// エディター内で配置されているItemContainerをリスト化する
		ItemCount = transform.childCount;
		List<Transform> tempList = new List<Transform>();
		foreach (Transform tr in transform) {
			tempList.Add(tr);
		}
		// Children are ordered with UIGrid.SortByName, so slot order follows their names, not
		// their order in the hierarchy.
		tempList.Sort(UIGrid.SortByName);
		m_Items = new ItemData[ItemCount];
		for (int i = 0; i < ItemCount; i++) {
			// The first MonoBehaviour on each child becomes its item; data is null and the child
			// itself serves as the container.
			MonoBehaviour[] item = tempList[i].GetComponents<MonoBehaviour>();
			m_Items[i] = new ItemData();
			m_Items[i].unused = false;
			m_Items[i].index = i;
			m_Items[i].data = null;
			m_Items[i].item = (item.Length != 0) ? item[0] : null;
			m_Items[i].container = tempList[i];
			m_Items[i].containerPosition = tempList[i].localPosition;
		}
		SetupMatrix();
		SetScrollBounds();
		Reposition();
		Scroll(Index);

		LateUpdate();

		if (null != OnCreated) {
			OnCreated();
		}
	}

	/// <summary>
	/// 破棄します。
	/// </summary>
	private void OnDestroy()
	{
		if (false == Application.isPlaying) {
			return;
		}

		// Only programmatic lists release their shown instances; adopted children get no release
		// call.
		if (null != m_Items && IsProgrammable) {
			foreach (ItemData itemData in m_Items) {
				if (null != itemData.item && false == itemData.unused) {
					OnItemRelease(itemData);
				}
			}
		}

		OnCreated = null;
		OnIndexChanged = null;
		OnPageChanged = null;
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

	private void LateUpdate()
	{
		if (false == Application.isPlaying) {
			return;
		}

		// When the momentum falls below the threshold it is shrunk to a tiny vector in the same
		// direction, so the drift ends almost at once.
		if (m_IsScrollMomentum) {
			if (0 >= m_ScrollStopMomentum) {
				m_IsScrollMomentum = false;
			} else {
				Vector3 current = m_ScrollView.currentMomentum;
				if (current.magnitude < m_ScrollStopMomentum) {
					m_ScrollView.currentMomentum = m_ScrollView.currentMomentum.normalized * 0.00011f;
					m_IsScrollMomentum = false;
				}
			}
		}

		// An empty list only resets the indices.
		if (0 == ItemCount) {
			Index = 0;
			LineIndex = 0;
			PageIndex = 0;
			return;
		}

		// Matrix lines (LineCount, or whole pages with PageFit) and items per line.
		int maxHeight = m_ItemMatrix.GetLength(0);
		int maxWidth = m_ItemMatrix.GetLength(1);
		float scrollvalue = ScrollValue;
		// Number of whole cycles scrolled, negative before the start. In loop mode the value is
		// reduced into one cycle: with m_ScrollSize 1000 and value -250, loopCount is -1 and the
		// value becomes 750.
		int loopCount = Mathf.FloorToInt(scrollvalue / m_ScrollSize);
		if (m_ListLoop) {
			scrollvalue -= loopCount * m_ScrollSize;
		}
		scrollvalue = Mathf.Clamp(scrollvalue, 0, m_ScrollSize);

		// 現在のページを算出する
		PageIndex = Mathf.RoundToInt(scrollvalue / m_PageSize);

		// 現在のライン数を算出する
		int lineindex = 0;
		{
			int pageindex = Mathf.FloorToInt(scrollvalue / m_PageSize);
			float pagevalue = scrollvalue - pageindex * m_PageSize;
			float linevalue = pagevalue / m_LineSize;
			int currentLine = ((pageindex > PageCount - 1) ? maxHeight % LinePerPage : LinePerPage);
			int lineIndex = Mathf.FloorToInt(linevalue);
			if (lineIndex < currentLine - 1) {
				lineindex = pageindex * LinePerPage + Mathf.RoundToInt(linevalue);
			}
			else if (1 == LinePerPage) {
				if (0 <= loopCount) {
					lineindex = pageindex * LinePerPage + lineIndex + Mathf.FloorToInt((pagevalue - lineIndex * m_LineSize) / m_LineLastSize);
				}
				else {
					lineindex = pageindex * LinePerPage + lineIndex + Mathf.CeilToInt((pagevalue - lineIndex * m_LineSize) / m_LineLastSize);
				}
			}
			else {
				lineindex = pageindex * LinePerPage + lineIndex + Mathf.RoundToInt((pagevalue - lineIndex * m_LineSize) / m_LineLastSize);
			}
		}
		LineIndex = lineindex;
		// The focused item index is the first item of the focused line.
		Index = m_ItemMatrix[LineIndex, 0];

		SpringPanel spring = m_ScrollView.GetComponent<SpringPanel>();
		// While no spring is running, the smooth targets follow what is on screen, so the next
		// relative move starts from the visible line and page.
		if (null == spring || false == spring.enabled) {
			m_SmoothTarget = m_ListLoop ? lineindex : LineIndex;
			m_SmoothTargetPage = PageIndex;
		}

		// Window of lines to keep shown: half a page, rounded up, each side of the focus line;
		// with 3 lines per page that is two lines each side.
		int offsetMin = lineindex - (int)Mathf.Ceil(LinePerPage * 0.5f);
		int offsetMax = lineindex + (int)Mathf.Ceil(LinePerPage * 0.5f);
		if (m_ListLoop && ItemCount > ItemPerLine * LinePerPage) {
			int itemMatrixHeight = m_ItemMatrix.GetLength(0);
			if (1 == itemMatrixHeight) {
				offsetMin = 0;
				offsetMax = 0;
			} else if (1 == LinePerPage && 0 > loopCount) {
				offsetMin -= 1;
				offsetMax -= 1;
			}
			offsetMin += loopCount * itemMatrixHeight;
			offsetMax += loopCount * itemMatrixHeight;
		}
		else {
			offsetMin = Mathf.Clamp(offsetMin, 0, LineCount - 1);
			offsetMax = Mathf.Clamp(offsetMax, 0, LineCount - 1);
		}

		// 前回チェック時と違いが無ければ処理をとばす
		if (offsetMin == m_OldLineMin && offsetMax == m_OldLineMax) {
			CheckFocus();
			return;
		}

		// Post CenterFocusListItem
		if (null != m_Items && IsProgrammable) {
			// OUT
			for (int y = m_OldLineMin; y < offsetMin; y++) {
				for (int x = 0; x < maxWidth; x++) {
					int i = y;
					if (m_ListLoop) {
						i = ((i % maxHeight) + maxHeight) % maxHeight;
					}
					int itemNumber = m_ItemMatrix[i, x];
					if (-1 == itemNumber) {
						continue;
					}
					if (null != m_Items[itemNumber].item && false == m_Items[itemNumber].unused) {
						OnItemHide(m_Items[itemNumber]);
						m_ItemPool.Enqueue(itemNumber);
						m_Items[itemNumber].unused = true;
					}
				}
			}
			// OUT
			for (int y = m_OldLineMax; y > offsetMax; y--) {
				for (int x = 0; x < maxWidth; x++) {
					int i = y;
					if (m_ListLoop) {
						i = ((i % maxHeight) + maxHeight) % maxHeight;
					}
					int itemNumber = m_ItemMatrix[i, x];
					if (-1 == itemNumber) {
						continue;
					}
					if (null != m_Items[itemNumber].item && false == m_Items[itemNumber].unused) {
						OnItemHide(m_Items[itemNumber]);
						m_ItemPool.Enqueue(itemNumber);
						m_Items[itemNumber].unused = true;
					}
				}
			}

			// IN
			bool isRefresh = false;
			// Shows every line inside the window.
			for (int y = offsetMin; y <= offsetMax; y++) {
				for (int x = 0; x < maxWidth; x++) {
					int i = y;
					if (m_ListLoop) {
						i = ((i % maxHeight) + maxHeight) % maxHeight;
					}
					int itemNumber = m_ItemMatrix[i, x];
					if (-1 == itemNumber) {
						continue;
					}

					if (m_ListLoop) {
						Vector3 position = m_Items[itemNumber].containerPosition;
						// Cycle number of the line, rounded toward negative infinity: with 4
						// lines, y of -1 and -4 give -1 and y of -5 gives -2. The container moves
						// by whole cycles, subtracted on y because vertical content runs downward.
						int regionCount = (0 <= y) ? y / maxHeight : ((y + 1) / maxHeight) - 1;
						if (Direction.Horizontal == m_ScrollDir) {
							position.x += regionCount * m_ScrollSize;
						}
						else {
							position.y -= regionCount * m_ScrollSize;
						}
						m_Items[itemNumber].container.localPosition = position;
					}

					// A slot with no instance takes one from the pool, skipping entries shown
					// again since they were queued, and keeps the instance's local position when
					// reparenting; the slot it came from is left with no instance and gets one
					// when it comes back into view. With an empty pool a new prefab instance is
					// made.
					if (null == m_Items[itemNumber].item) {
						while (true) {
							// 利用可能なスクロールビューがあるか
							if (0 != m_ItemPool.Count) {
								int containerNumber = m_ItemPool.Dequeue();
								if (false == m_Items[containerNumber].unused) {
									continue;
								}
								m_Items[itemNumber].item = m_Items[containerNumber].item;
								m_Items[containerNumber].item = null;
								m_Items[containerNumber].unused = false;
								Vector3 pos = m_Items[itemNumber].item.transform.localPosition;
								m_Items[itemNumber].item.transform.parent = m_Items[itemNumber].container;
								m_Items[itemNumber].item.transform.localPosition = pos;
								isRefresh = true;
							}
							// なかったら作る
							else {
								GameObject obj = ObjectManager.Instantiate(m_Prefab, m_Items[itemNumber].container);
								m_Items[itemNumber].item = (MonoBehaviour)obj.GetComponent(typeof(ICenterFocusListItem));
								if (null == m_Items[itemNumber].item) {
									DWDebug.LogWarning("リストアイテムがICenterFocusListItemを実装しているコンポーネントではありません。");
								}
							}
							break;
						}
						OnItemShow(m_Items[itemNumber]);
					}
					else if(m_Items[itemNumber].unused) {
						OnItemShow(m_Items[itemNumber]);
						m_Items[itemNumber].unused = false;
					}
				}
			}
			// The panel is refreshed once after any instance changed parent.
			if (isRefresh) {
				m_ScrollPanel.Refresh();
			}
		}

		CheckFocus();

		// Remembered so the next frame only handles the lines that entered or left.
		m_OldLineMin = offsetMin;
		m_OldLineMax = offsetMax;
	}

	private void CheckFocus()
	{
		// Focus goes to the slot at position LineIndex in m_Items; the previous slot is unfocused
		// only when it differs. m_LastFocusIndex changes only inside OnItemFocus, when the slot
		// has an item.
		if (m_LastFocusIndex != LineIndex || IsNeedCheckFocue) {
			int oldIndex = m_LastFocusIndex;
			OnItemFocus(m_Items[LineIndex]);
			if (oldIndex != LineIndex) {
				OnItemUnFocus(m_Items[oldIndex]);
			}
			IsNeedCheckFocue = false;
		}
	}
	
	/// <summary>
	/// 初期化
	/// </summary>
	private void Initialize()
	{
		// Runs once; later calls return immediately.
		if (m_IsInitialized) {
			return;
		}

		m_IsInitialized = true;
		// The scroll view is expected on the nearest parent UIPanel's object.
		m_ScrollPanel = transform.FindParentComponent<UIPanel>();
		m_ScrollView = m_ScrollPanel.GetComponent<DWUIScrollView>();
		m_ScrollTrans = m_ScrollView.transform;
		m_ScrollPanelDefaultPos = m_ScrollPanel.transform.localPosition;

		if (FitType.None != m_FitType) {
			// Drag callbacks are assigned, replacing whatever handler was set there, and only when
			// a fit type is chosen.
			m_ScrollView.onDragStarted = OnDragStarted;
			m_ScrollView.onDragFinished = OnDragFinished;
			if (null != m_ScrollView.horizontalScrollBar) {
				m_ScrollView.horizontalScrollBar.onDragFinished = OnDragFinished;
			}
			if (null != m_ScrollView.verticalScrollBar) {
				m_ScrollView.verticalScrollBar.onDragFinished = OnDragFinished;
			}
			m_ScrollView.onStoppedMoving = OnStoppedMoving;
		}
		if (Direction.Horizontal == m_ScrollDir) {
			m_ScrollView.movement = UIScrollView.Movement.Horizontal;
		}
		else {
			m_ScrollView.movement = UIScrollView.Movement.Vertical;
		}
		if (m_ScrollView.showScrollBars == UIScrollView.ShowCondition.OnlyIfNeeded) {
			m_ScrollView.disableDragIfFits = true;
		}
		// Loop mode lets content run past its bounds and turns off the drag emulation near the
		// edges.
		m_ScrollView.restrictWithinPanel = !m_ListLoop;
		m_ScrollView.iOSDragEmulation = !m_ListLoop;
	}

	/// <summary>
	/// マトリクスを更新する。
	/// </summary>
	private void SetupMatrix()
	{
		int height = LineCount;
		int width = ItemPerLine;
		if (m_FitType == FitType.PageFit) {
			// PageFit rounds the height up to whole pages so each page keeps its full size; the
			// extra cells stay -1.
			height = PageCount * LinePerPage;
		}
		m_ItemMatrix = new int[height, width];
		for (int y = 0; y < height; y++) {
			for (int x = 0; x < width; x++) {
				m_ItemMatrix[y, x] = -1;
			}
		}

		int l = 0;
		int dy = 0;
		int dx = 0;
		int page = 0;
		for (; l < ItemCount; l++) {
			m_ItemMatrix[dy, dx] = l;
			// When item and scroll direction match, items run down the lines of a page first, then
			// to the next slot across, then to the next page. With 3 per line and 2 lines per
			// page, items 0 to 5 go to (0,0), (1,0), (0,1), (1,1), (0,2), (1,2) and item 6 to
			// (2,0). Otherwise each line is filled across before moving to the next.
			if (m_ScrollDir == m_ItemDir) {
				if (0 == (++dy % LinePerPage)) {
					if (0 == (++dx % ItemPerLine)) {
						dx = 0;
						page++;
					}
					dy = LinePerPage * page;
				}
			}
			else if (0 == (++dx % ItemPerLine)) {
				dx = 0;
				dy++;
			}
		}
	}

	/// <summary>
	/// スクロールバウンド設定
	/// </summary>
	private void SetScrollBounds()
	{
		Vector3 center = Vector3.zero;
		Vector3 size = Vector3.zero;
		int itemMatrixHeight = m_ItemMatrix.GetLength(0);
		float scrollWidth = m_ItemWidth * m_ItemColumnCount + (m_ItemColumnCount - 1) * m_ItemPadding.x;
		float scrollHeight = m_ItemHeight * m_ItemRowCount + (m_ItemRowCount - 1) * m_ItemPadding.y;
		if (Direction.Horizontal == m_ScrollDir) {
			m_PageSize = m_ItemWidth * LinePerPage + m_ItemPadding.x * (LinePerPage - 1) + m_PagePadding;
			m_LineSize = m_ItemWidth + m_ItemPadding.x;
			m_LineLastSize = m_ItemWidth + m_PagePadding;
		}
		else {
			m_PageSize = m_ItemHeight * LinePerPage + m_ItemPadding.y * (LinePerPage - 1) + m_PagePadding;
			m_LineSize = m_ItemHeight + m_ItemPadding.y;
			m_LineLastSize = m_ItemHeight + m_PagePadding;
		}
		// ページ数を調整する。
		if (Direction.Horizontal == m_ScrollDir) {
			// Each matrix line adds one item; item padding goes between lines within a page (lines
			// minus pages gaps) and page padding between pages. Six lines on two pages with the
			// sizes above give 600 + 40 + 20 = 660.
			if (itemMatrixHeight > 0) {
				size.x = m_ItemWidth * itemMatrixHeight
					+ m_ItemPadding.x * (itemMatrixHeight - PageCount)
					+ m_PagePadding * (PageCount - 1);
			}
			size.y = scrollHeight;
		}
		else {
			if (itemMatrixHeight > 0) {
				size.y = m_ItemHeight * itemMatrixHeight
					+ m_ItemPadding.y * (itemMatrixHeight - PageCount)
					+ m_PagePadding * (PageCount - 1);
			}
			size.x = scrollWidth;
		}
		if (Direction.Horizontal == m_ScrollDir) {
			// One more page padding makes a cycle end where the next cycle's first line begins:
			// 680, twice the 340 page.
			m_ScrollSize = size.x + m_PagePadding;
		}
		else {
			m_ScrollSize = size.y + m_PagePadding;
		}

		// SetMarginValues
		size.x += (m_ScrollLeftMargin + m_ScrollRightMargin);
		size.y += (m_ScrollBottomMargin + m_ScrollTopMargin);

		// Bounds center adjust
		if (Direction.Horizontal == m_ScrollDir) {
			// The bounds start at the clip region's leading edge, moved in by the clip softness,
			// and extend by the content size.
			center.x = m_ScrollPanel.baseClipRegion.x + (size.x - m_ScrollPanel.baseClipRegion.z) / 2;
			center.y = m_ScrollPanel.baseClipRegion.y;
			center.x += m_ScrollPanel.clipSoftness.x;
		}
		else {
			center.x = m_ScrollPanel.baseClipRegion.x;
			center.y = m_ScrollPanel.baseClipRegion.y - (size.y - m_ScrollPanel.baseClipRegion.w) / 2;
			center.y -= m_ScrollPanel.clipSoftness.y;
		}
		// scrollValueLimit
		if (Direction.Horizontal == m_ScrollDir) {
			// Content beyond the clip size plus both softness bands.
			m_ScrollValueLimit = size.x - m_ScrollPanel.baseClipRegion.z + m_ScrollPanel.clipSoftness.x * 2;
		}
		else {
			m_ScrollValueLimit = size.y - m_ScrollPanel.baseClipRegion.w + m_ScrollPanel.clipSoftness.y * 2;
		}
		if (0 > m_ScrollValueLimit) {
			m_ScrollValueLimit = 0;
		}
		m_ScrollView.SetBounds(new Bounds(center, size));
	}

	/// <summary>
	/// アイテムの配置
	/// </summary>
	private void Reposition()
	{
		// Walks the matrix from the origin: within a line it steps across by item size and
		// padding, and after each line it returns to 0 and steps along the scroll axis, using page
		// padding after a page's last line. Empty cells still advance so every line keeps its
		// place.
		int maxHeight = m_ItemMatrix.GetLength(0);
		int maxWidth = m_ItemMatrix.GetLength(1);
		Vector3 pos = Vector3.zero;

		for (int y = 0; y < maxHeight; y++) {
			for (int x = 0; x < maxWidth; x++) {
				int itemNumber = m_ItemMatrix[y, x];
				if (-1 != itemNumber) {
					m_Items[itemNumber].container.localPosition = pos;
				}
				if (Direction.Horizontal == m_ScrollDir) {
					pos.y -= (m_ItemHeight + m_ItemPadding.y);
				} else {
					pos.x += (m_ItemWidth + m_ItemPadding.x);
				}
			}
			if (Direction.Horizontal == m_ScrollDir) {
				pos.y = 0;
				pos.x += (m_ItemWidth + (((y % LinePerPage) == (LinePerPage - 1)) ? m_PagePadding : m_ItemPadding.x));
			} else {
				pos.x = 0;
				pos.y -= (m_ItemHeight + (((y % LinePerPage) == (LinePerPage - 1)) ? m_PagePadding : m_ItemPadding.y));
			}
		}
	}

	/// <summary>
	/// コンテナポジション更新
	/// </summary>
	private void SetupContainerPosition()
	{
		if (null != m_Items) {
			for (int i = 0, length = ItemCount; i < length; i++) {
				// Stores base positions for loop offsets and resets the window so the next
				// LateUpdate handles every visible line.
				m_Items[i].containerPosition = m_Items[i].container.localPosition;
			}
			m_OldLineMin = 0;
			m_OldLineMax = -1;
		}
	}

	/// <summary>
	/// 指定した位置にスクロールをスナップする。<see cref="position"/>はパネルのローカル位置。
	/// </summary>
	/// <param name="position">スクロール位置</param>
	/// <param name="smooth">スムーズにするか</param>
	public void Scroll(Vector3 position, bool smooth)
	{
		// position is a container position; it becomes a scroll value by removing the panel's
		// starting offset, and is clamped to the scroll range only when not looping.
		if (m_IsInitialized == false) { return; }
		if (ItemCount == 0) {
			m_ScrollView.ResetPosition();
			return;
		}

		// スクロールの移動先を取得する
		float bottomValue = 0;
		float topValue = m_ScrollValueLimit;
		if (Direction.Horizontal == m_ScrollDir) {
			position.x -= m_ScrollPanelDefaultPos.x;
			topValue -= m_ScrollPanelDefaultPos.x;
			bottomValue -= m_ScrollPanelDefaultPos.x;
		} else {
			position.y -= m_ScrollPanelDefaultPos.y;
			topValue += m_ScrollPanelDefaultPos.y;
			bottomValue += m_ScrollPanelDefaultPos.y;
		}

		float scrollvalue = 0;
		if (Direction.Horizontal == m_ScrollDir) {
			scrollvalue = position.x;
		}
		else {
			scrollvalue = -position.y;
		}
		if (false == m_ListLoop) {
			scrollvalue = Mathf.Clamp(scrollvalue, bottomValue, topValue);
		}

		// The panel target is the negated value on x or the value on y; if a running spring
		// already aims there, nothing restarts, and a spring starts only when the target differs
		// from the current position.
		if (smooth) {
			// スムーズにスクロールさせる
			Vector3 pos = m_ScrollTrans.localPosition;
			if (Direction.Horizontal == m_ScrollDir) {
				pos.x = -scrollvalue;
			}
			else {
				pos.y = scrollvalue;
			}
			SpringPanel spring = m_ScrollView.GetComponent<SpringPanel>();
			if (null != spring && spring.enabled) {
				if (pos.x == spring.target.x && pos.y == spring.target.y) {
					return;
				}
			}
			if (pos.x != m_ScrollTrans.localPosition.x || pos.y != m_ScrollTrans.localPosition.y) {
				SpringPanel.Begin(m_ScrollView.gameObject, pos, 13f);
			}
		} else {
			// Moves the panel straight to the target, then turns off any spring so a running
			// animation does not pull it back.
			if (Direction.Horizontal == m_ScrollDir) {
				float diff = -m_ScrollTrans.localPosition.x - scrollvalue;
				m_ScrollView.MoveRelative(new Vector3(diff, 0f, 0f));
			}
			else {
				float diff = -m_ScrollTrans.localPosition.y + scrollvalue;
				m_ScrollView.MoveRelative(new Vector3(0f, diff, 0f));
			}
			SpringPanel currentSpring = m_ScrollView.GetComponent<SpringPanel>();
			if (null != currentSpring) {
				currentSpring.enabled = false;
			}
		}
	}

	/// <summary>
	/// 指定のアイテムを表示位置に参照させます。
	/// </summary>
	/// <param name="index">Index.</param>
	/// <param name="smooth">アニメーション再生するかどうか</param>
	public void LookScroll(int index, bool smooth)
	{
		if (m_IsInitialized == false) { return; }
		if (ItemCount == 0) {
			m_ScrollView.ResetPosition();
			return;
		}

		// 現在スクロール中のアイテムはどれかを特定するため
		index = Mathf.Clamp(index, 0, ItemCount - 1);
		// An item before the current scroll value is brought to the leading line. Otherwise the
		// span from a page's first to last line is subtracted, 210 for a 340 page with 20 padding
		// and 110 lines, and the view moves only if the item is still beyond the last visible
		// line.
		Vector3 pos = m_Items[index].container.localPosition;
		float scrollvalue = (Direction.Horizontal == m_ScrollDir) ? pos.x : -pos.y;
		if (scrollvalue < ScrollValue) {
			Scroll(pos, smooth);
		}
		else {
			scrollvalue -= (m_PageSize - m_PagePadding - m_LineSize);
			if (scrollvalue > ScrollValue) {
				if (Direction.Horizontal == m_ScrollDir) {
					pos.x = scrollvalue;
				}
				else {
					pos.y = -scrollvalue;
				}
				Scroll(pos, smooth);
			}
		}
	}

	/// <summary>
	/// 指定したアイテムの位置にスクロールをスナップする。
	/// </summary>
	/// <param name="index">インデックス</param>
	public void Scroll(int index)
	{
		if (m_IsInitialized == false) { return; }
		if (ItemCount == 0) {
			m_ScrollView.ResetPosition();
			return;
		}

		index = Mathf.Clamp(index, 0, ItemCount - 1);
		// Snaps without animation to the container of the clamped index.
		Scroll(m_Items[index].container.localPosition, false);
	}

	/// <summary>
	/// 指定したアイテムの位置までスムーズにスクロールを移動させます。
	/// </summary>
	/// <param name="index">インデックス</param>
	public void SmoothScroll(int index)
	{
		if (m_IsInitialized == false) { return; }
		if (ItemCount == 0) {
			m_ScrollView.ResetPosition();
			return;
		}

		index = Mathf.Clamp(index, 0, ItemCount - 1);
		// The item index becomes a line number; when items run along the scroll direction a page
		// fills its lines first.
		index = (m_ScrollDir == m_ItemDir)
			? ((index / ItemPerPage) * LinePerPage + (index % LinePerPage))
			: (index / ItemPerLine);
		SmoothScrollByLine(index);
	}

	/// <summary>
	/// 指定した行番号のアイテムの位置までスムーズにスクロールを移動させます。
	/// </summary>
	/// <param name="index">インデックス</param>
	public void SmoothScrollByLine(int index)
	{
		if (m_IsInitialized == false) { return; }
		if (ItemCount == 0) {
			m_ScrollView.ResetPosition();
			return;
		}

		int lengthY = LineCount;
		if (m_ListLoop) {
			// Loop mode wraps negative lines with the double modulo; otherwise the line is
			// clamped.
			index = ((index % lengthY) + lengthY) % lengthY;
		} else {
			index = Mathf.Clamp(index, 0, LineCount - 1);
		}

		// 目標ページを設定する
		int moveLine = index;

		// The line's first item gives the target container.
		index = m_ItemMatrix[index, 0];
		// 移動先を設定する
		Vector3 pos;
		// Without looping, or for adopted lists, the target is the container's current position.
		if (false == m_ListLoop || false == IsProgrammable) {
			pos = m_Items[index].container.localPosition;
		}
		else {
			// プログラマブルの場合は、初期位置を考慮する
			float scrollvalue = ScrollValue;
			int loopCount = Mathf.FloorToInt(scrollvalue / m_ScrollSize);
			scrollvalue -= loopCount * m_ScrollSize;
			scrollvalue = Mathf.Clamp(scrollvalue, 0, m_ScrollSize);
			bool isPlaying = false;
			SpringPanel spring = m_ScrollView.GetComponent<SpringPanel>();
			if (null != spring && spring.enabled) {
				isPlaying = true;
			}
			// Near the seam, at the first or last line with the scroll value inside the last line
			// of the cycle, a spring moving forward means the view is already entering the next
			// cycle.
			if (0 == LineIndex || LineCount - 1 == LineIndex) {
				if ((m_ScrollSize - m_LineLastSize) < scrollvalue) {
					if (isPlaying) {
						if (Direction.Horizontal == m_ScrollDir) {
							if (spring.target.x < spring.transform.localPosition.x) {
								loopCount++;
							}
						}
						// m_ScrollDir is Direction.Vertical
						else if (spring.target.y > spring.transform.localPosition.y) {
							loopCount++;
						}
					}
				}
			}

			// Page逆方向ループ Head:-3, Current:{2}, Tail: 1 からHeadへ移動する場合は、-4, {2}, 0 へループする
			// Page順方向ループ Head: 1, Current:{2}, Tail:-3 からTailへ移動する場合は,  0, {2}, -4 へループする
			// TotalによるHeadへの逆戻り
			if (LineCount / 2 < Mathf.Abs(moveLine - m_SmoothTarget)) {
				if (moveLine > m_SmoothTarget) {
					loopCount--;
				} else {
					loopCount++;
				}
			}

			// スムーズスナップ
			pos = m_Items[index].containerPosition;
			if (Direction.Horizontal == m_ScrollDir) {
				pos.x = pos.x + loopCount * m_ScrollSize;
			} else {
				pos.y = pos.y - loopCount * m_ScrollSize;
			}
		}
		m_SmoothTarget = moveLine;

		Scroll(pos, true);
	}

	/// <summary>
	/// 指定したページの先頭アイテムの位置にスクロールをスナップする。
	/// </summary>
	/// <param name="index">インデックス</param>
	public void ScrollByPage(int index)
	{
		if (m_IsInitialized == false) { return; }
		if (ItemCount == 0) {
			m_ScrollView.ResetPosition();
			return;
		}

		// Wraps or clamps the page, then snaps to its first item, page times rows times columns.
		if (m_ListLoop) {
			index = ((index % PageCount) + PageCount) % PageCount;
		}
		else {
			index = Mathf.Clamp(index, 0, PageCount - 1);
		}
		index = index * m_ItemRowCount * m_ItemColumnCount;
		Vector3 pos = m_Items[index].container.localPosition;
		Scroll(pos, false);
	}

	/// <summary>
	/// 指定したページの先頭アイテムの位置までスムーズにスクロールを移動させます。
	/// </summary>
	/// <param name="index">インデックス</param>
	public void SmoothScrollByPage(int index)
	{
		if (m_IsInitialized == false) { return; }
		if (ItemCount == 0) {
			m_ScrollView.ResetPosition();
			return;
		}

		if (m_ListLoop) {
			index = ((index % PageCount) + PageCount) % PageCount;
		}
		else {
			index = Mathf.Clamp(index, 0, PageCount - 1);
		}
		// 目標ページを設定する
		int movePage = index;
		index = index * m_ItemRowCount * m_ItemColumnCount;
		// 移動先を設定する
		Vector3 pos;
		if (false == m_ListLoop || false == IsProgrammable) {
			pos = m_Items[index].container.localPosition;
		}
		else {
			// プログラマブルの場合は、初期位置を考慮する
			float scrollvalue = ScrollValue;
			int loopCount = Mathf.FloorToInt(scrollvalue / m_ScrollSize);
			scrollvalue -= loopCount * m_ScrollSize;
			scrollvalue = Mathf.Clamp(scrollvalue, 0, m_ScrollSize);
			bool isPlaying = false;
			SpringPanel spring = m_ScrollView.GetComponent<SpringPanel>();
			if (null != spring && spring.enabled) {
				isPlaying = true;
			}
			// Same seam handling as for lines, but an idle view at page 0 beyond the last page's
			// start also counts as the next cycle.
			if (0 == PageIndex || PageCount - 1 == PageIndex) {
				if ((m_PageSize * (PageCount - 1)) < scrollvalue) {
					if (isPlaying) {
						if (Direction.Horizontal == m_ScrollDir) {
							if (spring.target.x < spring.transform.localPosition.x) {
								loopCount++;
							}
						}
						// m_ScrollDir is Direction.Vertical
						else if (spring.target.y > spring.transform.localPosition.y) {
							loopCount++;
						}
					}
					else if (0 == PageIndex) {
						loopCount++;
					}
				}
			}

			// Page逆方向ループ Head:-3, Current:{2}, Tail: 1 からHeadへ移動する場合は、-4, {2}, 0 へループする
			// Page順方向ループ Head: 1, Current:{2}, Tail:-3 からTailへ移動する場合は,  0, {2}, -4 へループする
			// TotalによるHeadへの逆戻り
			if (PageCount / 2 < Mathf.Abs(movePage - m_SmoothTargetPage)) {
				if (movePage > m_SmoothTargetPage) {
					loopCount--;
				} else {
					loopCount++;
				}
			}

			// スムーズスナップ
			pos = m_Items[index].containerPosition;
			if (Direction.Horizontal == m_ScrollDir) {
				pos.x = pos.x + loopCount * m_ScrollSize;
			} else {
				pos.y = pos.y - loopCount * m_ScrollSize;
			}
		}
		m_SmoothTargetPage = movePage;

		Scroll(pos, true);
	}

	/// <summary>
	/// 指定したライン数だけスクロールする。
	/// </summary>
	/// <param name="offset">ライン数</param>
	public void MoveScrollByLine(int offset)
	{
		// Relative to the last smooth target, so repeated calls during an animation add up.
		SmoothScrollByLine(m_SmoothTarget + offset);
	}

	/// <summary>
	/// 指定したページ数だけスクロールする。
	/// </summary>
	/// <param name="offset">ページ数</param>
	public void MoveScrollByPage(int offset)
	{
		SmoothScrollByPage(m_SmoothTargetPage + offset);
	}

	/// <summary>
	/// アイテムの整列を行います。<br />
	/// このメソッドはエディター実行をした時のみ動作します。<br />
	/// ドラッグスクロールViewの子要素として配置された、アイテムのリストを並び替えます。<br />
	/// ドラッグスクロールView配下のUIPanelに設定された、クリッピングの情報に依存します。<br />
	/// UIPanelの設定が合っていないい場合は、予期しない動作となります。<br />
	/// UIPanelが正方形以外の大きさの場合は、予期しない値が設定されます。<br />
	/// </summary>
	public void EditorReposition()
	{
		// Only in the editor outside play mode.
		if ((false == Application.isEditor) || Application.isPlaying) {
			DWDebug.LogWarning("ListItemAdapter.EditorReposition()は使用できません。");
			return;
		}
		// rowCount holds lines per page and columnCount items per line.
		int rowCount = (Direction.Horizontal == m_ScrollDir) ? m_ItemColumnCount : m_ItemRowCount;
		int columnCount = (Direction.Horizontal == m_ScrollDir) ? m_ItemRowCount : m_ItemColumnCount;
		int number = 0;
		int line = 0;
		int page = 0;
		Vector3 pos = Vector3.zero;
		// Children are placed in hierarchy order. Matching directions place items along the scroll
		// axis through a page's lines, then step across, and start each page a full page length
		// further. Otherwise each line is filled across and then steps to the next, with page
		// padding after each page's last line.
		foreach (Transform item in transform) {
			item.localPosition = pos;
			if (m_ScrollDir == m_ItemDir) {
				number++;
				if (Direction.Horizontal == m_ItemDir) {
					pos.x += (m_ItemWidth + m_ItemPadding.x);
				}
				else {
					pos.y -= (m_ItemHeight + m_ItemPadding.y);
				}
				if (0 == (number % rowCount)) {
					line++;
					if (Direction.Horizontal == m_ItemDir) {
						pos.y -= (m_ItemHeight + m_ItemPadding.y);
					}
					else {
						pos.x += (m_ItemWidth + m_ItemPadding.x);
					}
					if (0 == (line % columnCount)) {
						line = 0;
						page++;
						if (Direction.Horizontal == m_ItemDir) {
							pos.y = 0;
						}
						else {
							pos.x = 0;
						}
					}
					number = rowCount * page;
					if (Direction.Horizontal == m_ItemDir) {
						pos.x = page * (m_ItemWidth * m_ItemColumnCount
							+ m_ItemPadding.x * (m_ItemColumnCount - 1)
							+ m_PagePadding);
					}
					else {
						pos.y = page * -(m_ItemHeight * m_ItemRowCount
							+ m_ItemPadding.y * (m_ItemRowCount - 1)
							+ m_PagePadding);
					}
				}
			}
			else {
				line++;
				if (Direction.Horizontal == m_ItemDir) {
					pos.x += (m_ItemWidth + m_ItemPadding.x);
				}
				else {
					pos.y -= (m_ItemHeight + m_ItemPadding.y);
				}
				if (0 == (line % columnCount)) {
					line = 0;
					number++;
					if (Direction.Horizontal == m_ItemDir) {
						pos.x = 0;
						pos.y -= (m_ItemHeight + (((number % rowCount) == 0) ? m_PagePadding : m_ItemPadding.y));
					}
					else {
						pos.y = 0;
						pos.x += (m_ItemWidth + (((number % rowCount) == 0) ? m_PagePadding : m_ItemPadding.x));
					}
				}
			}
		}
	}

	/// <summary>
	/// ドラッグスクロールViewに必要なパディング、および行・列数を並び替え、
	/// アイテムを配置します。<br />
	/// このメソッドはエディター実行をした時のみ動作します。<br />
	/// </summary>
	public void EditorScrollPositioning()
	{
		if ((false == Application.isEditor) || Application.isPlaying) {
			DWDebug.LogWarning("ListItemAdapter.EditorScrollPositioning()は使用できません。");
			return;
		}
		UIPanel panel = transform.FindParentComponent<UIPanel>();
		if (panel.hasClipping) {
			Vector4 baseregion = panel.finalClipRegion;
			float width = baseregion.z;
			float height = baseregion.w;
			if (UIDrawCall.Clipping.SoftClip == panel.clipping) {
				width -= panel.clipSoftness.x * 2;
				height -= panel.clipSoftness.y * 2;
			}

			// Fits as many items as the clip area holds: width 330, item 100, padding 10 gives
			// ceil(3.3) = 4, but 330 - 400 is below 30 of padding, so 3.
			int currentColumn = Mathf.CeilToInt(width / m_ItemWidth);
			if (width - m_ItemWidth * currentColumn < (m_ItemPadding.x * (currentColumn - 1))) {
				currentColumn--;
			}
			int currentRow = Mathf.CeilToInt(height / m_ItemHeight);
			if (height - (m_ItemHeight * currentRow) < (m_ItemPadding.y * (currentRow - 1))) {
				currentRow--;
			}
			m_ItemColumnCount = currentColumn = Mathf.Max(1, currentColumn);
			m_ItemRowCount = currentRow = Mathf.Max(1, currentRow);

			// 装飾領域を割り出す
			float addwidth = (width - (currentColumn * m_ItemWidth + (currentColumn - 1) * m_ItemPadding.x)) / 2;
			float addheight = (height - (currentRow * m_ItemHeight + (currentRow - 1) * m_ItemPadding.y)) / 2;

			// ページフィット設定かどうかでそれぞれ設定する変数が異なる
			if (FitType.PageFit != m_FitType) {
				if (Direction.Horizontal == m_ScrollDir) {
					addwidth = 0;
				}
				else {
					addheight = 0;
				}
				m_PagePadding = (Direction.Horizontal != m_ScrollDir) ? m_ItemPadding.y : m_ItemPadding.x;
			}
			else {
				m_PagePadding = (Direction.Horizontal != m_ScrollDir) ? addheight * 2 : addwidth * 2;
				if (0 > m_PagePadding) {
					m_PagePadding = (Direction.Horizontal != m_ScrollDir) ? m_ItemPadding.y : m_ItemPadding.x;
				}
			}
			// LineFitとPageFitでは、方向指定が異なる
			if (Direction.Horizontal == m_ScrollDir) {
				if (FitType.PageFit == m_FitType) {
					m_ItemDir = Direction.Horizontal;
				}
				else {
					m_ItemDir = Direction.Vertical;
				}
				// Margins of half the panel minus half an item let the first and last items reach
				// the centre.
				float scrollXpadding = panel.width * 0.5f - m_ItemWidth * 0.5f;
				m_ScrollLeftMargin = scrollXpadding;
				m_ScrollRightMargin = scrollXpadding;
				m_ScrollTopMargin = 0f;
				m_ScrollBottomMargin = 0f;
			}
			else {
				m_ItemDir = Direction.Horizontal;
				float scrollYpadding = panel.height * 0.5f - m_ItemHeight * 0.5f;
				m_ScrollTopMargin = scrollYpadding;
				m_ScrollBottomMargin = scrollYpadding;
				m_ScrollLeftMargin = 0f;
				m_ScrollRightMargin = 0f;
			}
			Vector3 pos = new Vector3(baseregion.x - baseregion.z / 2 + m_ScrollLeftMargin, baseregion.y + baseregion.w / 2 - m_ScrollTopMargin, 0f);
			// ソフトクリップ補正
			if (UIDrawCall.Clipping.SoftClip == panel.clipping) {
				pos.x += panel.clipSoftness.x;
				pos.y -= panel.clipSoftness.y;
			}
			pos.x += m_ItemWidth / 2;
			pos.y -= m_ItemHeight / 2;
		}
		else {
			Debug.LogWarning("UIPanelにクリッピング設定がされていない為、自動パラメータ調整は行われませんでした。");
		}

		// Finishes by placing the children with the new counts.
		EditorReposition();
	}

	/// <summary>
	/// ドラッグスクロールView配下のUIPanelの描画領域が<br />
	/// アイテムサイズと余白サイズから1行分のライン数、と列数に見た時の、<br />
	/// 描画領域サイズになるように調整を行います。<br />
	/// このメソッドはエディター実行をした時のみ動作します。<br />
	/// </summary>
	public void EditorClippingAreaSetting()
	{
		if (false == Application.isEditor || Application.isPlaying) {
			DWDebug.LogWarning("ListItemAdapter.EditorClippingAreaSetting()は使用できません。");
			return;
		}
		UIPanel panel = transform.FindParentComponent<UIPanel>();
		Vector4 baseregion = panel.baseClipRegion;
		// Clip size is one page plus margins and both softness bands: 3 items of 100 with padding
		// 10 give 320.
		baseregion.z = m_ItemWidth * m_ItemColumnCount + (m_ItemColumnCount - 1) * m_ItemPadding.x;
		baseregion.w = m_ItemHeight * m_ItemRowCount + (m_ItemRowCount - 1) * m_ItemPadding.y;
		// SetMarginValues
		baseregion.z += (m_ScrollLeftMargin + m_ScrollRightMargin);
		baseregion.w += (m_ScrollTopMargin + m_ScrollBottomMargin);
		if (UIDrawCall.Clipping.SoftClip == panel.clipping) {
			baseregion.z += panel.clipSoftness.x * 2;
			baseregion.w += panel.clipSoftness.y * 2;
		}
		// An odd rounded size gets 1 added, so the size is even.
		if (0 != (Mathf.RoundToInt(baseregion.z) % 2)) {
			baseregion.z += 1;
		}
		if (0 != (Mathf.RoundToInt(baseregion.w) % 2)) {
			baseregion.w += 1.0f;
		}
		panel.baseClipRegion = baseregion;
		Vector4 value = panel.finalClipRegion;
		// Moves this object so the first item's centre sits at the clip region's top-left corner
		// inside the margins and softness.
		Vector3 pos = new Vector3(value.x - value.z / 2 + m_ScrollLeftMargin, value.y + value.w / 2 - m_ScrollTopMargin, 0f);
		if (UIDrawCall.Clipping.SoftClip == panel.clipping) {
			pos.x += panel.clipSoftness.x;
			pos.y -= panel.clipSoftness.y;
		}
		pos.x += m_ItemWidth / 2;
		pos.y -= m_ItemHeight / 2;
		transform.localPosition = pos;
	}

	private void OnDragStarted()
	{
		m_DragStartScrollValue = ScrollValue;
		if (null != OnScrollStarted) {
			OnScrollStarted();
		}
	}
	
	private void OnDragFinished()
	{
		m_IsScrollMomentum = true;
	}
	
	private void OnStoppedMoving()
	{
		// スクロールを始める時と止まった時との数値を比較して、スクロールを戻すか進めるかを決める
		int scrollcost = Mathf.RoundToInt(ScrollValue - m_DragStartScrollValue);
		switch (m_FitType) {
		case FitType.LineFit: {
				int mod = scrollcost % Mathf.RoundToInt(m_LineSize);
				int absmod = Mathf.Abs(mod);
				int offset = 0;
				// 1ラインの幅より指がスクロール移動させた幅が大きいか小さいか
				if (absmod < m_LineSize / 2) {
					// ラインフィット係数を超えている場合は、フィット方向へずらす
					if (absmod > m_LineSize * m_ScrollFitFactor) {
						offset = 0 <= mod ? 1 : -1;
					}
				}
				else {
					// ラインフィット係数を超えていない場合は、フィット方向の逆へずらす
					if (absmod < m_LineSize * m_ScrollFitFactor) {
						offset = 0 >= mod ? 1 : -1;
					}
				}
				// LineIndex was already rounded by LateUpdate, so the offset only nudges it.
				SmoothScrollByLine(LineIndex + offset);
			}
			break;
		case FitType.PageFit: {
				int mod = scrollcost % Mathf.RoundToInt(m_PageSize);
				int absmod = Mathf.Abs(mod);
				int offset = 0;
				// 1ページの幅より指がスクロール移動させた幅が大きいか小さいか
				if (absmod < m_PageSize / 2) {
					// ラインフィット係数を超えている場合は、フィット方向へずらす
					if (absmod > m_PageSize * m_ScrollFitFactor) {
						offset = 0 <= mod ? 1 : -1;
					}
				}
				else {
					// ラインフィット係数を超えていない場合は、フィット方向の逆へずらす
					if (absmod < m_PageSize * m_ScrollFitFactor) {
						offset = 0 >= mod ? 1 : -1;
					}
				}
				SmoothScrollByPage(PageIndex + offset);
			}
			break;
		}
		if (null != OnScrollStopped) {
			OnScrollStopped();
		}
	}

	private void OnItemShow(ItemData item)
	{
		// Each forwarder passes the slot index, its data and this adapter, and does nothing when
		// the slot has no item implementing ICenterFocusListItem.
		ICenterFocusListItem targetitem = item.item as ICenterFocusListItem;
		if (null != targetitem) {
			targetitem.OnItemShow(item.index, item.data, this);
		}
	}

	private void OnItemHide(ItemData item)
	{
		ICenterFocusListItem targetitem = item.item as ICenterFocusListItem;
		if (null != targetitem) {
			targetitem.OnItemHide(item.index, item.data, this);
		}
	}

	private void OnItemRelease(ItemData item)
	{
		ICenterFocusListItem targetitem = item.item as ICenterFocusListItem;
		if (null != targetitem) {
			targetitem.OnItemRelease(item.index, item.data, this);
		}
	}
	
	private void OnItemFocus(ItemData item)
	{
		ICenterFocusListItem targetitem = item.item as ICenterFocusListItem;
		if (null != targetitem) {
			targetitem.OnItemFoces(item.index, item.data, this);
			// Recorded here so CheckFocus knows which slot to unfocus next.
			m_LastFocusIndex = item.index;
		}
	}
	
	private void OnItemUnFocus(ItemData item)
	{
		ICenterFocusListItem targetitem = item.item as ICenterFocusListItem;
		if (null != targetitem) {
			targetitem.OnItemUnFoces(item.index, item.data, this);
		}
	}

	/// <summary>
	/// ItemPrefabにアタッチされた<see cref="MonoBehaviour"/>のコレクションを表すオブジェクト。
	/// </summary>
	public sealed class BehaviourCollection : IEnumerable, IEnumerable<MonoBehaviour>
	{
		CenterFocusListItemAdapter adapter;

		public BehaviourCollection(CenterFocusListItemAdapter adapter)
		{
			this.adapter = adapter;
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
		
		/// <summary>
		/// MonoBehaviourのみを列挙します。
		/// </summary>
		public IEnumerator<MonoBehaviour> GetEnumerator()
		{
			// ItemCount is read once when enumeration starts; slots without an instance are
			// skipped.
			int i = 0;
			int imax = adapter.ItemCount;
			while (i < imax) {
				MonoBehaviour mb = adapter.GetBehaviour(i);
				if (null != mb) {
					yield return mb;
				}
				i++;
			}
		}

	}

	/// <summary>
	/// ItemPrefabにアタッチされた<see cref="GameObject"/>のコレクションを表すオブジェクト。
	/// </summary>
	public sealed class ObjectCollection : IEnumerable, IEnumerable<Transform>
	{
		CenterFocusListItemAdapter adapter;
		
		public ObjectCollection(CenterFocusListItemAdapter adapter)
		{
			this.adapter = adapter;
		}
		
		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
		
		/// <summary>
		/// Transformのみを列挙します。
		/// </summary>
		public IEnumerator<Transform> GetEnumerator()
		{
			// Same walk as BehaviourCollection, but via GetObject, so programmatic slots whose
			// instance moved away are skipped.
			int i = 0;
			int imax = adapter.ItemCount;
			while (i < imax) {
				Transform tr = adapter.GetObject(i);
				if (null != tr) {
					yield return tr;
				}
				i++;
			}
		}
		
	}	
}
