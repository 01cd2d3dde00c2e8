/*
 * Fires the Animator trigger "sp" at random intervals of 5 to 10 seconds. Calling Trigger from
 * outside plays it at once and restarts the wait.
 */
using UnityEngine;

public class FoodAnim : MonoBehaviour
{
    Animator anim;
    float playTime;
    float[] rans = new float[2] { 5, 10 };
    void Start()
    {
        anim = GetComponent<Animator>();
        Random.InitState(gameObject.GetInstanceID());
        playTime = Time.time + Random.Range(rans[0], rans[1]);
    }

    void Update()
    {
        if (Time.time > playTime)
        {
            Trigger();
        }
    }

    /// <summary>
    /// 在外部触发动画开始播放的接口
    /// </summary>
    public void Trigger()
    {
        playTime = Time.time + Random.Range(rans[0], rans[1]);
        anim.SetTrigger("sp");
    }
}
