using System.Reflection;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// location2_2 (location2's cave, come back to from location8's portal) as a player plays it, as
/// its scene file holds it: Pip at location2's arrival place (-9.22, -3.71) on location2's floor
/// (x -10 to 9), with the big Pip of the arrival shrinking onto him; location2's camera borders
/// and drag, its right border where location2's prick leaves it (6); the rope 4 quest
/// bubble of the rock puzzle, wired to the cave's misc controller (L2MiscController.PlayPipNo),
/// whose DeleteSavesAfterLoc2 the arrival's end calls, so that location3, reached again, plays
/// its portal anew and clears the later branches. LocationScenes.Build calls it after the intros.
/// </summary>
public static class Location2_2Play
{
    public static readonly Vector3 PipPlace = new Vector3(-9.22f, -3.71f, 0f);

    public static void Build(GameObject enter)
    {
        CS_loc2_2_Arrive arrive = enter.GetComponent<Enter_Location2_2>().Arrive;
        Object.FindObjectOfType<Pip>().transform.position = PipPlace;
        arrive.Return.transform.position = PipPlace - new Vector3(16.755f, -5.92f, 0f);

        var floor = new GameObject("Floor");
        floor.tag = "Floor";
        floor.transform.position = new Vector3(0f, -4f, 0f);
        floor.AddComponent<BoxCollider2D>().size = new Vector2(30f, 1.6f);
        floor.AddComponent<FloorArea>().Clamp = new Vector2(-10f, 9f);
        new GameObject("WasdController").AddComponent<WasdController>().FloorTapZones = new[] { floor };

        FollowingCamera camera = Object.FindObjectOfType<FollowingCamera>();
        camera.transform.position = new Vector3(-6f, -2f, -500f);
        camera.DragDropEnabled = true;
        camera.ComebackSpeed = 1f;
        camera.LeftBorder = Border("CameraLeftBorder", -12f, 0f);
        camera.RightBorder = Border("CameraRightBorder", 6f, 0f);
        camera.TopBorder = Border("CameraTopBorder", 0f, 3f);
        camera.BottomBorder = Border("CameraBottomBorder", 0f, -6f);
        camera.ToughLeftBorder = Border("CameraToughLeftBorder", -14f, 0f);
        camera.ToughRightBorder = Border("CameraToughRightBorder", 16f, 0f);
        camera.ToughTopBorder = Border("CameraToughTopBorder", 0f, 8f);
        camera.ToughBottomBorder = Border("CameraToughBottomBorder", 0f, -8f);
        camera.LevelBorders = new Vector4(-14f, -8f, 16f, 8f);

        var misc = new GameObject("L2MiscController").AddComponent<L2MiscController>();
        var rope = SceneData.Child(arrive.PuzzleRocks.gameObject, "RopeFall4").AddComponent<CS_RopeFall4>();
        arrive.PuzzleRocks.RopeFall4 = rope;
        GameObject quest = SceneData.Child(rope.gameObject, "QuestRope4ClickBubble");
        quest.transform.position = new Vector3(5f, 0.5f, -1f);
        quest.AddComponent<BoxCollider2D>().size = new Vector2(1.5f, 1.5f);
        rope.QuestRope4ClickBubble = quest.AddComponent<ClickBubble>();
        rope.QuestRope4ClickBubble.AnyDistance = true;
        misc.RopeQuestCB = rope.QuestRope4ClickBubble;
        Event(typeof(ClickBubble), rope.QuestRope4ClickBubble, "_onClick").AddListener(misc.PlayPipNo);
        Event(typeof(CutsceneBase), arrive, "_onCutsceneEnd").AddListener(misc.DeleteSavesAfterLoc2);
    }

    private static UnityEvent Event(System.Type type, Component owner, string field)
    {
        return (UnityEvent)type.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
    }

    private static Transform Border(string name, float x, float y)
    {
        var border = new GameObject(name);
        border.transform.position = new Vector3(x, y, 0f);
        return border.transform;
    }
}
