using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fills its Image to the share of m_TotalSec that has elapsed.
/// </summary>
public class RadialProgressScript : MonoBehaviour
{
    public float m_TotalSec = 10f;
    public float elapsedSec;
    private Image m_image;

    void Awake()
    {
        m_image = GetComponent<Image>();
    }

    void Update()
    {
        m_image.fillAmount = elapsedSec / m_TotalSec;
    }
}
