/*
 * Raises and lowers a cloth flag model that shows a country's flag texture. SetFlag picks one of
 * three prepared flag objects by flag name, textures and activates it, then a coroutine moves it
 * up and reports through the stored callback. ResetFlag lowers the current flag and clears it;
 * flagObject is the state these share, so a flag must be raised before anything can be lowered.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CountryFlag : MonoBehaviour {

    private GameObject flagObject;
    public Transform FlagNormal, Flag480, FlagSquare;
    public GameObject flag, flag480, flagSquare;

    public delegate void FlagActionResult(bool success);
    public FlagActionResult callback;
    
    public void SetFlag(Country country, FlagActionResult _far)
    {
        callback = _far;
        try
        {
            // Flag names containing Nepal use the 480 model, Vaticano or Suica the square model,
            // and all others the normal one.
            if (country.Bandeira.Contains("Nepal"))
            {
                flagObject = flag480;
            }
            else if (country.Bandeira.Contains("Vaticano")|| country.Bandeira.Contains("Suica"))
            {
                flagObject = flagSquare;
            }
            else
            {
                flagObject = flag;
            }

            // A missing texture only leaves mainTexture null, while an unassigned flag object
            // throws here and the catch reports false.
            flagObject.GetComponent<SkinnedMeshRenderer>().material.mainTexture = Resources.Load<Texture>("Bandeiras/" + country.Bandeira);
            flagObject.SetActive(true);
            flagObject.GetComponent<Cloth>().enabled = true;
            StartCoroutine(SetFlag(country));
        }
        catch(Exception ex)
        {
            Debug.LogError(ex.Message);
            callback(false);
        }
    }

    private IEnumerator SetFlag(Country country)
    {
        Debug.Log("Abrindo Bandeira");
        Vector3 aux = flagObject.transform.position;
        float flagYPosition = aux.y;
        Debug.Log("Bandeira Aberta");

        // The speed is 60 units per second of frame time, so a flag starting at -25 travels 70
        // units to 45 in about 1.2 seconds.
        while (flagYPosition < 45.00f)
        {
            try
            {
                flagYPosition += Time.deltaTime * 60;
                flagObject.transform.position = new Vector3(flagObject.transform.position.x, flagYPosition,
                flagObject.transform.position.z);
            }
            catch(Exception ex)
            {
                Debug.LogError(ex.Message);
                // A failure ends the raise, so the callback runs once, with false.
                callback(false);
                yield break;
            }
            yield return new WaitForSeconds(0.01f);

        }

        // Reached only once the flag is at or above 45, so success is reported after the raise
        // completes.
        callback(true);

        Resources.UnloadUnusedAssets();
    }

    public void ResetFlag()
    {
        StartCoroutine("ResetFlagCoroutine");
    }

    private IEnumerator ResetFlagCoroutine()
    {
        if (flagObject != null)
        {
            float flagYPosition = flagObject.transform.position.y;

            // Lowers at 75 units per second until below -25, then clears texture, cloth and the
            // flagObject reference; with no flag set it does nothing.
            while (flagYPosition > -25.00f)
            {
                flagYPosition -= Time.deltaTime * 75;
                flagObject.transform.position = new Vector3(flagObject.transform.position.x, flagYPosition,
                flagObject.transform.position.z);
                yield return new WaitForSeconds(0.01f);
            }

            yield return new WaitForSeconds(0.01f);

            flagObject.GetComponent<Renderer>().material.mainTexture = null;
            flagObject.GetComponent<Cloth>().enabled = false;
            flagObject.SetActive(false);
            flagObject = null;
        }
    }

    private void HardResetFlag()
    {
        try
        {
            // Snaps all three models to the lowered height at once, then disables the current
            // flag; with no current flag the catch only logs.
            Vector3 aux = FlagNormal.position;
            aux.y = -25.00f;
            FlagNormal.position = aux;

            aux = Flag480.position;
            aux.y = -25.00f;
            Flag480.position = aux;

            aux = FlagSquare.position;
            aux.y = -25.00f;
            FlagSquare.position = aux;

            flagObject.GetComponent<Renderer>().material.mainTexture = null;
            flagObject.GetComponent<Cloth>().enabled = false;
            flagObject.SetActive(false);
        }
        catch(Exception ex)
        {
            Debug.LogError(ex.Message);
        }
    }
}
