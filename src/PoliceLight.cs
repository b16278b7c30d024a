/*
 * Flashes a police light by switching between the red and blue objects every 0.2 seconds. Each
 * method schedules the other through Invoke, starting with red in Start.
 */
using UnityEngine;

public class PoliceLight : MonoBehaviour {

    public GameObject redLight;
    public GameObject blueLight;

    private void Start()
    {
        RedOn();
    }

    public void RedOn()
    {
        redLight.SetActive(true);
        blueLight.SetActive(false);
        Invoke("BlueOn", 0.2f);
    }

    public void BlueOn()
    {
        blueLight.SetActive(true);
        redLight.SetActive(false);
        Invoke("RedOn", 0.2f);
    }
}
