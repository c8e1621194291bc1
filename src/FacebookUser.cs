/*
 * Serializable ranking entry for one user; every field, score included, is text.
 */
using UnityEngine;

[System.Serializable]
public class FacebookUser {

    public string userName;
    public string highscore;
    public string profilePicture;
    public string lastUpdate;
    public string userID;
}
