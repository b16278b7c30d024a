/*
 * On each enable, rolls Range(0,max) and shows the parking spot on 0, otherwise the obstacle: the
 * odds are 1 in 3 with isParking, else 1 in 5.
 */
using UnityEngine;


public class ParkingPickupEnabler : MonoBehaviour
{
	public bool isParking;
	public GameObject parkSprite;
	public GameObject parkObj;
	public GameObject obstacleObj;

	private int max = 5;

	void Awake()
	{
		if(isParking)
		{
			max = 3;
		}
	}
	void OnEnable ()
	{
		int rand = Random.Range(0,max);

		if(rand == 0)
		{
			parkSprite.SetActive(true);
			parkObj.SetActive(true);
			obstacleObj.SetActive(false);
		}
		else
		{
			parkObj.SetActive(false);
			obstacleObj.SetActive(true);
		}
	}
}
