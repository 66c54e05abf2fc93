namespace BRAVONIA.UI
{
    /// <summary>
    /// The Save Me panel as a widget, pushed by name (WidgetName.SaveMePanel); its SaveMePanel does
    /// the work.
    /// </summary>
    public class SaveMePanelW : eeGames.Widget.Widget
    {
    }
}
