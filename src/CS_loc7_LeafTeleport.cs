/*
 * Moves Pip through a leaf from HoleIn to HoleOut. Pip walks to 2 units short of HoleIn, and "in2"
 * plays while a frame callback tweens the holder onto the hole. Pip is then placed above HoleOut,
 * the object sets are swapped and the camera pans. An active MakeHole is faded out with a shader
 * swap and "omnom" plays; otherwise one of two random exits plays. Finally the bubbles are
 * re-enabled, _onArrive fires and Pip regains control.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;
using System.Collections;
using System;
using DG.Tweening;

public class CS_loc7_LeafTeleport : CutsceneBase {
    #region Local elements
    [Header("Local elements")]
    public MultiObjectAnimation Leaf;
    public Transform HoleIn, HoleOut;

    public Vector3 InCoords;
    public Directions NewPositionDir;
    public GameObject[] DisableObjects, ActivateObjects;
    public ClickBubble[] EnableBubbles, DisableBubbles;   

    public GameObject MakeHole;
    public GameObject[] Holes;
    public bool DisableTentacle;

    public Shader BlendVertexColor;
    public Shader SepiaRadialMask;
    public Material HolesMaterial;
    #endregion

    /// <summary>
    /// Keeps values serialized under the old "onArrive" name.
    /// </summary>
    [FormerlySerializedAs("onArrive")]
    [SerializeField] SimpleEvent _onArrive = new SimpleEvent();
    [Serializable] public class SimpleEvent : UnityEvent { }

    public override void Play(){
        StartCoroutine(Cutscene());
    }

    /// <summary>
    /// Matches by the last two characters of info. For example, "BubbleA3" is decided by a Holes
    /// entry ending in "A3": it returns false if that hole is active, true otherwise. No match, or
    /// only null entries, returns true. info needs at least two characters for Substring.
    /// </summary>
    private bool CanEnableHole(string info){
        foreach (GameObject item in Holes)
        {
            if (item == null)
                continue;
            if (item.name.EndsWith(info.Substring(info.Length - 2, 2))){
                if (item.activeSelf)
                    return false;
                else
                    return true;
            }
        }
        // А это значит шо...
        return true;
    }

    private IEnumerator Cutscene(){
        yield return StartCoroutine(CommonCutsceneBegin(HoleIn.position.x, HoleIn.position.y));

        Directions dir = Pip.Instance.transform.position.x > HoleIn.position.x ? Directions.LEFT : Directions.RIGHT;
        // Stop point 2 units short on Pip's side, e.g. a hole at x = 10 approached from the left
        // gives x = 8.
        float x = dir == Directions.RIGHT ? HoleIn.position.x - 2 : HoleIn.position.x + 2;
        yield return MovePip(x, dir);

        int animCase = 1;

        // The holder takes Pip's position and rotation but keeps its own z, so the leaf starts
        // where Pip stands.
        Transform inHolder = Leaf.GetObject("InHolder").transform;
        inHolder.position = new Vector3(Pip.Instance.transform.position.x, Pip.Instance.transform.position.y, inHolder.position.z);
        inHolder.rotation = Pip.Instance.transform.rotation;
        
        // INPUT ANIMS
        if (animCase == 0){ // Тентаклями
            float tentaclePos = dir == Directions.RIGHT ? HoleIn.position.x - 1.1f : HoleIn.position.x + 1.1f;
            yield return MovePip(tentaclePos, dir);
            Pip.Instance.isActive = false;
            SoundManager.Instance.PlaySound("l07_leaf1");

            Leaf.GetAdditional("in1").Sprite.FlipX = Pip.Instance.SpriteAnimator.Sprite.FlipX;
            yield return Leaf.PlayAdditional("in1");
        }else if (animCase == 1){ // Зубчиками
            Pip.Instance.isActive = false;
            Leaf.GetAdditional("in2").Sprite.FlipX = Pip.Instance.SpriteAnimator.Sprite.FlipX;
            SoundManager.Instance.PlaySound("l07_leaf2");
            // The frame delegate straightens the holder and tweens it 1.4 above the hole, offset
            // +1.25 in x if Pip is flipped, else -1.4.
            yield return Leaf.PlayAdditional("in2", null, true, null, 
            delegate(tk2dSpriteAnimationFrame frame){
                inHolder.DORotate(Vector3.zero, 0.15f);
                if (Pip.Instance.SpriteAnimator.Sprite.FlipX){
                    inHolder.DOMove(new Vector3(HoleIn.position.x + 1.25f, HoleIn.position.y + 1.4f, inHolder.position.z), 0.1f);
                }else{
                    inHolder.DOMove(new Vector3(HoleIn.position.x - 1.4f, HoleIn.position.y + 1.4f, inHolder.position.z), 0.1f);
                }
            });
        }

        // OUT ANIMS        
        Pip.Instance.PlacePip(HoleOut.position.x - 0.2f, HoleOut.position.y + 1, NewPositionDir);
        // Pip was placed 0.2 left of and 1 above HoleOut, facing NewPositionDir, before the camera
        // pans there.
        Helpers.SetActiveObjects(DisableObjects, false);
        Helpers.SetActiveObjects(ActivateObjects, true);

        FollowingCamera.Instance.MoveTo(HoleOut.position.x, HoleOut.position.y, 1.6f, 1.5f, Ease.InOutQuad);

        yield return new WaitForSeconds(2);

        Leaf.GetObject("OutHolder").transform.position = new Vector3(HoleOut.position.x - 0.2f, HoleOut.position.y + 1.1f, 0);        

        // Runs only if MakeHole exists and is active and a material is set. The shared material
        // uses BlendVertexColor during the white-based fade, and the fade callback hides MakeHole
        // and restores SepiaRadialMask.
        if (MakeHole != null && MakeHole.activeSelf && HolesMaterial != null){
            // Дырка
            tk2dSprite[] sprites = MakeHole.GetComponentsInChildren<tk2dSprite>();
            HolesMaterial.shader = BlendVertexColor;            
            for (int i = 0; i < sprites.Length; i++) sprites[i].color = Color.white;
            Helpers.DoFade(sprites, 0, 2, delegate { MakeHole.SetActive(false); HolesMaterial.shader = SepiaRadialMask; }, true);                        

            SoundManager.Instance.PlaySound("l07_leaf5");
            yield return Leaf.PlayAdditional("omnom");
        }else if (UnityEngine.Random.Range(0, 2) == 0){
            SoundManager.Instance.PlaySound("l07_leaf3");
            yield return Leaf.PlayAdditional("out1");
        }else {
            SoundManager.Instance.PlaySound("l07_leaf4");
            yield return Leaf.PlayAdditional("out2");
        }
        
        // Each bubble is enabled only if CanEnableHole finds no active hole with its name suffix.
        foreach (ClickBubble item in EnableBubbles) item.Enabled = CanEnableHole(item.name);
        foreach (ClickBubble item in DisableBubbles) item.Enabled = false;
        
        _onArrive.Invoke();

        Pip.Instance.isActive = true;
        Pip.Instance.isWaitForAction = false;

        /// КОНЕЕЕЕЕЕЕЕЕЕЕЕЕЕЕЕЦ
        yield return StartCoroutine(CommonCutsceneEnd());
    }
}
