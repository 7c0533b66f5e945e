/*
 * Drives a hole effect that opens and closes around Pip.Instance. Open and Close tween a front
 * mask, hole erasers, a filter sprite and a shader `_Width` value, start or stop three particle
 * systems, and fire static events. Start collects the sprites of every AstralMark, registers their
 * shared materials in the ShaderSwitcher groups physO, physT and physGS, and caches particle sizes
 * that SetSettings later scales. SepiaPower keeps a value in the red channel of those sprites'
 * colours. OnUpdate, OnClosed and the two Sfx methods are public and are not called from inside
 * this class.
 */
using System;
using DG.Tweening;
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// Instance is assigned in both Awake and OnEnable, so it refers to the most recently enabled
/// controller.
/// </summary>
public class AstralController : MonoBehaviour
{

	// Public stuff




	public static AstralController Instance;

	/// <summary>
	/// Each frame OnUpdate places this at the filter's position, before the filter is shifted in z.
	/// </summary>
	public GameObject AstralHole;
	public ParticleSystem AstralParticles1;
	public ParticleSystem AstralParticles2;
	public ParticleSystem AstralParticles3;
	public tk2dSprite AstralFilter;
	/// <summary>
	/// In OnUpdate, this offset is added to Pip's x and y to place the filter and the hole.
	/// </summary>
	public Vector2 AstralFilterOffset;
	/// <summary>
	/// These holders are deactivated once the HideAstralOnStart delay has passed.
	/// </summary>
	public GameObject[] AstralLayerHolders;
	public GameObject[] AstralIncompatible;
	/// <summary>
	/// Close uses CustomEaseIn for its mask, eraser and filter-scale tweens, and Open uses
	/// CustomEaseOut for the same tweens.
	/// </summary>
	public AnimationCurve CustomEaseIn;
	public AnimationCurve CustomEaseOut;
	/// <summary>
	/// ScaleParticles uses the viewport distance between BorderLeft and BorderRight to cap particle
	/// size on screen.
	/// </summary>
	public Transform BorderLeft;
	public Transform BorderRight;



	public enum States
	{
		Closed,
		Open,
		Opened,
		Close
	}
	public States State;




	/// <summary>
	/// Only the x and z scale change here: 0 when closed, and 1.3 × size when open.
	/// </summary>
	public Transform HoleErasers;
	/// <summary>
	/// The scale is (1, 1, 50) when closed and grows to 41 × size on x and y when open.
	/// </summary>
	public Transform FrontMask;

	/// <summary>
	/// This is a delay in seconds. A value of 0 or below never hides the layer holders.
	/// </summary>
	public float HideAstralOnStart = 0;

	/// <summary>
	/// When true, OnUpdate turns EnableAstral off whenever the game mode is Cutscene.
	/// </summary>
	public bool DisableInCutscene = true;
	/// <summary>
	/// When false, the SepiaPower setter writes nothing, and the getter keeps returning the old red
	/// value.
	/// </summary>
	public bool SwitchShaders = true;

	/// <summary>
	/// SetSepiaCentre adds this to Pip's position before converting it to viewport space.
	/// </summary>
	public Vector2 SepiaOffset = new Vector2();

	/// <summary>
	/// OnUpdate applies this with Translate, which works in the filter's local z. For example, with
	/// _filterDepth -50 and an unrotated filter, the hole stays at z -50 and the filter moves to
	/// -75.
	/// </summary>
	public float AstralFilterShift = -25;



	/// <summary>
	/// These sprites go after the AstralMark sprites in _physWorldSprites. They have no mark, so
	/// they always count as world-colour sprites.
	/// </summary>
	public tk2dSprite[] AddToAstralLayers;















	// Private stuff



	[NonSerialized]
	public Tweener SepiaTween;
	/// <summary>
	/// Open and Close call ClearTweens before they reassign these handles. So a Close that starts
	/// in the middle of an Open kills the opening tweens first.
	/// </summary>
	[NonSerialized]
	public Tweener FrontMaskTween;
	[NonSerialized]
	public Tweener ErasersTween;
	[NonSerialized]
	public Tweener FilterColorTween;
	[NonSerialized]
	public Tweener FilterScaleTween;
	[NonSerialized]
	public Tweener SepiaSizeTween;



