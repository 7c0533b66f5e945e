/*
 * Controls a character that sits on a ground spline and releases bubbles. Awake gives this
 * controller to the four StateMachineBehaviour states on its Animator and caches their name
 * hashes. Start waits for load, then snaps the holder onto the spline at the nearest parameter and
 * tilts it. MakeBubbles spawns bubble prefabs from the pivot on the facing side with staggered
 * delays. PipGoRoar walks the hero beside the character and sets RoarState to 1, then to 2 once
 * the roar animation starts.
 */
using System.Collections;
using UnityEngine;

public class BubbleManController : MonoBehaviour
{
    public Spline GroundSpline;     // ссылка на сплайн земли
    public Transform BubblemanHolder;      // ссылка на крутящийся трансформ
    public MultiObjectAnimation Bubbleman;   // ссылка на объект бабблмана
    public ClickBubble RoarClickBubble;
    public Transform PivotLeft;   // ссылка на левое вложенное
    public Transform PivotRight;   // ссылка на правое вложенное

    public GameObject[] Bubbles;   // массив пузырьков
    // диапазоны значений
    public Vector2 IdleWaitRange = new Vector2(5, 10);  // диапазон паузы [idle]
    public float PuskProbability = 0.5f;    // вероятность[0-1] пусканья
    public float Speed = 1;       // скорость движения
    public Vector2 WalkTimeRange = new Vector2(2, 4);  // диапазон таймаута ходьбы
    /// <summary>
    /// Allowed range of the spline parameter. SplinePos clamps every read into this range, but the
    /// setter stores any value, so the raw field can lie outside it.
    /// </summary>
    public Vector2 SplinePosBorders = new Vector2(0.4f, 0.9f);
    public Vector2 InstantiationDelay;
    public int MinBubblesCount = 0;
    public int MaxBubblesCount = 0;
    public Vector2 ForceXRange;
    public Vector2 ForceYRange;
    public float HeightOffset = 2;
    public float RoarOffset = 2;
    public CircleArea SfxArea;

    [System.NonSerialized]
    public int StateIdle = 0;             // hash Айдл-стейта
    [System.NonSerialized]
    public int StateWalk = 0;             // hash Вок-стейта
    [System.NonSerialized]
    public int StatePusk = 0;             // hash Пуск-стейта
    [System.NonSerialized]
    public int StateRoar = 0;             // hash Roar-стейта

    Animator _animator;   // ссылка на аниматор

    private float _splinePos = 0f;          // текущая позиция на сплайне земли
    bool _dir = true;       // направление движения [0-лево 1-право]
    /// <summary>
    /// Stays 0 until PipGoRoar runs. It is 1 while the hero walks into place and 2 once the roar
    /// animation has started.
    /// </summary>
    byte _roarState = 0;

    // доступ к направлению
    public bool Dir
    {
        get { return _dir; }
        set { _dir = value; }
    }

    // доступ к позиции на сплайне
    public float SplinePos
    {
        // With borders (0.4, 0.9), a stored 0.95 reads back as 0.9 and a stored 0.1 reads back as
        // 0.4.
        get { return Mathf.Clamp(_splinePos, SplinePosBorders.x, SplinePosBorders.y); }
        set { _splinePos = value; }
    }

    public byte RoarState
    {
        get { return _roarState; }
        set { _roarState = value; }
    }

    private void Awake()
    {
        // получаем ссылку на вложенный аниматор
        _animator = GetComponent<Animator>();

        // устанавливаем ссылку на контроллер для StateMachineBheavior
        _animator.GetBehaviour<State_Bubbleman_Idle>().Controller = this;
        _animator.GetBehaviour<State_Bubbleman_Walk>().Controller = this;
        _animator.GetBehaviour<State_Bubbleman_Pusk>().Controller = this;
        _animator.GetBehaviour<State_Bubbleman_Roar>().Controller = this;

        // кэшируем хэши состояний из аниматора
        StateIdle = Animator.StringToHash("Idle");
        StateWalk = Animator.StringToHash("Walk");
        StatePusk = Animator.StringToHash("Pusk");
        StateRoar = Animator.StringToHash("Roar");
    }

