using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;


/// <summary>
/// Script that resides in the prefabs of the hotspots.
/// Defines the name of the hotspot, the type of hotspot and the path where the media resides with respect to the guwk folder
/// </summary>
///
public class HotSpotLink : MonoBehaviour {

    //used by the editor / inspector. When changed can also be used to update simple text fields
    public string m_name;

    //set by the editor / inspector
    public Type m_type;

    // THIS parameter is reserved for when a header needs to be updated
    public Text m_headerTextHolder;

    /// <summary>
    /// Invoked only when Data changes to a different value, including a change to null.
    /// </summary>
    public DataEvent onDataChanged;
    
    // the data for imagew, audio or videos is the path where the media resides
    // the data for text is the string of the text that needs to be presented
    // it is reserved for direct edit in the editor
    private string _data;
    [HideInInspector]
    public string Data
    {
        get { return _data; }
        set
        {
            // Assigning an equal string never raises onDataChanged.
            if (_data != value)
            {
                _data = value;
                if (onDataChanged != null) onDataChanged.Invoke(_data);
            }
        }
    }

    public bool m_useQuaveriaUI = true;

    public enum Type
    {
        Text,
        Audio,
        Image,
        Video,
        VideoLetterBox
    }

    [Serializable]
    public class DataEvent : UnityEvent<string> { }
}
