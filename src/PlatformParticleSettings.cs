/*
 * Scales the constant emission-rate range of each assigned particle system by RateScale once at
 * start, skipping null entries.
 */
using UnityEngine;

public class PlatformParticleSettings : MonoBehaviour {
	public ParticleSystem[] Particles;
	public float RateScale;
	
	// Use this for initialization
	void Start () {
		for(var i = 0; i < Particles.Length; i++){
			if(Particles[i] != null){
				var emissionSystem = Particles[i].emission;
				// Example: a rate of 10 to 20 with RateScale 0.5 becomes 5 to 10; a RateScale of 0
				// stops rate-based emission.
				emissionSystem.rateOverTime = new ParticleSystem.MinMaxCurve(emissionSystem.rateOverTime.constantMin * RateScale, emissionSystem.rateOverTime.constantMax * RateScale);
			}
		}
	}
}
