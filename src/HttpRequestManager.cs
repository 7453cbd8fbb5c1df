using UnityEngine;
using System.Collections;

/// <summary>
/// Hosts the coroutines of the HTTP requests; it stays across scene changes.
/// </summary>
public class HttpRequestManager : MonoBehaviour
{
	public static HttpRequestManager Instance;

	private void Awake()
	{
		Instance = this;
		DontDestroyOnLoad(gameObject);
	}

	private void OnDestroy()
	{
		if (Instance == this)
		{
			Instance = null;
		}
	}

	/// <summary>
	/// Starts the request. With wait the returned coroutine ends when the callback has run;
	/// without it the request runs on and null is returned.
	/// </summary>
	public static Coroutine Send(HttpMsgPackRequest request, bool wait)
	{
		Coroutine coroutine = Instance.StartCoroutine(request.Send());
		return wait ? coroutine : null;
	}
}
