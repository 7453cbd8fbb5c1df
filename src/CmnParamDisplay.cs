/*
 * Builds the stat rows of a parameter panel: six labelled rows (HP, attack, defense, speed,
 * intelligence, luck) and six icon rows that pair an attribute id with a name and value. Every
 * public SetData overload ends in the six-row SetData with a before and an after ParamData, or in
 * the plain ParamData overload. Each value string comes from GetChangeText, which formats a
 * before/after pair by ViewType and uses NGUI color tags to mark a rise or a fall. Null inputs are
 * replaced with a new ParamData or with a "0" string, so the rows are filled either way.
 */
#pragma warning( disable : 108, 114, 219 )
using System;
using UnityEngine;
using VelveRix;


public class CmnParamDisplay : DWBehaviour
{
    #region CONST, READONLY, STATIC

    /// <summary>
    /// 変化タイプ
    /// </summary>
    public enum ViewType
    {
        /// <summary>
        /// How GetChangeText formats a pair: Arrow shows the before value, an arrow and the after
        /// value; Plus shows the after value and the signed difference; Replace shows only the
        /// after value, color-tagged by direction.
        /// </summary>
        Arrow,
        Plus,
        Replace
    }

    [Serializable]
    private class LabelGroup
    {
        [SerializeField, DisplayName("テキスト")]
        private UILabel m_TextLabel;
        [SerializeField, DisplayName("値")]
        private UILabel m_ValueLabel;

        /// <summary>
        /// Each label is checked for null on its own, so a prefab can leave one of the two
        /// unassigned and the other still updates.
        /// </summary>
        public void SetText(string _text, string _value)
        {
            if (m_TextLabel != null)
            {
                m_TextLabel.SafeText(_text);
            }
            if (m_ValueLabel != null)
            {
                m_ValueLabel.SafeText(_value);
            }
        }
    }

    /// <summary>
    /// 属性ラベルグループ
    /// </summary>
    [Serializable]
    private class AttributeLabelGroup
    {
        [SerializeField, DisplayName("アイコン")]
        private UISprite m_IconSprite;
        [SerializeField, DisplayName("テキスト")]
        private UILabel m_TextLabel;
        [SerializeField, DisplayName("値")]
        private UILabel m_ValueLabel;

        /// <summary>
        /// Only the icon sprite uses the attribute id. The caller passes the name and the value
        /// text already resolved.
        /// </summary>
        public void SetData(int _attribute, string _text, string _value)
        {
            if (m_IconSprite != null)
            {
                AppUtil.ChangeAttributeIconSprite (m_IconSprite, _attribute);
            }
            if (m_TextLabel != null)
            {
                m_TextLabel.SafeText(_text);
            }
            if (m_ValueLabel != null)
            {
                m_ValueLabel.SafeText(_value);
            }
        }
    }
    #endregion

    #region SerializeField

    [SerializeField, DisplayName("HP")]
    private LabelGroup m_HpGroup;

    [SerializeField, DisplayName("攻撃")]
    private LabelGroup m_AttackGroup;

    [SerializeField, DisplayName("防御")]
    private LabelGroup m_DefenseGroup;

    [SerializeField, DisplayName("速さ")]
    private LabelGroup m_SpeedGroup;

    [SerializeField, DisplayName("回復")]
    private LabelGroup m_IntGroup;

    [SerializeField, DisplayName("会心")]
    private LabelGroup m_LuckGroup;

    [SerializeField, BeginGroup("属性アイコン付き"), DisplayName("火")]
    private AttributeLabelGroup m_AttFire;

    [SerializeField, DisplayName("水")]
    private AttributeLabelGroup m_AttWater;

    [SerializeField, DisplayName("草")]
    private AttributeLabelGroup m_AttGrass;

    [SerializeField, DisplayName("光")]
    private AttributeLabelGroup m_AttLight;
    
    [SerializeField, DisplayName("闇")]
    private AttributeLabelGroup m_AttDarkness;

    [SerializeField, EndGroup, DisplayName("回復")]
    private AttributeLabelGroup m_AttInt;
    #endregion

