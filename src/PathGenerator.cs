using UnityEngine;


public class PathGenerator : MonoBehaviour
{
	private static PathGenerator instance;
	public GameObject[] paths;
	int obj, counter = 3;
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
		paths [obj].SetActive (false);
		paths [obj].transform.position = new Vector3 (0, 0, roadLength * counter);
		paths [obj].SetActive (true);
		counter++;
		obj++;
		if (obj >= paths.Length) {
			obj = 0;
		}
	}
}
