/*
 * Moves this object to Target's x and y plus Offset every frame, keeping its own z.
 */
using UnityEngine;

public class LinkTransform : MonoBehaviour {

    public Transform Target;
    public Vector2 Offset;

    private Transform _t;

    private void Start()
    {
        _t = transform;
    }

    private void Update()
    {
        _t.position = new Vector3(Target.position.x + Offset.x, Target.position.y + Offset.y, _t.position.z);
    }
}