	private bool _inProgress;

	/// <summary>
	/// This is the alpha that the filter colour reaches when Open finishes. ResetSettings puts back
	/// 0.2.
	/// </summary>
	private float _astralFilterIntensity = 0.2f;
	private float _astralSpeed = 1;

	/// <summary>
	/// Start caches each emitter's startSize here. SetSettings multiplies these values, so it must
	/// not run before Start; otherwise every size becomes 0.
	/// </summary>
	private float _particles1size;
	private float _particles2size;
	private float _particles3size;
	private ParticleSystemRenderer _particleRend1;
	private ParticleSystemRenderer _particleRend2;
	private ParticleSystemRenderer _particleRend3;

	/// <summary>
	/// AstralMark sprites come first, followed by the AddToAstralLayers sprites. SepiaPower and
	/// AstralSprites both work on this array.
	/// </summary>
	private tk2dSprite[] _physWorldSprites;
	/// <summary>
	/// This holds every collected sprite except those marked GreenSharp. SetWorldColor recolours
	/// only these.
	/// </summary>
	private List<tk2dSprite> _worldColorSprites = new List<tk2dSprite>();
	private Animator _animator;

	/// <summary>
	/// This is the z coordinate for the hole and for the filter before AstralFilterShift is
	/// applied.
	/// </summary>
	private float _filterDepth = -50;
	private bool _mute;

	/// <summary>
	/// This scales the tween targets for the mask, erasers and filter, and also the particle start
	/// sizes.
	/// </summary>
	private float _astralSize = 1;
	/// <summary>
	/// A sepia tween drives this value, and its OnUpdate sends it to every sepia group as `_Width`.
	/// Open moves it towards -100 and Close moves it back to 1.
	/// </summary>
	private float _sepiaSize = 1;
	/// <summary>
	/// Start overwrites this with 0.35 and multiplies each emitter's constant rate by it. For
	/// example, a rate of 20 becomes 7 per second.
	/// </summary>
	private float _particlesRateScale = 0.6f;

	/// <summary>
	/// Open and OnClosed switch the physO group only when this is set.
	/// </summary>
	private bool _hasOpaqueLayer;

	/// <summary>
	/// These are the ids of physO, physT and physGS, in that order. Every shader float this class
	/// sets is sent to all three.
	/// </summary>
	private int[] _sepiaGroups;




	/// <summary>
	/// Awake fills these four fields with Animator hashes of the state names. This class never
	/// reads them itself.
	/// </summary>
	[NonSerialized]
	public int StateClosed;
	[NonSerialized]
	public int StateOpen;
	[NonSerialized]
	public int StateOpened;
	[NonSerialized]
	public int StateClose;

	/// <summary>
	/// Only the EnableAstral setter changes this value.
	/// </summary>
	private bool _enableAstral;

	private bool _useShaderSwitcher;









	/// <summary>
	/// This needs an Animator on the same object that carries all four State_Astral_* behaviours.
	/// GetBehaviour returns null for a missing one, and assigning Controller on that null would
	/// throw.
	/// </summary>
	void Awake()
	{
		Instance = this;
		_animator = GetComponent<Animator>();
		_animator.GetBehaviour<State_Astral_Close>().Controller = this;
		_animator.GetBehaviour<State_Astral_Open>().Controller = this;
		_animator.GetBehaviour<State_Astral_Closed>().Controller = this;
		_animator.GetBehaviour<State_Astral_Opened>().Controller = this;
		StateClosed = Animator.StringToHash("Closed");
		StateOpen = Animator.StringToHash("Open");
		StateOpened = Animator.StringToHash("Opened");
		StateClose = Animator.StringToHash("Close");
	}

	/// <summary>
	/// Re-enabling the object restores Instance after OnDisable has cleared it.
	/// </summary>
	void OnEnable()
	{
		Instance = this;
	}

