/*
 * Switches floor objects on and off from scene state. Each Step names a scene state and lists
 * objects together with the active flag each gets when that state is true. Refresh runs once after
 * Globals finishes loading and again on every scene-state change. It walks Steps in order, so a
 * later true step wins for any object two steps share.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FloorController : MonoBehaviour
{
    [Serializable]

    public class Step
    {
        public string Name;
        /// <summary>
        /// FloorAreas and States are parallel lists matched by index. AddEmptyItem and RemoveItemAt
        /// change both lists together to keep their lengths equal.
        /// </summary>
        public List<GameObject> FloorAreas = new List<GameObject>();
        public List<bool> States = new List<bool>();


        public void AddEmptyItem()
        {
            FloorAreas.Add(null);
            States.Add(false);
        }

        public void RemoveItemAt(int index)
        {
            FloorAreas.RemoveAt(index);
            States.RemoveAt(index);
        }
    }

    public List<Step> Steps = new List<Step>();

    private void OnEnable()
    {
        SceneEventsManager.OnChangedSceneState += Refresh;
    }

    private void OnDisable()
    {
        SceneEventsManager.OnChangedSceneState -= Refresh;
    }
    
	private IEnumerator Start ()
	{
        yield return StartCoroutine(Globals.Instance.WaitForLoad ());
        Refresh();
    }

    public virtual void Refresh()
    {
        for (int i = 0; i < Steps.Count; i++)
        {
            // A step whose state is false is skipped, and its objects keep whatever state they
            // already had.
            if (SceneEventsManager.Instance.GetState(Steps[i].Name))
            {
                for (int j = 0; j < Steps[i].FloorAreas.Count; j++)
                {
                    Steps[i].FloorAreas[j].SetActive(Steps[i].States[j]);
                }
            }
        }

    }

    [ContextMenu("Clear")]
    private void Clear()
    {
        Steps.Clear();
    }
}
