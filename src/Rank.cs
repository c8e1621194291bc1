/*
 * Holds the UI references and position text for one ranking row.
 */
using UnityEngine;
using UnityEngine.UI;

public class Rank : MonoBehaviour {

    public RawImage profile;
    public Text nome;
    public Text score;
    public string position;
}