	void OnDisable()
	{
		// Instance is cleared only when it still points here, so a controller enabled later keeps
		// its reference.
		if (Instance == this)
		{
			Instance = null;
		}
	}

	/// <summary>
	/// This needs ShaderSwitcher.Instance to be available. It also needs the three particle systems
	/// to have renderers, because Open, Close and ScaleParticles use the cached renderers.
	/// </summary>
	void Start()
	{
		_particles1size = AstralParticles1.startSize;
		_particles2size = AstralParticles2.startSize;
		_particles3size = AstralParticles3.startSize;

		_particleRend1 = AstralParticles1.GetComponent<ParticleSystemRenderer>();
		_particleRend2 = AstralParticles2.GetComponent<ParticleSystemRenderer>();
		_particleRend3 = AstralParticles3.GetComponent<ParticleSystemRenderer>();

		_particlesRateScale = 0.35f;
		var emission1 = AstralParticles1.emission;
		var emission2 = AstralParticles2.emission;
		var emission3 = AstralParticles3.emission;
		emission1.rateOverTime = new ParticleSystem.MinMaxCurve(emission1.rateOverTime.constant * _particlesRateScale);
		emission2.rateOverTime = new ParticleSystem.MinMaxCurve(emission2.rateOverTime.constant * _particlesRateScale);
		emission3.rateOverTime = new ParticleSystem.MinMaxCurve(emission3.rateOverTime.constant * _particlesRateScale);

		// Emitters 2 and 3 start their particles white at 40% alpha.
		AstralParticles2.startColor = new Color(1, 1, 1, 0.4f);
		AstralParticles3.startColor = new Color(1, 1, 1, 0.4f);

		_sepiaGroups = new int[3];
		_sepiaGroups[0] = ShaderSwitcher.Instance.GetGroupId("physO");
		_sepiaGroups[1] = ShaderSwitcher.Instance.GetGroupId("physT");
		_sepiaGroups[2] = ShaderSwitcher.Instance.GetGroupId("physGS");


		_hasOpaqueLayer = ShaderSwitcher.Instance.HasGroupWithName("physO");

		// FindObjectsOfTypeAll also returns inactive objects, so marks that are already disabled
		// in the scene are still collected.
		var astralMarks = Resources.FindObjectsOfTypeAll<AstralMark>();

		// Mark sprites fill the front of the array, and the AddToAstralLayers sprites fill the
		// slots after them.
		_physWorldSprites = new tk2dSprite[astralMarks.Length + AddToAstralLayers.Length];
		// For example, with 3 marks and 2 extra sprites the array has 5 slots, and the extras land
		// at indices 3 and 4.
		Array.Copy(AddToAstralLayers, 0, _physWorldSprites, astralMarks.Length, AddToAstralLayers.Length);

		for (int i = 0; i < astralMarks.Length; i++)
		{
			_physWorldSprites[i] = astralMarks[i].gameObject.GetComponent<tk2dSprite>();
			// A mark type outside these three cases registers no material, but its sprite is still
			// in the array.
			switch (astralMarks[i].MarkType)
			{
				case AstralMark.MarkTypes.Opaque:
					ShaderSwitcher.Instance.AddMaterialToGroup("physO", astralMarks[i].gameObject.GetComponent<Renderer>().sharedMaterial);
					break;
				case AstralMark.MarkTypes.Transparent:
					ShaderSwitcher.Instance.AddMaterialToGroup("physT", astralMarks[i].gameObject.GetComponent<Renderer>().sharedMaterial);
					break;
				case AstralMark.MarkTypes.GreenSharp:
					ShaderSwitcher.Instance.AddMaterialToGroup("physGS", astralMarks[i].gameObject.GetComponent<Renderer>().sharedMaterial);
					break;
			}
			// A mark is deactivated only after its sprite and material have been recorded, so it
			// still takes part in SepiaPower and the shader groups.
			if (astralMarks[i].DisableOnStart)
			{
				astralMarks[i].gameObject.SetActive(false);
			}
		}

		if (HideAstralOnStart > 0)
		{
			Delay.Instance.InvokeWithDelay(() =>
			{
				Debug.Log("Hide");
				Debug.Break();
				Helpers.SetActiveObjects(AstralLayerHolders, false);
			}, HideAstralOnStart);


		}

		// The filter uses GetComponent<AstralMark>. Sprites without a mark, such as those from
		// AddToAstralLayers, count as world-colour sprites.
		for (int i = 0; i < _physWorldSprites.Length; i++)
		{
			var mark = _physWorldSprites[i].gameObject.GetComponent<AstralMark>();
			if (mark == null || mark.MarkType != AstralMark.MarkTypes.GreenSharp)
			{
				_worldColorSprites.Add(_physWorldSprites[i]);
			}
		}


		// Creating the channels is passed to Delay.Instance.InvokeWaitUntil, with a condition tied
		// to Globals.Instance.AllLoaded. Each channel is added only if GetChannelAudio finds none,
		// so an existing channel is not added a second time.
		Delay.Instance.InvokeWaitUntil(() =>
		{
			if (SoundManager.Instance.GetChannelAudio("astrpuls") == null)
			{
				SoundManager.Instance.AddChannel("astrpuls", SoundManager.MixerGroups.Sfx);
			}
			if (SoundManager.Instance.GetChannelAudio("astrghost") == null)
			{
				SoundManager.Instance.AddChannel("astrghost", SoundManager.MixerGroups.Sfx);
			}
		}, () =>
		{
			return Globals.Instance.AllLoaded == false;
		});

	}

