using UnityEngine;

/// <summary>
/// Unity属性 只读
/// </summary>
public class ReadOnlyAttribute : PropertyAttribute
{
}
