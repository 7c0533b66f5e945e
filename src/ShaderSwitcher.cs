/*
 * Groups materials under a name so that a shader, color or float can be applied to all of a
 * group's materials in one call. Awake builds a name list that runs in parallel with Groups, so
 * name-based calls resolve a name to the same index that the int overloads take directly.
 * Materials are added at run time through AddMaterialToGroup, and a material already in a group is
 * not added again.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShaderSwitcher : MonoBehaviour
{
    [System.Serializable]
    public class ShaderGroup
    {
        public string Name;
        public Shader[] Shaders;
        public string[] MaterialTag;

        /// <summary>
        /// Filled at run time by AddMaterialToGroup; Shaders is indexed by the shaderId passed to
        /// Switch.
        /// </summary>
        public List<Material> Materials = new List<Material>();
    }


    public static ShaderSwitcher Instance;
	public ShaderGroup[] Groups;

    /// <summary>
    /// Index i holds Groups[i].Name. With duplicate names, IndexOf resolves to the first match.
    /// </summary>
    List<string> _lookupList;

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }

    }

    public void Awake()
    {
        Instance = this;
       // Name lookups depend on this list, so those calls only work after Awake has run.
       _lookupList = new List<string>(Groups.Length);
       for (int i = 0; i < Groups.Length; i++)
       {
           _lookupList.Add(Groups[i].Name);
       }
    }

    public void Switch(int shaderId, int group)
    {
        // Unlike the name overload, this loop does not skip null materials.
        for (int i = 0; i < Groups[group].Materials.Count; ++i)
        {
            Groups[group].Materials[i].shader = Groups[group].Shaders[shaderId];
        }
    }

    public void Switch(int shaderId, string groupName)
    {
        // An unknown name gives -1, and Groups[-1] throws IndexOutOfRangeException.
        int indx = _lookupList.IndexOf(groupName);
        for (int i = 0; i < Groups[indx].Materials.Count; ++i)
        {
            if (Groups[indx].Materials[i] != null)
            {
                Groups[indx].Materials[i].shader = Groups[indx].Shaders[shaderId];
            }
        }
    }

    public void SetColor(int colorId, Color color, int group)
    {
        for (int i = 0; i < Groups[group].Materials.Count; ++i)
        {
            Groups[group].Materials[i].SetColor(colorId, color);
        }
    }

    public void SetColor(string colorProp, Color color, string groupName)
    {
        int indx = _lookupList.IndexOf(groupName);

        for (int i = 0; i < Groups[indx].Materials.Count; ++i)
        {
            Groups[indx].Materials[i].SetColor(colorProp, color);
        }
    }

    public void SetFloat(int floatId, float val, int group)
    {
        for (int i = 0; i < Groups[group].Materials.Count; ++i)
        {
            Groups[group].Materials[i].SetFloat(floatId, val);
        }
    }

    public void SetFloat(string floatName, float val, int group)
    {
        for (int i = 0; i < Groups[group].Materials.Count; ++i)
        {
            Groups[group].Materials[i].SetFloat(floatName, val);
        }
    }

    /// <summary>
    /// Sets the float on every group.
    /// </summary>
    public void SetFloat(string floatName, float val)
    {
        // Goes through the int overload, so each group is addressed by its position.
        for (int i = 0; i < Groups.Length; ++i)
        {
            SetFloat(floatName, val, i);
        }
    }

    public void AddMaterialToGroup(string groupName, Material newMat)
    {
        int indx = _lookupList.IndexOf(groupName);
        // The check compares with Equals, so adding the same material twice leaves one entry.
        if (!isGroupContainMaterial(indx, newMat))
        {
            Groups[indx].Materials.Add(newMat);
        }
    }

    public bool HasGroupWithName(string name)
    {
        return _lookupList.Contains(name);
    }

    public int GetGroupId(string groupName)
    {
        return _lookupList.IndexOf(groupName);
    }

    bool isGroupContainMaterial(int groupId, Material mat)
    {
        for (int i = 0; i < Groups[groupId].Materials.Count; ++i)
        {
            if (Groups[groupId].Materials[i].Equals(mat))
            {
                return true;
            }
        }
        return false;
    }
}
