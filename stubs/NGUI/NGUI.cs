// Stand-in for the NGUI library's grid, label and tweeners, which can't be had here. Only what the
// game's scripts, the example and the tests call; not NGUI's code.
using System;
using UnityEngine;

/// <summary>On the Update after repositionNow is set, lays its active children out one under another.</summary>
public class UIGrid : MonoBehaviour
{
    public bool repositionNow;
    public float cellHeight = 200f;

    void Update()
    {
        if (!repositionNow)
            return;
        repositionNow = false;
        float y = 0f;
        foreach (Transform child in transform)
        {
            if (child.gameObject.activeSelf)
            {
                child.localPosition = new Vector3(0f, y, 0f);
                y -= cellHeight;
            }
        }
    }
}

public class UILabel : MonoBehaviour
{
    public string text;
}

/// <summary>Runs its tween while enabled, from 0 to 1 over duration.</summary>
public class UITweener : MonoBehaviour
{
    public float duration = 1f;
    float elapsed;

    void Update()
    {
        elapsed += Time.deltaTime;
        Sample(Math.Min(elapsed / duration, 1f));
    }

    protected virtual void Sample(float factor)
    {
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void Sample(float factor)
    {
        transform.localPosition = Vector3.Lerp(from, to, factor);
    }
}
