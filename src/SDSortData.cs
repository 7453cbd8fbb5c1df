/*
 * Saves the sort type, order and two filter arrays for each screen name. GetState returns the
 * first entry whose name matches exactly; otherwise it adds and returns a default entry, so
 * callers get a non-null state for any name.
 */
using UnityEngine;
using System.Collections.Generic;
using VelveRix;

/// <summary>
/// ソート状態を保存するセーブデータ
/// </summary>
public class SDSortData : SaveDataBase
{
    public List<SortState> sortStateList = new List<SortState>();
    
    /// <summary>
    /// ソート状態
    /// </summary>
    public class SortState
    {
        // ソートの種類
        public int SortType;
        // ソートの順番
        public int SortOrderType;
        // どの画面のソートか
        public string SortSceneName = string.Empty;
        // フィルタ情報
        public int[] Filter1 = new int[1];
        public int[] Filter2 = new int[1];

        /// <summary>
        /// ソートデータを設定
        /// </summary>
        public void SetData(int _sortType,int _sortOrderType,int[] _filter1,int[] _filter2)
        {
            SortType = _sortType;
            SortOrderType = _sortOrderType;
            // The filters are cloned, so later changes to the caller's arrays do not alter the
            // saved state; a null filter array throws here.
            Filter1 = (int[])_filter1.Clone();
            Filter2 = (int[])_filter2.Clone();
        }
    }
    
    /// <summary>
    /// ソート状態を取得
    /// </summary>
    public SortState GetState(string _sortSceneName)
    {
        // 同じシーンのソートを返す
        foreach(SortState _state in sortStateList)
        {
            if(_state.SortSceneName == _sortSceneName)
            {
                return _state;
            }
        }

        // 登録されていないのでデフォルト値を登録する
        SortState newState = new SortState();
        newState.SortSceneName = _sortSceneName;
        // The new entry starts with both filters as one-element arrays holding 0.
        sortStateList.Add(newState);
        return newState;
    }
}
