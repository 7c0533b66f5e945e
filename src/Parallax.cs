/*
 * Positions physical and astral background layers from the main camera's offset to InitCamPos,
 * also in edit mode. Each layer is placed at its Value plus the offset scaled per axis by Sens,
 * plus WorldShift, and keeps its own z.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class Parallax : MonoBehaviour
{
    public static Parallax Instance;
    public Transform BlackHolder;
    public List<ParallaxLayer> AstralLayers;
    public List<ParallaxLayer> PhysLayers;
    public Vector3 InitCamPos;
    public Vector2 WorldShift = Vector2.zero;
    public float Coef = 1f;

    private Transform _camT;

	private void Awake()
    {
        Instance = this;
        _camT = Camera.main.transform;
    }

    private void OnDisable()
    {
        Instance = null;
    }

	private void Update()
    {
        // If the camera moved +10 on x and Coef is 1, dist.x is -10, so a layer with Sens.x 0.5,
        // Value 0 and WorldShift 0 goes to x = -5.
        Vector3 dist = (InitCamPos - _camT.position)*Coef;

        for (int i = 0; i < PhysLayers.Count; i++)
        {
            var position2 = PhysLayers[i].Value + new Vector2(dist.x * PhysLayers[i].Sens.x, dist.y * PhysLayers[i].Sens.y);
            PhysLayers[i].Layer.position = new Vector3(WorldShift.x + position2.x, WorldShift.y + position2.y, PhysLayers[i].Layer.position.z);
        }

        for (int i = 0; i < AstralLayers.Count; i++)
        {
            var pos = AstralLayers[i].Value + new Vector2(dist.x * AstralLayers[i].Sens.x, dist.y * AstralLayers[i].Sens.y);
            AstralLayers[i].Layer.position = new Vector3(WorldShift.x + pos.x, WorldShift.y + pos.y, AstralLayers[i].Layer.position.z);
        }
    }

    [System.Serializable]
    public class ParallaxLayer
    {
        public Transform Layer;
        public Vector2 Sens;
        public Vector2 Value;

        /// <summary>
        /// Value is left at zero, so the layer's base position is the origin unless it is set
        /// later.
        /// </summary>
        public ParallaxLayer(Transform layer, Vector2 sens)
        {
            Layer = layer;
            Sens = sens;
        }
    }
}
