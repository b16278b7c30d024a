/*
 * A hook that Exploder calls once when its explosion starts; this base version does nothing.
 */
using UnityEngine;

public class ExploderComponent : MonoBehaviour
{
	public virtual void onExplosionStarted(Exploder exploder)
	{
	}
}
