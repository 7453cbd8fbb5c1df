/*
 * Represents a node in a tree of editor-facing variables. Each node keeps its children in a
 * string-keyed dictionary and exposes them by name, by integer index and by enumeration. It also
 * carries type flags, a parent link, attribute hooks and callback delegates for drawing, error
 * checks and editor calls. The drawing, lookup and invocation members return null, false, a
 * default or nothing, so behaviour here comes from the data fields and the children map.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class AttributeVariable : IEnumerable<AttributeVariable>
{

	/// <summary>
	/// The non-generic enumerator forwards to the generic one, so both forms of foreach see the
	/// same children.
	/// </summary>
	System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
	{
		return this.GetEnumerator();
	}

	/// <summary>
	/// A missing name gives null rather than throwing, so callers must null-check the result.
	/// </summary>
	public AttributeVariable this[string name]	 {
		get {
			if( children.ContainsKey( name ) )
			{
				return children[name];
			}
			return null;
		}
	}

	/// <summary>
	/// The index is turned into its decimal string, so this[2] reads the child stored under the key
	/// 2; array elements must be keyed that way.
	/// </summary>
	public AttributeVariable this[int index]	 {
		get {
			if( children.ContainsKey( index.ToString() ) )
			{
				return children[ index.ToString() ];
			}
			return null;
		}
	}

	public int Count {
		get {
			return children.Count;
		}
	}

    /// <summary>
    /// Yields the dictionary's values, whose order the Dictionary type does not define as insertion
    /// order.
    /// </summary>
    public IEnumerator<AttributeVariable> GetEnumerator()
    {
        foreach ( var child in children.Values )
        {
            yield return child;
        }
    }

    public delegate void DrawPropertyFunction(AttributeVariable variable);
    public delegate UnityEngine.Object GetTargetObjectFunction();
    public delegate bool CheckErrorFunction(AttributeVariable variable);
    public delegate void ReloadReserveFunction();
    public delegate void CallEditorStaticFunction(string className, string functionName, object[] arguments);

    public string name = string.Empty;
    public string propertyPath = string.Empty;

    /// <summary>
    /// Both indexers and the enumerator read this map; keys are unique, so adding a second child
    /// under an existing name with Add throws.
    /// </summary>
    public Dictionary<string, AttributeVariable> children = new Dictionary<string,AttributeVariable>();

    public GetTargetObjectFunction getTargetObject;
    public DrawPropertyFunction drawProperty;
    public CheckErrorFunction checkError;
    public ReloadReserveFunction reloadReserve;
    public CallEditorStaticFunction callEditorStaticFunction;

    public Type type;
    public bool isTop;
    public bool isArray;
    public bool isElement;
    public bool isGeneric;
    public bool isEnumMask;
    public AttributeVariable parent;
    public GUIContent[] enumContents;

    public BeginGroupAttribute attrBeginGroup;
    public EndGroupAttribute attrEndGroup;
    public IAttributeName attrName;
    public IAttributeTooltip attrTooltip;
    /// <summary>
    /// The hook arrays default to empty so that code looping over them needs no null check.
    /// </summary>
    public IAttributeVisible[] attrVisible = new IAttributeVisible[0];
    public IAttributeReplaceDrawing attrReplaceDrawing;
    public IAttributeBeforeDrawing[] attrBeforeDrawing = new IAttributeBeforeDrawing[0];
    public IAttributeAfterDrawing[] attrAfterDrawing = new IAttributeAfterDrawing[0];
    public IAttributeErrorCheck[] attrErrorCheck = new IAttributeErrorCheck[0];

    public bool isError;
    public GUIContent content = new GUIContent();
    public bool isEnable = true;

    public bool useLock;

    public System.Collections.Generic.Dictionary<string, object> userData = new System.Collections.Generic.Dictionary<string,object>();

    public UnityEngine.Object instance
    {
        get { return null; }
    }

    public T[] GetComponents<T>() where T : UnityEngine.Component
    {
        return new T[] {};
    }

    /// <summary>
    /// The Value getter sets this flag and Update clears it; cachedValue is what the getter
    /// returns.
    /// </summary>
    private bool isCachedValue = false;
    private object cachedValue = null;

    public object Value
    {
        get
        {
            if (isCachedValue == false)
            {
                isCachedValue = true;
            }
            return cachedValue;
        }
        set { return; }
    }

    /// <summary>
    /// Marks the cached value stale before rebuilding the label content.
    /// </summary>
    public void Update()
    {
        isCachedValue = false;

        MakeGUIContent();

        if (Value == null)
        {
            return;
        }
    }

    public void Draw()
    {
    }

    public bool IsError()
    {
        return false;
    }

    public void Add()
    {
        return;
    }

    public void Remove()
    {
        return;
    }

    public GUIContent MakeGUIContent()
    {
        return new GUIContent();
    }

    public AttributeVariable Find(string path)
    {
        return null;
    }

    public object GetValue()
    {
            return null;
    }

    public object Invoke(string name, params object[] args)
    {
        return null;
    }

    public T Invoke<T>(string name, params object[] args)
    {
        return default(T);
    }

    public void InvokeEditor(string name, params object[] args)
    {
        return;
    }

    public void SetDirty()
    {
        return;
    }
}
