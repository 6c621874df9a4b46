/// <summary>
/// The action buttons a placed model offers in the side panel.
/// </summary>
public interface IDinoActionScript
{
    ActionButton[] getButtons();
}
