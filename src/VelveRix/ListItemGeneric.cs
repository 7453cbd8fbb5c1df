/*
 * Typed base for list item components: each IListItem callback stores the index and adapter it
 * receives, casts the item to T, and forwards it to the matching abstract overload that a subclass
 * implements. ItemData reads and writes the adapter's entry at the stored index, so it relies on
 * one of the callbacks having run first.
 */
using UnityEngine;

namespace VelveRix
{
	public abstract class ListItemGeneric<T> : DWBehaviour , IListItem
	{
		protected ListItemAdapter m_Adapter;
		protected abstract void OnItemShow(int index, T item);
		protected abstract void OnItemHide(int index, T item);
		protected abstract void OnItemRelease(int index, T item);

		protected int m_Index = -1;

		protected ListItemGeneric()
		{

		}
		public T ItemData
		{
			get { return (T) m_Adapter[m_Index];}
			set { m_Adapter[m_Index] = (object) value; }
		}
		public void OnItemShow(int index , object item,ListItemAdapter adapter)
		{
			m_Index = index;
			m_Adapter = adapter;
			this.OnItemShow(index, (T) item);
		}
		public void OnItemHide(int index, object item, ListItemAdapter adapter)
		{
			m_Index = index;
			m_Adapter = adapter;
			this.OnItemHide(index, (T)item);
		}
		public void OnItemRelease(int index, object item, ListItemAdapter adapter)
		{
			m_Index = index;
			m_Adapter = adapter;
			this.OnItemRelease(index, (T)item);
		}
	}
}
