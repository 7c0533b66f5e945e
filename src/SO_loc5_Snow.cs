/*
 * Keeps three tiled snow layers under the camera by leapfrogging tiles. Start aligns the holder
 * with the camera and records that x as _stepPos. Whenever the moving camera gets a full 20 units
 * past it, the step moves 20 and the farthest tile on the trailing side of each array jumps 60
 * units ahead. Once the camera is past x 85, the tiles stay put.
 */
using UnityEngine;

public class SO_loc5_Snow : MonoBehaviour
{

    public Transform[] SnowBig;
    public Transform[] SnowMed;
    public Transform[] SnowSmall;
    float _stepPos;
    bool _step;
    float _width = 20f;

    // Use this for initialization
    void Start()
    {
        _stepPos = FollowingCamera.Instance.transform.position.x;
        Helpers.MoveToX(transform, _stepPos);
    }

    // Update is called once per frame
    void Update()
    {
        if (!FollowingCamera.Instance.IsMoving)
        {
            return;
        }
        if (FollowingCamera.Instance.transform.position.x > 85)
        {
            return;
        }

        // Example: with _stepPos 0 and tiles at -20, 0 and 20, the camera reaching 20 sets
        // _stepPos to 20 and moves the -20 tile to 40. At most one step happens per frame.
        if (FollowingCamera.Instance.transform.position.x >= _stepPos + _width)
        {
            _stepPos += _width;
        
            Transform tBig = GetLeft(SnowBig);
            Helpers.MoveToX(tBig, tBig.position.x + _width * 3f);


            Transform tMed = GetLeft(SnowMed);
            Helpers.MoveToX(tMed, tMed.position.x + _width * 3f);

            Transform tSmall = GetLeft(SnowSmall);
            Helpers.MoveToX(tSmall, tSmall.position.x + _width * 3f);
            return;
        }

        if (FollowingCamera.Instance.transform.position.x <= _stepPos - _width)
        {
            _stepPos -= _width;

            Transform tBig = GetRight(SnowBig);
            Helpers.MoveToX(tBig, tBig.position.x - _width * 3f);


            Transform tMed = GetRight(SnowMed);
            Helpers.MoveToX(tMed, tMed.position.x - _width * 3f);

            Transform tSmall = GetRight(SnowSmall);
            Helpers.MoveToX(tSmall, tSmall.position.x - _width * 3f);
        }
    }

    /// <summary>
    /// Linear scan for the smallest x, where ties keep the earlier index; the array needs at least
    /// one element.
    /// </summary>
    Transform GetLeft(Transform[] snowArr)
    {
        int index = 0;
        for (int i = 1; i < snowArr.Length; i++)
        {
            if (snowArr[i].position.x < snowArr[index].position.x)
            {
                index = i;
            }
        }
        return snowArr[index];
    }

    Transform GetRight(Transform[] snowArr)
    {
        int index = 0;
        for (int i = 1; i < snowArr.Length; i++)
        {
            if (snowArr[i].position.x > snowArr[index].position.x)
            {
                index = i;
            }
        }
        return snowArr[index];
    }
}
