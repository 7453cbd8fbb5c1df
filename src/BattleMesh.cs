/*
 * Builds a filled, flat map polygon from triangles of grid indices, where each Vector3i gives
 * three grid cells. CreateMesh collects the distinct indices, gives each one a vertex slot, and
 * picks as origin the largest-y position among the triangles' middle corners. CreatePolygon then
 * places the vertices relative to that origin, derives UVs from each index and writes the
 * triangles. The finished object is put under parentObj at the origin, with depth as z, so the
 * mesh lands back on the grid positions.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using VelveRix;

/// <summary>
/// マップのポリゴン表示.
/// </summary>
public class BattleMesh {

	private Material m_Mat = null;

	public BattleMesh(Material mat) {
		m_Mat = mat;
	}

	/// <summary>
	/// ポリゴン生成
	/// </summary>
	public GameObject CreateMesh(BattleGrid battleGrid, string nm, Vector3i[] terList, GameObject parentObj, float depth) {
		// An empty list creates nothing and returns null.
		if (terList.Length <= 0) {
			return null;
		}

		//座標の頂点情報を作成
		Dictionary<int, Vector2i> vertexDict = new Dictionary<int, Vector2i>();
		// Starting y at float.MinValue lets the first grid position always win the comparison.
		Vector2 basePos = new Vector2(0, float.MinValue);
		for (int i = 0; i < terList.Length; ++i ){
			vertexDict[terList[i].x] = new Vector2i(terList[i].x, 0);
			vertexDict[terList[i].y] = new Vector2i(terList[i].y, 0);
			vertexDict[terList[i].z] = new Vector2i(terList[i].z, 0);

			Vector2 boxPos = battleGrid.GetGridPos(terList[i].y);
			if (boxPos.y > basePos.y) {
				basePos = boxPos;//極大値を採用
			}
		}

		//設定がマップ上の座標なのでポリゴンの頂点に合った座標を作成
		int meshIdx = 0;
		int[] vertexList = vertexDict.Keys.ToArray();
		// Slots are numbered in the dictionary's enumeration order. CreatePolygon walks the same
		// dictionary, whose keys are unchanged, so the vertex for slot n lands at vertices[n] and
		// the triangles can index it through the Vector2i's y.
		foreach (int idx in vertexList) {
			vertexDict[idx] = new Vector2i(idx, meshIdx);
			meshIdx++;
		}

		{
		//ここまでのデータでポリゴンの座標を割り出せるので、メッシュ生成
			GameObject obj = CreatePolygon(
				battleGrid,
				nm, 
				basePos,
				terList,
				vertexDict,
				m_Mat);
			obj.layer = parentObj.layer;
			obj.transform.SetParent(parentObj.transform, false);
			obj.transform.localPosition = new Vector3(basePos.x, basePos.y, depth);
			return obj;
		}
	}

	private GameObject CreatePolygon(BattleGrid battleGrid, string objName, Vector2 basePos, Vector3i[] terList, Dictionary<int, Vector2i> vertexDict, Material sharedMaterial) {

		GameObject obj = new GameObject(objName);
		MeshRenderer r = obj.AddComponent<MeshRenderer>();
		r.material = sharedMaterial;
		r.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
		r.receiveShadows = false;

		MeshFilter mf = obj.AddComponent<MeshFilter>();
		mf.mesh = new Mesh();
		Mesh mesh = mf.sharedMesh;
		mesh.name = objName;

		int vertexCount = vertexDict.Count;
		Vector3[] vertices = new Vector3[vertexCount];
		//頂点座標はグリッドから取得する
		int __vertexCtr = 0;
		foreach (var v in vertexDict) {
			Vector2 gridPos = battleGrid.GetGridPos(v.Value.x) - basePos;
			vertices[__vertexCtr] = new Vector3(gridPos.x, gridPos.y);
			__vertexCtr++;
		}
		mesh.vertices = vertices;

		//UV情報
		Vector2[] uv = new Vector2[vertexCount];
		// UVs come from each grid index's quotient and remainder by 7, with the column counted
		// from the first entry's column. Example: with a first index of 21 (column 3), index 23
		// gives remainder 2 and column 0, so uv (4, 0). Index 26 gives remainder 5, so uv (3,
		// 0.5).
		Vector2i uvBase = vertexDict.First().Value;
		int BaseCol = uvBase.x / 7;
		__vertexCtr = 0;
		foreach (var g in vertexDict) {
			Vector2i gv = g.Value;
			int row = gv.x;
			int alt = row % 7;
			int nowCol = row / 7 - BaseCol;

			if (alt < 4) {
				uv[__vertexCtr] = new Vector2(0 + alt*2, nowCol);			
			} else {
				uv[__vertexCtr] = new Vector2(1 + (alt-4)*2, nowCol + 0.5f);
			}
			__vertexCtr++;
		}
		mesh.uv = uv;

		//色
		Color[] colors = new Color[vertexCount];
		for (int i = 0; i < vertexCount; ++i) {
			colors[i] = new Color(1f, 1f, 1f, 1f);
		}
		mesh.colors = colors;

		Vector3[] normals = new Vector3[vertexCount];
		for (int i = 0; i < vertexCount; ++i) {
			normals[i] = new Vector3(0 , 0 , -1.0f);
		}
		mesh.normals = normals;

		int[] triangles = new int[terList.Length * 3];
		for (int i = 0; i < terList.Length; ++i) {
			triangles[i * 3] = vertexDict[terList[i].x].y;
			// Of the last two corners, the one with the larger x always goes third, and on a tie z
			// goes second. Each triangle is therefore written by the same ordering rule whatever
			// the corner order in terList.
			if (vertices[vertexDict[terList[i].z].y].x > vertices[vertexDict[terList[i].y].y].x) {
				triangles[i * 3 + 1] = vertexDict[terList[i].y].y;
				triangles[i * 3 + 2] = vertexDict[terList[i].z].y;
			} else {
				triangles[i * 3 + 2] = vertexDict[terList[i].y].y;
				triangles[i * 3 + 1] = vertexDict[terList[i].z].y;
			}
		}
		mesh.triangles = triangles;

		// RecalculateNormals overwrites the fixed normals set above.
		mesh.RecalculateNormals();
		mesh.RecalculateBounds();
		mesh.Optimize();

		return obj;
	}

}
