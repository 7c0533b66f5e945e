/*
 * Holds the names of analytics events as public static strings, grouped into game start, story
 * progress through locations, puzzles, the portal and elevator, the ticket seller, and in-app
 * purchase results. The fields are not const or readonly, so any code can reassign a name at
 * runtime and every later reader sees the new value.
 */
using UnityEngine;

public static class AnalyticsEvents {
	/// <summary>
	/// Most values are spaced, readable phrases; GameStart, LoadFromCard, OpenLocation and RateMe
	/// are single camel-case words instead.
	/// </summary>
	public static string EVENT_GAME_START_FIRST = "Start game first time";
	public static string EVENT_GAME_START = "GameStart";
	public static string EVENT_LOAD_CARD = "LoadFromCard";
	public static string EVENT_OPEN_LOCATION = "OpenLocation";
	public static string EVENT_RATEME = "RateMe";

	public static string EVENT_GOT_OUT_OF_EGG = "Got out of egg";
	public static string EVENT_OTHER_SIDE = "Got on the other side";
	public static string EVENT_ENTER_LOCATION_FIRST_TIME = "Enter to location first time";
	public static string EVENT_TO_LOC2_WITH_SPIKE = "Enter to location 2 with spike";
	public static string EVENT_ASS_PRICK = "Pip prick ass";

	public static string EVENT_SUMMON_GURU = "Summon guru";
	
	public static string EVENT_START_ROCKS_PUZZLE = "Start rocks puzzle";
	public static string EVENT_FINISH_ROCKS_PUZZLE = "Finish rocks puzzle";

	public static string EVENT_OBTAIN_ASTRAL = "Pip obtain astral";
	public static string EVENT_GURU_SPEAK_WITH_ASTRAL = "Guru speak with astral";

	public static string EVENT_THROUGH_PORTAL = "Flew through the portal";
	public static string EVENT_ARRIVED_HANDLE = "Arrived handle";

	public static string EVENT_SUMMON_ELEVATOR = "Summon elevator";
	public static string EVENT_FLY_FROM_LOCATION3 = "Fly from location 3";

	public static string EVENT_BILLETER_APPEAR = "Billeter appear";
	public static string EVENT_BUY_TICKET = "Buy ticket";		

	/// <summary>
	/// Each purchase outcome has its own name: success, failure and cancellation.
	/// </summary>
	public static string EVENT_INAPP_SUCCESSFUL = "Successful purchase";
	public static string EVENT_INAPP_FAIL = "Purchase fail";
	public static string EVENT_INAPP_CANCELED = "Purchase cancelled";

}
