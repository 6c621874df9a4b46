using UnityEngine;

/// <summary>
/// Walk button: registers with DinoManager so that the next tap on a surface sends the model there;
/// the model stays upright, turns toward the target and walks to it at m_speed.
/// </summary>
public class WalkActionScript : MonoBehaviour, IDinoActionScript, IDinoController
{
    public float m_speed = 0.5f;
    private Transform m_target;

    public ActionButton[] getButtons()
    {
        return new[] { new ActionButton("Walk", DinoManager.UI_BUTTON_TEXT_SIZE + "WALK</size>", GUI.skin.FindStyle("WalkButton"), () =>
        {
            FindObjectOfType<DinoManager>().RegisterActionScript(this, SmartLocalization.LanguageManager.Instance.GetTextValue("walk_message"));
        }) };
    }

    public void Move(Transform target)
    {
        if (m_target != null)
        {
            Destroy(m_target.gameObject);
        }
        m_target = target;
        transform.LookAt(new Vector3(target.position.x, transform.position.y, target.position.z));
    }

    void Update()
    {
        if (m_target == null)
        {
            return;
        }
        Vector3 goal = new Vector3(m_target.position.x, transform.position.y, m_target.position.z);
        transform.position = Vector3.MoveTowards(transform.position, goal, m_speed * Time.deltaTime);
        if (transform.position == goal)
        {
            Destroy(m_target.gameObject);
            m_target = null;
            FindObjectOfType<DinoManager>().UnregisterActionScript(this);
        }
    }

    public void OnUnregister()
    {
        if (m_target != null)
        {
            Destroy(m_target.gameObject);
            m_target = null;
        }
    }
}
