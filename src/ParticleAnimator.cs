using UnityEngine;

/// <summary>
/// Simulates a Particle System while the game is paused.
/// </summary>
public class ParticleAnimator : MonoBehaviour 
{
	/// <summary>
	/// Real time of the last simulated step. Scaled time stands still while paused, so the
	/// particles are advanced by real time instead.
	/// </summary>
	private double lastTime;
	ParticleSystem particle;

	private void Awake()
	{
		particle = GetComponent<ParticleSystem>();
	}

	private void Start()
	{
		// Last time is set to current time
		lastTime = Time.realtimeSinceStartup;
	}
	/// <summary>
	/// Resetting on enable keeps time spent disabled from being simulated as one large step.
	/// </summary>
	private void OnEnable()
	{
		// Last time is set to current time
		lastTime = Time.realtimeSinceStartup;
	}

	// Update is called once per frame
	private void Update()
	{
		// If the game is paused we are going to be able to see the particles
		if (Time.timeScale > 0.001f) return;

		// Delta time is calculated
		float deltaTime = (Time.realtimeSinceStartup) - (float)lastTime;


		// Current frame is simulated for the particle system
		particle.Simulate(deltaTime, true, false);

		// Last time is set to current time
		lastTime = Time.realtimeSinceStartup;
	}
}
