/*
 * Puts a texture on this object's MeshRenderer shared material when enabled and can release it on
 * disable or when a named scene event becomes true. The texture comes from PNG bytes, a loaded
 * prefab's TexRefsHolder, or raw PVRTC data. If it ends up null, a coroutine retries every frame,
 * and LateUpdate writes the texture back to the material every frame.
 */
using System.Collections;
using UnityEngine;

public class SingleMovie : MonoBehaviour
{
    /// <summary>
    /// OnlyLoad skips unloading on disable, and OnlyUnload skips loading on enable.
    /// </summary>
    public enum Behaviours
    {
        Default,
        OnlyLoad,
        OnlyUnload
    };

    public enum LoadTypes
    {
        Png,
        Tex,
        Raw
    }

    public string Path;
    public LoadTypes LoadType = LoadTypes.Png;

    public Behaviours CurrentBehaviour = Behaviours.Default;
    public string UnloadEvent;

    public bool EnableStandalone = false;

    Texture2D _tex;
    MeshRenderer _rend;
    Object _holder;
    
    private void OnEnable()
    {
        if (!string.IsNullOrEmpty(UnloadEvent))
        {
            // Removing before adding keeps a single subscription when the object is enabled again.
            SceneEventsManager.OnChangedSceneState -= OnSceneEvent;
            SceneEventsManager.OnChangedSceneState += OnSceneEvent;
        }

        Debug.Log("Enable single movie object::" + Path + "::" + LoadType); 

        if (CurrentBehaviour == Behaviours.OnlyUnload)
        {
            return;
        }

        if (LoadType == LoadTypes.Png)
        {
            var someData = Helpers.Load<TextAsset>(Path);

            // The 1x1 size is a placeholder, because LoadImage resizes the texture to the image.
            _tex = new Texture2D(1, 1, TextureFormat.ARGB32, false, true);
            _tex.LoadImage(someData.bytes);
        }
        else if(LoadType == LoadTypes.Tex)
        {
            _holder = Resources.Load(Path);
            // This texture belongs to the loaded prefab, so Unload does not destroy it.
            _tex = (_holder as GameObject).GetComponent<TexRefsHolder>().Textures[0];
        }
        else if(LoadType == LoadTypes.Raw)
        {
            var rawTextData = Helpers.Load<TextAsset>(Path);
            
            // The raw bytes must match a 2048x2048 PVRTC RGBA4 layout with no mipmaps.
            // Apply(false, true) uploads the data and makes the texture no longer readable.
            _tex = new Texture2D(2048, 2048, TextureFormat.PVRTC_RGBA4, false, true);
            _tex.LoadRawTextureData(rawTextData.bytes);
            _tex.Apply(false, true);
        }

        _rend = GetComponent<MeshRenderer>();
        _rend.sharedMaterial.mainTexture = _tex;

        if (_tex == null)
        {
            Debug.LogError("Texture not loaded:" + name);
            StartCoroutine(Load());
        }
        else
        {
            _rend.sharedMaterial.mainTexture = _tex;
            Delay.Instance.InvokeUntil(() =>
            {
                _rend.sharedMaterial.mainTexture = _tex;
                Debug.Log("Textureloaded:" + _tex.name);
            },
                () => { return _rend.sharedMaterial.mainTexture == null;});
            
        }
    }

    void LateUpdate()
    {
        // Keeps the texture on the shared material even if other code replaces it.
        if (_tex != null && _rend != null)
        {
            
            _rend.sharedMaterial.mainTexture = _tex;
        }
    }

    IEnumerator Load()
    {
        int tryCount = 0;
        // Yields one frame per failed attempt and gives no up-limit on tries.
        while (_tex == null)
        {
            tryCount++;
            Debug.LogError("Try load texture::" + Path + "::" + tryCount);
            _tex = Helpers.Load<Texture2D>(Path);
           
            Debug.Log("Try load result::" + _tex);

            yield return null;
        }

        var rend = GetComponent<MeshRenderer>();
        while (rend.sharedMaterial.mainTexture == null)
        {
            rend.sharedMaterial.mainTexture = _tex;
            yield return null;
        }
    }
    
    
    void OnDisable()
    {
        if (CurrentBehaviour == Behaviours.OnlyLoad)
        {
            return;
        }
        Unload();
    }

    void Unload()
    {
        var rend = GetComponent<Renderer>();
        if (rend != null && rend.sharedMaterial != null)
        {
            rend.sharedMaterial.mainTexture = null;
        }
        
        // Only textures made here with new Texture2D are destroyed.
        if (_tex != null && (LoadType == LoadTypes.Png || LoadType == LoadTypes.Raw))
        {
            Destroy(_tex);
        }
        _tex = null;
    }

    void OnDestroy()
    {
        SceneEventsManager.OnChangedSceneState -= OnSceneEvent;
    }

    void OnSceneEvent()
    {
        // GetState indexes by position in Events, so an UnloadEvent missing from that list throws.
        // Once the state is true, the handler unsubscribes and unloads a single time.
        if (SceneEventsManager.Instance.GetState(UnloadEvent))
        {
            SceneEventsManager.OnChangedSceneState -= OnSceneEvent;
             Unload();
        }
    }
}
