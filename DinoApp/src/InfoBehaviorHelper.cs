using UnityEngine;

/// <summary>
/// Holds the learn-more hotspot that is open, if any.
/// </summary>
public static class InfoBehaviorHelper
{
    public static GameObject m_currentHotSpot;
}
