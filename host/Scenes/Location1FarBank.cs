using UnityEngine;

/// <summary>
/// Location1's far bank, from the tentacle's ferry on, as its scene file holds it: the cross areas
/// that keep taps on the bank Pip is not on from walking him there, the hand at x 9.5 (its clips:
/// it brings Pip back, idles, is pricked, carries him off, with or without the rollers, and puts
/// the rollers on him) with its bubbles (carry me off, put the rollers on, carry me off in
/// rollers), the rollers' sprite, and the spiky plant at x 6 with its clips and bubbles (speak,
/// speak again, roar, eat, speak after the roar, plant it back), each wired to its cutscene; a
/// bubble that the cutscene it starts points at as the next one is enabled with it. Pip's steps.
/// LocationScenes.Build calls Build for location1 after the puzzles.
/// </summary>
public static class Location1FarBank
{
    public static void Build(GameObject enter)
    {
        SceneData.AddSceneStates("RollersOnPip");
        new GameObject("PipCreepSfx").AddComponent<PipCreepSfxLoc1>();
        TentakleController tentacle = Object.FindObjectOfType<TentakleController>();
        tentacle.CrossAreaLeft = Location2Play.Box(tentacle.gameObject, "CrossAreaLeft", new Vector3(-11f, -1.5f, -0.5f), new Vector2(22f, 3f));
        tentacle.CrossAreaLeft.SetActive(false);
        tentacle.CrossAreaRight = Location2Play.Box(tentacle.gameObject, "CrossAreaRight", new Vector3(13f, -1.5f, -0.5f), new Vector2(18f, 3f));
        tentacle.CrossAreaRight.SetActive(false);
        Object.FindObjectOfType<CS_RoarAndRelease>().CrossAreaRight = tentacle.CrossAreaRight;
        Object.FindObjectOfType<HelpWalkController>().TeaseCB = tentacle.ClickBubbleTease;

        GameObject root = SceneData.Child(enter, "FarBank");
        MultiObjectAnimation hand = Location2Play.Moa(root, "Hand", new Vector3(9.5f, -1f, 0f),
            new[] { "HandIdle", "HandToScene", "HandPrick", "HandFromScene", "FromSceneRollers" }, new[] { "PipUseRollers" });
        var toScene = SceneData.Child(root, "CS_HandToScene").AddComponent<CS_HandToScene>();
        toScene.Hand = hand;
        enter.GetComponent<Enter_Location1>().Cutscene_ToScene = toScene;

        ClickBubble fromSceneBubble = tentacle.ClickBubbleHandFromScene = Location2Play.Bubble(root, "HandFromSceneClickBubble", new Vector3(9.5f, 1f, -1f));
        ClickBubble useRollersBubble = Location2Play.Bubble(root, "HandUseRollersClickBubble", new Vector3(9.5f, 1f, -1f));
        ClickBubble rollersBubble = Location2Play.Bubble(root, "HandFromSceneRollersClickBubble", new Vector3(9.5f, 1f, -1f));
        ClickBubble toPlant = Location2Play.Bubble(root, "ToPlantClickBubble", new Vector3(6f, 1f, -1f));

        var rollers = SceneData.Child(root, "RollersOnPip").AddComponent<RollersOnPip>();
        rollers.RollerSprite = SceneData.Child(rollers.gameObject, "RollerSprite").AddComponent<tk2dSprite>();
        rollers.RollerSprite.gameObject.SetActive(false);
        rollers.FromScene = fromSceneBubble;
        rollers.FromSceneWithRollers = rollersBubble;
        rollers.UseRollersClickBubble = useRollersBubble;

        var fromScene = SceneData.Child(root, "CS_HandFromScene").AddComponent<CS_HandFromScene>();
        fromScene.Hand = hand;
        fromScene.ToPlantClickBubble = toPlant;
        fromScene.HandFromSceneClickBubble = fromSceneBubble;
        Location2Play.Wire(fromSceneBubble, fromScene);
        var useRollers = SceneData.Child(root, "CS_UseRollers").AddComponent<CS_UseRollers>();
        useRollers.Hand = hand;
        useRollers.ToPlantClickBubble = toPlant;
        useRollers.HandUseRollersClickBubble = useRollersBubble;
        useRollers.HandFromSceneRollers = rollersBubble;
        useRollers.Rollers = rollers;
        Location2Play.Wire(useRollersBubble, useRollers);
        var fromSceneRollers = SceneData.Child(root, "CS_HandFromSceneRollers").AddComponent<CS_HandFromSceneRollers>();
        fromSceneRollers.Hand = hand;
        fromSceneRollers.Rollers = rollers;
        Location2Play.Wire(rollersBubble, fromSceneRollers);

        Plant(root, toPlant, fromSceneBubble, useRollersBubble);
    }

