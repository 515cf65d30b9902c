/*
 * A bare view that removes NGUI's widget, anchor and stretch components and only holds a Value
 * string.
 */
using UnityEngine;
using SimpleJSON;

namespace UReact
{
    [InternalView]
    [RemoveComponent(typeof(UIWidget))]
    [RemoveComponent(typeof(UIAnchor))]
    [RemoveComponent(typeof(UIStretch))]
    public class Empty : View
    {
        public string Value;
        public Empty()
        {
        }
    }
}
