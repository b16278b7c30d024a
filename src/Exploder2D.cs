/*
 * 2D Exploder. shootFromCurrentPosition casts a ray in a random direction up to radius, pushing
 * the first rigidbody it meets or bouncing off colliders without one. disableCollider saves the
 * trigger state and makes the collider a trigger, and enableCollider restores it.
 */
using UnityEngine;

public class Exploder2D : Exploder
{
	public override void disableCollider()
	{
		if(GetComponent<Collider2D>())
		{
			wasTrigger = GetComponent<Collider2D>().isTrigger;
			GetComponent<Collider2D>().isTrigger = true;
		}
	}

	public override void enableCollider()
	{
		if(GetComponent<Collider2D>())
		{
			GetComponent<Collider2D>().isTrigger = wasTrigger;
		}
	}

	protected override void shootFromCurrentPosition()
	{
		Vector2 dir = Random.insideUnitCircle;
		dir.Normalize();
		Vector2 pos = new Vector2(transform.position.x, transform.position.y);
		
		Ray2D testRay = new Ray2D(pos, dir);

		shootRay(testRay, radius);
	}

	// Use this for initialization
	void Start () 
	{
		init();
		power *= 10.0f;
	}

	private void shootRay(Ray2D testRay, float estimatedRadius)
	{
		RaycastHit2D rh = Physics2D.Raycast(testRay.origin, testRay.direction, estimatedRadius);

		if(rh.collider != null)
		{
			if(rh.rigidbody != null)
			{
				// The force is split across probeCount probes and scaled by frame time.
				rh.rigidbody.AddForceAtPosition(power * Time.deltaTime * testRay.direction / probeCount, rh.point);

				estimatedRadius /= 2.0f;
			}
			else
			{
				Vector2 refl = Random.insideUnitCircle.normalized;

				if(Vector2.Dot(refl, rh.normal) < 0.0f)
				{
					refl *= -1.0f;
				}

				Ray2D newRay = new Ray2D(rh.point, refl);


				// Integer Range(0,20) gives 0 to 19, so a bounce continues 18 times in 20.
				if(Random.Range(0,20) > 1)
					shootRay(newRay, estimatedRadius - rh.fraction);

			}
		}
	}
}
