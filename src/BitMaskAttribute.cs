/*
 * Unity PropertyAttribute that only keeps the System.Type given to its constructor in propType.
 */
using System;
using UnityEngine;

/// <summary>
/// BitMask属性
/// </summary>
public class BitMaskAttribute : PropertyAttribute
{
    public System.Type propType;
    public BitMaskAttribute(System.Type aType)
    {
        propType = aType;
    }
}
