/*
 * Shows the stamp count in the child Text, which is found in Awake, so SetStamps must come after
 * Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class StampsController : MonoBehaviour {

    private Text stampsText;

    private void Awake()
    {
        stampsText = GetComponentInChildren<Text>();
    }

    public void SetStamps(int stamps)
    {
        stampsText.text = stamps.ToString();
    }

}
