/*
 * Exposes the color and alpha of the first UITexture found on this object or its children, giving
 * white or zero when none was found and ignoring writes then.
 */
using UnityEngine;

public class AdvBGController : DWBehaviour
{
    UITexture m_Texture;
    public Color color
    {
        get
        {
            if(m_Texture != null)
            {
                return m_Texture.color;
            }
            else
            {
                return Color.white;
            }
        }
        set
        {
            if (m_Texture != null)
            {
                m_Texture.color = value;
            }
        }
    }
    public float alpha
    {
        get
        {
            if (m_Texture != null)
            {
                return m_Texture.alpha;
            }
            else
            {
                return 0f;
            }
        }
        set
        {
            if (m_Texture != null)
            {
                m_Texture.alpha = value;
            }
        }
    }
	void Awake()
    {
        // Looked up once in Awake, so reads before Awake return the fallback values, and textures
        // added later are not picked up.
        m_Texture = GetComponentInChildren<UITexture>();
    }
}
