/// <summary>
/// The texts of the interaction info panel.
/// </summary>
public interface IInteractInfo
{
    string GetTitleText();
    string GetTextLeft();
    string GetTextRight();
    int GetTextLines();
}
