using UnityEngine;

/// <summary>
/// Start component of MainScene: starts the framework.
/// </summary>
public class Main : MonoBehaviour
{
    void Start()
    {
        AppFacade.Instance.StartUp();
    }
}
