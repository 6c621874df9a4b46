using UnityEngine;

/// <summary>
/// Turns a placed model about its up axis by the horizontal distance the finger moved since
/// StartRotation, from the rotation it had then.
/// </summary>
public class RotationHandleScript : MonoBehaviour
{
    private const float DEGREES_PER_PIXEL = 0.5f;
    private Vector2 m_startPosition;
    private Quaternion m_startRotation;

    public void StartRotation(Vector2 position)
    {
        m_startPosition = position;
        m_startRotation = transform.rotation;
    }

    public void Rotate(Vector2 position)
    {
        float angle = -(position.x - m_startPosition.x) * DEGREES_PER_PIXEL;
        transform.rotation = m_startRotation * Quaternion.AngleAxis(angle, Vector3.up);
    }
}
