// Stand-in for the eeGames widget (UI panel) manager, only the members the game calls.
// WidgetManager.Instance.Push(name, ...) shows the widget of that name: the live one if there is
// one, otherwise a new copy of the prefab the host registered at Resources "Widgets/" + name; it
// remembers it, and GetWidget(name) returns it while it lives. The four flags of Push are not
// explained by the callers and change nothing here. DestroyWidget destroys the widget's object and
// the manager forgets it. Host.Resetting forgets every widget.
using System.Collections.Generic;
using UnityEngine;

namespace eeGames.Widget
{
    public class Widget : MonoBehaviour
    {
        protected virtual void Awake()
        {
        }

        public void DestroyWidget()
        {
            WidgetManager.Instance.Forget(this);
            Destroy(gameObject);
        }
    }

    public class WidgetManager
    {
        public static WidgetManager Instance = new WidgetManager();

        static WidgetManager()
        {
            Host.Resetting += () => Instance = new WidgetManager();
        }

        readonly Dictionary<WidgetName, Widget> widgets = new Dictionary<WidgetName, Widget>();

        public void Push(WidgetName widgetName, bool flag1, bool flag2, bool flag3, bool flag4)
        {
            Widget widget = GetWidget(widgetName);
            if (widget == null)
            {
                GameObject go = (GameObject)Object.Instantiate(Resources.Load("Widgets/" + widgetName));
                widget = go.GetComponent<Widget>();
                widgets[widgetName] = widget;
            }
            widget.gameObject.SetActive(true);
        }

        public Widget GetWidget(WidgetName widgetName)
        {
            Widget widget;
            return widgets.TryGetValue(widgetName, out widget) && widget ? widget : null;
        }

        internal void Forget(Widget widget)
        {
            foreach (var pair in widgets)
                if (pair.Value == widget) { widgets.Remove(pair.Key); return; }
        }
    }
}
