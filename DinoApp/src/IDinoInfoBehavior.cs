/// <summary>
/// A learn-more panel that DinoManager switches off from its About and open-menu buttons.
/// </summary>
public interface IDinoInfoBehavior
{
    void SwitchLearnMore();
}
