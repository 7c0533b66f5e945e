/*
 * Drives the alpha of several sprites from one tweened value, which Update copies to each sprite
 * every frame. Flicker builds an endlessly looping sequence of pulses around Power. Spark replaces
 * it with a flash to full alpha, then goes back to flickering. Changing Power rebuilds the
 * flicker.
 */
using UnityEngine;
using DG.Tweening;

public class SO_loc5_CaveLight : MonoBehaviour 
{
	public tk2dSprite[] Lights;
	public Vector2 Freq;
	public Vector2 Ampl;

	float _power;
	float _timer;
	Tweener _fireTween;
	Sequence _seq;

	float _val;
	public float Power
	{
		get{return _power;}
		set{
			if(_power != value)
			{
				_power = value;	
				Flicker();	
			}
		}
	}

	void Start()
	{
		// Moving Power away from 0 already calls Flicker, so the next line builds the sequence a
		// second time.
		Power = 0.25f;
		Flicker();
	}

	void Update()
	{
		for(int i = 0; i < Lights.Length; i++)
			Lights[i].SetAlpha(_val);
	}

	[ContextMenu("Flicker")]
	void Flicker()
	{
		if(_seq != null)
			_seq.Kill(false);
		
		_seq = DOTween.Sequence();
		
		for(int i = 0; i < 30; i++)
		{
			// Each of the 30 pulses rises by a random amount from Ampl and falls back to Power,
			// and each leg takes a random time from Freq.
			_seq.Append(DOTween.To(()=> _val, (x)=>{_val = x;}, Power + Random.Range(Ampl.x, Ampl.y), Random.Range(Freq.x, Freq.y)));
			_seq.Append(DOTween.To(()=> _val, (x)=>{_val = x;}, Power, Random.Range(Freq.x, Freq.y)));
		}
		
		// Yoyo loops replay the sequence backwards and forwards endlessly.
		_seq.Play().SetLoops(-1, LoopType.Yoyo);
	}

	[ContextMenu("Spark")]
	public void Spark()
	{
		if(_seq != null)
			_seq.Kill(false);
		
		_seq = DOTween.Sequence();
		_seq.Append(DOTween.To(()=> _val, (x)=>{_val = x;}, 1f, 0.25f));
		_seq.AppendInterval(0.15f);
		_seq.Play().OnComplete(()=>
		   {
			   Flicker();
		});
	}
}
