/*
 * Wraps the engine's object creation and destruction so that an object made under a parent takes
 * the parent's layer; Instantiate handles GameObject and component originals alike.
 */
using UnityEngine;

namespace VelveRix
{
	/// <summary>
	/// オブジェクト管理. Objects made under a parent take the parent's layer, as UI children must.
	/// </summary>
	public static class ObjectManager
	{
		public static T Instantiate<T>(T original, Transform parent = null) where T : Object
		{
			T obj = Object.Instantiate( original, parent );
			GameObject go = obj as GameObject;
			// A cloned component is not a GameObject, so its owner object gets the layer instead;
			// any other Object is returned as made, with no layer set.
			if( null == go && obj is Component )
			{
				go = (obj as Component).gameObject;
			}
			if( null != parent && null != go )
			{
				go.SetLayer( parent.gameObject.layer );
			}
			return obj;
		}

		/// <summary>
		/// 空のオブジェクトを作成.
		/// </summary>
		public static GameObject Create(string name, Transform parent)
		{
			GameObject go = new GameObject( name );
			if( null != parent )
			{
				// Passing false keeps the new object's local position instead of its world
				// position.
				go.transform.SetParent( parent, false );
				go.layer = parent.gameObject.layer;
			}
			return go;
		}

		public static void Destroy(GameObject obj)
		{
			Object.Destroy( obj );
		}

		public static void DestroyImmediate(GameObject obj)
		{
			Object.DestroyImmediate( obj );
		}
	}
}
