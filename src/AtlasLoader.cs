/*
 * Waits for Globals to report bundles loaded, then gives each entry of LoadableCollections the
 * texture named "atlas0_" plus the collection's name. That texture comes from the level bundle
 * selected through BundlesMatch. At the end it sets Globals.Instance.AtlasesLoaded and deactivates
 * its own object.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class AtlasLoader : MonoBehaviour {

	public string[] LoadBundles;

	/// <summary>
	/// BundlesMatch[i] is the index into LoadBundles for LoadableCollections[i]. A negative value
	/// skips that collection.
	/// </summary>
	public int[] BundlesMatch;

	public List<tk2dSpriteCollectionData> ManualAddCollections = new List<tk2dSpriteCollectionData>();

	public List<tk2dSpriteCollectionData> LoadableCollections = new List<tk2dSpriteCollectionData>();

	IEnumerator Start()
	{
		Debug.Log("Wait loading bundles");
		while(!Globals.Instance.BundlesLoaded)
		{
			yield return new WaitForEndOfFrame();
		}

		Debug.Log("Start loading atlases");

		for(int i = 0; i < LoadableCollections.Count; i++)
		{
			if(BundlesMatch[i] < 0 || LoadableCollections[i] == null) continue;

			var atlasName = "atlas0_" + LoadableCollections[i].name;
			AssetBundle atlasBundle = null;
			Debug.Log("Try get bundle::" + LoadBundles[BundlesMatch[i]]);
			Globals.Instance.LevelBundles.TryGetValue(LoadBundles[BundlesMatch[i]], out atlasBundle);
			Debug.Log("Try get bundle 2::" + LoadBundles[BundlesMatch[i]]);
			var atlasTexture = atlasBundle.LoadAsset<Texture2D>(atlasName);
			Debug.Log("Try get bundle 3::" + LoadBundles[BundlesMatch[i]]);


			// Only the first material of the collection receives the texture.
			LoadableCollections[i].materials[0].mainTexture = atlasTexture;
		}


		Debug.Log("Atlases loaded");


		yield return new WaitForEndOfFrame();


		Globals.Instance.AtlasesLoaded = true;

		gameObject.SetActive(false);
	}
}
