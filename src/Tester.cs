/*
 * Records taps, drags and Astral calls, each stamped with a frame counter that Update advances
 * once per frame. With Record set, OnEnable subscribes to the input controller's tap and drag
 * events, and OnDisable removes them. Save writes the three lists as binary files in the Saves
 * folder under persistentDataPath. Without Record, Start runs TestProcess instead. The object
 * persists across scene loads.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Random = UnityEngine.Random;

public class Tester : MonoBehaviour
{
    [Serializable]
    public struct TapFrame
    {
        public int Frame;
        public float TapX;
        public float TapY;
    }
    [Serializable]
    public struct DragFrame
    {
        public int Frame;
        public DragGesture DragData;
    }
    [Serializable]
    public struct AstralFrame
    {
        public int Frame;
    }
    public static Tester Instance;
    public bool Record = false;

    public List<TapFrame> _taps = new List<TapFrame>();
    private List<DragFrame> _drags = new List<DragFrame>();
    private List<AstralFrame> _astrals=new List<AstralFrame>();
    private int _frame = 0;

    void Start ()
    {
        DontDestroyOnLoad(gameObject);
        
        if (!Record)
        {
            StartCoroutine(TestProcess());
        }
    }

    private void Update()
    {
        // The count starts at 0 and keeps rising across scenes because the object persists.
        _frame = _frame + 1;
    }

    private void OnEnable()
    {
        // Subscribe and unsubscribe both test Record, so it must hold the same value at enable and
        // disable time for the handlers to be removed.
        if (Record)
        {
            InputController.OnTapAction += Tap;
            InputController.OnDragGesture += Drag;
        }
    }

    private void OnDisable()
    {
        if (Record)
        {
            InputController.OnTapAction -= Tap;
            InputController.OnDragGesture -= Drag;
        }
    }

    private void Tap(Gesture gesture)
    {
        // Only the frame and the tap position are kept, not the whole gesture.
        _taps.Add(new TapFrame(){Frame=_frame,TapX=gesture.Position.x,TapY=gesture.Position.y});
    }

    private void Drag(DragGesture gesture)
    { 
        _drags.Add(new DragFrame(){Frame=_frame,DragData=gesture});
    }

    public void Astral()
    {
        if (Record)
        {
            _astrals.Add(new AstralFrame(){Frame=_frame});
        }
    }
    private IEnumerator TestProcess()
    {
        yield break;
    }

    public void Save()
    {
        // The path ends in a slash, so the file names are appended directly.
        string path = Application.persistentDataPath + "/Saves/";
        BinarySaver.Save(_taps, path + "test_taps.dat");
        BinarySaver.Save(_drags,path+"test_drags.dat");
        BinarySaver.Save(_astrals, path + "test_astrals.dat");
    }
}
