/*
 * Each time it is enabled, shows the first tutorial hint, then after 2.7 seconds swaps it for the
 * second and third.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TutorialPowerUpTimer : MonoBehaviour {

    public GameObject Info01, Info02, Info03;

    private void OnEnable()
    {
        Info01.SetActive(true);
        Info02.SetActive(false);
        Info03.SetActive(false);

        StartCoroutine("WaitAndShowPowerUps");
    }

    private IEnumerator WaitAndShowPowerUps()
    {
        yield return new WaitForSeconds(2.7f);
        Info01.SetActive(false);
        Info02.SetActive(true);
        Info03.SetActive(true);
    }
}
