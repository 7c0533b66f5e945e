using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using DG.Tweening;

using UnityEngine;

/// <summary>
/// Extension and utility methods shared across the game: math, arrays, tables, transforms, DOTween
/// wrappers for tk2d sprites and mesh merging.
/// </summary>
public static class Helpers
{
	public static float Fraction(this float number)
	{
		// Truncate rounds toward zero, so a negative input gives a negative fraction: -2.75
		// returns -0.75, not 0.25.
		return number - (float)Math.Truncate(number);
	}

	public static bool IsDefault<T>(this T value) where T : struct
	{
		// Uses Equals, so a struct that overrides Equals decides for itself what counts as
		// default.
		bool isDefault = value.Equals(default(T));

		return isDefault;
	}

	/// <summary>
	/// Rands the pos or neg.
	/// </summary>
	/// <returns>Random 1 or -1</returns>
	public static float RandPosOrNeg()
	{
		// Range on floats includes both ends, and exactly 0.5 yields -1, so the split is only near
		// even.
		return UnityEngine.Random.Range(0f, 1f) > 0.5f ? 1f : -1f;
	}	

	public static bool IsEven(int value)
	{
		return (value % 2 == 0);
	}

	public static void InvokeWithChance(Action action, float chance)
	{
		float value = UnityEngine.Random.Range(0f, 1f);
		// A chance of 0 or below never runs the action and a chance above 1 always does; with
		// chance 1 it runs unless Range returns exactly 1.
		if (value < chance)
		{
			// A null action is skipped rather than throwing.
			action.InvokeIfNotNull();
		}
	}

	public static string AddLine(this string str, string nextLine)
	{
		return str + Environment.NewLine + nextLine;
	}

	public static Texture2D LoadPNG(string filePath) {
 
		Texture2D tex = null;
		
		if (System.IO.File.Exists(filePath)) {
			byte[] fileData = System.IO.File.ReadAllBytes(filePath);
			// The 2x2 size is only a placeholder; LoadImage replaces it with the image's real
			// size.
			tex = new Texture2D(2, 2);
			tex.LoadImage(fileData); //..this will auto-resize the texture dimensions.
			return tex;
		} else {
			// A missing file is logged and null is returned, so callers must check the result.
			Debug.Log("File not exist::" + filePath);
		}
		return tex;
	}

	public static string Log(params object[] data)
	{
		System.Text.StringBuilder str = new System.Text.StringBuilder();
		for (int i = 0; i < data.Length; i++)
		{
			// A null entry in data throws here.
			str.Append(data[i].ToString());
			str.Append("\t");
		}
		
		return str.ToString();
	}

	public static Vector2 GetXY(this Vector3 value)
	{
		return new Vector2(value.x, value.y);
	}

	/// <summary>
	/// Adds to or replace table.
	/// </summary>
	/// <param name="table">Table.</param>
	/// <param name="key">Key.</param>
	/// <param name="value">Value.</param>
	public static void AddOrReplace(this Hashtable table, object key, object value)
	{
		// A null table is logged and ignored instead of throwing.
		if (table == null)
		{
			Debug.Log("table is null");
			return;
		}
		// Plain assignment through the indexer would also add or replace; the branch keeps both
		// cases explicit.
		if (table.ContainsKey(key))
		{
			table[key] = value;
		}
		else {
			table.Add(key, value);
		}
	}

	public static object GetOrDef(this Hashtable table, object key, object def)
	{
		// Unlike AddOrReplace, a null table throws here. A key stored with a null value returns
		// null, not def.
		if (table.ContainsKey(key))
		{
			return table[key];
		}
		else {
			return def;
		}
	}

	/// <summary>
	/// Returns a copy of the array with one empty element appended.
	/// </summary>
	/// <returns>The enlarged copy.</returns>
	/// <param name="arraySource">Array source.</param>
	public static T[] AddEmptyElement<T>(this T[] arraySource)
	{
		// The new last slot holds default(T): null for reference types, zero for numbers.
		T[] destinationArray = new T[arraySource.Length + 1];
		for (int i = 0; i < arraySource.Length; i++)
		{
			destinationArray[i] = arraySource[i];
		}

		return destinationArray;
	}

