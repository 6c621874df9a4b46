/// <summary>
/// The animation of a placed model, as DinoManager starts, stops and queries it.
/// </summary>
public interface IDinoAnimationScript
{
    void StartOrStop();
    bool IsPlaying();
    void Stop();
}
