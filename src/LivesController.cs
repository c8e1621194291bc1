/*
 * Tracks the player's lives, capped at five, refilling one every reloadTime seconds measured from
 * a timestamp kept in DataController. Start and each return from pause run ResumeCalculations,
 * which grants the lives earned while away; Update then counts down to the next life from the same
 * timestamp and shows it as m:ss or MAX. UseLife and RegainLife change the count and restart the
 * timestamp when a new countdown must begin, and auxTime holds the seconds left while also acting
 * as the switch that keeps the countdown running.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class LivesController : MonoBehaviour {
    public float reloadTime;

    private DateTime lastTime;
    private bool applicationHasBegun;
    private float auxTime;
    private bool resuming;

    public GameObject EnergyTime;
    public GameObject Energy;

    // Use this for initialization
    void Start() {
        // 900 seconds, so each life takes 15 minutes; this overrides any value set in the
        // inspector.
        reloadTime = 900.00f;
        applicationHasBegun = false;
        resuming = true;

        if (!DataController.Instance.FirstTimePlayer)
        {
            Energy.GetComponent<Text>().text = DataController.Instance.Lives.ToString();
            ResumeCalculations();
        } else
        {
            DataController.Instance.UpdateLivesDateTime();
            DataController.Instance.Lives = 5;
            Energy.GetComponent<Text>().text = DataController.Instance.Lives.ToString();
            resuming = false;
        }
    }

    private void ShowTime()
    {
        // Turns seconds into m:ss, so 754.6 gives 12 minutes and 34 seconds, shown as 12:34.
        int minutes = Mathf.FloorToInt(auxTime / 60F);
        int seconds = Mathf.FloorToInt(auxTime - minutes * 60);
        string aString = string.Format("{0:0}:{1:00}", minutes, seconds);
        EnergyTime.GetComponent<Text>().text = aString;
    }

    private float CurrentSeconds()
    {
        // LastDateTime is stored as text and parsed with the current culture, and the elapsed time
        // is measured against the clock now.
        TimeSpan ts = DateTime.Now - DateTime.Parse(DataController.Instance.LastDateTime);
        float seconds = (float)ts.TotalSeconds;

        // Once a full period has passed, the timestamp restarts and a life is granted, and the
        // clamp makes the caller's remaining time 0.
        if (seconds >= reloadTime)
        {
            seconds = reloadTime;
            DataController.Instance.UpdateLivesDateTime();
            RegainLife();
        }

        return seconds;
    }

    void Update() {
        if (!applicationHasBegun)
        {
            applicationHasBegun = true;
        }
        if (!resuming)
        {
            // auxTime starts at 0, so the first frame only sets it to 0.01 and the countdown
            // begins on the next frame; at five lives neither branch runs once auxTime is
            // positive.
            if (auxTime > 0.00f && DataController.Instance.Lives < 5)
            {
                auxTime = reloadTime - CurrentSeconds();
                ShowTime();
            }
            else if (auxTime <= 0.00f)
            {
                // A granted life brings the countdown to 0, and this small positive value restarts
                // it on the next frame while lives stay below five.
                auxTime = 0.01f;
                if (DataController.Instance.Lives == 5)
                {
                    EnergyTime.GetComponent<Text>().text = "MAX";
                }
            }
        }
    }

    private void OnApplicationPause(bool pauseStatus)
    {
        if (applicationHasBegun)
        {
            if (!pauseStatus)
            {
                ResumeCalculations();
            }
            else
            {
                // On pause, the seconds left on the countdown are passed to
                // UpdateAuxLivesDateTime.
                DataController.Instance.UpdateAuxLivesDateTime(auxTime);
            }
        }
    }
    
    private void ResumeCalculations()
    {
        if (DataController.Instance.Lives < 5)
        {
            Debug.Log("VIDAS MENORES " + DataController.Instance.Lives);
            TimeSpan ts = DateTime.Now - DateTime.Parse(DataController.Instance.LastDateTime);

            float seconds = (float)ts.TotalSeconds;

            // A clock set behind the stored time gives a negative gap, which is counted as
            // positive.
            if (seconds < 0)
            {
                seconds *= -1;
            }

            Debug.Log("Segundos que passaram = " + seconds);

            while (DataController.Instance.Lives < 5 && seconds > 0)
            {
                if (seconds >= reloadTime)
                {
                    Debug.Log("TO MAIOR");
                    Debug.Log("Contando: " + seconds + " - " + DataController.Instance.LastAuxTime);

                    // The first life is charged LastAuxTime rather than a full period, so with
                    // 2000 s elapsed and LastAuxTime at 300, one life is added and 1700 s remain.
                    seconds -= DataController.Instance.LastAuxTime;

                    if (DataController.Instance.Lives < 5)
                    {
                        DataController.Instance.Lives++;
                        DataController.Instance.Save();

                        Debug.Log("ADICIONEI: " + DataController.Instance.Lives);

                    }

                    Energy.GetComponent<Text>().text = DataController.Instance.Lives.ToString();
                    DataController.Instance.UpdateAuxLivesDateTime(this.reloadTime);
                } else
                {
                    Debug.Log("TO MENOR");

                    float aux = reloadTime - seconds;

                    aux = DataController.Instance.LastAuxTime - aux;

                    if (aux < 0)
                    {
                        aux *= -1;
                    }

                    // Back-dating the timestamp by the leftover seconds keeps partial progress, so
                    // 400 s left over means the countdown shows 500 s to go.
                    DataController.Instance.UpdateLivesDateTime(DateTime.Now.AddSeconds(-seconds));
                    seconds = 0;
                }
            }

            if (DataController.Instance.Lives >= 5)
            {
                DataController.Instance.Lives = 5;
                DataController.Instance.Save();
                Energy.GetComponent<Text>().text = DataController.Instance.Lives.ToString();
                DataController.Instance.UpdateLivesDateTime();
                EnergyTime.GetComponent<Text>().text = "MAX";
            }

            resuming = true;
        } else
        {
            Debug.Log("VIDAS 5");
            DataController.Instance.UpdateLivesDateTime();
            EnergyTime.GetComponent<Text>().text = "MAX";
        }

        resuming = false;
    }

    public void UseLife()
    {
        if (DataController.Instance.Lives > 0)
        {
            DataController.Instance.Lives--;
            DataController.Instance.Save();
            Energy.GetComponent<Text>().text = DataController.Instance.Lives.ToString();
            // Only the drop from five to four starts a new countdown, with auxTime at 1 so that
            // Update's first branch runs; lower drops keep the running countdown.
            if (DataController.Instance.Lives == 4)
            {
                DataController.Instance.UpdateLivesDateTime();
                auxTime = 1.00f;
            }
        }
    }

    public void RegainLife(bool stampLife = false)
    {
        // A life paid for with stamps needs at least 10 stamps, and stamps are only charged when a
        // life is actually added.
        if (stampLife && DataController.Instance.Stamps < 10)
            return;

        if (DataController.Instance.Lives < 5)
        {
            DataController.Instance.Lives++;
            DataController.Instance.Save();
            Energy.GetComponent<Text>().text = DataController.Instance.Lives.ToString();
            // Below five, a fresh full period starts now; at five the timer shows MAX.
            if (DataController.Instance.Lives < 5) {
                DataController.Instance.UpdateLivesDateTime();
            } else if (DataController.Instance.Lives == 5)
            {
                EnergyTime.GetComponent<Text>().text = "MAX";
            }

            if (stampLife)
            {
                DataController.Instance.LifeStamps();
            }
        }
    }
}