	public static T[] RemoveElementAtIndex<T>(this T[] arraySource, int index)
	{
		// Length is always one less, so an index outside the array still drops the last element,
		// and an empty array throws.
		T[] destinationArray = new T[arraySource.Length - 1];
		int count = 0;

		for (int i = 0; i < arraySource.Length; i++)
		{
			if (i != index)
			{
				destinationArray[count] = arraySource[i];
				count++;
			} 
		}

		return destinationArray;
	}

	public static bool IsSubsetOf<T>(this IEnumerable<T> a, IEnumerable<T> b)
	{
		// Counts repeats: a recipe of two equal items needs two of them.
		return a.GroupBy(x => x).All(g => b.Count(y => EqualityComparer<T>.Default.Equals(y, g.Key)) >= g.Count());
	}

    public static T[] SubArray<T>(this T[] data, int index, int length)
    {
        // Throws if index + length runs past the end of data.
        T[] result = new T[length];
        Array.Copy(data, index, result, 0, length);
        return result;
    }

	public static void SetActiveRadioList(this List<GameObject> list, string objName, bool active)
	{
		for (int i = 0; i < list.Count; ++i)
		{
			// Every object whose name does not match gets the opposite state, so exactly the named
			// one differs from the rest; names compare case-sensitively.
			list[i].SetActive(list[i].name.Equals(objName) ? active : !active);
		}
	}

	public static void SetActiveRadioList(this GameObject[] list, string objName, bool active)
	{
		for (int i = 0; i < list.Length; ++i)
		{
			list[i].SetActive(list[i].name.Equals(objName) ? active : !active);
		}
	}

	public static void SetActiveObjects(this GameObject[] list, bool active)
	{
		for (int i = 0; i < list.Length; ++i)
		{
			// Null slots are logged as errors and skipped so the remaining objects are still set.
			if (list[i] != null)
			{
				list[i].SetActive(active);
			}
			else
			{
				Debug.LogError("ENGINE set active objects is NULL");
			}
		}
	}

	public static void SetActiveObjects(this List<GameObject> list, bool active)
	{
		for (int i = 0; i < list.Count; ++i)
		{
			// Unlike the array overload, a null entry throws here.
			list[i].SetActive(active);
		}
	}

	public static void SetActiveAllList(this List<GameObject> list, bool active)
	{
		for (int i = 0; i < list.Count; ++i)
		{
			list[i].SetActive(active);
		}
	}

	public static Transform MoveToX(this Transform t, float value)
	{
		t.position = new Vector3(value, t.position.y, t.position.z);
		return t;
	}

	public static Transform MoveToY(this Transform t, float value)
	{
		t.position = new Vector3(t.position.x, value, t.position.z);
		return t;
	}

	public static Transform MoveToZ(this Transform t, float value)
	{
		t.position = new Vector3(t.position.x, t.position.y, value);
		return t;
	}

	public static Transform MoveToLocalX(this Transform t, float value)
	{
		t.localPosition = new Vector3(value, t.localPosition.y, t.localPosition.z);
		return t;
	}

	public static Transform MoveToLocalY(this Transform t, float value)
	{
		t.localPosition = new Vector3(t.localPosition.x, value, t.localPosition.z);
		return t;
	}

	public static Transform MoveToLocalZ(this Transform t, float value)
	{
		t.localPosition = new Vector3(t.localPosition.x, t.localPosition.y, value);
		return t;
	}

	public static Transform TranslateX(this Transform t, float value, float duration, Ease ease = Ease.InOutQuad, Action onComplete = null)
	{
		// The target is read once when the tween starts, so later moves of t during the tween are
		// overwritten.
		t.DOMoveX(t.position.x + value, duration).SetEase(ease).OnComplete(() =>
		{
				onComplete.InvokeIfNotNull();
		});
		return t;
	}

