/// <summary>
/// The widgets WidgetManager can push; each is the prefab at Resources "Widgets/" + name.
/// </summary>
public enum WidgetName
{
    SaveMePanel,
    ShopPanle
}
