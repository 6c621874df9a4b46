/*
 * Holds a bound string and copies it into the Text component during Update whenever the two
 * differ.
 */
using UnityEngine.UI;

[UnityEngine.RequireComponent(typeof (Text))]
public class HotSpotTextBinder : UnityEngine.MonoBehaviour {
	Text m_text;
	private string text;
	void Awake()
	{
		m_text = GetComponent<Text> ();
	}

	void Update()
	{
		if(m_text != null && m_text.text!= text)
			m_text.text = text;
	}

	public void Bind(string text)
	{
		this.text = text;
	}
}
