/*
 * Builds a custom dropdown whose options are list items made by a VelveRix ListItemAdapter. It
 * opens and closes by playing two animation clips on its Animation component. SetData wires every
 * option's click_func to OnClickListItem, and CmnPulldownListItem.OnClickFunc calls it when a row
 * is clicked. Selecting a different value closes the list, then passes the new value to the change
 * callback. The selected option is held in m_CurrentOption and marked by is_select, which drives
 * each row's selection sprite. Input is locked through DWInput while either animation runs.
 */
#pragma warning( disable : 108, 114, 219 )
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using VelveRix;


/// <summary>
/// リストボタンプルダウン
/// </summary>
public class CmnPulldownListButton : DWBehaviour
{
    #region CONST, READONLY, STATIC

    /// <summary>
    /// オプションデータ
    /// </summary>
    public class OptionData
    {
        public int value;
        public string text;
        public Action<OptionData> click_func;
        public bool is_select;

        public OptionData(int _value, string _text)
        {
            this.value = _value;
            this.text = _text;
            this.click_func = null;
            this.is_select = false;
        }
    }
    #endregion

    #region SerializeField
    /// <summary>
    /// アニメーションコンポーネント
    /// </summary>
    [SerializeField, BeginGroup("アニメーションコントロール"), DisplayName("Animationコンポーネント参照")]
    private Animation m_Animation;
    /// <summary>
    /// Openアニメーション
    /// </summary>
    [SerializeField, DisplayName("Openアニメーション")]
    private AnimationClip m_OpenAnim;
    /// <summary>
    /// Closeアニメーション
    /// </summary>
    [SerializeField, DisplayName("Closeアニメーション")]
    private AnimationClip m_CloseAnim;
    /// <summary>
    /// アニメーション対象オブジェクト
    /// </summary>
    [SerializeField, EndGroup, DisplayName("アニメーション対象オブジェクト")]
    private GameObject m_AnimTargetObject;

    /// <summary>
    /// 選択中アイテム表示用ラベル
    /// </summary>
    [SerializeField, DisplayName("選択中アイテム表示ラベル")]
    private UILabel m_CurrentLabel;

    /// <summary>
    /// アイテムアダプタ
    /// </summary>
    [SerializeField, DisplayName("アダプタ")]
    private VelveRix.ListItemAdapter m_Adapter;
    #endregion

    #region PRIVATE

    /// <summary>
    /// Set only when an open or close animation finishes, so OnClickFunc still sees the old state
    /// while an animation is playing.
    /// </summary>
    bool m_IsOpend = false;
    OptionData[] m_OptionList;
    Action<int> m_ChangeFunc;

    OptionData m_CurrentOption = null;
    #endregion

    #region PRIVATE
    /// <summary>
    /// Makes sure both serialized clips are registered on the Animation component under their own
    /// names, because OpenCoroutine and CloseCoroutine play them by name.
    /// </summary>
    void Awake()
    {
        //OpenCloseアニメーションは対象オブジェクトにアタッチされているので、以下判定処理の追加
        bool _exist_open_clip = false;
        bool _exist_close_clip = false;

        string _open_clip = m_OpenAnim == null ? string.Empty : m_OpenAnim.name;
        string _close_clip = m_CloseAnim == null ? string.Empty : m_CloseAnim.name;

        // Replaces the inspector reference with this GameObject's own Animation component.
        m_Animation = gameObject.GetComponent<Animation>();
        foreach (AnimationState _anim in m_Animation)
        {
            if (_anim.name == _open_clip)
            {
                _exist_open_clip = true;
            }
            else if (_anim.name == _close_clip)
            {
                _exist_close_clip = true;
            }
        }

        if (_exist_open_clip == false
        && m_OpenAnim != null)
        {
            m_Animation.AddClip( m_OpenAnim, m_OpenAnim.name);
        }

        if (_exist_close_clip == false
        && m_CloseAnim != null)
        {
            m_Animation.AddClip(m_CloseAnim, m_CloseAnim.name);
        }
    }
    #endregion

    #region PUBLIC
	public void SetData(OptionData[] _data_list, Action<int> _func = null, int _value = 0)
    {
        m_OptionList = _data_list;
        
        m_ChangeFunc = _func;
        m_IsOpend = false;
        
        // Collapsing the target's y scale to 0 puts the list in its closed look, to match
        // m_IsOpend being reset to false.
        if (m_AnimTargetObject.transform.localScale.y != 0f)
        {
            Vector3 _scale = m_AnimTargetObject.transform.localScale;
            _scale.y = 0f;
            m_AnimTargetObject.transform.localScale = _scale;
        }

        // Clears the previous option's is_select and the label before the array is replaced. If no
        // value matches below, the label stays empty.
        this.ResetCurrentOption();

        if (m_OptionList == null)
        {
            this.gameObject.SafeActive(false);
            return;
        }
        this.gameObject.SafeActive(true);

        // If several options share the value, each match replaces the last, so the last one ends
        // up selected.
        foreach (OptionData _option in m_OptionList)
        {
            if (_option.value == _value)
            {
                this.SetCurrentOption(_option);
            }
            _option.click_func = OnClickListItem;
        }
        
        // The adapter is cleared, then rebuilt from the new array, so rows from an earlier SetData
        // do not remain.
        m_Adapter.Clear();
        m_Adapter.Create<OptionData>(m_OptionList);
    }

