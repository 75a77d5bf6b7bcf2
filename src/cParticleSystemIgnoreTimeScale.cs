/*
 * Advances the attached particle system by real elapsed time every frame, so it keeps animating
 * when Time.timeScale is changed or zero.
 */
using UnityEngine;

public class cParticleSystemIgnoreTimeScale : MonoBehaviour
{
	private double lastTime;
	private ParticleSystem particle;

	private void Awake()
	{
		particle = GetComponent<ParticleSystem>();
	}

	private void Start()
	{
		lastTime = Time.realtimeSinceStartup;
	}

	private void Update()
	{
		float elapsedTime = Time.realtimeSinceStartup - (float)lastTime;
		// With restart false, each call continues from the current state, and children are
		// advanced too.
		particle.Simulate(elapsedTime, true, false);
		lastTime = Time.realtimeSinceStartup;
	}
}
