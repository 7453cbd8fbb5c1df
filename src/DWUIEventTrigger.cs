using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Turns NGUI's press and click on this object into a button click or, when held, a long press: runs onButtonClick or
/// onLongPress and sends OnButtonClick or OnLongPress to the object. A click after a long press is dropped, and
/// nothing fires while DWInput is locked.
/// </summary>
public class DWUIEventTrigger : MonoBehaviour
{
	public List<EventDelegate> onButtonClick = new List<EventDelegate>();
	public List<EventDelegate> onLongPress = new List<EventDelegate>();

	[SerializeField]
	[DisplayName("長押し判定時間(秒)")]
	private float m_LongPressTime = 0.5f;

	private bool m_Pressed;
	private bool m_LongPressed;
	private float m_PressTime;

	private void OnPress(bool pressed)
	{
		this.m_Pressed = pressed;
		if( pressed )
		{
			this.m_LongPressed = false;
			this.m_PressTime = Time.realtimeSinceStartup;
		}
	}

	private void OnClick()
	{
		if( this.enabled && !this.m_LongPressed && !DWInput.IsInputLock )
		{
			EventDelegate.Execute( this.onButtonClick );
			this.SendToObject( "OnButtonClick" );
		}
	}

	private void Update()
	{
		if( this.m_Pressed && !this.m_LongPressed && this.m_LongPressTime <= Time.realtimeSinceStartup - this.m_PressTime )
		{
			this.m_LongPressed = true;
			if( !DWInput.IsInputLock )
			{
				EventDelegate.Execute( this.onLongPress );
				this.SendToObject( "OnLongPress" );
			}
		}
	}

	/// <summary>
	/// Calls the method on every component of this object that has it.
	/// </summary>
	private void SendToObject(string methodName)
	{
		foreach( MonoBehaviour mb in this.GetComponents<MonoBehaviour>() )
		{
			System.Reflection.MethodInfo method = null;
			for( System.Type type = mb.GetType(); null == method && typeof(MonoBehaviour) != type; type = type.BaseType )
			{
				method = type.GetMethod( methodName, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly, null, System.Type.EmptyTypes, null );
			}
			if( null != method )
			{
				method.Invoke( mb, null );
			}
		}
	}
}
