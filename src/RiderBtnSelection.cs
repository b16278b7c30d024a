/*
 * Shows one rider button's price, lock state and selection mark from PlayerPrefs. A bought rider
 * is stored as 1 under "Rider<index>Bought", and the current choice under RiderSelected, which
 * defaults to rider 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class RiderBtnSelection : MonoBehaviour
{
    public int riderIndex;
    public int price;
    public string riderName;
    public Text priceText;
    public GameObject lockImg;
    public GameObject CoinsImg;
    public GameObject selectedImg;
    Text lockText;

    private void Awake()
    {
        lockText = GetComponentInChildren<Text>();
        priceText.text = price.ToString();
        SetRider();
    }

    /// <summary>
    /// Public so RiderSelection can refresh every button after a purchase or a selection change.
    /// </summary>
    public void SetRider()
    {
        if (PlayerPrefs.GetInt("Rider" + riderIndex + "Bought", 0) == 1)
        {
            lockImg.SetActive(false);
            CoinsImg.SetActive(false);
        }
        else
        {
            lockImg.SetActive(true);
            CoinsImg.SetActive(true);
        }
        if (PlayerPrefs.GetInt("RiderSelected", 0) == riderIndex)
        {
            selectedImg.SetActive(true);
        }
        else
        {
            selectedImg.SetActive(false);
        }
    }
}