	public static Transform TranslateY(this Transform t, float value, float duration, Ease ease = Ease.InOutQuad, Action onComplete = null)
	{
		t.DOMoveY(t.position.y + value, duration).SetEase(ease).OnComplete(() =>
		{
			onComplete.InvokeIfNotNull();
		});
		return t;
	}

	public static Transform TranslateZ(this Transform t, float value, float duration, Ease ease = Ease.InOutQuad, Action onComplete = null)
	{
		t.DOMoveZ(t.position.z + value, duration).SetEase(ease).OnComplete(() =>
		{
			onComplete.InvokeIfNotNull();
		});
		return t;
	}

	public static Transform TranslateToX(this Transform t, float value, float duration, Ease ease = Ease.InOutQuad, Action onComplete = null)
	{
		t.DOMoveX(value, duration).SetEase(ease).OnComplete(() =>
		{
			onComplete.InvokeIfNotNull();
		});
		return t;
	}

	public static Transform TranslateToY(this Transform t, float value, float duration, Ease ease = Ease.InOutQuad, Action onComplete = null)
	{
		t.DOMoveY(value, duration).SetEase(ease).OnComplete(() =>
		{
			onComplete.InvokeIfNotNull();
		});
		return t;
	}

	public static Transform TranslateToZ(this Transform t, float value, float duration, Ease ease = Ease.InOutQuad, Action onComplete = null)
	{
		t.DOMoveZ(value, duration).SetEase(ease).OnComplete(() =>
		{
			onComplete.InvokeIfNotNull();
		});
		return t;
	}

	public static Color SetAlpha(this Color c, float value)
	{
		c = new Color(c.r, c.g, c.b, value);
		return c;
	}

	public static Tweener DoFade(this tk2dBaseSprite sprite, float alpha, float duration, Action onComplete = null, bool disableOnFinish = false)
	{
		// ToAlpha tweens only the alpha channel; rgb stays whatever the sprite has at each step.
		return DOTween.ToAlpha(() => sprite.color, x => sprite.color = x, alpha, duration).OnComplete(() =>
		{
			// The object is deactivated before the callback runs, so onComplete sees it inactive.
			if (disableOnFinish)
			{
				sprite.gameObject.SetActive(false);
			}
			onComplete.InvokeIfNotNull();
		});
	}

