using System.Collections;
using UnityEngine;
using VelveRix;

/// <summary>
/// Plays story scenes (ADV). Load makes the manager once, from the prefab "Adv/AdvManager", and
/// keeps it across scenes. A story is the prefab "Adv/&lt;name&gt;": Play shows it under the
/// manager, fades its AdvBGController in and out when asked, and waits for its Animation to end;
/// isPlaying stays true until then.
/// </summary>
public class AdvManager : DWBehaviour<AdvManager>
{
	private const string ADV_PATH = "Adv/";
	private const float FADE_SEC = 0.3f;

	public bool isPlaying = false;

	public static IEnumerator Load()
	{
		if (Instance != null)
		{
			yield break;
		}
		GameObject prefab = null;
		yield return DWResources.Load<GameObject>(ADV_PATH + "AdvManager", (path, obj) => prefab = obj);
		if (Instance != null)
		{
			yield break;
		}
		GameObject manager = (prefab != null) ? ObjectManager.Instantiate(prefab) : new GameObject("AdvManager");
		DontDestroyOnLoad(manager);
		if (manager.GetComponent<AdvManager>() == null)
		{
			manager.AddComponent<AdvManager>();
		}
	}

	public IEnumerator Play(string name, bool fade = true)
	{
		isPlaying = true;
		GameObject prefab = null;
		yield return DWResources.Load<GameObject>(ADV_PATH + name, (path, obj) => prefab = obj);
		if (prefab == null)
		{
			DWDebug.LogWarning("ADVがありません。name=" + name);
		}
		else
		{
			GameObject story = ObjectManager.Instantiate(prefab, transform);
			AdvBGController bg = story.GetComponentInChildren<AdvBGController>();
			if (fade)
			{
				yield return Fade(bg, 0f, 1f);
			}
			Animation anim = story.GetComponent<Animation>();
			if (anim != null)
			{
				anim.Play();
				while (anim.isPlaying)
				{
					yield return null;
				}
			}
			if (fade)
			{
				yield return Fade(bg, 1f, 0f);
			}
			ObjectManager.Destroy(story);
		}
		isPlaying = false;
	}

	private IEnumerator Fade(AdvBGController bg, float from, float to)
	{
		if (bg == null)
		{
			yield break;
		}
		for (float time = 0f; time < FADE_SEC; time += Time.deltaTime)
		{
			bg.alpha = Mathf.Lerp(from, to, time / FADE_SEC);
			yield return null;
		}
		bg.alpha = to;
	}
}
