/*
 * Waits until game time passes explosionTime, then starts one explode coroutine. That coroutine
 * first notifies each ExploderComponent on the object. Then, each frame until explodeDuration
 * seconds past explosionTime, it calls the virtual shootFromCurrentPosition probeCount times while
 * the collider is temporarily a trigger. init, if called, pushes explosionTime later by a random
 * amount up to randomizeExplosionTime.
 */
using UnityEngine;
using System.Collections;

public class Exploder : MonoBehaviour
{
	public float explosionTime;
	public float randomizeExplosionTime;
	public float radius = 10.0f;
	public float power = 1.0f;
	public int probeCount = 150;
	public float explodeDuration = 0.5f;
	public bool exploded;
	public bool wasTrigger;

	public void init()
	{
		if(randomizeExplosionTime > 0.01f)
			explosionTime += Random.Range(0.0f, randomizeExplosionTime);
	}

	void FixedUpdate()
	{
		if((Time.time > explosionTime) && !exploded)
		{
			StartCoroutine("explode");
		}
	}

	public virtual IEnumerator explode()
	{
		exploded = true;

		foreach(ExploderComponent c in GetComponents<ExploderComponent>())
		{
			c.onExplosionStarted(this);
		}

		while(explodeDuration > Time.time - explosionTime)
		{
			disableCollider();
			for(int i = 0; i < probeCount; i++)
			{
				shootFromCurrentPosition();
			}
			enableCollider();
			yield return null;
		}
	}

	public virtual void disableCollider()
	{
		if(GetComponent<Collider>())
		{
			// wasTrigger keeps the collider's own setting so that enableCollider can restore it
			// after the probes.
			wasTrigger = GetComponent<Collider>().isTrigger;
			GetComponent<Collider>().isTrigger = true;
		}
	}

	public virtual void enableCollider()
	{
		if(GetComponent<Collider>())
		{
			GetComponent<Collider>().isTrigger = wasTrigger;
		}
	}

	protected virtual void shootFromCurrentPosition()
	{
	}
}