	/// <summary>
	/// Speed multiplies every tween duration, so a larger value makes the effect slower. For
	/// example, with speed 2 the front mask opens in 0.7 s instead of 0.35 s. Size scales the
	/// particle start sizes at once, but it affects the mask, erasers and filter only at the next
	/// Open.
	/// </summary>
	public void SetSettings(float size, float speed, float filterIntens, bool disableInCutscene = true, bool mute = false, bool switchShaders = true)
	{
		_astralSize = size;
		_astralSpeed = speed;
		_astralFilterIntensity = filterIntens;

		AstralParticles1.startSize = _particles1size * size;
		AstralParticles2.startSize = _particles2size * size;
		AstralParticles3.startSize = _particles3size * size;

		DisableInCutscene = disableInCutscene;
		_mute = mute;

		SwitchShaders = switchShaders;
	}





	/// <summary>
	/// Killing the tweens first stops a running tween from continuing with the old size and speed.
	/// Scales already on screen are left as they are.
	/// </summary>
	public void ResetSettings()
	{
		ClearTweens();
		_astralSize = 1;
		_astralSpeed = 1;
		_astralFilterIntensity = 0.2f;

		AstralParticles1.startSize = _particles1size;
		AstralParticles2.startSize = _particles2size;
		AstralParticles3.startSize = _particles3size;

		_mute = false;
		SwitchShaders = true;
		DisableInCutscene = true;
	}






	/// <summary>
	/// This snaps to the same end values that Close tweens towards. Unlike Close, it does not call
	/// closeCompleted or OnAstralClose, and it does not switch the shader groups back.
	/// </summary>
	public void CloseImmediately()
	{
		EnableAstral = false;

		AstralParticles1.Stop();
		AstralParticles2.Stop();
		AstralParticles3.Stop();

		ClearTweens();

		SepiaPower = 1;

		// A max size of 0 hides particles that Stop left alive.
		_particleRend1.maxParticleSize = 0;
		_particleRend2.maxParticleSize = 0;
		_particleRend3.maxParticleSize = 0;

		FrontMask.localScale = new Vector3(1, 1, 50);
		HoleErasers.localScale = new Vector3(0, 1, 0);
		AstralFilter.color = new Color(AstralFilter.color.r, AstralFilter.color.g, AstralFilter.color.b, 0);
		AstralFilter.scale = Vector3.zero;
	}

	/// <summary>
	/// This replaces the whole colour, including the red channel that SepiaPower uses. Afterwards
	/// SepiaPower reads newColor.r.
	/// </summary>
	public void SetWorldColor(Color newColor)
	{
		for (int i = 0; i < _worldColorSprites.Count; i++)
		{
			_worldColorSprites[i].color = newColor;
		}
	}





