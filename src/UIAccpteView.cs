/*
 * Rescales a UI element once at start by how much taller the screen is than the MapConfig design
 * size for the same width. It then offsets the element's position toward the chosen anchor by half
 * the size change.
 */
using UnityEngine;

public class UIAccpteView : MonoBehaviour
{
    public bool isAcceptX = true;

    public bool isAcceptY = true;

    public TextAnchor acceptAnchor = TextAnchor.MiddleCenter;

    void Start()
    {
        Vector2 currScreenResolution = new Vector2(Screen.currentResolution.width, Screen.currentResolution.height);

        // In the editor, the game view size is used instead of the monitor resolution.
        if (Application.isEditor)
        {
            currScreenResolution = new Vector2(Screen.width, Screen.height);
        }

        // Width ratio is fixed at 1; e.g. design 1280x720 on a 1920x1200 screen gives y =
        // 1280/1920*1200/720 ≈ 1.11.
        Vector2 ratio = new Vector2(1, MapConfig.WinSizeX / currScreenResolution.x * currScreenResolution.y / MapConfig.WinSizeY);

        Vector3 pos = transform.localPosition;
        Vector2 size = transform.GetComponent<RectTransform>().sizeDelta;

        if (isAcceptX && isAcceptY)
        {
            // Because ratio.x is 1, uniform scaling never shrinks the element.
            float maxRatio = Mathf.Max(ratio.x, ratio.y);
            transform.localScale *= maxRatio;
        }
        else
        {
            if (isAcceptX)
            {
                transform.localScale = new Vector3(transform.localScale.x * ratio.x, transform.localScale.y, transform.localScale.z);
            }

            if (isAcceptY)
            {
                transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y * ratio.y, transform.localScale.z);
            }
        }

        // TextAnchor runs UpperLeft to LowerRight row by row, so mx is the column and my the row,
        // each 0 to 2; MiddleCenter gives no offset.
        int mx = (int) acceptAnchor % 3;
        int my = (int) acceptAnchor / 3;
        // y坐标系的方向与图片坐标系相反
        pos += new Vector3((mx - 1) * size.x * (1 - transform.localScale.x) / 2, (my - 1) * -1 * size.y * (1 - transform.localScale.y) / 2, 0);

        transform.localPosition = pos;

    }

}
