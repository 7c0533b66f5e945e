/*
 * Stores a component's tags as ids into TagManager's list, offset by one: 0 means an empty slot
 * and a value n means TagManager.Tags[n - 1]. Tag names are turned into ids through TagManager, so
 * TagManager.Instance must be set first.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class Tag : MonoBehaviour
{
	public List<int> TagIds = new List<int>();

	public bool HasTag(string tagName)
	{
		for(int i=0; i<TagIds.Count;i++)
		{
            // Skips empty slots, which keeps the minus-one lookup below in range.
            if (TagIds[i] == 0)
                continue;
            if (TagManager.Instance.Tags[TagIds[i] - 1].Equals(tagName))
				return true;

		}
        return false;
	}
    public void SetFirstTag(string tagName)
    {
        SetTag(0, tagName);
    }

	public string GetFirstTag()
	{
		return GetTag(0);
	}

	void SetTag(int id, string tagName)
	{
       // This assigns by index and does not grow the list, so TagIds must already hold an element
       // at that position.
       TagIds[id] =  TagManager.Instance.GetTagId(tagName) + 1;
	}

	string GetTag(int tagId)
	{
		// Returns an empty string when the slot is past the list end or holds 0.
		if(TagIds.Count>tagId && TagIds[tagId] != 0)
		return TagManager.Instance.Tags[TagIds[tagId]-1];

		return string.Empty;
	}

    

	[ContextMenu("Test")]
	void Test()
	{
        Debug.Log("test:" + GetFirstTag());
	}

}
