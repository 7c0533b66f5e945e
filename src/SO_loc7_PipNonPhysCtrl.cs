/*
 * Every frame while Pip is active, places Pip on the ground below by raycasting and tilts it to
 * match the slope, without using physics.
 */
using UnityEngine;

public class SO_loc7_PipNonPhysCtrl : MonoBehaviour
{
    public LayerMask Mask;
    public float Shift;

    private void Update()
    {
        if (!Pip.Instance.isActive)
        {
            return;
        }
        // Two downward rays, 10 units long and limited to Mask, start 0.25 to the left and right
        // of Pip and 0.7 below it.
        var hit = Physics2D.Raycast(new Vector2(Pip.Instance.transform.position.x - 0.25f, Pip.Instance.transform.position.y - 0.7f), -Vector2.up, 10f, (int)Mask);
        var hit2 = Physics2D.Raycast(new Vector2(Pip.Instance.transform.position.x + 0.25f, Pip.Instance.transform.position.y - 0.7f), -Vector2.up, 10f, (int)Mask);

        // Each normal's angle from up is signed by the normal's x, so a normal leaning right gives
        // a negative angle. Rotation uses the average of the two; height follows the left hit plus
        // Shift.
        float angle = -Mathf.Sign(hit.normal.x) * Vector2.Angle(hit.normal, Vector2.up);
        float angle2 = -Mathf.Sign(hit2.normal.x) * Vector2.Angle(hit2.normal, Vector2.up);

        Pip.Instance.transform.rotation = Quaternion.Euler(0, 0, (angle + angle2) * 0.5f);
        Pip.Instance.transform.position = new Vector3(Pip.Instance.transform.position.x, hit.point.y + Shift, Pip.Instance.transform.position.z);
    }
}
