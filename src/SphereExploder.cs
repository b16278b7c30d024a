/*
 * Time-driven 3D explosion. FixedUpdate starts explode once Time.time passes explosionTime, which
 * Start may push back by a random amount. explode notifies each ExploderComponent and, every frame
 * until explodeDuration has passed, pushes rigidbodies within radius and nudges a collider named
 * MainCamera by a small random offset.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SphereExploder : Exploder
{
	public override IEnumerator explode()
	{
		// Set first so FixedUpdate does not start the coroutine again on later physics steps.
		exploded = true;
		
		ExploderComponent[] components = GetComponents<ExploderComponent>();
		
		foreach(ExploderComponent c in components)
		{
			c.onExplosionStarted(this);
		}
		
		while(explodeDuration > Time.time - explosionTime)
		{
			GetComponent<Collider>().isTrigger = true;
			Vector3 explosionPos = transform.position;
			
			Collider[] colliders = Physics.OverlapSphere (explosionPos, radius);
			
			foreach (Collider hit in colliders)
			{
				if(hit && hit.GetComponent<Rigidbody>()) 
				{
					hit.GetComponent<Rigidbody>().AddExplosionForce(power * Time.deltaTime, explosionPos, radius);
				}
				else if(hit.GetComponent<Collider>().gameObject.name == "MainCamera")
				{
					Vector3 dif = Random.onUnitSphere * 0.01f;
					hit.transform.position += dif;

				}
			}
			
			GetComponent<Collider>().isTrigger = false;
			yield return new WaitForEndOfFrame();
		}
	}

	// Use this for initialization
	void Start ()
	{
		power *= 200.0f;

		if(randomizeExplosionTime > 0.01f)
			explosionTime += Random.Range(0.0f, randomizeExplosionTime);
	}
	
	void FixedUpdate () 
	{
		if( (Time.time > explosionTime ) && !exploded)
		{
			StartCoroutine("explode");
		}
	}
}
