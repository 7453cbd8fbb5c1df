using UnityEngine;
using VelveRix;

/// <summary>
/// シーンの基底. The root object of a loaded scene carries one; it becomes SceneManager.CurrentScene on Awake.
/// </summary>
public class SceneBase : MonoBehaviour
{
	protected virtual void Awake()
	{
		SceneManager.OnSceneAwake( this );
	}
}
