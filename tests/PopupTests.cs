/*
 * Opens dialog boxes through the program's "popup" command, presses their buttons, and checks what
 * each answer passes on and how the box lays itself out. Calls to outside services show up as
 * lines written to the console, so Printed captures them and the tests search that text. Button
 * tests also check that the DialogBox is gone afterwards and that PlayerPrefs flags appear only on
 * the positive or paid path.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PopupTests : Scene
{
	[Fact]
	public void RateUsPositiveOpensTheStorePageAndNegativeOnlyCloses()
	{
		// Negative on the rate popup must print no OpenURL line and leave RateUsClicked unset.
		// Positive must open the store page for this app's identifier and save "true".
		Assert.DoesNotContain("OpenURL", Printed(() => Play("popup RateUsPopUp", "Negative")));
		Assert.Null(Object.FindObjectOfType<DialogBox>());
		Assert.False(PlayerPrefs.HasKey("RateUsClicked"));

		string printed = Printed(() => Play("popup RateUsPopUp", "Positive"));
		Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=" + Application.identifier, printed);
		Assert.Equal("true", PlayerPrefs.GetString("RateUsClicked"));
		Assert.Null(Object.FindObjectOfType<DialogBox>());
	}

	[Fact]
	public void RemoveAdsIsSavedOnlyWhenTheStoreAnswersPaid()
	{
		// By default the store answers unpaid, so a purchase request is printed but RemoveAds is
		// not saved. Setting answerPaid makes the next request succeed.
		Assert.Contains("PurchaseProduct remove_ads", Printed(() => Play("popup RemoveAdsPopUp", "Positive")));
		Assert.False(PlayerPrefs.HasKey("RemoveAds"));
		Assert.Null(Object.FindObjectOfType<DialogBox>());

		AdsManager.Instance.answerPaid = true;
		Play("popup RemoveAdsPopUp", "Positive");
		Assert.Equal("true", PlayerPrefs.GetString("RemoveAds"));
	}

	/// <summary>
	/// Each row pairs a popup and a button with the call it must print. The age popup's positive
	/// answer passes consent False, while its negative answer goes on to show the consent popup.
	/// </summary>
	[Theory]
	[InlineData("AgePopUp", "Positive", "SetConsent False")]
	[InlineData("AgePopUp", "Negative", "ShowConsentPopup")]
	[InlineData("Consent", "Positive", "SetConsent True")]
	[InlineData("Consent", "Negative", "SetConsent False")]
	[InlineData("IPPermission", "Positive", "IPPermissionResult True")]
	[InlineData("IPPermission", "Negative", "IPPermissionResult False")]
	public void ConsentPopupsPassTheAnswerOn(string popup, string button, string asked)
	{
		Assert.Contains(asked, Printed(() => Play("popup " + popup, button)));
		Assert.Null(Object.FindObjectOfType<DialogBox>());
	}

	[Fact]
	public void WithoutAnImageTheTextsCentreAndTheButtonsSpread()
	{
		// The Consent popup built by Program has no image, so the heading and instruction stay at
		// x 0 and the two buttons sit at +150 and -150.
		var box = Program.Popup("Consent");
		Assert.False(box.displayImage.gameObject.activeSelf);
		Assert.Equal(new Vector2(0f, 120f), box.headingText.rectTransform.anchoredPosition);
		Assert.Equal(new Vector2(0f, 40f), box.instructionText.rectTransform.anchoredPosition);
		Assert.Equal(150f, box.positiveButton.GetComponent<RectTransform>().anchoredPosition.x);
		Assert.Equal(-150f, box.negativeButton.GetComponent<RectTransform>().anchoredPosition.x);
		Assert.Equal("Bottom line", box.bottomLineText.text);
		Assert.Equal("No", box.negativeButton.GetComponentInChildren<Text>().text);
	}

	[Fact]
	public void TheShortFormsHideWhatTheyLack()
	{
		var image = new Sprite();
		var oneButton = GameObject.Instantiate(GameplayScene.dialog).GetComponent<DialogBox>();
		// With an image and a single button label, the image is shown and the heading is shifted
		// right to x 80. The negative button is hidden and the positive one is centred at x 0.
		oneButton.SetPopUpDetails("Consent", "Heading", "OK", "Instruction", image);
		Assert.Same(image, oneButton.displayImage.overrideSprite);
		Assert.Equal(80f, oneButton.headingText.rectTransform.anchoredPosition.x);
		Assert.False(oneButton.negativeButton.gameObject.activeSelf);
		Assert.Equal(0f, oneButton.positiveButton.GetComponent<RectTransform>().anchoredPosition.x);
		Assert.True(oneButton.instructionText.gameObject.activeSelf);

		var headingOnly = GameObject.Instantiate(GameplayScene.dialog).GetComponent<DialogBox>();
		// A null instruction hides the instruction text as well as the negative button and the
		// image.
		headingOnly.SetPopUpDetails("Consent", "Heading", "OK", null);
		Assert.False(headingOnly.instructionText.gameObject.activeSelf);
		Assert.False(headingOnly.negativeButton.gameObject.activeSelf);
		Assert.False(headingOnly.displayImage.gameObject.activeSelf);
	}

	[Fact]
	public void WithoutBottomLineItHidesAndAutoDestroyClosesAfterTwoSeconds()
	{
		var box = GameObject.Instantiate(GameplayScene.dialog).GetComponent<DialogBox>();
		// With hasBottomLine off, the bottom line text stays hidden even though a string is
		// passed.
		box.hasBottomLine = false;
		box.autoDestroy = true;
		box.SetPopUpDetails("Consent", "Heading", "Yes", "No", "Instruction", null, "Bottom line");
		Assert.False(box.bottomLineText.gameObject.activeSelf);
		// With autoDestroy, the box still exists at 1.9 s and is gone by 2.1 s. Unity's bool
		// conversion of a destroyed object is false.
		Play("1.9");
		Assert.True(box);
		Play("0.2");
		Assert.False(box);
	}
}
