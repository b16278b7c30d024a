/*
 * Opens the store in the constructor, then buys and selects bikes and riders through their store
 * buttons, with each theory row covering one kind. Store picks, for a kind, the material that
 * shows the choice, the textures to compare against and each item's lock and selected markers.
 * AssertSelected checks that the saved selection, the texture, the lock and the markers all agree
 * on one index.
 */
using UnityEngine;
using Xunit;

public class StoreTests : Scene
{
	public StoreTests()
	{
		Play("Store");
	}

	static (Material, Texture[], GameObject[] locks, GameObject[] selected) Store(string kind) => kind == "Bike"
		? (Game.bike, Game.bikesTextures, System.Array.ConvertAll(Game.bikeSelection.bikes, b => b.lockImg), System.Array.ConvertAll(Game.bikeSelection.bikes, b => b.selectedImg))
		: (Game.rider, Game.riderTextures, System.Array.ConvertAll(Game.riderSelection.riders, r => r.lockImg), System.Array.ConvertAll(Game.riderSelection.riders, r => r.selectedImg));

	static void AssertSelected(string kind, int index)
	{
		var (material, textures, locks, selected) = Store(kind);
		Assert.Equal(index, PlayerPrefs.GetInt(kind + "Selected"));
		Assert.Same(textures[index], material.mainTexture);
		Assert.False(locks[index].activeSelf);
		for (int i = 0; i < selected.Length; i++)
			Assert.Equal(i == index, selected[i].activeSelf);
	}

	[Theory]
	[InlineData("Bike")]
	[InlineData("Rider")]
	public void AnOwnedItemIsSelectedAtNoCost(string kind)
	{
		// Item 2 starts locked. Marking it bought in PlayerPrefs is enough to select it without
		// spending any dollars.
		Assert.True(Store(kind).locks[2].activeSelf);
		PlayerPrefs.SetInt(kind + "2Bought", 1);
		PlayerPrefs.SetInt("Dollars", 3);
		Play(kind + "2");
		AssertSelected(kind, 2);
		Assert.Equal(3, PlayerPrefs.GetInt("Dollars"));
		Play("CloseStore");
		Assert.False(Game.bikeSelection.gameObject.activeSelf);
	}

	[Theory]
	[InlineData("Bike")]
	[InlineData("Rider")]
	public void EnoughDollarsBuyAnItemAndSelectIt(string kind)
	{
		// Seven dollars buy item 1 and leave 2, so item 1 costs 5.
		PlayerPrefs.SetInt("Dollars", 7);
		Play(kind + "1");
		Assert.Equal(1, PlayerPrefs.GetInt(kind + "1Bought"));
		Assert.Equal(2, PlayerPrefs.GetInt("Dollars"));
		Assert.Equal("2", Game.totalDollarsText.text);
		AssertSelected(kind, 1);
	}

	[Theory]
	[InlineData("Bike")]
	[InlineData("Rider")]
	public void TooFewDollarsAskTheStoreWhichAnswersUnpaidUnlessATestPays(string kind)
	{
		PlayerPrefs.SetInt("Dollars", 4);
		// With 4 dollars the game prints its error line and requests a product named like "bike_1"
		// from the store. The default unpaid answer leaves the dollars, ownership and selection
		// unchanged.
		string printed = Printed(() => Play(kind + "1"));
		Assert.Contains("Error: nai khareed sakty", printed);
		Assert.Contains("PurchaseProduct " + kind.ToLower() + "_1", printed);
		Assert.Equal(0, PlayerPrefs.GetInt(kind + "1Bought"));
		Assert.Equal(4, PlayerPrefs.GetInt("Dollars"));
		AssertSelected(kind, 0);

		// Once the store answers paid, the item is bought and selected without touching the
		// dollars.
		AdsManager.Instance.answerPaid = true;
		Play(kind + "1");
		Assert.Equal(1, PlayerPrefs.GetInt(kind + "1Bought"));
		Assert.Equal(4, PlayerPrefs.GetInt("Dollars"));
		AssertSelected(kind, 1);
	}
}
