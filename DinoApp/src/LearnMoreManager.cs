using UnityEngine;

/// <summary>
/// Shows the learn-mode panel while DinoManager is in learn mode.
/// </summary>
public class LearnMoreManager : MonoBehaviour
{
    public GameObject m_learnModePanel;

    public void setLearnMode(bool learnMode)
    {
        m_learnModePanel.SetActive(learnMode);
    }
}
