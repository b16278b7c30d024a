/*
 * When enabled, fades the attached Image's alpha to fully opaque at one unit per second, then
 * shows bustedText and disables itself, so the next enable reruns the fade.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FadeInController : MonoBehaviour
{

    public GameObject bustedText;
    void OnEnable()
    {
        StartCoroutine(fadeIn());
    }

    IEnumerator fadeIn()
    {
        Color col = GetComponent<Image>().color;
        GetComponent<Image>().color = col;
        while (col.a != 1)
        {
            col.a = Mathf.MoveTowards(col.a, 1f, 1f * Time.deltaTime);
            GetComponent<Image>().color = col;
            yield return null;
        }

        bustedText.SetActive(true);
        GetComponent<FadeInController>().enabled = false;
    }
}