	/// <summary>
	/// The events are static, so subscribers don't need a reference to Instance. Open raises
	/// OnAstralOpen. Close raises OnAstralClose only when its sepia tween completes, and after its
	/// own callback.
	/// </summary>
	public static event Action OnAstralOpen;
	public static event Action OnAstralClose;




	#region public calls

	/// <summary>
	/// The filter scale, filter alpha and erasers are reset to zero before the tweens start, so
	/// they always grow from nothing. The front mask and _sepiaSize instead start from whatever
	/// value they currently have.
	/// </summary>
	public void Open()
	{
		//GameModes
		if (Globals.Instance.GameMode == Globals.GameModes.Game)
			FollowingCamera.Instance.CameraAct = CameraAction.Following;

		if (_hasOpaqueLayer)
		{
			ShaderSwitcher.Instance.Switch(1, "physO");
		}
		ShaderSwitcher.Instance.Switch(1, "physT");
		ShaderSwitcher.Instance.Switch(1, "physGS");

		// SepiaPower = 0 writes 0 into the red channel of every collected sprite, but only while
		// SwitchShaders is true.
		SepiaPower = 0;
		for (int i = 0; i < _sepiaGroups.Length; i++)
		{
			ShaderSwitcher.Instance.SetFloat("_Shift", 10, _sepiaGroups[i]);
		}


		// The caps start at 0 and grow as the sepia tween's OnUpdate calls ScaleParticles.
		_particleRend1.maxParticleSize = 0;
		_particleRend2.maxParticleSize = 0;
		_particleRend3.maxParticleSize = 0;

		AstralParticles1.Play();
		AstralParticles2.Play();
		AstralParticles3.Play();


		AstralFilter.scale = Vector3.zero;
		AstralFilter.color = new Color(AstralFilter.color.r, AstralFilter.color.g, AstralFilter.color.b, 0);
		HoleErasers.localScale = new Vector3(0, 1, 0);

		ClearTweens();
		Helpers.InvokeIfNotNull(OnAstralOpen);

		FrontMaskTween = DOTween.To(() => FrontMask.localScale, x => FrontMask.localScale = x, new Vector3(41 * _astralSize, 41 * _astralSize, 50), 0.35f * _astralSpeed).SetEase(CustomEaseOut);
		ErasersTween = DOTween.To(() => HoleErasers.localScale, x => HoleErasers.localScale = x, new Vector3(1.3f * _astralSize, 1, 1.3f * _astralSize), 0.30f * _astralSpeed).SetEase(CustomEaseOut);
		FilterColorTween = DOTween.To(() => AstralFilter.color, x => AstralFilter.color = x, new Color(AstralFilter.color.r, AstralFilter.color.g, AstralFilter.color.b, _astralFilterIntensity), 0.30f * _astralSpeed);
		FilterScaleTween = DOTween.To(() => AstralFilter.scale, x => AstralFilter.scale = x, new Vector3(4.8f * _astralSize, 4.8f * _astralSize, 1), 0.30f * _astralSpeed).SetEase(CustomEaseOut);
		// This tween runs for 2.25 s, while the other tweens take 0.3–0.35 s. Each frame it sends
		// the width to every group and recomputes the particle caps.
		SepiaSizeTween = DOTween.To(() => _sepiaSize, x => _sepiaSize = x, -100, 2.25f * _astralSpeed).OnUpdate(() =>
		{
			SetSepiaSize(_sepiaSize, _sepiaGroups);
			ScaleParticles();
		});
	}

