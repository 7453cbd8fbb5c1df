/*
 * Declares two attributes for fields and properties. One carries an optional group heading text;
 * the other names an editor function with its arguments and implements the replace-drawing hook.
 */
using System;
using UnityEngine;

//----------------------------------------------------
// Base Define
//----------------------------------------------------

[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
public class BeginGroupAttribute : Attribute
{
    public string text;

    public BeginGroupAttribute(string text = null)
    {
        this.text = text;
    }
}

[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
public class CallEditorAttribute : Attribute, IAttributeReplaceDrawing
{
    public string functionName = string.Empty;
    public object[] arguments;

    public CallEditorAttribute( string functionName )
    {
        this.functionName = functionName;
        this.arguments = new object[0];
    }

    public CallEditorAttribute(string functionName, params object[] arguments)
    {
        this.functionName = functionName;
        this.arguments = arguments;
    }

    /// <summary>
    /// Reports that every variable it is attached to takes the replacement path, and DrawReplace
    /// below draws nothing for it.
    /// </summary>
    public bool IsReplace(AttributeVariable variable)
    {
        return true;
    }

    public void DrawReplace(AttributeVariable variable)
    {
        return;
    }
}