	/// <summary>
	/// Shows the plain numbers with no comparison and no color tags. A null argument is replaced
	/// with a new ParamData, so the rows show that object's values rather than failing.
	/// </summary>
	public void SetData(ParamData _param)
    {
        if (_param == null)
        {
            _param = new ParamData();
        }
        m_HpGroup.SetText(AppUtil.GetParamName(ParamType.HP), _param.Hp.ToString());
        m_AttackGroup.SetText(AppUtil.GetParamName(ParamType.ATTACK), _param.Attack.ToString());
        m_DefenseGroup.SetText(AppUtil.GetParamName(ParamType.DEFENSE), _param.Defense.ToString());
        m_SpeedGroup.SetText(AppUtil.GetParamName(ParamType.SPEED), _param.Speed.ToString());
        m_IntGroup.SetText(AppUtil.GetParamName(ParamType.INT), _param.Intelligence.ToString());
        m_LuckGroup.SetText(AppUtil.GetParamName(ParamType.LUCK), _param.Luck.ToString());
    }

    public void SetData(PartyData _party)
    {
        if (_party != null)
        {
            // BaseParam is the "before" and Param is the "after", so under Replace each row shows
            // the current value, tagged by whether it is above, below or equal to the base.
            this.SetData(_party.BaseParam, _party.Param, ViewType.Replace);
        }
        else
        {
            this.SetData(new ParamData(), new ParamData(), ViewType.Replace);
        }
        
        // The five attribute rows use ids 1 to 5 for both the icon and the attack name. With no
        // party, each row shows a plain "0" with no color tag.
        if (_party != null)
        {
            m_AttFire.SetData(1, AppUtil.GetAttributeAttackName(1), GetChangeText(_party.GetBaseAttributeAttack(1), _party.GetAttributeAttack(1), ViewType.Replace));
        }
        else
        {
            m_AttFire.SetData(1, AppUtil.GetAttributeAttackName(1), "0");
        }

        if (_party != null)
        {
            m_AttWater.SetData(2, AppUtil.GetAttributeAttackName(2), GetChangeText(_party.GetBaseAttributeAttack(2), _party.GetAttributeAttack(2), ViewType.Replace));
        }
        else
        {
            m_AttWater.SetData(2, AppUtil.GetAttributeAttackName(2), "0");
        }

        if (_party != null)
        {
            m_AttGrass.SetData(3, AppUtil.GetAttributeAttackName(3), GetChangeText(_party.GetBaseAttributeAttack(3), _party.GetAttributeAttack(3), ViewType.Replace));
        }
        else
        {
            m_AttGrass.SetData(3, AppUtil.GetAttributeAttackName(3), "0");
        }

        if (_party != null)
        {
            m_AttLight.SetData(4, AppUtil.GetAttributeAttackName(4), GetChangeText(_party.GetBaseAttributeAttack(4), _party.GetAttributeAttack(4), ViewType.Replace));
        }
        else
        {
            m_AttLight.SetData(4, AppUtil.GetAttributeAttackName(4), "0");
        }

        if (_party != null)
        {
            m_AttDarkness.SetData(5, AppUtil.GetAttributeAttackName(5), GetChangeText(_party.GetBaseAttributeAttack(5), _party.GetAttributeAttack(5), ViewType.Replace));
        }
        else
        {
            m_AttDarkness.SetData(5, AppUtil.GetAttributeAttackName(5), "0");
        }

        if (_party != null)
        {
            // This last row uses id 11 for its icon, but its name and values come from the INT
            // parameter, the base and current Intelligence, rather than from an attribute attack.
            m_AttInt.SetData(11, AppUtil.GetParamName(ParamType.INT), GetChangeText(_party.BaseParam.Intelligence, _party.Param.Intelligence, ViewType.Replace));
        }
        else
        {
            m_AttInt.SetData(11, AppUtil.GetParamName(ParamType.INT), "0");
        }
    }

    public void SetData(UnitData _unit)
    {
        if (_unit != null)
        {
            this.SetData(_unit.BaseParam, _unit.Param, ViewType.Replace);
        }
        else
        {
            this.SetData(new ParamData(), new ParamData(), ViewType.Replace);
        }
    }

