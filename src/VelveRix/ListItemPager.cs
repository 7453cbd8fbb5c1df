/*
 * Binds pager buttons, page labels and one marker per page to a ListItemAdapter. OnEnable
 * subscribes to the adapter's OnCreated, OnIndexChanged and OnPageChanged events, and OnDisable
 * removes them. OnCreated rebuilds the markers, hooks each button's click to the matching scroll
 * call, and refreshes everything once. Each index change rewrites the labels from their original
 * text and enables or hides buttons at the list's ends, and each page change also moves the active
 * marker. Awake asks any LinkPrefab entries to create their button and stores the result in that
 * entry's button or gameObject field.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace VelveRix
{
	[AddComponentMenu("VelveRix/UI/List Item Pager")]
	public class ListItemPager : DWBehaviour
	{
		[DisallowNullOrEmpty, SerializeField, DisplayName("ListItemAdapter")]
		private ListItemAdapter m_Adapter;
		//ページ切り替わり時に、表示させるマーカーの情報 (配置前提のGridにおいて配置してください、カスタマイズは難しいので別途スクリプトを作成してください)
		[SerializeField, DisplayName("マーカーの表示グリッド"), Tooltip("マーカーはページ数分だけ並ぶプレハブです。")]
		private UIGrid m_MarkerGrid;
		//マーカーの情報 , MarkerGridの参照が切られている場合使用されない
		[SerializeField, DisplayName("マーカープレハブ")]
		private GameObject m_PageMarkerPrefab;

		public enum PagerType
		{
			[DisplayName("前のライン")]PrevLine,	//前のラインに戻る
			[DisplayName("次のライン")]NextLine,	//次のラインに行く
			[DisplayName("前のページ")]PrevPage,	//前のページに戻る
			[DisplayName("次のページ")]NextPage,	//次のページに行く
			[DisplayName("最初のページ")]FirstPage,	//最初のページに飛ぶ
			[DisplayName("最後のページ")]LastPage,	//最後のページに飛ぶ
		}
		public enum ButtonDisableType
		{
			[DisplayName("Disable")]Disable,
			[DisplayName("非表示")]Invisible,
		}
		public enum ButtonType
		{
			UIButton,
			GameObject,
			LinkPrefab,
		}

		[System.Serializable]
		private class PagerButton
		{
			[DisplayName("ボタンタイプ") , CallFunction("~/DrawButtonType", false)]
			public ButtonType buttonType;
			[DisplayName("UIButton参照"), ShowIfProperty("buttonType", ButtonType.UIButton)]
			public UIButton button;
			[DisplayName("GameObject参照"), ShowIfProperty("buttonType", ButtonType.GameObject)]
			public GameObject gameObject;
			[DisplayName("LinkPrefab参照"), ShowIfProperty("buttonType", ButtonType.LinkPrefab)]
			public LinkPrefab linkPrefab;

			[DisplayName("ページ切替方法"), Tooltip("ボタンがクリック出来ない場合でも、表示が切り替わるタイミングに影響します。")]
			public PagerType pagerType;
			[DisplayName("ボタン無効方法")]
			public ButtonDisableType disableType;
		}
		[SerializeField, DisplayName("ページ切替ボタン")]
		private PagerButton[] m_PagerButtons = new PagerButton[0];

		//ページ数情報を扱うLabel(ページ数を変更すると、ラベルの値が書き換わります)
		[DisplayName("ページ数を表示するラベル"), SerializeField, Tooltip("ラベルテキストをstring.Format()に基づいて変更します\n{0} 現在ページ\n{1} 最大ページ\n\n{2} 現在ライン\n{3} 最大ライン\n{4}現在インデックス \n{5} 最大インデックス")]
		private UILabel[] m_PageLabel = new UILabel[0];


		/// <summary>
		/// Label texts captured on the first enable and used as format templates, because later
		/// updates overwrite the labels' text.
		/// </summary>
		private string[] m_OrignText;

		//現在ページインデックスにあったオブジェクトのデータを保持
		private struct MarkerData
		{
			public GameObject gameObject;
			public IListItemPageMarker marker;
		}

		private List<MarkerData> m_CreatedMarker = new List<MarkerData>();
		/// <summary>
		/// Page index of the marker currently shown as active, so OnPageChanged can switch it off
		/// before activating the new one.
		/// </summary>
		private int m_CurrentMarkerIndex = 0;

		private void Awake()
		{
			foreach(var loopButtonData in m_PagerButtons)
			{
				// PagerButton is a class, so this copy refers to the same serialized entry, and
				// the callback's writes land in m_PagerButtons.
				var tmpButtonData = loopButtonData;
				if(tmpButtonData.buttonType == ButtonType.LinkPrefab)
				{
					if(null != tmpButtonData.linkPrefab)
					{
						System.Action<LinkPrefab, GameObject> action = (link , go)=>{
							// The created object is stored as a UIButton reference when it has
							// one, otherwise as a plain GameObject reference.
							tmpButtonData.button = go.GetComponent<UIButton>();
							if(null == tmpButtonData.button)
							{
								tmpButtonData.gameObject = go;
							}
							tmpButtonData.linkPrefab = null;
						};
						tmpButtonData.linkPrefab.Create(action);
					}
				}
			}
		}
		// Use this for initialization
		private void Start ()
		{
			//アダプターの参照差し替え
			if(null == m_Adapter )
			{
				// Falls back to a ListItemAdapter on this GameObject; without one, the pager
				// disables itself.
				m_Adapter = this.GetComponent<ListItemAdapter>();
			}
			if(null == m_Adapter)
			{
				DWDebug.LogWarning("[ListItemPager] ListItemAdapterの参照が存在しない為、コンポーネントを無効にします。");
				this.enabled = false;
			}
		}
		private void OnEnable()
		{
			if(null== m_OrignText)
			{
				// Runs only on the first enable, so the templates are read before any formatting
				// replaces the label text.
				m_OrignText = new string[m_PageLabel.Length];
				for(int loopLabel=0,max = m_OrignText.Length;loopLabel < max;++loopLabel)
				{
					m_OrignText[loopLabel] = m_PageLabel[loopLabel].text;
				}
			}
			if(null == m_Adapter)
			{
				// OnEnable runs before Start, so the fallback lookup is repeated here.
				m_Adapter = this.GetComponent<ListItemAdapter>();
			}
			if(null != m_Adapter)
			{
				m_Adapter.OnCreated += OnCreated;
				m_Adapter.OnIndexChanged += OnIndexChanged;
				m_Adapter.OnPageChanged += OnPageChanged;
				// If the adapter already holds items, the markers and buttons are built now rather
				// than waiting for its next OnCreated.
				if( 0 < m_Adapter.ItemCount)
				{
					OnCreated();
				}
			}
		}
		private void OnDisable()
		{
			if(null != m_Adapter)
			{
				// Removing the handlers prevents duplicate subscriptions when the pager is enabled
				// again.
				m_Adapter.OnCreated -= OnCreated;
				m_Adapter.OnIndexChanged -= OnIndexChanged;
				m_Adapter.OnPageChanged -= OnPageChanged;
			}
		}
		private void OnCreated()
		{
			//生成済みのマーカーを削除
			foreach(var loopMarker in m_CreatedMarker)
			{
				if(null != loopMarker.gameObject )
				{
					// Markers are destroyed immediately so that the grid's Reposition below sees
					// only the new set.
					ObjectManager.DestroyImmediate(loopMarker.gameObject);
				}
			}
			m_CreatedMarker.Clear();

			//マーカーのセットアップ
			if(m_MarkerGrid != null && 0 < m_Adapter.PageCount)
			{
				// Reset so that the first OnPageChanged call switches off marker 0 before
				// activating the adapter's current page.
				this.m_CurrentMarkerIndex = 0;
				for(int index = 0,max =m_Adapter.PageCount;index < max;++index)
				{
					// Each page gets an empty holder under the grid, named by its index, with the
					// prefab instance at the holder's origin; a marker component on the prefab is
					// optional.
					var createGO = ObjectManager.Create(index.ToString(), m_MarkerGrid.transform);
					var markerGO = ObjectManager.Instantiate(m_PageMarkerPrefab, createGO.transform);
					markerGO.transform.localPosition = Vector3.zero;

					MarkerData data = new MarkerData();
					data.gameObject = createGO;
					data.marker = markerGO.GetComponent(typeof(IListItemPageMarker)) as IListItemPageMarker;
					if(data.marker != null)
					{
						data.marker.OnCreateMarker(index,m_Adapter);
					}
					m_CreatedMarker.Add(data);
				}
				m_MarkerGrid.Reposition();
			}

			//ボタンに対するイベントの設定
			foreach(var loopButton in m_PagerButtons)
			{
				GameObject btnObject = null;
				DWUIEventTrigger eventTrigger = null;
				if(null != loopButton.button)
				{
					btnObject = loopButton.button.gameObject;
					eventTrigger = loopButton.button.GetComponent<DWUIEventTrigger>();
				}
				else if(null != loopButton.gameObject && null != loopButton.gameObject.GetComponent<Collider>())
				{
					// A plain GameObject is wired only when it has a Collider; an entry with
					// neither a button nor such an object is skipped.
					btnObject = loopButton.gameObject;
					eventTrigger = btnObject.GetComponent<DWUIEventTrigger>();
				}
				if(null == btnObject)
				{
					continue;
				}
				if(null == eventTrigger)
				{
					// A DWUIEventTrigger is added when missing, and its onButtonClick list
					// receives the handler chosen by this entry's pagerType.
					eventTrigger = btnObject.AddComponent<DWUIEventTrigger>();
				}
				
	    		var clickList = eventTrigger.onButtonClick;
				//行・ページ切替のイベントを登録
				switch(loopButton.pagerType)
				{
				case PagerType.PrevLine:
					EventDelegate.Add(clickList , this.OnClickButtonPrevLine);
					break;
				case PagerType.PrevPage:
					EventDelegate.Add(clickList , this.OnClickButtonPrevPage);
					break;
				case PagerType.FirstPage:
					EventDelegate.Add(clickList , this.OnClickButtonFirstPage);
					break;
				case PagerType.NextLine:
					EventDelegate.Add(clickList , this.OnClickButtonNextLine);
					break;
				case PagerType.NextPage:
					EventDelegate.Add(clickList , this.OnClickButtonNextPage);
					break;
				case PagerType.LastPage:
					EventDelegate.Add(clickList , this.OnClickButtonLastPage);
					break;
				}
			}

			//ラベルの設定を一度更新、ボタンの有効状態を一度更新
			this.OnPageChanged();
			// ButtonVisibleChange() does nothing for a looping adapter, so here every button is
			// shown or enabled according to CanMove instead.
			if(m_Adapter.IsLoop)
			{
				var moveCheck = m_Adapter.CanMove;
				foreach(var loopBtn in m_PagerButtons)
				{
					ButtonVisibleChange(loopBtn , moveCheck);
				}
			}
		}
		private void OnIndexChanged()
		{
			//ラベルの値を変更
			for(int i= 0,max = m_PageLabel.Length;i < max;++i)
			{
				// Indices are shown 1-based: with the template "{0}/{1}", PageIndex 0 of 3 pages
				// reads "1/3"; {2}/{3} give the line and {4}/{5} the item.
				m_PageLabel[i].text = string.Format(m_OrignText[i] , m_Adapter.PageIndex + 1 , m_Adapter.PageCount ,
                                                                        m_Adapter.LineIndex + 1 , m_Adapter.LineCount,
				                                                        m_Adapter.Index +1, m_Adapter.ItemCount);
			}
			//ボタンの有効状態を一度更新
			this.ButtonVisibleChange();
		}
		private void OnPageChanged()
		{
			//ページ関係なく、インデックス変化と同時に呼ばれる処理
			this.OnIndexChanged();
			if(0 < m_CreatedMarker.Count)
			{
				//ページ切替が行われたら
				var markerData = m_CreatedMarker[this.m_CurrentMarkerIndex];
				if(null != markerData.marker)
				{
					markerData.marker.OnDisableMarker(m_CurrentMarkerIndex , m_Adapter);
				}
				var newMarkerData = m_CreatedMarker[m_Adapter.PageIndex];
				if(null != newMarkerData.marker)
				{
					m_CreatedMarker[m_Adapter.PageIndex].marker.OnEnableMarker(m_Adapter.PageIndex , m_Adapter);
				}
				m_CurrentMarkerIndex = m_Adapter.PageIndex;
			}
		}
		private void ButtonVisibleChange()
		{
			if(false == m_Adapter.IsLoop)
			{
				//ボタンの状態を調整
				bool isFiestLine = (m_Adapter.LineIndex == 0);
				//indexで比較
				bool isLastLine = (m_Adapter.LineIndex >= m_Adapter.LineCount - m_Adapter.LinePerPage);
				bool isFirstPage = (m_Adapter.PageIndex == 0);
				bool isLastPage = (m_Adapter.PageIndex == m_Adapter.PageCount-1);

				// With one page or one line, both ends count as reached, so every button of that
				// kind is disabled or hidden.
				if(1 >= m_Adapter.PageCount)
				{
					isFirstPage = isLastPage = true;
				}
				if(1 >= m_Adapter.LineCount)
				{
					isFiestLine = isLastLine = true;
				}

				foreach(var loopButton in m_PagerButtons)
				{
					switch(loopButton.pagerType)
					{
					case PagerType.PrevLine:
						ButtonVisibleChange(loopButton , !isFiestLine);
						break;
					case PagerType.PrevPage:
					case PagerType.FirstPage:
						ButtonVisibleChange(loopButton , !isFirstPage);
						break;
					case PagerType.NextLine:
						ButtonVisibleChange(loopButton , !isLastLine);
						break;
					case PagerType.NextPage:
					case PagerType.LastPage:
						ButtonVisibleChange(loopButton , !isLastPage);
						break;
					}
				}
            }
		}

		private void ButtonVisibleChange(PagerButton btn , bool active)
		{
			if(null != btn.button)
			{
				// Disable keeps a UIButton visible but unclickable, while Invisible deactivates
				// it. A plain GameObject is always deactivated, whatever disableType says.
				if(btn.disableType == ListItemPager.ButtonDisableType.Disable)
				{
					btn.button.isEnabled = active;
				}
				else {
					btn.button.gameObject.SetActive(active);
				}
			}
			else if(null != btn.gameObject)
			{
				btn.gameObject.SetActive(active);
			}
		}

		/// <summary>
		/// The line and page buttons step by one in either direction.
		/// </summary>
		private void OnClickButtonPrevLine()
		{
			if(null != m_Adapter)
			{
				m_Adapter.MoveScrollByLine(-1);
			}
		}
		private void OnClickButtonNextLine()
		{
			if(null != m_Adapter)
			{
				m_Adapter.MoveScrollByLine(1);
			}
		}
		private void OnClickButtonPrevPage()
		{
			if(null != m_Adapter)
			{
				m_Adapter.MoveScrollByPage(-1);
			}
		}
		private void OnClickButtonNextPage()
		{
			if(null != m_Adapter)
			{
				m_Adapter.MoveScrollByPage(1);
			}
		}
		/// <summary>
		/// First and last jump through SmoothScrollByPage with a page index of 0 or PageCount-1.
		/// </summary>
		private void OnClickButtonFirstPage()
		{
			if(null != m_Adapter)
			{
				m_Adapter.SmoothScrollByPage(0);
			}
		}
		private void OnClickButtonLastPage()
		{
			if(null != m_Adapter)
			{
				m_Adapter.SmoothScrollByPage(m_Adapter.PageCount-1);
			}
		}
	}

}
