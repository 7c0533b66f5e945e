/*
 * Shows an IMGUI window of debug saves read from the DebugSaves folder under the save root. Each
 * save appears as a card with its screenshot, id, creation time and location, and the list can be
 * filtered by location toggles. OnOff shows or hides the window, blocks game mouse input while it
 * is open, and reloads the list. A card's Load button sets Depo's debug-load fields and loads that
 * save's scene; X deletes the save folder and reloads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class DebugLoadManager : MonoBehaviour {

	public enum LocationSort {
		All,Loc1,Loc2,Loc3,Loc4,Loc5,Loc6_1,Loc6_2,Loc7_1,Loc7_2,Loc8
	}

	public class DebugSaveData {
		public Texture2D ScreenShot;
		public string SaveTime;
		public int Id;
		public string Location;
	}

	/// <summary>
	/// Set by the lazy Instance getter and cleared in OnDestroy, so a destroyed manager is
	/// recreated on the next access.
	/// </summary>
	public static DebugLoadManager _instance = null;	
	
	public List<DebugSaveData> _debugSaves = new List<DebugSaveData>();

	public Vector2 ScrollPosition;

	private bool _showWindow;
	/// <summary>
	/// The initializer reads the screen size when the component is created; OnOff recomputes it
	/// each time it is called.
	/// </summary>
	private Rect _windowRect = new Rect(20, 20, Screen.width - 40, Screen.height - 40);

	public LocationSort LocSort;
	/// <summary>
	/// One flag per LocationSort value. LocSortNames maps the same index to the location string
	/// stored in saves, so both arrays must keep the enum's order; for example, Loc6_1 maps to
	/// "location6".
	/// </summary>
	private bool[] LocSortValues = new bool[11];
	private string[] LocSortNames = new string[] {
		"all", "location1", "location2", "location3", "location4", "location5",
		"location6", "location6_2", "location7", "location7_2", "location8"
	};

	private Vector2 _cardsOnScreen;



	private float _vSbarValue = 0.0f;
	private const float cardWidth = 300f;
	private const float cardHeight = 110f;
	private const float cardPad = 5f;

	public static DebugLoadManager Instance {
		get {
			if (_instance == null) {
				_instance = (new GameObject("DebugLoadManager")).AddComponent<DebugLoadManager>();
			}
			return _instance;
		}
	}

	void OnDestroy() {
		if (_instance == this) {
			_instance = null;
		}
	}

	public void OnOff() {
		_windowRect = new Rect(20, 20, Screen.width - 40, Screen.height - 40);
		_showWindow = !_showWindow;
		InputController.Instance.DisableMouse = _showWindow;
		if (_showWindow) {
			LocSort = LocationSort.All;
			for (int i = 0; i < LocSortValues.Length; i++) {
				LocSortValues[i] = false;
			}
			LocSortValues[0] = true;
			FetchDebugSaves();
		}
	}

	void OnGUI() {
		if (_showWindow) {
			_windowRect = GUI.Window(0, _windowRect, WindowFunction, "Load");
		}
	}

	void WindowFunction(int windowID) {
		for (int i = 0; i < LocSortValues.Length; i++) {
			// Works like radio buttons. Clicking the active toggle returns false and changes
			// nothing, so one toggle always stays selected. Only a newly checked toggle reloads
			// the list, and only one change is handled per frame.
			bool b1 = GUI.Toggle(new Rect(5f + 65f * i, 15f, 60f, 20f), LocSortValues[i], Enum.GetName(typeof(LocationSort), i));
			if (b1 && (LocSort != (LocationSort)i)) {
				for (int j = 0; j < LocSortValues.Length; j++) {
					LocSortValues[j] = false;
				}
				LocSort = (LocationSort)i;
				LocSortValues[i] = true;
				_debugSaves.Clear();
				FetchDebugSaves();
				// The list is reloaded in full, then narrowed to saves whose Location equals the
				// selected name.
				if (LocSort != LocationSort.All) {
					string str = LocSortNames[(int)LocSort];
					List<DebugSaveData> saves = new List<DebugSaveData>();
					for (int j = 0; j < _debugSaves.Count; j++) {
						if (_debugSaves[j].Location == str) {
							saves.Add(_debugSaves[j]);
						}
					}
					_debugSaves = saves;
				}
				break;
			}
		}			


		// The scrollbar runs from 0 to 100 and is read below as a fraction of the scrollable
		// height.
		_vSbarValue = GUI.VerticalScrollbar(new Rect(_windowRect.x + _windowRect.width - 50, 40f, 20f, _windowRect.height - 50f), _vSbarValue, 1f, 0f, 100f);

		// Example: a 1280-wide screen fits floor(1180 / 305) = 3 cards per row. Ten saves make
		// ceil(10 / 3) = 4 rows. On a 720-high screen, the scroll at value 100 is |4 * 115 - 720 +
		// 125| = 135.
		var cardsOnScreen = Mathf.Floor((Screen.width - 100) / (cardWidth + 5f));
		var cardLines = Mathf.Ceil(_debugSaves.Count / cardsOnScreen) ;
		var cardScroll = Mathf.Abs((cardLines * (cardHeight + 5f) - Screen.height + 125) * (_vSbarValue * 0.01f));		

		for (int i = 0; i < _debugSaves.Count; i++) {					
			var pos = GetCell(i, (int)cardsOnScreen);
			DrawDebugLoadCard(i, pos.x, pos.y, -cardScroll);
		}		
	}

	/// <summary>
	/// Maps a list index to a column and row. Index 7 with width 3 gives column 1, row 2.
	/// </summary>
	Vector2 GetCell(int linePos, int width) {
		float x = (float)linePos % width;
		float y = Mathf.Floor(linePos / width);
		return new Vector2(x, y);
	}

	void DrawDebugLoadCard(int id, float x, float y, float scroll) {		
		float cellWidth = cardWidth + cardPad;
		float cellHeight = cardHeight + cardPad;
		float screenX = cellWidth * x;
		float screenY = cellHeight * y + 50f + scroll;
		GUI.Box(new Rect(5f + screenX, 5f + screenY, cardWidth, cardHeight), _debugSaves[id].Id.ToString());
		GUI.DrawTexture(new Rect(10f + screenX, 10f + screenY, 170f, 100f), _debugSaves[id].ScreenShot);
		// The label subtracts 100 from the folder id, while the box title shows the raw id. Folder
		// 105 appears as ID 5.
		GUI.Label(new Rect(185f + screenX, 10f + screenY, 100f, 25f), "ID: " + (_debugSaves[id].Id - 100).ToString());
		GUI.Label(new Rect(185f + screenX, 30f + screenY, 100f, 20f), _debugSaves[id].SaveTime);
		GUI.Label(new Rect(185f + screenX, 50f + screenY, 100f, 20f), _debugSaves[id].Location);
		if (GUI.Button(new Rect(185f + screenX, 85f + screenY, 50f, 20f), "Load")) {
			Debug.Log("press load::" + _debugSaves[id].Id);
			Depo.DebugLoad = true;
			Depo.DebugLoadId = _debugSaves[id].Id;
			// The Depo fields are set before the scene load, so code running in the new scene can
			// see which save to restore.
			Globals.Instance.LoadScene(_debugSaves[id].Location);
		}
		if (GUI.Button(new Rect(270f + screenX, 85f + screenY, 20f, 20f), "X")) {
			Debug.Log("press del::" + _debugSaves[id].Id);
			// Deletes the save's whole folder recursively, then rebuilds the list from disk.
			DirectoryInfo d = new DirectoryInfo(SaveManager.Instance.GetRootSaveFolder + "DebugSaves/" + _debugSaves[id].Id.ToString() + "/");
			if (d.Exists) d.Delete(true);
			_debugSaves.Clear();
			FetchDebugSaves();
		}
	}		

	/// <summary>
	/// Each folder name must parse as an int, and each folder must hold screenshot.png and
	/// WorldData.sav; the location is the LastLevel stored in that world data.
	/// </summary>
	void FetchDebugSaves() {
		_debugSaves.Clear();
		var debugPath = SaveManager.Instance.GetRootSaveFolder + "DebugSaves/";
		var debugFolders = Directory.GetDirectories(debugPath);
		foreach (var folder in debugFolders) {
			DebugSaveData data = new DebugSaveData();
			data.ScreenShot = Helpers.LoadPNG(folder + "/screenshot.png");
			// Only the time of day from the folder's creation time is kept.
			data.SaveTime = Directory.GetCreationTime(folder).ToLongTimeString();
			data.Id = int.Parse(Path.GetFileName(folder));
			data.Location = (BinarySaver.Load(folder + "/WorldData.sav", typeof(SaveManager.WorldData)) as SaveManager.WorldData).LastLevel;
			_debugSaves.Add(data);
			Debug.Log("LOCAL= Screenshot path::" + folder + "/screenshot.png , ___ScreenShot::" + data.ScreenShot + ", ___SaveTime::" + data.SaveTime + ", ___Id::" + data.Id + ", ___Location" + data.Location);
		}
	}
}
