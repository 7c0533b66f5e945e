/*
 * Swaps 2D textures by camera zoom and visibility. While the following camera moves, Update copies
 * the zoom factor into each group and calls UpdateGroup. UpdateGroup picks a size tier, and on a
 * tier change it starts an async Resources load. Delay then waits until the load is done, puts the
 * new texture on the first renderer's shared material and unloads the old one.
 */
using System;
using UnityEngine;

public class Lod2d : MonoBehaviour
{
    public LodGroup2d[] LodGroups;
    public tk2dCamera Cam;
    public bool UseLod;

    private void Update()
    {
        // Groups update only while the camera is moving; a stopped camera keeps its current
        // textures.
        if (!FollowingCamera.Instance.IsMoving)
        {
            return;
        }
        for (int i = 0; i < LodGroups.Length; i++)
        {
            LodGroups[i].Zoom = Cam.ZoomFactor;
            LodGroups[i].UpdateGroup();
        }
    }

    [Serializable]
    public class LodGroup2d
    {
        public MeshRenderer[] Rend;
        
        public float ZoomLevel = 1;
        public string Path;
        public float Zoom;
        
        private bool _visible = true;

        private bool _loading;
        

        public bool Visible
        {
            get { return _visible; }
            set
            {
                if (_visible != value)
                {
                    _visible = value;
                }
            }
        }

        public bool isVisible
        {
            get
            {
                // Any single visible renderer makes the group visible. An empty Rend array yields
                // false.
                for (var i = 0; i < Rend.Length; i++)
                {
                    if (Rend[i].isVisible)
                    {
                        return true;
                    }
                }
                return false;

            }
        }

        /// <summary>
        /// _size starts at x1, the enum's default, so a visible group zoomed past ZoomLevel loads
        /// nothing until it has moved to another tier.
        /// </summary>
        private Sizes _size;

        public enum Sizes
        {
            x1,
            x2,
            x4
        }

        

        public void UpdateGroup()
        {
            Visible = isVisible;
            // Visibility is refreshed first, but no tier change starts while a load is pending;
            // the callback clears _loading.
            if (_loading)
            {
                return;
            }
            if (_visible)
            {
                // Visible and past ZoomLevel uses Path, visible at or below it uses Path + "_2x",
                // and hidden uses Path + "_4x". For example, with ZoomLevel 1, Zoom 1.5 loads Path
                // and Zoom 0.8 loads Path_2x.
                if (Zoom > ZoomLevel)
                {
                    if (_size != Sizes.x1)
                    {
                        _size = Sizes.x1;
                        _loading = true;
                        var r = Resources.LoadAsync<Texture2D>(GetPath(Path, Zoom));
                        Delay.Instance.InvokeWaitUntil(() =>
                        {
                            var old = Rend[0].sharedMaterial.mainTexture;
                            // This writes to sharedMaterial, so every renderer using that material
                            // shows the new texture, not only Rend[0].
                            Rend[0].sharedMaterial.mainTexture = r.asset as Texture2D;
                            _loading = false;
                            // The old texture is released only after the new one has been
                            // assigned.
                            Resources.UnloadAsset(old);
                        }, () => { return !r.isDone; });
                    }
                }
                else if (_size != Sizes.x2)
                {
                    _size = Sizes.x2;
                    _loading = true;
                    var r = Resources.LoadAsync<Texture2D>(GetPath(Path, Zoom));
                    Delay.Instance.InvokeWaitUntil(() =>
                    {
                        var old = Rend[0].sharedMaterial.mainTexture;
                        Rend[0].sharedMaterial.mainTexture = r.asset as Texture2D;
                        _loading = false;
                        Resources.UnloadAsset(old);
                    }, () => { return !r.isDone; });
                }
            }
            else if (_size != Sizes.x4)
            {
                _size = Sizes.x4;
                _loading = true;
                var r = Resources.LoadAsync<Texture2D>(Path + "_4x");
                Delay.Instance.InvokeWaitUntil(() =>
                {
                    var old = Rend[0].sharedMaterial.mainTexture;
                    Rend[0].sharedMaterial.mainTexture = r.asset as Texture2D;
                    _loading = false;
                    Resources.UnloadAsset(old);
                }, () => { return !r.isDone; });
            }
        }


        private string GetPath(string path, float zoom)
        {
            return zoom > ZoomLevel ? path : path + "_2x";
        }
    }
}
