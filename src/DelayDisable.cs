/*
 * Deactivates the object delayTime seconds after each enable; disabling it first stops the pending
 * wait, so a later enable restarts the full delay.
 */
using UnityEngine;
using System.Collections;

public class DelayDisable : MonoBehaviour
{
    public float delayTime = 5f;

    void OnEnable()
    {
        StartCoroutine("delayDisable");
    }

    void OnDisable()
    {
        StopCoroutine("delayDisable");
    }

    //--- 延时禁用对象 ---//
    IEnumerator delayDisable()
    {
        yield return new WaitForSeconds(0.1f);
        yield return new WaitForSeconds(delayTime - 0.1f);
        gameObject.SetActive(false);
    }
}
