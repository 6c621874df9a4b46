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
	void Awake()
	{
		m_image = GetComponent<RawImage> ();
	}

	void Update()
	{
		// isLoaded is set only after the download completes, so every frame until then starts
		// another coroutine.
		if (!isLoaded && !string.IsNullOrEmpty(image))
			StartCoroutine(LoadImage ());
	}

	public void Bind(string image)
	{
		this.image = image;
		isLoaded = false;
	}

    System.Collections.IEnumerator LoadImage()
    {
        
        if (!string.IsNullOrEmpty (image)) {
            // image is a path relative to GetArDirectory.
            WWW www = new WWW ("file://" + QuaveRiaAndroidHelper.GetArDirectory() + image);
			yield return www;
			m_image.texture = www.texture;
			isLoaded = true;
		}
		yield return null;
	}

}
