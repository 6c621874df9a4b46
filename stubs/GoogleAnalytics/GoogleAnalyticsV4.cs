// Stand-in for the GoogleAnalyticsV4 plug-in: an analytics service, not rebuilt; each hit is one
// Debug.Log line "analytics: Category/Action/Label".
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
    public void StartSession() { Debug.Log("analytics: session start"); }
    public void StopSession() { Debug.Log("analytics: session stop"); }

    public void LogEvent(EventHitBuilder builder)
    {
        Debug.Log("analytics: " + builder.m_category + "/" + builder.m_action + "/" + builder.m_label);
    }
}

public class EventHitBuilder
{
    internal string m_category, m_action, m_label;
    public EventHitBuilder SetEventCategory(string category) { m_category = category; return this; }
    public EventHitBuilder SetEventAction(string action) { m_action = action; return this; }
    public EventHitBuilder SetEventLabel(string label) { m_label = label; return this; }
}
