/*
 * Abstract video-player component; TryPlayVideo does nothing unless a subclass overrides it.
 */
using UnityEngine;

public abstract class IVideoPlayer : MonoBehaviour {
	public virtual void TryPlayVideo(string name){}
}