	/// <summary>
	/// ClearTweens kills any unfinished Open tweens, so closing continues from the current values.
	/// If Open runs again before this finishes, the sepia tween is killed, and DOTween does not
	/// fire OnComplete for a killed tween, so neither callback fires.
	/// </summary>
	public void Close(Action closeCompleted)
	{
		//GameModes
		if (Globals.Instance.GameMode == Globals.GameModes.Game)
			FollowingCamera.Instance.CameraAct = CameraAction.FreeView;

		AstralParticles1.Stop();
		AstralParticles2.Stop();
		AstralParticles3.Stop();

		ClearTweens();

		FrontMaskTween = DOTween.To(() => FrontMask.localScale, x => FrontMask.localScale = x, new Vector3(1, 1, 50), 0.35f * _astralSpeed).SetEase(CustomEaseIn);
		ErasersTween = DOTween.To(() => HoleErasers.localScale, x => HoleErasers.localScale = x, new Vector3(0, 1, 0), 0.30f * _astralSpeed).SetEase(CustomEaseIn);
		FilterColorTween = DOTween.To(() => AstralFilter.color, x => AstralFilter.color = x, new Color(AstralFilter.color.r, AstralFilter.color.g, AstralFilter.color.b, 0), 0.30f * _astralSpeed);
		FilterScaleTween = DOTween.To(() => AstralFilter.scale, x => AstralFilter.scale = x, Vector3.zero, 0.30f * _astralSpeed).SetEase(CustomEaseIn);
		SepiaSizeTween = DOTween.To(() => _sepiaSize, x => _sepiaSize = x, 1, 0.30f * _astralSpeed).OnUpdate(() => { SetSepiaSize(_sepiaSize, _sepiaGroups); ScaleParticles(); }).OnComplete(() =>
		{
			SepiaPower = 1;
			Helpers.InvokeIfNotNull(closeCompleted);
			Helpers.InvokeIfNotNull(OnAstralClose);
		});

	}



	/// <summary>
	/// This sets the three groups back to index 0, the reverse of Open's index 1. Close does not
	/// call it.
	/// </summary>
	public void OnClosed()
	{
		if (_hasOpaqueLayer)
		{
			ShaderSwitcher.Instance.Switch(0, "physO");
		}
		ShaderSwitcher.Instance.Switch(0, "physT");
		ShaderSwitcher.Instance.Switch(0, "physGS");
	}

	public void OnUpdate()
	{
		// For example, with Pip at (3, 2) and an offset of (0, 1), the filter and the hole are
		// placed at (3, 3, -50).
		AstralFilter.transform.position = new Vector3(Pip.Instance.transform.position.x + AstralFilterOffset.x, Pip.Instance.transform.position.y + AstralFilterOffset.y, _filterDepth);
		AstralHole.transform.position = new Vector3(AstralFilter.transform.position.x, AstralFilter.transform.position.y, AstralFilter.transform.position.z);
		AstralFilter.transform.Translate(0, 0, AstralFilterShift);
		ScaleParticles();
		SetSepiaCentre(Pip.Instance.transform.position, SepiaOffset);


		// Because the EnableAstral setter ignores an unchanged value, this check can run every
		// frame and AbilityManager is still notified only once.
		if (DisableInCutscene && Globals.Instance.GameMode == Globals.GameModes.Cutscene)
		{
			EnableAstral = false;
		}
	}

	/// <summary>
	/// Music drops to half of MusVolume at pitch 0.7. The two loops play on the channels that Start
	/// registered.
	/// </summary>
	public void AstralOnSfx()
	{

		if (_mute) { return; }

		SoundManager.Instance.SetChannelVolume("mus", SoundManager.Instance.MusVolume / 2);
		SoundManager.Instance.SetChannelPitch("mus", 0.7f);

		SoundManager.Instance.PlaySoundWithDelay("in_out_swoosh", 0.15f);
		SoundManager.Instance.PlaySoundLoop("astrpuls", "lowpulsating");
		SoundManager.Instance.PlaySoundLoop("astrghost", "ghostbreath1");


	}

	public void AstralOffSfx()
	{

		if (_mute) { return; }

		// MusVolume is read again here rather than saved in AstralOnSfx, so the music comes back
		// at its current setting.
		SoundManager.Instance.SetChannelVolume("mus", SoundManager.Instance.MusVolume);
		SoundManager.Instance.SetChannelPitch("mus", 1f);
		SoundManager.Instance.PlaySound("in_out_swoosh");

		SoundManager.Instance.StopChannel("astrpuls");
		SoundManager.Instance.StopChannel("astrghost");
	}

