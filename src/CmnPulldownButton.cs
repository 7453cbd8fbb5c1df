/*
 * Wraps an NGUI UIPopupList so that callers work with integer values instead of the labels it
 * displays. SetData loads the labels and selects an initial value. SetValue and GetValue map
 * values to labels and back by searching the option array. OnSelect tracks the popup's current
 * label in m_SelectLabel and reports a new choice to the callback as an integer.
 */
#pragma warning( disable : 108, 114, 219 )
using System;
using System.Collections.Generic;
using UnityEngine;
using VelveRix;


/// <summary>
/// ボタンプルダウン
/// </summary>
public class CmnPulldownButton : DWBehaviour
{
    #region CONST, READONLY, STATIC
    /// <summary>
    /// オプションデータ
    /// </summary>
    public class OptionData
    {
        public int value;
        public string label;

        public OptionData(int _value, string _label)
        {
            this.value = _value;
            this.label = _label;
        }
    }
    #endregion

    #region SerializeField

    /// <summary>
    /// ポップアップリスト
    /// </summary>
    [SerializeField,DisplayName("popuplist")]
    private UIPopupList m_Popuplist;
    #endregion

    #region PRIVATE

    OptionData[] m_OptionList;
    Action<int> m_ChangeFunc;
    string m_SelectLabel = null;

    #endregion

    #region PUBLIC

    /// <summary>
    /// データセット
    /// </summary>
	public void SetData(OptionData[] _data_list, int _value, Action<int> _func = null)
    {
        m_ChangeFunc = _func;

        // A null list hides the pulldown and clears its text. The callback assigned above is kept
        // either way.
        if (_data_list == null)
        {
            m_OptionList = new OptionData[0];//安全性のため空配列にしておく
            m_Popuplist.value = string.Empty;
            m_SelectLabel = string.Empty;

            this.gameObject.SafeActive(false);
            return;
        }
        this.gameObject.SafeActive(true);

        m_OptionList = _data_list;
        List<string> _itemList = new List<string>();
        foreach (OptionData _list in m_OptionList)
        {
            _itemList.Add(_list.label);
        }

        m_Popuplist.items = _itemList;

        this.SetValue(_value);
    }

    /// <summary>
    /// 値のセット
    /// </summary>
    public void SetValue(int _value)
    {
        // The first option whose value matches wins. The label is stored in m_SelectLabel so
        // GetValue and OnSelect can work from it.
        foreach (OptionData _option in m_OptionList)
        {
            if (_option.value == _value)
            {
                m_Popuplist.value = _option.label;
                m_SelectLabel = _option.label;
                return;
            }
        }
        //選択無しの場合
        m_Popuplist.value = TextData.GetText(52500);
        m_SelectLabel = TextData.GetText(52500);
        return;
    }

    /// <summary>
    /// 値の取得
    /// </summary>
    public int GetValue()
    {
        // The reverse lookup goes by label, so with duplicate labels the first option's value is
        // returned. A label that matches nothing gives 0.
        foreach (OptionData _option in m_OptionList)
        {
            if (_option.label == m_SelectLabel)
            {
                return _option.value;
            }      
        }
        return 0;
    }

    public void OnSelect()
    {
        // When the popup still shows the stored label, nothing has changed, so the callback is
        // skipped. This also covers selecting the current item again.
        if(m_Popuplist.value == m_SelectLabel)
        {
            return;
        }

        m_SelectLabel = m_Popuplist.value;
        
        if (m_ChangeFunc != null)
        {
            m_ChangeFunc(GetValue());
        }
    }
    #endregion
}
