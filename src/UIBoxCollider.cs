/*
 * Fits a BoxCollider, adding one if absent, to the RectTransform's width and height at start, with
 * depth 1.
 */
using UnityEngine;

public class UIBoxCollider : MonoBehaviour
{
    void Start()
    {
        Vector2 size = GetComponent<RectTransform>().sizeDelta;
        BoxCollider col = GetComponent<BoxCollider>();
        if (col == null)
        {
            col = gameObject.AddComponent<BoxCollider>();
        }
        col.size = new Vector3(size.x, size.y, 1);
    }
}
