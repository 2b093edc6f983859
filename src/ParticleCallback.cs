/*
 * Keeps a pooled particle object's queue and, when useStopCallback is set, makes its
 * ParticleSystem call back on stop; Awake must fetch the main module before Init uses it.
 */
using UnityEngine;
using UnityEngine.Serialization;
using System.Collections.Generic;

public class ParticleCallback : MonoBehaviour {

	[FormerlySerializedAs("nwv")]
	public bool useStopCallback;

	public Queue<GameObject> pool;
	private ParticleSystem.MainModule mainModule;

	public void Init(Queue<GameObject> targetPool)
	{

		if (useStopCallback)
		{ 
			// Unity then calls OnParticleSystemStopped on this object's scripts when the system
			// stops.
			mainModule.stopAction = ParticleSystemStopAction.Callback;
		}

        pool = targetPool;
    }

	public void OnParticleCallbackDelayed (float delay)
	{
		Invoke("ˬ˗ˉ˟˛˯˝", delay);
	}

	 private void Awake ()
	{
	    if (useStopCallback)
	    {
	        mainModule = GetComponent<ParticleSystem>().main;
	    }
	}
}
