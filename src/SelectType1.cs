/// <summary>
/// The map pages: dragged and eased to nowPage as the car pages are, so setting nowPage moves
/// them there. maxPage is the map count set in the scene.
/// </summary>
public class SelectType1 : CarButtonDrag
{
}
