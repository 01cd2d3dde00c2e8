/*
 * Shows the parent object for a set time after StartRain and hides it again when that time runs
 * out, calling an optional callback once after a separate delay. Both timers count down by frame
 * time in Update, and only while isStart is true.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class HongbaoRain : MonoBehaviour {
    public Transform parent;
    public Image image;
    public float CreateOneTime = 0.05f;

    public Action callBack;
    public float time;
    public float callBackTime;
    public bool isStart;
    float CreateTempTime;

    void Awake() {
        isStart = false;
        parent.gameObject.SetActive(false);
        CreateTempTime = CreateOneTime;

    }

    /// <summary>
    /// Calling this again while it runs replaces both timers and the callback; a callBackTime of
    /// zero or less means the callback is never called.
    /// </summary>
    public void StartRain(float time, float callBackTime, Action callBack) {
        this.time = time;
        this.callBackTime = callBackTime;
        this.callBack = callBack;
        parent.gameObject.SetActive(true);
        isStart = true;
    }

    // Update is called once per frame
    void Update() {
        if (isStart) {
            if (callBackTime > 0) {
                callBackTime -= Time.deltaTime;
                // Runs once, because callBackTime stays at or below zero afterwards; if
                // callBackTime outlasts time, Update stops counting first and the callback never
                // runs.
                if (callBackTime <= 0) {
                    if (callBack != null) {
                        callBack();
                    }

                }

            }
            if (time > 0) {
                if (CreateTempTime > 0) {
                    CreateTempTime -= Time.deltaTime;
                } else {
                    CreateTempTime = CreateOneTime;

                }
                time -= Time.deltaTime;
            } else {
                isStart = false;
                parent.gameObject.SetActive(false);


            }
        }
    }
}
