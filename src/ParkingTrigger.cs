/*
 * Rewards the player's first collision per enable. Stunt-tagged objects only hide stuntObj; others
 * hide the marker, raise the combo and add one Dollar through GameManager.
 */
using UnityEngine;

public class ParkingTrigger : MonoBehaviour
{
	public GameObject spriteObj;
	public GameObject stuntObj;

	private bool isParked;

	void OnEnable()
	{
		isParked = false;
	}

	void OnCollisionEnter(Collision col)
	{
		if(col.gameObject.tag == "Player" && !isParked)
		{
			if (gameObject.tag == "Stunt")
			{
				isParked = false;
				stuntObj.SetActive (false);
			}
			else
			{
				isParked = true;
				spriteObj.SetActive(false);
				Globals.combo++;
				GameManager.Instance.updateDollarsText (1, 0, 0, 0);
			}

		}
	}
}
