/*
 * Configures and drives a modal pop-up whose game object name decides what its two buttons do. A
 * caller picks one of three SetPopUpDetails overloads to fill in the heading, text, image and
 * button labels. The name passed in becomes gameObject.name, and the button callbacks wired in
 * Start switch on that same name to call AdsManager or write PlayerPrefs. Each button press ends
 * by destroying the pop-up, and autoDestroy also removes it two seconds after Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogBox : MonoBehaviour 
{
	public Text headingText;
	
	public Text instructionText;
	
	public Image displayImage;
	
	public Button positiveButton;
	
	public Button negativeButton;

	public Text bottomLineText;

	/// <summary>
	/// When set in the Inspector, Start schedules destruction 2 seconds later, whether or not a
	/// button has been pressed.
	/// </summary>
	public bool autoDestroy;
	/// <summary>
	/// Read only by the seven-argument overload: false hides the bottom line text instead of
	/// filling it, and the bottomLine argument is then ignored.
	/// </summary>
	public bool hasBottomLine;

	/// <summary>
	/// The listeners read gameObject.name when clicked, not when added, so a name set by
	/// SetPopUpDetails after Start still routes to the right case.
	/// </summary>
	private void Start ()
	{
		positiveButton.onClick.AddListener (() => {PositiveButtonCallBack ();});
		negativeButton.onClick.AddListener (() => {NegativeButtonCallBack ();});

		if (autoDestroy) {
			Destroy (this.gameObject, 2.0f);
		}
	}

	/// <summary>
	/// Full two-button form. With no image, the image is hidden, the heading and instruction are
	/// centred at x=0 with their y kept, and the buttons move to x=150 and x=-150. With an image,
	/// overrideSprite replaces the shown sprite without touching the assigned one, and
	/// SetNativeSize resizes the image to the sprite's pixel size.
	/// </summary>
	public void SetPopUpDetails (string popUpName, string heading, string positiveButtonText, string negativeButtonText, string instruction, Sprite image, string bottomLine)
	{
		this.gameObject.name = popUpName;
		headingText.text = heading;

		if (image != null) {
			displayImage.overrideSprite = image;
			displayImage.SetNativeSize ();
		}
		else {
			displayImage.gameObject.SetActive (false);
			instructionText.rectTransform.anchoredPosition = new Vector3 (0, instructionText.rectTransform.anchoredPosition.y, 0);
			headingText.rectTransform.anchoredPosition = new Vector3 (0, headingText.rectTransform.anchoredPosition.y, 0);
			positiveButton.GetComponent<RectTransform> ().anchoredPosition = new Vector3(150, positiveButton.GetComponent<RectTransform> ().anchoredPosition.y);
			negativeButton.GetComponent<RectTransform> ().anchoredPosition = new Vector3(-150, negativeButton.GetComponent<RectTransform> ().anchoredPosition.y);
		}

		instructionText.text = instruction;

		if (hasBottomLine) {

			bottomLineText.text = bottomLine;
		} else {
			bottomLineText.gameObject.SetActive (false);
		}

		// Each button needs a Text among its children; the first one found receives the label.
		positiveButton.GetComponentInChildren<Text>().text = positiveButtonText; 
		negativeButton.GetComponentInChildren<Text>().text = negativeButtonText; 

	}

	/// <summary>
	/// Single-button form with instruction text. The no-image branch first spreads the buttons as
	/// the full form does. The negative button is then hidden and the positive one moved back to
	/// x=0, so one centred button remains either way.
	/// </summary>
	public void SetPopUpDetails (string popUpName, string heading, string positiveButtonText, string instruction, Sprite image)
	{
		this.gameObject.name = popUpName;
		headingText.text = heading;
		instructionText.text = instruction;

		if (image != null) {
			displayImage.overrideSprite = image;
			displayImage.SetNativeSize ();
		}
		else {
			displayImage.gameObject.SetActive (false);
			instructionText.rectTransform.anchoredPosition = new Vector3 (0, instructionText.rectTransform.anchoredPosition.y, 0);
			headingText.rectTransform.anchoredPosition = new Vector3 (0, headingText.rectTransform.anchoredPosition.y, 0);
			positiveButton.GetComponent<RectTransform> ().anchoredPosition = new Vector3(150, positiveButton.GetComponent<RectTransform> ().anchoredPosition.y);
			negativeButton.GetComponent<RectTransform> ().anchoredPosition = new Vector3(-150, negativeButton.GetComponent<RectTransform> ().anchoredPosition.y);
		}

		negativeButton.gameObject.SetActive(false);
		positiveButton.GetComponent<RectTransform> ().anchoredPosition = new Vector3(0, positiveButton.GetComponent<RectTransform> ().anchoredPosition.y);
		positiveButton.GetComponentInChildren<Text>().text = positiveButtonText; 

	}

	/// <summary>
	/// Heading-only form: the instruction text and the negative button are both hidden, leaving the
	/// heading, the optional image and one centred button.
	/// </summary>
	public void SetPopUpDetails (string popUpName, string heading, string positiveButtonText, Sprite image)
	{
		this.gameObject.name = popUpName;
		headingText.text = heading;

		if (image != null) {
			displayImage.overrideSprite = image;
			displayImage.SetNativeSize ();
		}
		else {
			displayImage.gameObject.SetActive (false);
			instructionText.rectTransform.anchoredPosition = new Vector3 (0, instructionText.rectTransform.anchoredPosition.y, 0);
			headingText.rectTransform.anchoredPosition = new Vector3 (0, headingText.rectTransform.anchoredPosition.y, 0);
			positiveButton.GetComponent<RectTransform> ().anchoredPosition = new Vector3(150, positiveButton.GetComponent<RectTransform> ().anchoredPosition.y);
			negativeButton.GetComponent<RectTransform> ().anchoredPosition = new Vector3(-150, negativeButton.GetComponent<RectTransform> ().anchoredPosition.y);
		}

		instructionText.gameObject.SetActive(false);
		negativeButton.gameObject.SetActive(false);
		positiveButton.GetComponent<RectTransform> ().anchoredPosition = new Vector3(0, positiveButton.GetComponent<RectTransform> ().anchoredPosition.y);
		positiveButton.GetComponentInChildren<Text>().text = positiveButtonText; 

	}

	/// <summary>
	/// Runs the accept action chosen by gameObject.name and then destroys the pop-up; a name
	/// matching no case just closes it. Each AdsManager call is skipped when no instance exists.
	/// </summary>
	private void PositiveButtonCallBack ()
	{
		switch (this.gameObject.name)
		{
		case "RateUsPopUp":
			// Opens the store listing for this app by appending Application.identifier, and
			// records in PlayerPrefs that the player went there.
			Application.OpenURL( "https://play.google.com/store/apps/details?id=" + Application.identifier);
			PlayerPrefs.SetString ("RateUsClicked", "true");
			break;

		case "RemoveAdsPopUp":
				if (AdsManager.Instance)
				{
					// Subscribes before starting the purchase so the result event is not missed.
					// The handler removes itself only on a successful remove_ads result.
					AdsManager.Instance.OnItemPurchased += Instance_OnPurchaseSucceedCallBack;
					AdsManager.Instance.PurchaseProduct ("remove_ads");
				}
			break;

		// Accepting the age pop-up passes false to SetConsent, while its negative button calls
		// ShowConsentPopup instead.
		case "AgePopUp":
			if (AdsManager.Instance)
			{
				AdsManager.Instance.SetConsent (false);
			}
			break;

		case "Consent":
			if (AdsManager.Instance)
			{
				AdsManager.Instance.SetConsent (true);
			}
			break;

		case "IPPermission":
			if (AdsManager.Instance)
			{
				AdsManager.Instance.IPPermissionResult (true);
			}
			break;
		}

		Destroy (this.gameObject);
	}


	/// <summary>
	/// Negative-button counterpart of the accept handler: the rate-us and remove-ads pop-ups just
	/// close, Consent and IPPermission report refusal, and AgePopUp calls ShowConsentPopup. The
	/// pop-up is destroyed in every case.
	/// </summary>
	private void NegativeButtonCallBack ()
	{
		switch (this.gameObject.name)
		{
		case "RateUsPopUp":
			break;

		case "RemoveAdsPopUp":
			break;

		case "AgePopUp":
			if (AdsManager.Instance)
			{
				AdsManager.Instance.ShowConsentPopup ();
			}
			break;

		case "Consent":
			if (AdsManager.Instance)
			{
				AdsManager.Instance.SetConsent (false);
			}
			break;

		case "IPPermission":
			if (AdsManager.Instance)
			{
				AdsManager.Instance.IPPermissionResult (false);
			}
			break;
		}
		Destroy (this.gameObject);
	}

	/// <summary>
	/// Stays subscribed after a failed result or a different product ID, so a later successful
	/// remove_ads result still sets the RemoveAds flag.
	/// </summary>
	private void Instance_OnPurchaseSucceedCallBack(bool result, string sku)
	{
		if (result && sku == "remove_ads")
		{
			PlayerPrefs.SetString ("RemoveAds", "true");
			AdsManager.Instance.OnItemPurchased -= Instance_OnPurchaseSucceedCallBack;
		}
	}
}
