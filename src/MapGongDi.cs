/*
 * Map subclass adding left and right machine, car and line references and two index counters; its
 * Start does nothing.
 */
using UnityEngine;
using DG.Tweening;

public class MapGongDi : MapControl
{

    public Transform TopMachineLeft;
    public Transform TopMachineRight;

    public Transform LeftCar;
    public Transform RightCar;

    public RectTransform LineLeft;
    public RectTransform LineRight;

    private int leftIndex = 0;
    private int rightIndex = 0;
    // Use this for initialization
    void Start()
    {
    }
}
