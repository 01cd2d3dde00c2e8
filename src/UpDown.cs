using UnityEngine;

public class UpDown : MonoBehaviour
{
    public float range = 10;
    public float duration = 2;
    private Vector3 originPos;
    /// <summary>
    /// No movement happens until Start sets this to 200 to 400 ms after startup.
    /// </summary>
    private float startTime = long.MaxValue;

    // Start is called before the first frame update
    void Start()
    {
        originPos = transform.localPosition;
        startTime = Time.realtimeSinceStartup + Random.Range(200, 400) * 0.001f;
    }

    // Update is called once per frame
    void Update()
    {
        if (startTime < Time.realtimeSinceStartup)
        {
            // Triangle wave below the origin. Example: duration 2 and range 10 give an offset of 0
            // at t=1 and 10 below at t=0 and t=2.
            transform.localPosition =
            originPos - Mathf.Abs(Time.time % duration - duration / 2) * range * Vector3.up;
        }
    }
}
