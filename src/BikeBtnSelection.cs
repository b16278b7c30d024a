/*
 * Drives one bike button in the store. Awake shows the price, then SetBike reads this bike's saved
 * bought flag and the selected index from PlayerPrefs to toggle the lock, coin and selected
 * images.
 */
using UnityEngine;
using UnityEngine.UI;

public class BikeBtnSelection : MonoBehaviour
{
	public int bikeIndex;
	public int price;
	public string bikeName;
	public Text priceText;
	public GameObject lockImg, CoinsImg, selectedImg;

	private Text lockText;


	void Awake()
	{
		lockText = GetComponentInChildren<Text> ();
		priceText.text = price.ToString ();
		SetBike ();
	}

	public void SetBike()
	{
		if (PlayerPrefs.GetInt ("Bike" + bikeIndex + "Bought", 0) == 1)
		{
			lockImg.SetActive (false);
			CoinsImg.SetActive(false);
		} else
		{
			lockImg.SetActive (true);   
			CoinsImg.SetActive(true);
		}

		if(PlayerPrefs.GetInt("BikeSelected") == bikeIndex)
		{
			selectedImg.SetActive(true);
		}
		else 
		{
			selectedImg.SetActive(false);
		}
	}
}