    /// <summary>The spiky plant, its talks, the roar, eating it and planting it back.</summary>
    private static void Plant(GameObject root, ClickBubble toPlant, ClickBubble fromScene, ClickBubble useRollers)
    {
        MultiObjectAnimation plant = Location2Play.Moa(root, "Shipastik", new Vector3(6f, -1f, 0f),
            new[] { "ShipastikIdle", "ShipastikNo1", "ShipastikNo2", "ShipastikRoar", "ShipastikIdle2", "ShipastikPipEat", "ToPlantShipastik" }, new[] { "ShipastikGodRay" }, "ShipastikSoul");
        ClickBubble first = Location2Play.Bubble(root, "ShipastikFirstSpeakClickBubble", new Vector3(5.5f, 1f, -1f));
        first.Enabled = true;
        ClickBubble second = Location2Play.Bubble(root, "ShipastikSecondSpeakClickBubble", new Vector3(5.5f, 1f, -1f));
        ClickBubble roar = Location2Play.Bubble(root, "ShipastikRoarClickBubble", new Vector3(6.5f, 1.5f, -1f));
        ClickBubble eat = Location2Play.Bubble(root, "ShipastikEatClickBubble", new Vector3(6.5f, 1.5f, -1f));
        ClickBubble third = Location2Play.Bubble(root, "ShipastikSpeakThirdClickBubble", new Vector3(5.5f, 1f, -1f));

        var firstSpeak = SceneData.Child(root, "CS_ShipastikFirstSpeak").AddComponent<CS_ShipastikFirstSpeak>();
        firstSpeak.Shipastik = plant;
        firstSpeak.FirstSpeakClickBubble = first;
        firstSpeak.SecondSpeakClickBubble = second;
        firstSpeak.RoarClickBubble = roar;
        Location2Play.Wire(first, firstSpeak, second);
        var secondSpeak = SceneData.Child(root, "CS_ShipastikSecondSpeak").AddComponent<CS_ShipastikSecondSpeak>();
        secondSpeak.Shipastik = plant;
        Location2Play.Wire(second, secondSpeak);
        var roarCs = SceneData.Child(root, "CS_ShipastikRoar").AddComponent<CS_ShipastikRoar>();
        roarCs.Shipastik = plant;
        roarCs.SecondSpeakClickBubble = second;
        roarCs.RoarClickBubble = roar;
        roarCs.EatClickBubble = eat;
        roarCs.ThirdSpeakClickBubble = third;
        Location2Play.Wire(roar, roarCs, third);
        var thirdSpeak = SceneData.Child(root, "CS_ShipastikSpeakThird").AddComponent<CS_ShipastikSpeakThird>();
        thirdSpeak.Shipastik = plant;
        Location2Play.Wire(third, thirdSpeak);
        var eatCs = SceneData.Child(root, "CS_ShipastikEat").AddComponent<CS_ShipastikEat>();
        eatCs.Shipastik = plant;
        eatCs.EatClickBubble = eat;
        eatCs.SpeakThirdClickBubble = third;
        eatCs.ToPlantClickBubble = toPlant;
        eatCs.HandFromSceneClickBubble = fromScene;
        eatCs.HandUseRollersClickBubble = useRollers;
        eatCs.PlayPosition = 5f;
        Location2Play.Wire(eat, eatCs);
        var plantCs = SceneData.Child(root, "CS_ShipastikPlant").AddComponent<CS_ShipastikPlant>();
        plantCs.Shipastik = plant;
        plantCs.ToPlantClickBubble = toPlant;
        plantCs.FirstSpeakClickBubble = first;
        plantCs.HandFromSceneClickBubble = fromScene;
        plantCs.HandUseRollersClickBubble = useRollers;
        Location2Play.Wire(toPlant, plantCs);
    }
}
