using DG.Tweening;
using UnityEngine;

public class BigSmall : MonoBehaviour
{
    public float range = 1.3f;
    public float duration = 0.7f;


    // Start is called before the first frame update
    void Start()
    {

    }
    private void OnEnable()
    {
        // Each enable completes old tweens and starts again from scale 1.3, then loops a yoyo
        // toward range over duration seconds.
        transform.DOKill(true);
        transform.localScale = new Vector3(1.3f, 1.3f, 1);
        transform.DOScale(range, duration).SetLoops(-1, LoopType.Yoyo);
    }
    private void OnDisable()
    {
        transform.localScale = new Vector3(1.3f, 1.3f, 1);
        transform.DOKill(true);
    }
    // Update is called once per frame
    void Update()
    {
    }
}
