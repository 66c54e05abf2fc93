/*
 * Pages a RectTransform by dragging, snapping it to whole multiples of pageDistance away from
 * where it sat at Awake. OnPointerDown records the starting page. OnDrag moves the content and
 * works out nowPage from the offset. OnEndDrag may add one page step on a fast flick, then reports
 * the page by message. Update eases the content toward the chosen page whenever no drag is active.
 * nowPage and maxPage are inherited and shared by all these steps, and maxPage must be set before
 * dragging because every clamp uses it.
 */
using UnityEngine;
using UnityEngine.EventSystems;


public class CarButtonDrag : PageSelect,IPointerUpHandler,IPointerDownHandler,IDragHandler,IEndDragHandler
{
    public bool draging;
    public RectTransform rectTransfrom;
    public float moveScale = 3;
    public float moveSpeed = 5;

    public bool moveX = true;
    public bool moveY = false;

    public float pageDistance = 1280;

    public bool fixLimit = false;

    private Vector2 vec = Vector2.zero;

    public float movePageByDragSpeed = 50;


    private Vector2 oldPosition;
    private Vector2 oldAnchoredPosition;
    public int oldPage;

    public Vector2 _movePosition;

    /// <summary>
    /// Name of the message sent with nowPage when a drag ends; the default matches
    /// CarListView.DragEnd(int). DontRequireReceiver keeps a missing receiver from raising an
    /// error.
    /// </summary>
    public string SendMessageUpwards = "DragEnd";
    public void SendDragEnd()
    {
        if (useSendMessageUpwards)
        {
            gameObject.SendMessageUpwards(SendMessageUpwards, nowPage, SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            gameObject.SendMessage(SendMessageUpwards, nowPage, SendMessageOptions.DontRequireReceiver);
        }
    }

    private float screenScale;

    public bool useSendMessageUpwards;
    void Awake()
    {
        // Scales screen-pixel deltas to a reference width of 800. On a 1600-pixel-wide screen it
        // is 0.5, so a 10-pixel delta with moveScale 3 moves the content 15 units.
        screenScale = 800.0f / Screen.width;
        // Origin for all page positions: page n sits at this position minus n*pageDistance on the
        // moving axis.
        oldAnchoredPosition = rectTransfrom.anchoredPosition;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // Snapshot that OnEndDrag compares against to tell whether the drag itself has already
        // crossed to another page.
        oldPage = nowPage;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        draging = false;

        // If the drag crossed a page boundary, that page stands and no flick step is added on top.
        if (nowPage != oldPage)
        {
            SendDragEnd();
            return;
        }
        if (moveX)
        {
            // vec holds the last drag delta. A flick faster than movePageByDragSpeed pixels in
            // that event steps one page, with a positive delta going back a page and a negative
            // one going forward.
            if (vec.x > movePageByDragSpeed)
            {
                nowPage--;
            }
            if (vec.x < -movePageByDragSpeed)
            {
                nowPage++;
            }
        }
        if (moveY)
        {
            if (vec.y > movePageByDragSpeed)
            {
                nowPage--;
            }
            if (vec.y < -movePageByDragSpeed)
            {
                nowPage++;
            }
        }
        // Clamps again after the flick so nowPage stays within 0..maxPage-1.
        if (nowPage < 0) nowPage = 0;
        if (nowPage > maxPage - 1) nowPage = maxPage - 1;
        SendDragEnd();
    }

    public void OnDrag(PointerEventData eventData)
    {
        // The offset is taken before this event's delta is applied. With an offset of -1900 and
        // pageDistance 1280, -1.48 rounds to -1, giving page 1.
        Vector2 vec = rectTransfrom.anchoredPosition - oldAnchoredPosition;

        _movePosition = vec;

        if (moveX)
        {
            nowPage = -Mathf.RoundToInt((vec.x) / pageDistance);
        }
        if (moveY)
        {
            nowPage = -Mathf.RoundToInt((vec.y + pageDistance / 2) / pageDistance);
        }
        if (nowPage < 0) nowPage = 0;
        if (nowPage > maxPage - 1) nowPage = maxPage - 1;

        // This local vec shadows the field and now becomes the scaled movement for this event.
        vec = eventData.delta;
        vec *= moveScale;
        vec *= screenScale;
        if (!moveX) vec.x = 0;
        if (!moveY) vec.y = 0;
        rectTransfrom.anchoredPosition += vec;

        // Keeps the content between the origin (page 0) and origin minus (maxPage-1)*pageDistance
        // (the last page).
        if (fixLimit)
        {
            if (moveX && (rectTransfrom.anchoredPosition.x - oldAnchoredPosition.x) < -((maxPage - 1) * pageDistance))
            {
                Vector2 temVec = rectTransfrom.anchoredPosition;
                temVec.x = -(maxPage - 1) * pageDistance + oldAnchoredPosition.x;
                rectTransfrom.anchoredPosition = temVec;
            }

            if (moveX && (rectTransfrom.anchoredPosition.x - oldAnchoredPosition.x) > 0)
            {
                Vector2 temVec = rectTransfrom.anchoredPosition;
                temVec.x = 0 + oldAnchoredPosition.x;
                rectTransfrom.anchoredPosition = temVec;
            }
            if (moveY && (rectTransfrom.anchoredPosition.y - oldAnchoredPosition.y) < -((maxPage - 1) * pageDistance))
            {
                Vector2 temVec = rectTransfrom.anchoredPosition;
                temVec.y = -(maxPage - 1) * pageDistance + oldAnchoredPosition.y;
                rectTransfrom.anchoredPosition = temVec;
            }

            if (moveY && (rectTransfrom.anchoredPosition.y - oldAnchoredPosition.y) > 0)
            {
                Vector2 temVec = rectTransfrom.anchoredPosition;
                temVec.y = 0 + oldAnchoredPosition.y;
                rectTransfrom.anchoredPosition = temVec;
            }
        }

        draging = eventData.dragging;
        // The raw, unscaled delta is kept for the flick test in OnEndDrag.
        this.vec = eventData.delta;
    }

    void Update()
    {
        if (!draging)
        {
            if (moveX)
            {
                // Covers the fraction moveSpeed*deltaTime of the remaining distance each frame,
                // for example 5*0.016 = 0.08, so the content eases in toward the page position.
                rectTransfrom.anchoredPosition = Vector2.Lerp(rectTransfrom.anchoredPosition,   //returns the point represents at fraction of t
         new Vector2(-nowPage * pageDistance + oldAnchoredPosition.x, oldAnchoredPosition.y), moveSpeed * Time.deltaTime);
            }
            if (moveY)
            {
                rectTransfrom.anchoredPosition = Vector2.Lerp(rectTransfrom.anchoredPosition,   //returns the point represents at fraction of t
       new Vector2(oldAnchoredPosition.x, -nowPage * pageDistance + oldAnchoredPosition.y), moveSpeed * Time.deltaTime);
            }


        }
    }

}
