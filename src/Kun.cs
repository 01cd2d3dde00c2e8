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
        GameObject _actionButton = GameObject.Find("KunPostion");
        GameObject hongbaoPosition = GameObject.Find("HunBaoKunPostion");
        this.transform.GetComponent<Renderer>().sortingOrder = 90;
        for (int idx = 0; idx < _actionButton.transform.childCount; idx++)
        {
            _actionButton.transform.GetChild(idx).gameObject.SetActive(false);
        }
        var test = transform.DOMove(new Vector3(hongbaoPosition.transform.position.x, hongbaoPosition.transform.position.y, hongbaoPosition.transform.position.z), (float)duration);
        this.transform.DOScale(1, (float)(duration - 5));
        test.OnComplete(() => { 
            for (int idx = 0; idx < _actionButton.transform.childCount; idx++)
            {
                _actionButton.transform.GetChild(idx).gameObject.SetActive(true);
            }
            GameObject.Destroy(this.gameObject);
        });
        this.transform.parent = _actionButton.transform.parent;
    }

    public void SpwanAnimation(int duration, CallBack callback)
    {
        GameObject _actionButton = GameObject.Find("KunPostion");
        mCallBack = callback;
        this.transform.GetComponent<Renderer>().sortingOrder = 90;
        for (int idx = 0; idx < _actionButton.transform.childCount; idx++)
        {
            GameObject.Destroy(_actionButton.transform.GetChild(idx).gameObject);
        }

        var test = transform.DOMove(new Vector3(_actionButton.transform.position.x, _actionButton.transform.position.y, _actionButton.transform.position.z), (float)duration);
        this.transform.DOScale(1, (float)duration).OnComplete(() => { 
            this.transform.GetComponent<Renderer>().sortingOrder = 89;
            Debug.Log("SpwanAnimation OnComplete");
            mCallBack();
        });
        this.transform.parent = _actionButton.transform;
    }

    public void HideAndShowAnimation()
    {
        Vector3 curLocalPostion = this.transform.localPosition;
        var test = transform.DOLocalMove(new Vector3(1000f, this.transform.localPosition.y, this.transform.localPosition.z), 10f);
        test.OnComplete(() => { 
            this.transform.localPosition = new Vector3(-1000f, 0f, 0f);
            transform.DOLocalMove(curLocalPostion, 8f);
        });
    }
    public delegate void CallBack();
    private CallBack mCallBack;
    // Update is called once per frame
    void Update()
    {

    }
}
