/*
 * Fills ranking rows from a user list one at a time. Each step writes the name and score, sets the
 * dummy picture, and starts a coroutine that loads the user's picture from local storage, then
 * advances the shared index i and runs the next step. Past the last user WooshRanking is hidden,
 * which happens at once for an empty list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RankController : MonoBehaviour {

    public List<Rank> ranks;
    public Texture dummy;
    int i = 0;

    List<FacebookUser> rkUsers;
    public GameObject WooshRanking;

    public void UpdateRanks(List<FacebookUser> rankedUsers)
    {
        rkUsers = rankedUsers;
        i = 0;
        UpdateUsers();
    }

    private void UpdateUsers()
    {
        if (i > rkUsers.Count - 1)
        {
            WooshRanking.SetActive(false);
            return;
        }

        if (ranks.Count <= i) ranks.Add(new Rank());
        ranks[i].score.text = rkUsers[i].highscore;
        ranks[i].nome.text = rkUsers[i].userName;
        ranks[i].profile.texture = dummy;
        ranks[i].gameObject.SetActive(true);

        StartCoroutine(DownloadAndUpdateUser(rkUsers[i].userID));
    }

    private IEnumerator DownloadAndUpdateUser(string pictureID)
    {
        string path = "file://" + Application.persistentDataPath + "/profiles/";
        WWW www = new WWW(path + pictureID + ".png");

        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            // ranks[i] is read after the wait, so a second UpdateRanks call during a download
            // resets i and sends this picture to another row.
            ranks[i].profile.texture = www.texture;
        }
        else
        {
            // A user with no picture keeps the dummy one, and the chain goes on.
            Debug.LogWarning(www.error);
        }
        www.Dispose();
        i++;
        UpdateUsers();
    }

}
