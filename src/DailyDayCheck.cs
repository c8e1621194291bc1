/*
 * Shows today's day of the month, for example 7, in the attached Text at start.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class DailyDayCheck : MonoBehaviour {

    private Text text;

	// Use this for initialization
	void Start () {
        text = GetComponent<Text>();
        text.text = DateTime.Today.Day.ToString();
	}
}
