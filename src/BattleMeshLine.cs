/*
 * Draws grid lines as thin quad bands, with a diamond marker at every distinct endpoint.
 * CreateMesh chooses as origin the largest-y position among the segments' start points and gathers
 * the unique endpoints. CreatePolygon builds one four-vertex quad per MeshLineData, shifted to the
 * side its EGridDir names, and CreatePointPolygon builds one diamond quad per endpoint. Both
 * meshes use positions relative to that origin: the band object sits at the origin under parentObj
 * with depth as z, and the marker object sits at zero inside the band object, so both line up on
 * the grid.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using VelveRix;

/// <summary>
/// マップのポリゴン表示.
/// </summary>
public class BattleMeshLine {
	/// <summary>
	/// One segment between two grid indices, with gridLine.x as the start and gridLine.y as the
	/// end, plus the side on which its band is drawn.
	/// </summary>
	[Serializable]
	public class MeshLineData {
		public Vector2i gridLine;
		public EGridDir dir = EGridDir.eCenter;
		public MeshLineData(int terX, int terY, EGridDir d) {
			gridLine = new Vector2i(terX, terY);
			dir = d;
		}
	}

	/// <summary>
	/// eCenter straddles the segment; eUp and eDown push the band by thickness along y, and eLeft
	/// and eRight push it along x.
	/// </summary>
	public enum EGridDir {
		eCenter,
		eUp,
		eDown,
		eLeft,
		eRight,
	}
	/// <summary>
	/// Material for the line bands; m_MatPoint is the one for the endpoint diamonds.
	/// </summary>
	private Material m_MatLine = null;

	private Material m_MatPoint = null;

	public BattleMeshLine(Material matLine, Material matPoint) {
		m_MatLine = matLine;
		m_MatPoint = matPoint;
	}

	/// <summary>
	/// ポリゴン生成
	/// </summary>
	public GameObject CreateMesh(
		BattleGrid battleGrid, string nm,
		List<MeshLineData> gridList, float thickness, float size,
		GameObject parentObj, float depth) {
		//点が絡む可能性もあるため、点の情報もやる
		//基準位置を割り出す.
		Dictionary<int, bool> pointDict = new Dictionary<int, bool>();
		// With an empty gridList the loop never runs, so basePos keeps y at float.MinValue and
		// both meshes are built from empty arrays.
		Vector2 basePos = new Vector2(0, float.MinValue);
		for (int i = 0; i < gridList.Count; ++i) {
			Vector2 p = battleGrid.GetGridPos(gridList[i].gridLine.x);
			if (p.y > basePos.y) {
				basePos = p;//極大値を採用
			}
			// Used as a set, so an endpoint shared by several segments gets one diamond.
			pointDict[gridList[i].gridLine.x] = true;
			pointDict[gridList[i].gridLine.y] = true;
		}

		GameObject obj = CreatePolygon(
			battleGrid,
			nm, 
			basePos,
			gridList,
			thickness,
			m_MatLine);
		obj.layer = parentObj.layer;
		obj.transform.SetParent(parentObj.transform, false);
		obj.transform.localPosition = new Vector3(basePos.x, basePos.y, depth);

		GameObject pt = CreatePointPolygon(
			battleGrid,
			nm + "Point",
			basePos,
			pointDict,
			size,
			m_MatPoint);
		pt.layer = parentObj.layer;
		// Parenting the markers to the band object at zero gives them the same origin and depth as
		// the bands.
		pt.transform.SetParent(obj.transform, false);
		pt.transform.localPosition = Vector3.zero;
		return obj;
	}

	private GameObject CreatePolygon(
		BattleGrid battleGrid,
		string objName,
		Vector2 basePos,
		List<MeshLineData> gridList,
		float thickness,
		Material sharedMaterial) {

		GameObject obj = new GameObject(objName);
		MeshRenderer r = obj.AddComponent<MeshRenderer>();
		r.material = sharedMaterial;
		r.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
		r.receiveShadows = false;

		MeshFilter mf = obj.AddComponent<MeshFilter>();
		mf.mesh = new Mesh();
		Mesh mesh = mf.sharedMesh;
		mesh.name = objName;

		// Each segment owns four consecutive vertices: 0 and 1 are start and end on one side of
		// the band, and 2 and 3 are start and end on the other.
		int vertexCount = gridList.Count * 4;
		Vector3[] vertices = new Vector3[vertexCount];
		//頂点座標はグリッドから取得する
		int __vertexCtr = 0;
		foreach (var gridData in gridList) {
			Vector2 gridPos1 = battleGrid.GetGridPos(gridData.gridLine.x) - basePos;
			Vector2 gridPos2 = battleGrid.GetGridPos(gridData.gridLine.y) - basePos;

			switch(gridData.dir) {
				case EGridDir.eCenter:
					// eCenter moves the ends by half the thickness to each side, perpendicular to
					// the segment, so the band is centred on it.
					Vector2 lineDir = (gridPos2 - gridPos1).normalized;
					// Example: from (0,0) to (2,0) with thickness 0.2, lineDir is (1,0) and
					// lineOfs is (0,0.1), giving (0,0.1), (2,0.1), (0,-0.1) and (2,-0.1). If both
					// ends coincide, normalized yields zero and all four vertices collapse onto
					// the point.
					Vector2 lineOfs = new Vector2(-lineDir.y, lineDir.x) * (thickness / 2);
					vertices[__vertexCtr]     = new Vector3(gridPos1.x + lineOfs.x, gridPos1.y + lineOfs.y);
					vertices[__vertexCtr + 1] = new Vector3(gridPos2.x + lineOfs.x, gridPos2.y + lineOfs.y);
					vertices[__vertexCtr + 2] = new Vector3(gridPos1.x - lineOfs.x, gridPos1.y - lineOfs.y);
					vertices[__vertexCtr + 3] = new Vector3(gridPos2.x - lineOfs.x, gridPos2.y - lineOfs.y);
					break;
				case EGridDir.eUp:
					// The raised pair is stored as 0,1 for a left-to-right segment and as 2,3 for
					// a right-to-left one, so triangles 0,1,2 and 2,1,3 turn the same way in both
					// cases. Example: (0,0) to (2,0) with thickness 1 gives (0,1), (2,1), (0,0),
					// (2,0).
					if (gridPos1.x <= gridPos2.x) {
						vertices[__vertexCtr]     = new Vector3(gridPos1.x  , gridPos1.y + thickness);
						vertices[__vertexCtr + 1] = new Vector3(gridPos2.x  , gridPos2.y + thickness);
						vertices[__vertexCtr + 2] = new Vector3(gridPos1.x  , gridPos1.y);
						vertices[__vertexCtr + 3] = new Vector3(gridPos2.x  , gridPos2.y);
					} else {
						vertices[__vertexCtr]     = new Vector3(gridPos1.x  , gridPos1.y);
						vertices[__vertexCtr + 1] = new Vector3(gridPos2.x  , gridPos2.y);
						vertices[__vertexCtr + 2] = new Vector3(gridPos1.x  , gridPos1.y + thickness);
						vertices[__vertexCtr + 3] = new Vector3(gridPos2.x  , gridPos2.y + thickness);
					}
					break;
				case EGridDir.eDown:
					// The same swap as eUp, mirrored: for a left-to-right segment the lowered pair
					// is 2,3, otherwise it is 0,1.
					if (gridPos1.x <= gridPos2.x) {
						vertices[__vertexCtr]     = new Vector3(gridPos1.x  , gridPos1.y);
						vertices[__vertexCtr + 1] = new Vector3(gridPos2.x  , gridPos2.y);
						vertices[__vertexCtr + 2] = new Vector3(gridPos1.x  , gridPos1.y - thickness);
						vertices[__vertexCtr + 3] = new Vector3(gridPos2.x  , gridPos2.y - thickness);
					} else {
						vertices[__vertexCtr]     = new Vector3(gridPos1.x  , gridPos1.y - thickness);
						vertices[__vertexCtr + 1] = new Vector3(gridPos2.x  , gridPos2.y - thickness);
						vertices[__vertexCtr + 2] = new Vector3(gridPos1.x  , gridPos1.y);
						vertices[__vertexCtr + 3] = new Vector3(gridPos2.x  , gridPos2.y);
					}
					break;
				case EGridDir.eLeft:
					// The band is shifted left by thickness, with no reordering by direction;
					// eRight below shifts it right the same way.
					vertices[__vertexCtr]     = new Vector3(gridPos1.x - thickness, gridPos1.y);
					vertices[__vertexCtr + 1] = new Vector3(gridPos2.x - thickness, gridPos2.y);
					vertices[__vertexCtr + 2] = new Vector3(gridPos1.x            , gridPos1.y);
					vertices[__vertexCtr + 3] = new Vector3(gridPos2.x            , gridPos2.y);
					break;
				case EGridDir.eRight:
					vertices[__vertexCtr]     = new Vector3(gridPos1.x            , gridPos1.y);
					vertices[__vertexCtr + 1] = new Vector3(gridPos2.x            , gridPos2.y);
					vertices[__vertexCtr + 2] = new Vector3(gridPos1.x + thickness, gridPos1.y);
					vertices[__vertexCtr + 3] = new Vector3(gridPos2.x + thickness, gridPos2.y);
					break;
			}
			__vertexCtr += 4;
		}
		mesh.vertices = vertices;

		//UV情報
		Vector2[] uv = new Vector2[vertexCount];
		// Every vertex uses uv (0,1), so the whole band samples a single point of the texture.
		for(int i = 0; i < vertexCount; i+=4) {
			uv[i+0] = new Vector2(0, 1);
			uv[i+1] = new Vector2(0, 1);
			uv[i+2] = new Vector2(0, 1);
			uv[i+3] = new Vector2(0, 1);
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

		//最終的な頂点の数はboxになるので
		int[] triangles = new int[gridList.Count * 6];
		//四角形は左下、左上、右下の順番で設定して、2回目は同じ位置
		//右上、右下、左上の順番で設定
		__vertexCtr = 0;
		// Example: the second segment (i = 1) writes 4,5,6 and 6,5,7, and the two triangles share
		// the 5-6 edge.
		for(int i = 0; i < gridList.Count; ++i) {
			triangles[i * 6]     = __vertexCtr;
			triangles[i * 6 + 1] = __vertexCtr + 1;
			triangles[i * 6 + 2] = __vertexCtr + 2;
			triangles[i * 6 + 3] = __vertexCtr + 2;
			triangles[i * 6 + 4] = __vertexCtr + 1;
			triangles[i * 6 + 5] = __vertexCtr + 3;
			__vertexCtr += 4;
		}
		mesh.triangles = triangles;

		// RecalculateNormals overwrites the normals set above, while the vertex colours stay
		// white.
		mesh.RecalculateNormals();
		mesh.RecalculateBounds();
		mesh.Optimize();

		return obj;
	}

	private GameObject CreatePointPolygon(BattleGrid battleGrid, string objName, Vector2 basePos, Dictionary<int, bool> pointDict, float size, Material sharedMaterial) {

		GameObject obj = new GameObject(objName);
		MeshRenderer r = obj.AddComponent<MeshRenderer>();
		r.sharedMaterial = sharedMaterial;
		r.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
		r.receiveShadows = false;

		MeshFilter mf = obj.AddComponent<MeshFilter>();
		mf.mesh = new Mesh();
		Mesh mesh = mf.sharedMesh;
		mesh.name = objName;

		// Each point gets four vertices forming a diamond: below, left, above and right of it at
		// distance size. Example: a point at (1,1) with size 0.5 gives (1,0.5), (0.5,1), (1,1.5)
		// and (1.5,1).
		int vertexCount = pointDict.Count * 4;
		Vector3[] vertices = new Vector3[vertexCount];
		//頂点座標はグリッドから取得する
		int __vertexCtr = 0;
		foreach (var v in pointDict) {
			Vector2 pos = battleGrid.GetGridPos(v.Key) - basePos;
			vertices[__vertexCtr]     = new Vector3(pos.x        , pos.y - size);
			vertices[__vertexCtr + 1] = new Vector3(pos.x - size , pos.y);
			vertices[__vertexCtr + 2] = new Vector3(pos.x        , pos.y + size);
			vertices[__vertexCtr + 3] = new Vector3(pos.x + size , pos.y);
			__vertexCtr += 4;
		}
		mesh.vertices = vertices;

		//UV情報
		Vector2[] uv = new Vector2[vertexCount];
		for (int i = 0; i < vertexCount; i += 4) {
			// The texture square is laid on the diamond with bottom at (0,0), left at (0,1), top
			// at (1,1) and right at (1,0). Every second point, in dictionary order, gets its u
			// mirrored.
			if (i / 4 % 2 == 0) {
				uv[i + 0] = new Vector2(0, 0);
				uv[i + 1] = new Vector2(0, 1);
				uv[i + 2] = new Vector2(1, 1);
				uv[i + 3] = new Vector2(1, 0);
			} else {
				uv[i + 0] = new Vector2(1, 0);
				uv[i + 1] = new Vector2(1, 1);
				uv[i + 2] = new Vector2(0, 1);
				uv[i + 3] = new Vector2(0, 0);
			}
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
			normals[i] = new Vector3(0, 0, -1.0f);
		}
		mesh.normals = normals;

		int[] triangles = new int[pointDict.Count * 6];
		__vertexCtr = 0;
		// The diamond is split along its bottom-top diagonal into triangles 0,1,2 and 2,3,0. For
		// the second point (i = 1) these are 4,5,6 and 6,7,4.
		for (int i = 0; i < pointDict.Count; ++i) {
			triangles[i * 6]     = __vertexCtr;
			triangles[i * 6 + 1] = __vertexCtr + 1;
			triangles[i * 6 + 2] = __vertexCtr + 2;
			triangles[i * 6 + 3] = __vertexCtr + 2;
			triangles[i * 6 + 4] = __vertexCtr + 3;
			triangles[i * 6 + 5] = __vertexCtr + 0;
			__vertexCtr += 4;
		}
		mesh.triangles = triangles;

		mesh.RecalculateNormals();
		mesh.RecalculateBounds();
		mesh.Optimize();

		return obj;
	}
}
