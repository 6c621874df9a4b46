using UnityEngine;

/// <summary>
/// An action script that, while registered with DinoManager, sends the model to a touched surface.
/// </summary>
public interface IDinoController
{
    void Move(Transform target);
    void OnUnregister();
}
