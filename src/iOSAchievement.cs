/*
 * Opens the platform leaderboard at start, authenticating the local user first if needed; the
 * board opens whether or not authentication succeeds.
 */
using UnityEngine;
using UnityEngine.UI;

public class iOSAchievement : MonoBehaviour
{
    void Start()
    {
        if (!Social.localUser.authenticated)
        {
            Social.localUser.Authenticate(Callback);
        }
        else
        {
            Social.ShowLeaderboardUI();
        }
    }

    public void Callback(bool auth)
    {
        Debug.Log("Authentication - " + auth);

        Social.ShowLeaderboardUI();
    }

    private void Update()
    {
    }
}