    IEnumerator Start()
    {
        yield return Globals.Instance.WaitForLoad();
        // вычисляем позицию на сплайне
        _splinePos = GroundSpline.GetClosestPointParam(BubblemanHolder.position, 2, 0, 1, 0.01f);

        SoundManager.Instance.AddChannel("bubbleman", SoundManager.MixerGroups.Sfx);

        // The clamped SplinePos is used here, so a holder whose nearest parameter is 0.2 is moved
        // to 0.4 with default borders.
        var sPos = GroundSpline.GetPositionOnSpline(SplinePos);
        BubblemanHolder.position = new Vector3(sPos.x, sPos.y + HeightOffset, BubblemanHolder.position.z);
        var angle = GroundSpline.GetOrientationOnSpline(SplinePos).eulerAngles;
        // Only the 2D roll is set. It is taken from the x euler angle of the spline orientation at
        // the clamped parameter.
        BubblemanHolder.rotation = Quaternion.Euler(0, 0, angle.x);

        // Once "hurt" has been set, the roar click bubble stays disabled when the scene loads
        // again.
        if (SceneEventsManager.Instance.GetState("hurt"))
        {
            RoarClickBubble.Enabled = false;
        }
    }

    // инстантинирование пузырей
    public void MakeBubbles(int count)
    {
        // The spawn point is fixed when MakeBubbles is called. _dir is read inside each delayed
        // call, so turning during a burst changes the push direction of the remaining bubbles but
        // not where they appear.
        var instPos = _dir ? PivotRight.position : PivotLeft.position;
        // Delays accumulate. The first bubble appears at 0.1 s and each later one a random
        // InstantiationDelay after the previous. For example, with a range of (0.3, 0.3) and a
        // count of 3, the bubbles appear at 0.1, 0.4 and 0.7 s.
        var delay = 0.1f;
        for (var i = 0; i < count; i++)
        {
            Delay.Instance.InvokeWithDelay(() =>
            {
                var go = Instantiate(Bubbles[Random.Range(0, Bubbles.Length)],
                    instPos,
                    Quaternion.identity) as GameObject;

                var force = !_dir
                    ? -Random.Range(ForceXRange.x, ForceXRange.y)
                    : Random.Range(ForceXRange.x, ForceXRange.y);

                // Hands the sound area to the new bubble so its pop sound uses this character's
                // area.
                go.GetComponent<BubbleController>().SfxArea = SfxArea;
                go.GetComponent<Rigidbody2D>().AddForce(new Vector2(force, Random.Range(ForceYRange.x, ForceYRange.y)));
            }, delay);
            delay += Random.Range(InstantiationDelay.x, InstantiationDelay.y);
        }
    }

    public void PipGoRoar()
    {
        RoarClickBubble.Enabled = false;
        _roarState = 1;

        // If the holder is right of the hero, the target is holder x minus RoarOffset, facing
        // right. Otherwise it is holder x plus RoarOffset, facing left. For example, with the
        // holder at 10, the hero at 4 and an offset of 2, the hero walks to 8 and faces right.
        var pos = BubblemanHolder.transform.position.x;
        var dir = Directions.RIGHT;
        if (BubblemanHolder.transform.position.x > Pip.Instance.transform.position.x)
        {
            pos -= RoarOffset;
            dir = Directions.RIGHT;
        }
        else
        {
            pos += RoarOffset;
            dir = Directions.LEFT;
        }

        // The camera follows the walk, and the command callback returns it to free view when the
        // hero arrives.
        FollowingCamera.Instance.CameraAct = CameraAction.Following;

        Pip.Instance.AddCommand(pos, dir, () =>
        {
            FollowingCamera.Instance.CameraAct = CameraAction.FreeView;
            Pip.Instance.PlayAnimation("Roar", dir);

            SoundManager.Instance.PlaySoundWithDelay("pip_roar2", 0.25f);

            _roarState = 2;
        });

        Pip.Instance.ExecuteCommands();
    }

    [ContextMenu("Test")]
    void Test()
    {

    }
}
