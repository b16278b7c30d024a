// Stand-in for the ad, billing, consent and analytics services, not the real ones: it prints what it
// is asked, keeps the consent answers, and answers every purchase unpaid unless a test sets answerPaid.
using UnityEngine;

public class AdsManager : MonoBehaviour
{
	public static AdsManager Instance { get; private set; }

	public event System.Action<bool, string> OnItemPurchased;

	public bool answerPaid;
	public bool? consent, ipPermission;

	void Awake()
	{
		Instance = this;
	}

	public void PurchaseProduct(string productId)
	{
		print("PurchaseProduct " + productId);
		OnItemPurchased?.Invoke(answerPaid, productId);
	}

	public void ShowBanner() => print("ShowBanner");

	public void SetEvent(string eventName) => print("SetEvent " + eventName);

	public void OnReplayButton() => print("OnReplayButton");

	public void OnGameFail() => print("OnGameFail");

	public void ShowConsentPopup() => print("ShowConsentPopup");

	public void SetConsent(bool value)
	{
		consent = value;
		print("SetConsent " + value);
	}

	public void IPPermissionResult(bool value)
	{
		ipPermission = value;
		print("IPPermissionResult " + value);
	}
}
