/*
 * Shows one message at a time, either through an assigned popup UI or, when m_popup is unset,
 * through an OnGUI fallback. ShowPopup waits for ClosePopup, while ShowAutoClose and ShowToast
 * schedule ClosePopup with Invoke; each show first cancels any pending scheduled close. ClosePopup
 * hides the popup, calls both stored callbacks, then clears them. Instance finds an existing
 * handler or creates a persistent one; that new one has no UI and so uses the fallback.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupHandler : MonoBehaviour
{
    /// <summary>
    /// Callback for ShowPopup callers, run when the popup closes.
    /// </summary>
    public interface OnPopupEvent
    {
        void OnPopupClose();
    }


    /// <summary>
    /// Get and create singleton instance
    /// </summary>
    public static PopupHandler Instance {
        get { return FindObjectOfType<PopupHandler> () ?? NewInstance (); }
    }

    public GameObject m_popup;
    public Text m_title, m_text, m_closeButtonText;

    /// <summary>
    /// Set by each Show method and cleared by ClosePopup; it drives the OnGUI fallback.
    /// </summary>
    [HideInInspector] public bool IsPopupActive = false;

    public delegate void OnPopupClose ();

    public OnPopupEvent lastHandler;

    OnPopupClose OnPopupCloseEvent;

    /// <summary>
    /// Copies kept for the OnGUI fallback to draw.
    /// </summary>
    string title, text, closeButtonText;

    static PopupHandler NewInstance ()
    {
        GameObject go = new GameObject ();
        DontDestroyOnLoad (go);
        return go.AddComponent<PopupHandler> ();
    }

    void Awake ()
    {
        // The assigned UI starts hidden until a Show method is called.
        if (m_popup != null)
            m_popup.SetActive(false);
    }

    public void ShowPopup (string title, string text, string closeButtonText = "CLOSE", OnPopupEvent handler = null)
    {
        // A new popup cancels an earlier one's auto-close timer.
        CancelInvoke("ClosePopup");
        this.title = title;
        this.text = text;
        this.closeButtonText = closeButtonText;

        //if GUI has been setup, use it
        if (m_popup != null)
        {
            m_title.gameObject.SetActive(true);
            // The close button text's parent is toggled, so the whole button shows or hides with
            // it.
            m_closeButtonText.transform.parent.gameObject.SetActive(true);

            m_title.text = title;
            m_text.text = text;
            m_closeButtonText.text = closeButtonText;
            m_popup.SetActive(true);
        }

        IsPopupActive = true;
        // Replaces any earlier handler without calling it.
        lastHandler = handler;
    }

    /// <summary>
    /// Hides the close button and runs ClosePopup after delay seconds, unless another show cancels
    /// it first.
    /// </summary>
    public void ShowAutoClose(string title, string text, float delay = 10f, OnPopupClose handler = null)
    {
        CancelInvoke("ClosePopup");
        this.title = title;
        this.text = text;

        //custom ui / adapt GUI
        if (m_popup != null)
        {
            m_title.gameObject.SetActive(true);
            m_closeButtonText.transform.parent.gameObject.SetActive(false);

            m_title.text = title;
            m_text.text = text;
            m_popup.SetActive(true);
        }

        // Invoke by method name: with the default delay of 10, the popup closes ten seconds later.
        Invoke("ClosePopup", delay);

        IsPopupActive = true;
        OnPopupCloseEvent = handler;
    }

    public void ShowToast(string text)
    {
        CancelInvoke("ClosePopup");
        // The fallback shows the text alone, as the UI does.
        this.title = string.Empty;
        this.text = text;
        // A null button text makes the fallback skip drawing a button.
        this.closeButtonText = null;

        if (m_popup != null)
        {
            m_title.gameObject.SetActive(false);
            m_closeButtonText.transform.parent.gameObject.SetActive(false);

            m_text.text = text;
            m_popup.SetActive(true);
        }

        // Toasts close after five seconds.
        Invoke("ClosePopup", 5f);
        IsPopupActive = true;
    }

	public void ShowBottomPopup(string title, string text)
	{
	}

    void OnGUI ()
    {
        //show GUI if none was defined
        if (m_popup == null && IsPopupActive)
        {
            //change alignment for content
            GUI.skin.box.alignment = TextAnchor.MiddleCenter;
            // Insets the area by 150 pixels on every side: on a 1920x1080 screen it is 1620x780.
            GUILayout.BeginArea (new Rect (150, 150, Screen.width - 300, Screen.height - 300));

            GUILayout.Label ("<size=55>" + title + "</size>");
            GUILayout.Label ("<size=40>" + text + "</size>");
            // Without button text, the fallback popup closes only by timer or by a ClosePopup
            // call.
            if (!string.IsNullOrEmpty (closeButtonText)) {
                if (GUILayout.Button ("<size=50>" + closeButtonText + "</size>")) {
                    ClosePopup ();
                }
            }

            GUILayout.EndArea ();
        }
    }

    public void ClosePopup ()
    {
        IsPopupActive = false;
        if (m_popup != null)
            m_popup.SetActive (false);

        // The interface handler runs before the delegate.
        if (lastHandler != null)
            lastHandler.OnPopupClose ();

        if (OnPopupCloseEvent != null)
            OnPopupCloseEvent ();
        // Both callbacks are cleared after running, so each runs at most once per show.
        OnPopupCloseEvent = null;
        lastHandler = null;
    }

    /// <summary>
    /// With UI assigned, reports whether the popup object is active in the hierarchy.
    /// </summary>
    public bool IsActive()
    {
        // Without popup UI the fallback's flag tells.
        return m_popup != null ? m_popup.activeInHierarchy : IsPopupActive;
    }
}
