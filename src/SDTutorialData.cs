/*
 * Saves tutorial progress per user id. SetSelectData finds the record for a user, or creates one
 * at progress 0 and re-sorts the list by user id, then makes it the selected record that the
 * tutorial property returns. Before the first call, that property returns null.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using VelveRix;

public class SDTutorialData : SaveDataBase
{
	public TutorialDataList tutorialData = new TutorialDataList();

	public class TutorialDataList
	{
		public TutorialData selectUserTutorialData = null;
		public List<TutorialData> tutorialList = new List<TutorialData>();

		public TutorialData SetSelectData(int _user_id)
		{
			foreach(TutorialData _data in tutorialList)
			{
				if( _data.userID == _user_id )
				{
					selectUserTutorialData = _data;
					return _data;
				}
			}

            // 無かったので新規作成
			TutorialData _newData = new TutorialData();
			_newData.userID = _user_id;
			_newData.progress = 0;
			tutorialList.Add(_newData);
			// Keeps records added here in ascending userID order; the lookup above is linear and
			// does not rely on that order.
			tutorialList.Sort( (x,y) => { return x.userID - y.userID; });

			selectUserTutorialData = _newData;
			return _newData;
		}

		public void DeleteData(int _user_id)
		{
			if (tutorialList.Count == 0)
			{
				return;
			}

			for (int i = 0; i < tutorialList.Count; i++)
			{
				if (tutorialList[i].userID == _user_id)
				{
					tutorialList.RemoveAt(i);
					// Only the first record with the id is removed.
					break;
				}
			}
		}
	}

	public class TutorialData
	{
		public int userID = 0;

		public int progress = 0;

		// チュートリアルステートだけクリアした場合に使用
		public List<int> subTutorialClearList = new List<int>();

		public bool IsClearSubTutorial(int _type)
		{
			foreach(int type in subTutorialClearList)
			{
				if (type == _type)
				{
					return true;
				}
			}

			return false;
		}

		public void SetSubTutorialClear(int _type)
		{
			// Repeated calls with the same type leave one entry, so the list works as a set.
			if (IsClearSubTutorial(_type))
			{
				return;
			}

			subTutorialClearList.Add(_type);
		}
	}

	public TutorialData tutorial
	{
		get
		{
			return tutorialData.selectUserTutorialData;
		}
	}
}