    /// <summary>
    /// With no change unit, the current unit is compared with itself, so every row reads "x → x"
    /// with no color tag.
    /// </summary>
    public void SetData(UnitData _current_unit, UnitData _change_unit)
    {
        if (_change_unit == null)
        {
            _change_unit = _current_unit;
        }
        this.SetData(_current_unit.Param, _change_unit.Param, ViewType.Arrow);
    }

    /// <summary>
    /// All six rows share one ViewType. A null side becomes a new ParamData before the comparison.
    /// </summary>
    public void SetData(ParamData _before_param, ParamData _after_param, ViewType _type)
    {
        if (_before_param == null)
        {
            _before_param = new ParamData();
        }
        if (_after_param == null)
        {
            _after_param = new ParamData();
        }

		m_HpGroup.SetText(AppUtil.GetParamName(ParamType.HP), this.GetChangeText(_before_param.Hp, _after_param.Hp, _type));
		m_AttackGroup.SetText(AppUtil.GetParamName(ParamType.ATTACK), this.GetChangeText(_before_param.Attack, _after_param.Attack, _type));
		m_DefenseGroup.SetText(AppUtil.GetParamName(ParamType.DEFENSE), this.GetChangeText(_before_param.Defense, _after_param.Defense, _type));
		m_SpeedGroup.SetText(AppUtil.GetParamName(ParamType.SPEED), this.GetChangeText(_before_param.Speed, _after_param.Speed, _type));
		m_IntGroup.SetText(AppUtil.GetParamName(ParamType.INT), this.GetChangeText(_before_param.Intelligence, _after_param.Intelligence, _type));
		m_LuckGroup.SetText(AppUtil.GetParamName(ParamType.LUCK), this.GetChangeText(_before_param.Luck, _after_param.Luck, _type));
    }

    /// <summary>
    /// Example with current 100 and result 120: Arrow gives "100 → [6FFFDBFF]120", Plus gives
    /// "120(+20)", Replace gives "[6FFFDBFF]120". With result 80 the tag becomes [FF67AAFF] and
    /// Plus gives "80(-20)". Any ViewType outside the three cases returns an empty string.
    /// </summary>
    private string GetChangeText(int _current, int _result, ViewType _type)
    {
        string _text = string.Empty;
	    switch (_type)
	    {
		    case ViewType.Arrow:
			    if (_current < _result)
			    {
				    _text = _current.ToString() + " → [6FFFDBFF]" + _result.ToString();
			    }
			    else if (_current > _result)
			    {
				    _text = _current.ToString() + " → [FF67AAFF]" + _result.ToString();
			    }
			    else
			    {
				    // Equal values get no color tag here, so the after value shows in the label's
				    // current color.
				    _text = _current.ToString() + " → " + _result.ToString();
			    }
			    break;
		    case ViewType.Plus:
			    // The difference is result minus current, so a fall is negative and int.ToString
			    // already writes its minus sign. Only a positive gap needs the "+" added.
			    int _gap = _result - _current;
			    string _gap_text = string.Empty;

			    if (_gap > 0)
			    {
				    _gap_text = "+" + _gap.ToString();
			    }
			    else if (_gap < 0)
			    {
				    _gap_text = _gap.ToString();
			    }
			    else
			    {
				    // A zero gap shows as "(0)" with no sign.
				    _gap_text = _gap.ToString();
			    }
			    _text = _result + "(" + _gap_text + ")";
			    break;
		    case ViewType.Replace:
			    if (_current < _result)
			    {
				    _text = "[6FFFDBFF]" + _result.ToString();
			    }
			    else if (_current > _result)
			    {
				    _text = "[FF67AAFF]" + _result.ToString();
			    }
			    else
			    {
				    // Unlike Arrow, an unchanged value still gets an explicit tag, so color left
				    // by earlier markup in the label does not carry over.
				    _text = "[FFFFFFFF]" + _result.ToString();
			    }
			    break;
        }
        return _text;
    }
}
