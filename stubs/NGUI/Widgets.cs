// Stand-in for the NGUI UI toolkit: widgets, panels and roots as MonoBehaviours that keep their state; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public abstract float alpha { get; set; }
	public Transform cachedTransform { get { return transform; } }
}

public class UIWidget : UIRect
{
	public Color color = Color.white;
	public int depth;
	public int width = 100;
	public int height = 100;

	public override float alpha { get { return color.a; } set { color.a = value; } }
	public virtual Texture mainTexture { get; set; }
	public virtual Material material { get; set; }
	public bool isVisible { get { return isActiveAndEnabled && color.a > 0.001f; } }
	/// <summary>
	/// In this stub this is the same as isVisible. NGUI's widget reports whether it has actually
	/// built geometry.
	/// </summary>
	public bool hasVertices { get { return isVisible; } }
}

public class UIBasicSprite : UIWidget
{
	public enum Flip { Nothing, Horizontally, Vertically, Both }

	public float fillAmount = 1f;
	public Flip flip;
}

public class UISprite : UIBasicSprite
{
	public string spriteName;
}

public class UITexture : UIBasicSprite
{
}

public class UILabel : UIWidget
{
	public string text = "";
	public int fontSize = 16;

	/// <summary>Size of the printed text, taking each character as a square of the font size.</summary>
	public Vector2 printedSize
	{
		get
		{
			string[] lines = (text ?? "").Split('\n');
			int longest = 0;
			foreach (string l in lines) longest = Mathf.Max(longest, l.Length);
			return new Vector2(longest * fontSize, lines.Length * fontSize);
		}
	}
}

public class UIDrawCall : MonoBehaviour
{
	public enum Clipping { None = 0, SoftClip = 3 }
}

public class UIPanel : UIRect
{
	public int depth;
	public int startingRenderQueue = 3000;
	public UIDrawCall.Clipping clipping;
	public Vector4 baseClipRegion;
	public Vector2 clipSoftness;
	internal Vector2 clipOffset;
	float mAlpha = 1f;

	/// <summary>The enabled widgets this panel draws: those whose nearest panel it is.</summary>
	public List<UIWidget> widgets
	{
		get { return new List<UIWidget>(System.Array.FindAll(GetComponentsInChildren<UIWidget>(), w => w.enabled && w.GetComponentInParent<UIPanel>() == this)); }
	}

	public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
	public bool hasClipping { get { return clipping == UIDrawCall.Clipping.SoftClip; } }
	public Vector4 finalClipRegion
	{
		get { return clipping == UIDrawCall.Clipping.None ? new Vector4(0f, 0f, Screen.width, Screen.height) : new Vector4(baseClipRegion.x + clipOffset.x, baseClipRegion.y + clipOffset.y, baseClipRegion.z, baseClipRegion.w); }
	}
	public float width { get { return finalClipRegion.z; } }
	public float height { get { return finalClipRegion.w; } }

	/// <summary>
	/// Refresh and SetDirty do nothing here, since nothing is drawn. NGUI's panel rebuilds its draw
	/// calls in them.
	/// </summary>
	public void Refresh() { }
	public void SetDirty() { }
}

public class UIRoot : MonoBehaviour
{
	public static List<UIRoot> list = new List<UIRoot>();

	/// <summary>
	/// Fixed at 1 in this stub. NGUI's root derives it from the screen height and its scaling
	/// settings.
	/// </summary>
	public float pixelSizeAdjustment { get { return 1f; } }

	void OnEnable() { list.Add(this); }
	void OnDisable() { list.Remove(this); }
}

public class UICamera : MonoBehaviour
{
	public static Camera currentCamera;
	public static bool showTooltips = true;
}

public static class NGUITools
{
	public static T FindInParents<T>(GameObject go) where T : Component
	{
		return go == null ? null : go.GetComponentInParent<T>();
	}
}
