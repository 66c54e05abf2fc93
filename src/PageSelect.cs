using UnityEngine;

/// <summary>
/// A paged view: the page shown and the number of pages.
/// </summary>
public class PageSelect : MonoBehaviour
{
    public int nowPage;
    public int maxPage;
}
