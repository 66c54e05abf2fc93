// Stand-in for the inspector editor plug-in (EasyEditor): InspectorAttribute marks methods shown as
// buttons in the editor's inspector; it has no effect here.
using System;

namespace EasyEditor
{
    [AttributeUsage(AttributeTargets.All)]
    public class InspectorAttribute : Attribute
    {
    }
}