	public static Tweener DoFade(this tk2dBaseSprite sprite, float alphaStart, float alphaFinish, float duration, Action onComplete = null, bool disableOnFinish = false)
	{
		// Sets the start alpha at once so the tween does not jump from the sprite's current alpha.
		sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, alphaStart);
		return DOTween.ToAlpha(() => sprite.color, x => sprite.color = x, alphaFinish, duration).OnComplete(() =>
		{
			if (disableOnFinish)
			{
				sprite.gameObject.SetActive(false);
			}
			onComplete.InvokeIfNotNull();
		});
	}

	public static Tweener DoFadeColor(this tk2dSprite sprite, Color color, float duration, Action onComplete = null)
	{
		return DOTween.To(() => sprite.color, x => sprite.color = x, color, duration).OnComplete(() =>
		{
			onComplete.InvokeIfNotNull();
		});
	}

	public static Tweener DoScale(this tk2dSprite sprite, Vector3 scale, float duration = 0.5f, Action onComplete = null)
	{
		return DOTween.To(() => sprite.scale, x => sprite.scale = x, scale, duration).OnComplete(() =>
		{
			onComplete.InvokeIfNotNull();
		});
	}

	public static Tweener DoScale(this tk2dBaseSprite sprite, Vector3 scale, float duration, Action onComplete = null)
	{
		return DOTween.To(() => sprite.scale, x => sprite.scale = x, scale, duration).OnComplete(() =>
		{
			onComplete.InvokeIfNotNull();
		});
	}

	public static tk2dSprite SetColor(this tk2dSprite sprite, Color color)
	{
		sprite.color = color;
		return sprite;
	}

	public static tk2dSprite SetAlpha(this tk2dSprite sprite, float alpha)
	{
		sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, alpha);
		return sprite;
	}

	public static void SetActiveSprites(this tk2dBaseSprite[] sprites, bool active)
	{
		for (int i = 0; i < sprites.Length; i++)
		{
			if (sprites[i] != null)
			{
				sprites[i].gameObject.SetActive(active);
			}
		}
	}

	public static Tweener DoFade(this tk2dBaseSprite[] sprites, float alpha, float duration, Action onComplete = null, bool disableOnFinish = false)
	{
		// The start alpha is taken from the first sprite only, so the array must be non-empty and
		// sprites[0] not null.
		float a = sprites[0].color.a;
		return DOTween.To(() => a, x => a = x, alpha, duration).SetEase(Ease.Linear).OnUpdate(() =>
		{
			for (int i = 0; i < sprites.Length; i++)
			{
				if (sprites[i] != null)
				{
					// Overwrites rgb with white on every sprite, discarding any tint.
					sprites[i].color = new Color(1f, 1f, 1f, a);
				}
			}
		}).OnComplete(() =>
		{
			// Here the callback runs before the sprites are disabled, the reverse of the
			// single-sprite DoFade.
			onComplete.InvokeIfNotNull();
			if (disableOnFinish)
			{
				SetActiveSprites(sprites, false);
			}
		});
	}

	public static Tweener DoFade(this float f, float value, float duration, Action onComplete = null)
	{
		// f is a value parameter, so the tween changes only the captured copy; use OnUpdate or the
		// returned tweener to read it.
		return DOTween.To(() => f, x => f = x, value, duration).OnComplete(() =>
		{
			onComplete.InvokeIfNotNull();
		});
	}

	public static Vector3 DragToWorldPos(Camera cam, DragGesture gest)
	{
		// With z of 0 a perspective camera maps every point to its own position; the result suits
		// an orthographic camera.
		return cam.ScreenToWorldPoint(new Vector3(gest.Position.x, gest.Position.y, 0f));
	}

	public static T Load<T>(string path) where T : UnityEngine.Object
	{
		T obj = Resources.Load<T>(path);
		// Unity's overloaded == also treats a destroyed object as null.
		if (obj == null)
		{
			Debug.LogError("Couldn't load resource '" + typeof(T) + "' with path '" + path + "'");
		}
		return obj;
	}

	public static bool InvokeIfNotNull(this Action act, bool reset = false)
	{
		if (act != null)
		{
			act();
			if (reset)
			{
				// act is a local copy of the delegate, so clearing it does not reach the caller's
				// field or event.
				act = null;
			}
			return true;
		}
		return false;
	}
		
	public static Transform SetPosition(this Transform t, float x, float y, float z, bool local = true)
	{
		if (local)
		{
			t.localPosition = new Vector3(x, y, z);
		}
		else
		{
			t.position = new Vector3(x, y, z);
		}
		return t;
	}

	public static Transform SetDepth(this Transform t, float z, bool local = true)
	{
		if (local)
		{
			t.localPosition = new Vector3(t.localPosition.x, t.localPosition.y, z);
		}
		else
		{
			t.position = new Vector3(t.position.x, t.position.y, z);
		}
		return t;
	}

	public static Transform SetActive(this Transform t, bool active)
	{
        t.gameObject.SetActive(active);
		return t;
	}

    public static bool isNear(this float f, float value, float precision)
    {
		return Mathf.Abs(f - value) < precision;
    }

    public static bool isNearAngle(this float f, float value, float precision)
    {
		// Wraps when f is within precision of 0 or 360, comparing the shortest angular distance
		// between f and value.
		if (f > (360f - precision) || f < precision)
		{
			return ((Mathf.Abs(f - value) < precision) || (Mathf.Abs(Mathf.DeltaAngle(f, value)) < precision));
		}
		else
		{
			return (Mathf.Abs(f - value) < precision);
		}

	}

	/// <summary>
	/// Combines all the meshes (with MeshFilter components) in the children of the
	/// supplied Game Object node (uses GetComponent<MeshFilter>()) and creates a new 'CombinedMesh'
	/// that is attached to the supplied node.
	/// Note that the supplied node does not have to have a MeshFilter attached to it.
	/// Mesh max vertex limit per game object is 65535 in Unity3D.
	/// 
	/// USAGE: 
	/// GameObject aGo = new GameObject( "test_merge" );
	/// aGo.CombineMeshes();
	/// </summary>
	public static Mesh CombineMeshes(this GameObject aGo)
	{
		MeshRenderer[] meshRenderers = aGo.GetComponentsInChildren<MeshRenderer>(false);
	
		//find the number of vertices
		int totalVerts = 0;
		int totalMeshes = 0;
		// Counts vertices first so over-limit or trivial cases return before any child is hidden.
		if (meshRenderers != null && meshRenderers.Length>0)
		{
			foreach(MeshRenderer mr in meshRenderers)
			{
				//find mesh filter
				MeshFilter mf = mr.gameObject.GetComponent<MeshFilter>();
				if (mf != null && mf.sharedMesh != null)
				{
					totalVerts += mf.sharedMesh.vertexCount;
					totalMeshes++;
				}
			}
		}
		if (totalMeshes==0)
		{
			Debug.Log( "No meshes found in children. There's nothing to combine." );
			return null;
		}

		if (totalMeshes==1)
		{
			Debug.Log( "Only 1 mesh found in children. There's nothing to combine." );
			return null;
		}

		// Meshes use 16-bit indices here, so more than 65535 vertices cannot be indexed.
		if (totalVerts > 65535) {
			Debug.Log( "There are too many vertices to combine into 1 mesh (" + totalVerts + "). The max. limit is 65535");
			return null;
		}
		Mesh bigMesh = new Mesh();

		// Vertices are brought into aGo's local space so the merged mesh renders in place under
		// aGo.
		Matrix4x4 worldToLocal = aGo.transform.worldToLocalMatrix;

		List<Vector3> vertices = new List<Vector3>();
		List<Vector3> normals = new List<Vector3>();
		List<Vector2> uv1s = new List<Vector2>();
		List<Vector2> uv2s = new List<Vector2>();

		Dictionary<Material, List<int>> subMeshes = new Dictionary<Material, List<int>>();

		if (meshRenderers != null && meshRenderers.Length>0)
		{
			foreach (MeshRenderer meshRenderer in meshRenderers)
			{
				MeshFilter meshFilter = meshRenderer.gameObject.GetComponent<MeshFilter>();
				if (meshFilter != null && meshFilter.sharedMesh != null)
				{
					MergeMeshInto(meshFilter.sharedMesh, 
						meshRenderer.sharedMaterials, 
						worldToLocal * meshFilter.transform.localToWorldMatrix,
						vertices, normals, uv1s, uv2s, subMeshes);
					// Sources are hidden so they are not drawn twice beside the merged copy; aGo
					// itself stays active.
					if (meshFilter.gameObject != aGo)
						meshFilter.gameObject.SetActive(false);
				}
			}
		}

		bigMesh.vertices = vertices.ToArray();
		// Lists are only assigned when filled; a mix of meshes with and without normals makes
		// that array shorter than vertices, which Unity rejects. Missing uvs are padded.
		if (normals.Count > 0)
			bigMesh.normals = normals.ToArray();
		if (uv1s.Count > 0)
			bigMesh.uv = uv1s.ToArray();
		if (uv2s.Count > 0)
			bigMesh.uv2 = uv2s.ToArray();

		// One submesh per distinct material; children sharing a material end up in the same
		// submesh.
		bigMesh.subMeshCount = subMeshes.Keys.Count;
		Material[] materials = new Material[subMeshes.Keys.Count];
		int m = 0;
		foreach (Material material in subMeshes.Keys)
		{
			materials[m] = material;
			// m is incremented after use, so submesh m matches materials[m].
			bigMesh.SetTriangles( subMeshes[material].ToArray(), m ++);
		} 

		if (meshRenderers != null && meshRenderers.Length>0)
		{
			// Existing MeshRenderer and MeshFilter on aGo are reused, and their mesh and materials
			// are replaced.
			MeshRenderer meshRenderer = aGo.GetComponent<MeshRenderer>();
			if (meshRenderer == null)
				meshRenderer = aGo.AddComponent<MeshRenderer>();
			meshRenderer.sharedMaterials = materials;
			MeshFilter meshFilter = aGo.GetComponent<MeshFilter>();
			if (meshFilter == null)
				meshFilter = aGo.AddComponent<MeshFilter>();
			meshFilter.sharedMesh = bigMesh;
		}
		return bigMesh;
	}

	/// <summary>
	/// Take an input mesh and merge it into the provided mesh collections. 
	/// Will properly merge sub meshes and rearrange triangles, but you must 
	/// provide a way for it to look up and store the results of those merges.
	/// </summary>
	/// <param name="mesh">The mesh to copy from, this is the source.</param>
	/// <param name="transformMatrix">The transform relative to the root of the source mesh. 
	/// This allows us to take the position of the mesh into account when merging it.</param>
	/// <param name="vertices">List to merge vertices into.</param>
	/// <param name="normals">List to merge normals into.</param>
	/// <param name="uv1s">List to merge uv1s into, if any.</param>
	/// <param name="uv2s">List to merge uv2s into, if any.</param>
	/// <param name="subMeshes">Mapping of materials to submeshes, so we can do that merge.</param>
	private static void MergeMeshInto(Mesh meshToMerge, 
		Material [] ms, 
		Matrix4x4 transformMatrix, 
		List<Vector3> vertices, 
		List<Vector3> normals, 
		List<Vector2> uv1s, 
		List<Vector2> uv2s, 
		Dictionary<Material, List<int>> subMeshes)
	{
		if (meshToMerge == null) return;
		//record the progress of the current mesh vertices
		//so we know how much to offset the triangle array by.
		int lastStep = vertices.Count;

		//move all the vertices of the mesh to the centre of our container object.
		Vector3[] toMergeVertices = meshToMerge.vertices;
        for(int i = 0;i<toMergeVertices.Length;++i)
        {
            toMergeVertices[i] = transformMatrix.MultiplyPoint3x4(toMergeVertices[i]);
        }
		vertices.AddRange(toMergeVertices);
		
		//merge the normals so lighting works the same.
		Quaternion invTranspose = Quaternion.LookRotation(transformMatrix.GetColumn(2), transformMatrix.GetColumn(1));
		Vector3[] toMergeNormals = meshToMerge.normals;
		if (toMergeNormals != null && toMergeNormals.Length > 0)
		{
            for (int i = 0; i < toMergeNormals.Length; i++)
            {
                toMergeNormals[i] = invTranspose * toMergeNormals[i];
            }
            normals.AddRange(toMergeNormals);
		}

		//if there was a first uv, merge it into uv1 list.
		Vector2[] uvs = meshToMerge.uv;
		if (uvs != null && uvs.Length > 0)
		{	
			uv1s.AddRange(uvs);
		}
		else
		{
			uv1s.AddRange(new Vector2[toMergeVertices.Length]);
		}

		//merge uv2 too
		uvs = meshToMerge.uv2;
		if (uvs != null && uvs.Length > 0)
		{	
			uv2s.AddRange(uvs);
		}
		else
		{
			uv2s.AddRange(new Vector2[toMergeVertices.Length]);
		}

		//get the number of sub meshes, and merge the 
		//triangle arrays, offset by the container mesh length
		for (int sm = 0; sm < ms.Length; sm ++)
		{
			// Extra materials beyond the mesh's submeshes are ignored, and submeshes without a
			// material are skipped below.
			if (sm<meshToMerge.subMeshCount)
			{
				int[] tris = meshToMerge.GetTriangles(sm);
				if (tris.Length>0)
				{
					// Triangles for a null material are dropped, while their vertices are still
					// merged.
					if (ms[sm] == null)
						continue;
					if (!subMeshes.ContainsKey(ms[sm]))
						subMeshes.Add(ms[sm], new List<int>());
					List<int> mappedSubMesh = subMeshes[ms[sm]];
					for (int i = 0; i < tris.Length; i ++)
						tris[i] += lastStep;
					mappedSubMesh.AddRange(tris);
				}
			}
		}

	}

}
