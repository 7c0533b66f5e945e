/*
 * Swaps the main texture of shared sprite materials between a default texture and higher-detail
 * textures, based on camera zoom and whether the sprites are on screen. Start gathers every
 * tk2dSprite under Holders, skipping those from ExcludeCollections. It groups their renderers by
 * shared material, and names each material after a sprite collection. LoadDef then loads one
 * default texture per material. UpdateLod then runs every frame unless DisableOnPC is set on
 * Windows. It marks each material visible if any of its renderers is seen, picks a level from
 * FollowingCamera.Instance.Zoom, and loads or releases textures per material.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LodManager : MonoBehaviour
{
	[System.Serializable]
	public class LodElement
	{
		public MeshRenderer Rend;
		/// <summary>
		/// Index into _lodMat of the material this renderer shares, filled in Start by MaterialID.
		/// </summary>
		public int Mat;
		
		public LodElement(tk2dSprite sprite)
		{
			Rend = sprite.gameObject.GetComponent<MeshRenderer>();
		}
	};
	
	[System.Serializable]
	public class LodMaterial
	{
		public Material Mat;
		/// <summary>
		/// Recomputed on every UpdateLod pass: true when at least one renderer using Mat was
		/// visible that frame.
		/// </summary>
		public bool Visible;
		/// <summary>
		/// Sprite collection name used to build resource paths; when several sprites share a
		/// material, the last one processed in Start sets it.
		/// </summary>
		public string Name;
		public Texture2D DefaultTexture;
		public Texture2D LoadedTexture;
		public ResourceRequest Req;
		/// <summary>
		/// Level of the texture now on Mat: 0 for DefaultTexture, 1 or 2 for a LoadedTexture from
		/// the 2x or 1x folder.
		/// </summary>
		public int Level;
	};
	
	public List<tk2dSprite> LodSprites = new List<tk2dSprite>();
	public string Path;
	public float MidZoom;
	public float MaxZoom;
	public GameObject[] Holders;
	public bool DisableOnPC;
	public tk2dSpriteCollectionData[] ExcludeCollections;
	
	private LodElement[] _lodEl;
	private LodMaterial[] _lodMat;
	private string _folder = "_4x";
	private string _prefix;
	private int _level;
	
	IEnumerator Start()
	{
		tk2dSprite[] renders;
		
		for(int i = 0; i < Holders.Length; i++)
		{
			renders = Holders[i].GetComponentsInChildren<tk2dSprite>();
			
			for (int j = 0; j < renders.Length; j++)
			{
				if (!SpriteInCollections(renders[j], ExcludeCollections))
				{
					LodSprites.Add(renders[j]);
				}
			}
		}

		// One LodElement per sprite; mats keeps distinct shared materials in first-seen order, and
		// each becomes one LodMaterial.
		_lodEl = new LodElement[LodSprites.Count];
		List<Material> mats = new List<Material>();
		for (int i = 0; i < LodSprites.Count; i++)
		{
			_lodEl[i] = new LodElement(LodSprites[i]);
			if (!mats.Contains(_lodEl[i].Rend.sharedMaterial))
			{
				mats.Add(_lodEl[i].Rend.sharedMaterial);
			}
		}
		
		_lodMat = new LodMaterial[mats.Count];
		
		for (int i = 0; i < mats.Count; i++)
		{
			_lodMat[i] = new LodMaterial();
			_lodMat[i].Mat = mats[i];
		}
		
		for (int i = 0; i < _lodEl.Length; i++)
		{
			// Every renderer's material was added to mats above, so MaterialID finds it here and
			// does not return -1 in this loop.
			_lodEl[i].Mat = MaterialID(_lodMat, _lodEl[i].Rend.sharedMaterial);
			_lodMat[_lodEl[i].Mat].Name = _lodEl[i].Rend.gameObject.GetComponent<tk2dSprite>().Collection.spriteCollectionName;
		}
		
		// Defaults are loaded before UpdateLod starts, because UpdateLod falls back to
		// DefaultTexture.
		yield return StartCoroutine(LoadDef());
		
		Debug.Log("Init lod");
			
		if (DisableOnPC)
		{
			if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor)
			{
				Debug.Log("lod Off");
				yield break;
			}
		}
		
		StartCoroutine(UpdateLod());
	}
	
	private bool SpriteInCollections(tk2dSprite sprite, tk2dSpriteCollectionData[] collections)
	{
		for (int i = 0; i < collections.Length; i++)
		{
			if (sprite.Collection == collections[i])
			{
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Linear search using Material.Equals; returns the first matching index, or -1.
	/// </summary>
	private int MaterialID(LodMaterial[] lodMat, Material mat)
	{
		for (int i = 0; i < lodMat.Length; i++)
		{
			if (lodMat[i].Mat.Equals(mat))
			{
				return i;
			}
		}
		
		return -1;
	}
	
	private IEnumerator LoadDef()
	{
		string folder = "4x/atlas0_";
		string sufix = "_4x";
		
		
		// On Windows with DisableOnPC, the 1x texture becomes the default instead of the 4x one,
		// for example Path + "1x/atlas0_" + Name + "_1x".
		if (DisableOnPC)
		{
			if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor)
			{
				folder = "1x/atlas0_";
				sufix = "_1x";
			}
		}
		for (int i = 0; i < _lodMat.Length; i++)
		{
			_lodMat[i].Req = Resources.LoadAsync<Texture2D>(Path + folder + _lodMat[i].Name + sufix);
			// Textures load one at a time, and each waits frame by frame until its request is
			// done.
			while (!_lodMat[i].Req.isDone)
			{
				yield return null;
			}
			_lodMat[i].DefaultTexture = (Texture2D)_lodMat[i].Req.asset;
			_lodMat[i].Mat.mainTexture = _lodMat[i].DefaultTexture;
		}
	}
	
	private IEnumerator UpdateLod()
	{
		while(true)
		{
			yield return null;
			// Visibility is cleared, then ORed across renderers, so a material counts as visible
			// if any of its sprites is.
			for (int i = 0; i < _lodMat.Length; i++)
			{
				_lodMat[i].Visible = false;
			}
			
			for (int i = 0; i < _lodEl.Length; i++)
			{
				_lodMat[_lodEl[i].Mat].Visible = _lodEl[i].Rend.isVisible || _lodMat[_lodEl[i].Mat].Visible;
			}
			
			_prefix = null;
			_level = 0;
			_folder = "4x";
			
			// With MidZoom 5 and MaxZoom 10, zoom 4 keeps level 0 with no prefix, zoom 7 gives
			// level 1 from "2x", and zoom 12 gives level 2 from "1x". The MaxZoom test runs
			// second, so it overrides the first.
			if (FollowingCamera.Instance.Zoom > MidZoom)
			{
				_level = 1;
				_prefix = "_2x";
				_folder = "2x";
			}
			
			if (FollowingCamera.Instance.Zoom > MaxZoom)
			{
				_prefix = "_1x";
				_level = 2;
				_folder = "1x";
			}
			
			for (int i = 0; i < _lodMat.Length; i++)
			{
				// At level 0, or for a material with no visible sprite, the default texture goes
				// back on and any loaded texture is released, with a frame yielded between steps.
				if (_prefix == null || !_lodMat[i].Visible)
				{
					_lodMat[i].Mat.mainTexture = _lodMat[i].DefaultTexture;
					_lodMat[i].Level = 0;
					if (_lodMat[i].LoadedTexture != null)
					{
						_lodMat[i].LoadedTexture = null;
						yield return null;
						Resources.UnloadAsset(_lodMat[i].Req.asset);
						yield return null;
						Resources.UnloadUnusedAssets();
					}
					continue;
				}
				
				// Loads only when the level changed, so a material at the same level is not
				// reloaded every pass.
				if (_lodMat[i].Level != _level)
				{
					_lodMat[i].Req = Resources.LoadAsync<Texture2D>(Path + _folder + "/atlas0_" + _lodMat[i].Name + _prefix);
				
					while(!_lodMat[i].Req.isDone)
					{
						yield return null;
					}
					_lodMat[i].LoadedTexture = (Texture2D)_lodMat[i].Req.asset;
					_lodMat[i].Mat.mainTexture = _lodMat[i].LoadedTexture;
					_lodMat[i].Level = _level;
				}
				// Yields after each material, so one pass over N materials spans at least N
				// frames.
				yield return null;
			}
		}
	}
}
