using KarmaFramework;
using UnityEngine;

/// <summary>
/// The service prefabs the scripts instantiate from Resources: "Prefabs/Misc/Purchaser" (the ticket
/// seller and the in-app test screen) and "Prefabs/Misc/GooglePlayKarma" (the main menu, when online).
/// </summary>
public static class ServicePrefabs
{
    public static void Register()
    {
        Simulation.Build(() =>
        {
            if (Resources.Load<GameObject>("Prefabs/Misc/Purchaser") == null)
            {
                var purchaser = new GameObject("Purchaser");
                purchaser.AddComponent<Purchaser>();
                Simulation.RegisterPrefab("Prefabs/Misc/Purchaser", purchaser);
            }
            if (Resources.Load<GameObject>("Prefabs/Misc/GooglePlayKarma") == null)
            {
                var karma = new GameObject("GooglePlayKarma");
                karma.AddComponent<GooglePlayKarma>();
                Simulation.RegisterPrefab("Prefabs/Misc/GooglePlayKarma", karma);
            }
        });
    }
}
