/*
 * Pulses the object by chaining DOTween scale tweens between minScale and maxScale, each lasting
 * speed seconds; every finished tween starts the opposite one, and tw holds the running tween so
 * start and stop can check it.
 */
using UnityEngine;
using DG.Tweening;

//闪动的对象
public class FlickerObj : MonoBehaviour
{
    Tweener tw;
    public float speed = 1f;
    public float maxScale = 1.2f;
    public float minScale = 0.8f;
    public bool isAutoStart = true;

    void OnEnable()
    {
        if (isAutoStart)
        {
            this.transform.localScale = new Vector3(minScale, minScale, minScale);
            StartFicker();
        }
    }

    //--- 开始闪动 ---//
    public void StartFicker()
    {
        if (tw == null || tw.IsComplete())
        {
            tw = transform.DOScale(maxScale, speed);
            tw.OnComplete(twComplete);
            transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, transform.localPosition.z);
        }
    }

    //--- 停止闪动 ---//
    public void StopFicker()
    {
        if (tw != null && !tw.IsComplete())
        {
            // Kill(false) skips OnComplete, ending the chain.
            tw.Kill(false);
            tw = null;
        }
        transform.localScale = Vector3.one;
    }

    void twComplete()
    {
        // The direction comes from whether scale x exceeds 1, so minScale must be at most 1 and
        // maxScale above 1.
        if (transform.localScale.x > 1)
        {
            tw = transform.DOScale(minScale, speed);
            tw.OnComplete(twComplete);
        }
        else
        {
            tw = transform.DOScale(maxScale, speed);
            tw.OnComplete(twComplete);
        }
    }
}