	#endregion






	#region privates methods

	/// <summary>
	/// Viewport coordinates run from 0 to 1 across the screen, and maxParticleSize is a fraction of
	/// the screen. For example, borders 0.4 apart give caps of 0.7, 0.544 and 0.54. The z depth
	/// difference also counts towards the magnitude.
	/// </summary>
	public void ScaleParticles()
	{
		float distanceBetweenBorders = Vector3.Magnitude(Camera.main.WorldToViewportPoint(BorderLeft.position) - Camera.main.WorldToViewportPoint(BorderRight.position));
		_particleRend1.maxParticleSize = distanceBetweenBorders * 1.75f;
		_particleRend2.maxParticleSize = distanceBetweenBorders * 1.36f;
		_particleRend3.maxParticleSize = distanceBetweenBorders * 1.35f;

	}


	/// <summary>
	/// The fields keep their references after Kill and are overwritten by the next Open or Close.
	/// </summary>
	private void ClearTweens()
	{
		if (SepiaTween != null) { SepiaTween.Kill(); }
		if (FrontMaskTween != null) { FrontMaskTween.Kill(); }
		if (ErasersTween != null) { ErasersTween.Kill(); }
		if (FilterScaleTween != null) { FilterScaleTween.Kill(); }
		if (FilterColorTween != null) { FilterColorTween.Kill(); }
		if (SepiaSizeTween != null) { SepiaSizeTween.Kill(); }
	}

	public float AstralSize
	{
		get { return _astralSize; }
	}

	public float AstralSpeed
	{
		get { return _astralSpeed; }
	}

	public float FilterIntensity
	{
		get { return _astralFilterIntensity; }
	}

	public bool Mute
	{
		get { return _mute; }
	}

	public tk2dSprite[] AstralSprites
	{
		get { return _physWorldSprites; }
	}

	/// <summary>
	/// AbilityManager is notified only when the value actually changes.
	/// </summary>
	public bool EnableAstral
	{
		get { return _enableAstral; }
		set
		{
			if (value != _enableAstral)
			{
				_enableAstral = value;
				AbilityManager.Instance.UseAbility(AbilityManager.Abilities.Astral, value);
			}
		}
	}

	public float SepiaPower
	{
		// This reads the red channel of the first sprite. With no sprites collected it returns 0.
		get { return (_physWorldSprites.Length != 0) ? _physWorldSprites[0].color.r : 0; }
		set
		{
			if (SwitchShaders)
			{
				for (int i = 0; i < _physWorldSprites.Length; i++)
				{
					// Only red is replaced; green, blue and alpha are kept for each sprite.
					_physWorldSprites[i].color = new Color(value, _physWorldSprites[i].color.g, _physWorldSprites[i].color.b, _physWorldSprites[i].color.a);
				}
			}
		}
	}



	private void SetSepiaCentre(Vector3 worldObjectPosition, Vector2 offset)
	{
		var viewPosition = Camera.main.WorldToViewportPoint(new Vector3(worldObjectPosition.x + offset.x, worldObjectPosition.y + offset.y, worldObjectPosition.z));

		for (int i = 0; i < _sepiaGroups.Length; i++)
		{

			// The viewport range 0–1 is mapped to 1 through -1. For example, x = 0.75 gives
			// -(0.25) × 2 = -0.5, and the screen centre gives 0.
			ShaderSwitcher.Instance.SetFloat("_Xpos", -(viewPosition.x - 0.5f) * 2, _sepiaGroups[i]);
			ShaderSwitcher.Instance.SetFloat("_Ypos", -(viewPosition.y - 0.5f) * 2, _sepiaGroups[i]);
		}
	}

	private void SetSepiaSize(float size, int[] groups)
	{
		for (int i = 0; i < groups.Length; i++)
		{
			ShaderSwitcher.Instance.SetFloat("_Width", size, groups[i]);
		}
	}

	#endregion

	[ContextMenu("Test")]
	private void Test()
	{
	}
}
