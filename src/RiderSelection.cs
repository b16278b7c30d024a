/*
 * Handles choosing a rider. An owned rider is selected at once; otherwise its price is paid from
 * the Dollars balance in PlayerPrefs or, if that is too low, an in-app purchase is started. Every
 * successful path ends in RiderPurchased, which saves the choice, tells GameManager and redraws
 * every RiderBtnSelection.
 */
using UnityEngine;
using UnityEngine.UI;

public class RiderSelection : MonoBehaviour
{
    public int selectedRider;
    public GameManager gameManager;
    public RiderBtnSelection[] riders;

    /// <summary>
    /// index is both the PlayerPrefs key suffix and the position in riders, so riders[i] should be
    /// the button whose riderIndex is i.
    /// </summary>
    public void PurchaseRider(int index)
    {
        selectedRider = index;
        if (PlayerPrefs.GetInt("Rider" + selectedRider + "Bought", 0) == 1)
        {
            RiderPurchased();
        }
        else
        {
            int temp = PlayerPrefs.GetInt("Dollars", 0);
            // With 500 Dollars and a price of 800, the purchase goes to the store. With a price of
            // 300, the rider is marked bought and 200 remains.
            if (temp < riders[index].price)
            {
                Debug.LogError("nai khareed sakty");
                PurchaseRiderFromInApp(index);
                //don't have enough money
            }
            else
            {
                PlayerPrefs.SetInt("Rider" + index + "Bought", 1);
                temp -= riders[index].price;
                PlayerPrefs.SetInt("Dollars", temp);
                gameManager.SetCurrency();
                RiderPurchased();
            }
        }
    }

    void PurchaseRiderFromInApp(int index)
    {
        if (AdsManager.Instance)
        {
            AdsManager.Instance.OnItemPurchased += Instance_OnItemPurchased;
            // The product ID is "rider_" plus the index, and the handler matches the result
            // against the Globals.rider0 to Globals.rider11 constants.
            AdsManager.Instance.PurchaseProduct("rider_" + selectedRider);
        }
    }

    /// <summary>
    /// Marks the rider whose product ID matches as bought and selects it; a failed result or an
    /// unmatched ID does nothing. Each branch writes its own literal index, but RiderPurchased
    /// still selects selectedRider, the rider last tapped.
    /// </summary>
    private void Instance_OnItemPurchased(bool _result, string _productID)
    {
        if (_productID == Globals.rider0 && _result)
        {
            PlayerPrefs.SetInt("Rider" + 0 + "Bought", 1);
            RiderPurchased();
        }
        else if (_productID == Globals.rider1 && _result)
        {
            PlayerPrefs.SetInt("Rider" + 1 + "Bought", 1);
            RiderPurchased();
        }
        else if (_productID == Globals.rider2 && _result)
        {
            PlayerPrefs.SetInt("Rider" + 2 + "Bought", 1);
            RiderPurchased();

        }
        else if (_productID == Globals.rider3 && _result)
        {
            PlayerPrefs.SetInt("Rider" + 3 + "Bought", 1);
            RiderPurchased();

        }
        else if (_productID == Globals.rider4 && _result)
        {
            PlayerPrefs.SetInt("Rider" + 4 + "Bought", 1);
            RiderPurchased();

        }
        else if (_productID == Globals.rider5 && _result)
        {
            PlayerPrefs.SetInt("Rider" + 5 + "Bought", 1);
            RiderPurchased();

        }
        else if (_productID == Globals.rider6 && _result)
        {
            PlayerPrefs.SetInt("Rider" + 6 + "Bought", 1);
            RiderPurchased();

        }
        else if (_productID == Globals.rider7 && _result)
        {
            PlayerPrefs.SetInt("Rider" + 7 + "Bought", 1);
            RiderPurchased();
        }
        else if (_productID == Globals.rider8 && _result)
        {
            PlayerPrefs.SetInt("Rider" + 8 + "Bought", 1);
            RiderPurchased();
        }
        else if (_productID == Globals.rider9 && _result)
        {
            PlayerPrefs.SetInt("Rider" + 9 + "Bought", 1);
            RiderPurchased();
        }
        else if (_productID == Globals.rider10 && _result)
        {
            PlayerPrefs.SetInt("Rider" + 10 + "Bought", 1);
            RiderPurchased();
        }
        else if (_productID == Globals.rider11 && _result)
        {
            PlayerPrefs.SetInt("Rider" + 11 + "Bought", 1);
            RiderPurchased();
        }
    }

    /// <summary>
    /// Clears every selection mark and sets the chosen one, then passes riderIndex to GameManager
    /// before SetBikes and saves RiderSelected. Finally each button re-reads PlayerPrefs so the
    /// lock images update too.
    /// </summary>
    void RiderPurchased()
    {
        foreach (RiderBtnSelection r in riders)
        {
            r.selectedImg.SetActive(false);
        }
        riders[selectedRider].selectedImg.SetActive(true);
        gameManager.riderIndex = selectedRider;
        gameManager.SetBikes();
        PlayerPrefs.SetInt("RiderSelected", selectedRider);
        foreach (RiderBtnSelection r in riders)
        {
            r.SetRider();
        }
    }
}
