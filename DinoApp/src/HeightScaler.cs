using UnityEngine;

/// <summary>
/// Keeps the auto-scale flag that DinoManager hands it each frame.
/// </summary>
public class HeightScaler : MonoBehaviour
{
    private bool m_autoScale = true;

    public void SetAutoScale(bool autoScale)
    {
        m_autoScale = autoScale;
    }
}
