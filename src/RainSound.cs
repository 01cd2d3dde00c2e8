/*
 * Each time the object is enabled, its AudioSource is switched off. Two seconds later it is
 * switched back on, but only if the stored sound setting is on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RainSound : MonoBehaviour
{
    private AudioSource audioSource;

    private bool soundOn;//音效开关

    // Start is called before the first frame update
    void Start()
    {

    }
    private void OnEnable()
    {

        // A missing key counts as on.
        soundOn = PlayerPrefs.GetString("voluem", "1") == "1";
        audioSource = transform.GetComponent<AudioSource>();
        if (audioSource)
        {
            audioSource.enabled = false;
        }
        StartCoroutine(DelayFuc(2f));

    }
    public IEnumerator DelayFuc(float delaySeconds)
    {
        yield return new WaitForSeconds(delaySeconds);
        if (soundOn && audioSource)
        {
            audioSource.enabled = true;
        }
    }

    // Update is called once per frame
    void Update()
    {
    }
}
