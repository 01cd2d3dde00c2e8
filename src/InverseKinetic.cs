/*
 * Drives a chain of 20 segments toward a target each frame, in two passes. First the tip is pulled
 * to targetParent's local position and each earlier segment follows the one after it. Then segment
 * 0 is pinned back to the start, and each later segment's start is set to the previous segment's
 * end. Segment holds a start a, an end b, a length and an angle, and Show writes a to its
 * GameObject's local position.
 */
using System.Collections.Generic;
using UnityEngine;

public class InverseKinetic : MonoBehaviour
{
    public GameObject originalParent;
    public Transform targetParent;
    public Vector3 mousePosition;
    public List<Segment> segments;
    public Segment Segment;
    public Vector3 startPosition;
    void Awake()
    {
        // Captures the anchor once, so later moves of originalParent do not shift the chain's
        // base.
        startPosition = new Vector3(originalParent.transform.localPosition.x,originalParent.transform.localPosition.y,0);
        if (segments == null)
        {
            segments = new List<Segment>();
            // The first segment wraps originalParent itself; every other one clones the previous
            // segment's object and starts at that segment's end b.
            for (int i = 0; i < 20; i++)
            {
                if (i == 0)
                {
                    Segment segment = new Segment(originalParent, 1, 30);
                    segments.Add(segment);
                }
                else
                {
                    Segment segment = new Segment(segments[i - 1], 1, 30);
                    segments.Add(segment);
                }
            }
        }
    }


    // Update is called once per frame
    void Update()
    {
        if (segments == null)
            return;
        mousePosition = targetParent.localPosition;
        for (int i = segments.Count - 1; i >= 0; i--)
        {
            if (i == segments.Count - 1)
            {
                segments[i].Follow(mousePosition);
            }
            else
            {
                segments[i].Follow(segments[i + 1].a);
            }
            segments[i].update();
        }
        // Pinning segment 0 and re-chaining forward keeps the base fixed while keeping the angles
        // set by the backward pass.
        segments[0].SetA(new Vector2(startPosition.x,startPosition.y));
        segments[0].update();
        for (int i = 1; i < segments.Count; i++)
        {
            segments[i].SetA(segments[i - 1].b);
            segments[i].update();
        }
        //更新显示
        for (int i = 0; i < segments.Count; i++)
        {
            segments[i].Show();
        }


    }

}

[SerializeField]
public class Segment
{
    /// <summary>
    /// 当前节点位置
    /// </summary>
    public Vector2 a;
    /// <summary>
    /// 尾部位置
    /// </summary>
    public Vector2 b;
    /// <summary>
    /// 骨骼长度
    /// </summary>
    public float len;
    /// <summary>
    /// 骨骼旋转角度
    /// </summary>
    public float angle;
    /// <summary>
    /// 当前节点的GameObject
    /// </summary>
    public GameObject obj;
    public Segment(Segment parent_, float len_, float angle_)
    {
        obj = GameObject.Instantiate<GameObject>(parent_.obj);
        obj.transform.parent = parent_.obj.transform.parent;
        a = new Vector2(parent_.b.x,parent_.b.y);
        this.len = len_;
        this.angle = angle_;
        caculateB();
    }
    public Segment(GameObject go, float len_, float angle_)
    {
        obj = go;
        a = new Vector2(obj.transform.localPosition.x, obj.transform.localPosition.y);
        this.len = len_;
        this.angle = angle_;
        caculateB();
    }
    public void SetA(Vector2 a_)
    {
        this.a = a_;
        caculateB();
    }
    public void Follow(Vector2 pos)
    {
        // Example with len 1, a (0,0) and pos (3,4): dir is (0.6,0.8), angle is atan2(0.8,0.6) ≈
        // 0.93 radians, and a becomes (2.4,3.2), so the next caculateB puts b on pos. If pos
        // equals a, Normalize gives zero, so angle is 0 and a lands on pos.
        Vector3 dir = Vector3.Normalize(pos - this.a);
        angle = Mathf.Atan2(dir.y, dir.x);
        dir *= len * -1;
        this.a = pos + new Vector2(dir.x, dir.y);
    }
    public Segment(float x, float y, float len_, float angle_)
    {
        this.a = new Vector2(x, y);
        this.len = len_;
        this.angle = angle_;
        caculateB();


    }
    public void Show()
    {
        obj.transform.localPosition = new Vector3(a.x, a.y, 0f);
    }
    public void caculateB()
    {
        // The angle is taken in radians, as Mathf.Cos and Mathf.Sin expect.
        float dx = len * Mathf.Cos(angle);
        float dy = len * Mathf.Sin(angle);
        b = new Vector2(a.x + dx, a.y + dy);
    }
    public void update()
    {
        caculateB();
    }


}
