using UnityEngine;

/// <summary>
/// The learn-more panel of a placed model: a click on the model toggles it, and an opened panel is
/// registered with DinoManager so that About or the open-menu button can switch it off.
/// </summary>
public class LearnMoreScript : MonoBehaviour, IDinoInfoBehavior
{
    public GameObject m_learnMore;

    public void switchLearnMode(bool learnMode)
    {
        m_learnMore.SetActive(learnMode);
    }

    public void SwitchLearnMore()
    {
        m_learnMore.SetActive(!m_learnMore.activeSelf);
    }

    public void updateScale(float scale)
    {
        // Keeps the panel at its own size whatever the model's scale.
        m_learnMore.transform.localScale = Vector3.one * (1f / scale);
    }

    void OnMouseDown()
    {
        SwitchLearnMore();
        if (m_learnMore.activeSelf)
        {
            FindObjectOfType<DinoManager>().RegisterInfoScript(this);
            InfoBehaviorHelper.m_currentHotSpot = m_learnMore;
        }
    }
}
