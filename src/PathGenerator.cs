/*
 * Recycles road segments. Each SetPath moves the next pooled segment to roadLength times counter
 * on z, starting at slot 3, so the first lands at 172.8, then wraps the pool index.
 */
using UnityEngine;


public class PathGenerator : MonoBehaviour
{
	private static PathGenerator instance;
	public GameObject[] paths;
	int pathIndex, counter = 3;
	float addFactor = 172.8f, roadLength = 57.6f;

	public static PathGenerator Instance
	{
		get
		{
			if (!instance)
			{
				instance = FindObjectOfType<PathGenerator> ();
			}


			return instance;
		}
	}

	public void SetPath ()
	{
		paths [pathIndex].SetActive (false);
		paths [pathIndex].transform.position = new Vector3 (0, 0, roadLength * counter);
		paths [pathIndex].SetActive (true);
		counter++;
		pathIndex++;
		if (pathIndex >= paths.Length) {
			pathIndex = 0;
		}
	}
}
