/*
 * Reference-counted connecting dialog: nested Open calls share one visible dialog, which closes
 * only when the count falls to zero. Meanwhile, Update keeps the indicator object in step with
 * whether an HTTP request is running.
 */
using UnityEngine;
using VelveRix;

/// <summary>
/// 通信中ダイアログ
/// </summary>
public class ConnectingController : AnimationDialog
{
	[DisplayName("通信中表示")]
	[SerializeField]
	private GameObject m_ObjConnecting = null;
	private int m_Count = 0;
	
	public override void Open()
	{
		this.m_Count++;
		if (this.IsOpening == false)
		{
			base.Open();
		}
	} // Open ()
	
	public override void Close()
	{
		this.m_Count--;
		if (0 >= this.m_Count)
		{
			base.Close();
		}
	} // Close ()
	
	private void Update()
	{
		if (null != m_ObjConnecting)
		{
			bool isRequesting = AppHttpRequest.IsRequesting;
			bool isActive = this.m_ObjConnecting.activeSelf;
			
			// The XOR is true only when visibility differs from the request state, so SetActive is
			// called only when it changes.
			if (isActive ^ isRequesting)
			{
				this.m_ObjConnecting.SetActive(!isActive);
			}
		}
	}
} // class ConnectingController : AnimationDialog
