/*
 * Gives an animated tk2d sprite a copy of each sprite collection's material, using NewShader.
 * Start splits the default clip into frame ranges by collection and clones one material for each.
 * LateUpdate assigns the material whose range holds PreviousFrame, and fills in a missing main
 * texture from the animator's own renderer.
 */
using System.Collections.Generic;
using UnityEngine;

public class CloneMaterial : MonoBehaviour {
    public struct Matkey
    {
        public Material Mat;
        public int Key;
        public int LastFrame;
    }

    public Shader NewShader;
    public tk2dSpriteAnimator Animator;
    
    private Renderer _rend;
    private Material _mat;
    private List<Matkey> _keys = new List<Matkey>();

    void Start()
    {
        _rend = GetComponent<Renderer>();
        // Ranges assume a collection's frames sit together. Frames A,A,A,B,B give keys {0,3} and
        // {3,5}, since count is that collection's total number of frames in the clip.
        for (int i = 0; i <= Animator.DefaultClip.frames.Length;)
        {
            if (i >= Animator.DefaultClip.frames.Length)
                break;
            var spriteCollection = Animator.DefaultClip.frames[i].spriteCollection;
            var count = SpritesCount(spriteCollection);

            _keys.Add(new Matkey()
            {
                Mat = CloneMaterialFromSpriteCollection(spriteCollection, NewShader),
                Key = i,
                LastFrame = i+count
            });
            i += count;
        }
    }

    void LateUpdate()
    {
        if (!Animator.Playing && _rend.isVisible)
            return;

        for (int i = 0; i < _keys.Count; i++)
        {
            if (Animator.PreviousFrame >= _keys[i].Key && Animator.PreviousFrame < _keys[i].LastFrame)
            {
                _mat = _keys[i].Mat;
                _rend.sharedMaterial = _mat;
                break;
            }
        }

        if (_mat == null) return;

        if (_rend.sharedMaterial.mainTexture == null)
        {
            _rend.sharedMaterial.mainTexture = Animator.AnimMeshRenderer.sharedMaterial.mainTexture;
        }
    }

    private int SpritesCount(tk2dSpriteCollectionData sc)
    {
        int count = 0;
        for (int i = 0; i < Animator.DefaultClip.frames.Length; i++)
        {
            if (Animator.DefaultClip.frames[i].spriteCollection == sc)
                count++;
        }
        return count;
    }

    Material CloneMaterialFromSpriteCollection(tk2dSpriteCollectionData scData, Shader newShader)
    {
        if (scData.materials.Length > 0 && scData.materials[0] != null)
        {
            Material mat;
            // new Material copies the source, so changing the shader leaves the sprite
            // collection's shared material untouched.
            mat = new Material(scData.materials[0]);
            mat.shader = newShader;
            return mat;
        }
        else
        {
            Debug.LogError("SpriteCollection::" + scData.name + ":: null materials");
            return null;
        }
    }
}
