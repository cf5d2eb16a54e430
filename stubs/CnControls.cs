// Stand-in for the CnControls touch-joystick package: called members only. The host moves the
// stick; the axes that it sets are what CnInputManager reads.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace CnControls
{
    public static class CnInputManager
    {
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var value) ? value : 0f;
    }

    public class SimpleJoystick : MonoBehaviour
    {
        public string HorizontalAxisName = "Horizontal";
        public string VerticalAxisName = "Vertical";

        /// <summary>The stick held at this position, each axis from -1 to 1: the host's touch.</summary>
        public void Drag(float horizontal, float vertical)
        {
            CnInputManager.axes[HorizontalAxisName] = horizontal;
            CnInputManager.axes[VerticalAxisName] = vertical;
        }

        public void OnPointerUp(PointerEventData eventData) => Drag(0f, 0f);
    }
}
