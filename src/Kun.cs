/*
 * Drives the tweens of one Kun sprite: it flies to a position found by scene object name, scales
 * to 1, changes parent, and is then either destroyed or reports back through a CallBack. The only
 * state kept between calls is the callback, which SpwanAnimation stores before starting the tween
 * that invokes it.
 */
using UnityEngine;
using DG.Tweening;

public class Kun : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
    
    }

    public void SpwanAnimationForHongbaoKun(int duration)
    {
        // Both objects are found by exact scene name and must exist, or the calls below throw.
        GameObject kunPosition = GameObject.Find("KunPostion");
        GameObject hongbaoPosition = GameObject.Find("HunBaoKunPostion");
        this.transform.GetComponent<Renderer>().sortingOrder = 90;
        for (int idx = 0; idx < kunPosition.transform.childCount; idx++)
        {
            kunPosition.transform.GetChild(idx).gameObject.SetActive(false);
        }
        var move = transform.DOMove(hongbaoPosition.transform.position, duration);
        // The scale finishes 5 seconds before the move: with duration 10 the scale takes 5 seconds
        // and the move 10.
        this.transform.DOScale(1, duration - 5);
        // On arrival the children of KunPostion hidden above are shown again and this sprite is
        // destroyed.
        move.OnComplete(() => { 
            for (int idx = 0; idx < kunPosition.transform.childCount; idx++)
            {
                kunPosition.transform.GetChild(idx).gameObject.SetActive(true);
            }
            GameObject.Destroy(this.gameObject);
        });
        // Reparenting after the move starts is harmless because DOMove targets a world position.
        this.transform.parent = kunPosition.transform.parent;
    }

    public void SpwanAnimation(int duration, CallBack callback)
    {
        GameObject kunPosition = GameObject.Find("KunPostion");
        mCallBack = callback;
        this.transform.GetComponent<Renderer>().sortingOrder = 90;
        for (int idx = 0; idx < kunPosition.transform.childCount; idx++)
        {
            // Destroy is deferred to the end of the frame, and this sprite becomes a child only
            // after the loop, so the loop never destroys it.
            GameObject.Destroy(kunPosition.transform.GetChild(idx).gameObject);
        }

        transform.DOMove(kunPosition.transform.position, duration);
        // The completion of the scale, not the move, lowers the sorting order to 89 and invokes
        // the stored callback, which must not be null.
        this.transform.DOScale(1, duration).OnComplete(() => { 
            this.transform.GetComponent<Renderer>().sortingOrder = 89;
            Debug.Log("SpwanAnimation OnComplete");
            mCallBack();
        });
        this.transform.parent = kunPosition.transform;
    }

    public void HideAndShowAnimation()
    {
        Vector3 curLocalPosition = this.transform.localPosition;
        // Slides out to local x 1000 over 10 seconds, jumps to (-1000, 0, 0) and returns over 8
        // seconds to the local position saved at the start; y and z are zeroed at the jump.
        transform.DOLocalMove(new Vector3(1000f, this.transform.localPosition.y, this.transform.localPosition.z), 10f).OnComplete(() => { 
            this.transform.localPosition = new Vector3(-1000f, 0f, 0f);
            transform.DOLocalMove(curLocalPosition, 8f);
        });
    }
    public delegate void CallBack();
    /// <summary>
    /// Set by SpwanAnimation and invoked without a null check when its scale tween completes.
    /// </summary>
    private CallBack mCallBack;
    // Update is called once per frame
    void Update()
    {

    }
}
