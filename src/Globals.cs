/*
 * Holds static values shared across scenes. These include the store product ids that BikeSelection
 * matches against purchase results, and combo, the running count of stunts and parkings.
 */
using UnityEngine;

public class Globals : MonoBehaviour {

	public static int currentLevelNumber = 1;

	public static bool isReloading = false;

	public static bool isShowRateUs = false;

	public static bool addCash = false;

	public static int selectedWeapon = 0;

    public static string bike0 = "bike_0", bike1 = "bike_1", bike2 = "bike_2", bike3 = "bike_3", bike4 = "bike_4";
    public static string bike5 = "bike_5", bike6 = "bike_6", bike7 = "bike_7", bike8 = "bike_8", bike9 = "bike_9";
    public static string bike10 = "bike_10", bike11 = "bike_11"; 

    public static string rider0 = "rider_0", rider1 = "rider_1", rider2 = "rider_2", rider3 = "rider_3", rider4 = "rider_4";
    public static string rider5 = "rider_5", rider6 = "rider_6", rider7 = "rider_7", rider8 = "rider_8", rider9 = "rider_9";
    public static string rider10 = "rider_10", rider11 = "rider_11";

    /// <summary>
    /// Raised by stunts and parkings, shown by StopParticles and zeroed in HideTicket.
    /// </summary>
    public static int combo = 0;



}
