// Stand-in for the web view plug-in: there is no browser; it keeps the URL it was given and its visibility.
using UnityEngine;

public class WebView : MonoBehaviour
{
	public string Url;
	public bool Visible;

	public void LoadPost(string url, string postData) { Url = url; }
	public void SetVisible(bool visible, bool animated) { Visible = visible; }
}
