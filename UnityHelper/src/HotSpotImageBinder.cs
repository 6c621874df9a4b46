using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Loads the bound image from the AR directory on the first Update after Bind.
/// </summary>
[RequireComponent(typeof(RawImage))]
public class HotSpotImageBinder : MonoBehaviour {
	RawImage m_image;
	private string image;
	private bool isLoaded = false;
	private bool isLoading = false;
	void Awake()
	{
		m_image = GetComponent<RawImage> ();
	}

	void Update()
	{
		// One load at a time; isLoaded is set only after the download completes.
		if (!isLoaded && !isLoading && !string.IsNullOrEmpty(image)) {
			isLoading = true;
			StartCoroutine(LoadImage ());
		}
	}

	void OnDisable()
	{
		// Deactivation stops the load, so the next Update starts it again.
		isLoading = false;
	}

	public void Bind(string image)
	{
		this.image = image;
		isLoaded = false;
		isLoading = false;
	}

    System.Collections.IEnumerator LoadImage()
    {
        
        if (!string.IsNullOrEmpty (image)) {
            // image is a path relative to GetArDirectory.
            WWW www = new WWW ("file://" + QuaveRiaAndroidHelper.GetArDirectory() + image);
			yield return www;
			m_image.texture = www.texture;
			www.Dispose();
			isLoaded = true;
			isLoading = false;
		}
		yield return null;
	}

}
