/*
 * Handles buying and choosing bikes. PurchaseBike reselects an owned bike, spends saved Dollars,
 * or falls back to an in-app purchase. Each success path ends in BikePurchased, which saves the
 * choice, retextures through GameManager and refreshes every button.
 */
using UnityEngine;
using UnityEngine.UI;

public class BikeSelection : MonoBehaviour
{
	public int selectedBike;
	public GameManager gameManager;
	public BikeBtnSelection[] bikes;
	public GameObject[] bikesObj;
	public Text priceText;
	public GameObject buyBtn;

	/// <summary>
	/// The index must be valid in bikes. It is stored in selectedBike first because BikePurchased
	/// and the in-app product id both read that field.
	/// </summary>
	public void PurchaseBike (int index)
	{
		selectedBike = index;

		if (PlayerPrefs.GetInt ("Bike" + selectedBike + "Bought", 0) == 1)
		{
			BikePurchased();
			return;
		}

		int dollars = PlayerPrefs.GetInt ("Dollars",0);

		// Example: with 300 Dollars and a price of 500, this routes to the store purchase; with
		// 800, the bike is marked bought and 300 is left.
		if (dollars < bikes [index].price) {
			Debug.LogError ("nai khareed sakty");
			PurchaseBikeFromInApp (index);
			return;
		} else {
			PlayerPrefs.SetInt ("Bike" + index + "Bought", 1);
			dollars = dollars - bikes [index].price;
			PlayerPrefs.SetInt ("Dollars", dollars);
			gameManager.SetCurrency ();
			BikePurchased();
		}
	}

	void PurchaseBikeFromInApp(int index)
	{
		if (AdsManager.Instance) {
			AdsManager.Instance.OnItemPurchased += AdsManager_Instance_OnItemPurchased;
			AdsManager.Instance.PurchaseProduct ("bike_" + selectedBike);
		}
	}

	/// <summary>
	/// Maps a successful store result back to a bike by comparing the product id with the Globals
	/// names, and marks only that bike bought; a failed result or an unknown id changes nothing.
	/// </summary>
	private void AdsManager_Instance_OnItemPurchased(bool _result, string _productID)
	{
		if (_productID == Globals.bike0 && _result == true) {
			PlayerPrefs.SetInt ("Bike" + 0 + "Bought", 1);
			BikePurchased ();
		} else if (_productID == Globals.bike1 && _result == true) {
			PlayerPrefs.SetInt ("Bike" + 1 + "Bought", 1);
			BikePurchased ();
		} else if (_productID == Globals.bike2 && _result == true) {
			PlayerPrefs.SetInt ("Bike" + 2 + "Bought", 1);
			BikePurchased ();
		} else if (_productID == Globals.bike3 && _result == true) {
			PlayerPrefs.SetInt ("Bike" + 3 + "Bought", 1);
			BikePurchased ();
		} else if (_productID == Globals.bike4 && _result == true) {
			PlayerPrefs.SetInt ("Bike" + 4 + "Bought", 1);
			BikePurchased ();
		} else if (_productID == Globals.bike5 && _result == true) {
			PlayerPrefs.SetInt ("Bike" + 5 + "Bought", 1);
			BikePurchased ();
		} else if (_productID == Globals.bike6 && _result == true) {
			PlayerPrefs.SetInt ("Bike" + 6 + "Bought", 1);
			BikePurchased ();
		} else if (_productID == Globals.bike7 && _result == true) {
			PlayerPrefs.SetInt ("Bike" + 7 + "Bought", 1);
			BikePurchased ();
		} else if (_productID == Globals.bike8 && _result == true) {
			PlayerPrefs.SetInt ("Bike" + 8 + "Bought", 1);
			BikePurchased ();
		} else if (_productID == Globals.bike9 && _result == true) {
			PlayerPrefs.SetInt ("Bike" + 9 + "Bought", 1);
			BikePurchased ();
		} else if (_productID == Globals.bike10 && _result == true) {
			PlayerPrefs.SetInt ("Bike" + 10 + "Bought", 1);
			BikePurchased ();
		} else if (_productID == Globals.bike11 && _result == true) {
			PlayerPrefs.SetInt ("Bike" + 11 + "Bought", 1);
			BikePurchased ();
		}
	}

	/// <summary>
	/// Order matters here. GameManager.SetBikes reads bikeIndex, so that is set first, and the
	/// selection is saved before the buttons rerun SetBike, which reads BikeSelected back to place
	/// the selected mark.
	/// </summary>
	void BikePurchased()
	{
		foreach (BikeBtnSelection bike in bikes) {
			bike.selectedImg.SetActive (false);
		}

		gameManager.bikeIndex = selectedBike;
		gameManager.SetBikes ();
		PlayerPrefs.SetInt("BikeSelected", selectedBike);

		foreach (BikeBtnSelection bike in bikes) {
			bike.SetBike ();
		}
	}
}