    /// <summary>
    /// 値のセット
    /// </summary>
    public void SetValue(int _value)
    {
        // Only the first match is applied. An unknown value leaves the current selection as it is.
        // Refresh redraws the rows so their selection sprites follow is_select.
        foreach (OptionData _option in m_OptionList)
        {
            if (_option.value == _value)
            {
                this.SetCurrentOption(_option);
                m_Adapter.Refresh();

                break;
            }
        }
    }

    /// <summary>
    /// 値の取得
    /// </summary>
    public int GetValue()
    {
        if (m_CurrentOption != null)
        {
            return m_CurrentOption.value;
        }
        return 0;
    }

    /// <summary>
    /// ボタン押下時の処理
    /// </summary>
    public void OnClickFunc()
    {
        // Starts an open when the list is closed and a close when it is open.
        if (m_IsOpend == false)
        {
            StartCoroutine(OpenCoroutine());
        }
        else
        {
            StartCoroutine(CloseCoroutine());
        }
    }

    /// <summary>
    /// リストアイテムのクリック時の処理
    /// </summary>
    /// <param name="_option"></param>
    public void OnClickListItem(OptionData _option)
    {
        // Picking a different value selects it and redraws the rows, then closes the list and
        // reports the value. Picking the current value only closes the list.
        if (m_CurrentOption == null || m_CurrentOption.value != _option.value)
        {
            this.SetCurrentOption(_option);
            m_Adapter.Refresh();
            StartCoroutine(ChangeCoroutine());
        }
        else
        {
            StartCoroutine(CloseCoroutine());
        }
    }

    private void SetCurrentOption(OptionData _option)
    {
        // Resetting first keeps is_select true on one option at a time.
        this.ResetCurrentOption();

        m_CurrentOption = _option;
        m_CurrentOption.is_select = true;

        m_CurrentLabel.SafeText(_option.text);
    }

    private void ResetCurrentOption()
    {
        if (m_CurrentOption == null)
        {
            return;
        }

        m_CurrentLabel.SafeText(string.Empty);
        m_CurrentOption.is_select = false;
        m_CurrentOption = null;
    }
    #endregion

    #region PRIVATE
    /// <summary>
    /// The callback runs only after the close animation has finished.
    /// </summary>
    IEnumerator ChangeCoroutine()
    {
        yield return StartCoroutine(CloseCoroutine());

        if (m_ChangeFunc != null && m_CurrentOption != null)
        {
            m_ChangeFunc(m_CurrentOption.value);
        }
    }
    
    IEnumerator OpenCoroutine()
    {
        // Input stays locked from the start of the clip until it stops playing. Unlock is then
        // called once to match the Lock.
        DWInput.Lock();

        m_Animation.Play(m_OpenAnim.name);

        while (m_Animation.isPlaying)
        {
            yield return null;
        }

        m_IsOpend = true;
        DWInput.Unlock();
    }

    IEnumerator CloseCoroutine()
    {
        DWInput.Lock();
        m_Animation.Play(m_CloseAnim.name);

        while (m_Animation.isPlaying)
        {
            yield return null;
        }

        m_IsOpend = false;
        DWInput.Unlock();
    }
    #endregion
}

/// <summary>
/// リストアイテム
/// </summary>
public class CmnPulldownListItem : VelveRix.ListItemGeneric<CmnPulldownListButton.OptionData>
{
    /// <summary>
    /// 文字表示ラベル
    /// </summary>
    [SerializeField, DisplayName("テキスト表示ラベル")]
    private UILabel m_Label;

    [SerializeField, DisplayName("選択中スプライト")]
    private UISprite m_Sprite;

    private CmnPulldownListButton.OptionData m_Data;

    /// <summary>
    /// Builds a new OptionData from the arguments instead of reusing one from the button's array.
    /// </summary>
    public void SetData(int _value, string _text, Action<CmnPulldownListButton.OptionData> _click_func, bool _is_select = false)
    {
        var _data = new CmnPulldownListButton.OptionData(_value, _text);
        _data.click_func = _click_func;
        _data.is_select = _is_select;
        this.SetData(_data);
    }

    public void SetData(CmnPulldownListButton.OptionData _data)
    {
        m_Data = _data;
        if (m_Label != null)
        {
            m_Label.SafeText(m_Data.text);
        }

        if (m_Sprite != null)
        {
            // The selection sprite is shown only for the option marked is_select.
            m_Sprite.gameObject.SafeActive(m_Data.is_select);
        }
    }

    protected override void OnItemShow(int index, CmnPulldownListButton.OptionData item)
    {
        this.SetData(item);
    }

    protected override void OnItemHide(int index, CmnPulldownListButton.OptionData item)
    {
    }

    protected override void OnItemRelease(int index, CmnPulldownListButton.OptionData item)
    {
    }

    /// <summary>
    /// クリック時の処理
    /// </summary>
    public void OnClickFunc()
    {
        // For options set up by CmnPulldownListButton.SetData, click_func is OnClickListItem.
        if (m_Data != null && m_Data.click_func != null)
        {
            m_Data.click_func(m_Data);
        }
    }
}
