/*
 * Advances the attached ParticleSystem by real elapsed time every frame, so its particles keep
 * playing while Time.timeScale is 0. Simulate is called with restart false, so each frame adds to
 * the current state.
 */
using UnityEngine;

public class ParticleUscaledTime : MonoBehaviour
{
    ParticleSystem particle;
    double lastTime;

    void Awake()
    {
     
        particle = GetComponent<ParticleSystem>();
    }

    void Start()
    {
        lastTime = Time.realtimeSinceStartup;
    }

    void Update()
    {
       
        particle.Simulate(Time.realtimeSinceStartup - (float)lastTime, true, false);
        lastTime = Time.realtimeSinceStartup;
    }
}
