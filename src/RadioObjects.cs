/*
 * Switches a list of GameObjects on and off by name through Helpers, and finds one of them by its
 * exact name.
 */
using UnityEngine;
using System.Collections.Generic;

public class RadioObjects : MonoBehaviour {
	
	// Это объекты которые нужно включать\выключать в зависимости от имени
	public List<GameObject> Objects = new List<GameObject>();
	
	public void SetActiveRadio(string objName, bool active = true){
		Helpers.SetActiveRadioList(Objects, objName, active);
	}
	
	public void SetActiveAll(bool active){
		Helpers.SetActiveAllList(Objects, active);
	}
	
	public GameObject FindObject(string objName){
		// Returns the first object whose name matches exactly, or null if none does.
		return Objects.Find(x => x.name.Equals(objName));
	}
}
