/*
 * Keeps the ordered list of tag names that Tag ids point into, and exposes the component as a
 * static Instance from Start until it is disabled.
 */
using System.Collections.Generic;
using UnityEngine;

    public class TagManager : MonoBehaviour
    {
        public static TagManager Instance;

        public List<string> Tags = new List<string>();

        private void Start()
        {
            Instance = this;
        }

        private void OnDisable()
        {
            Instance = null;
        }

        /// <summary>
        /// A linear search returns the first matching index; an unknown name logs an error and
        /// returns 0, the same index as the first tag.
        /// </summary>
        public int GetTagId(string tagName)
        {
            for (int i = 0; i < Tags.Count; i++)
            {
                if (Tags[i].Equals(tagName)) 
                    return i;
            }
            Debug.LogError("Tag with name:"+tagName+", not finded");
            return 0;
        }
    }
