/*
 * Static wrappers over Unity calls: finding scene objects, toggling fullscreen, reading the mouse
 * position and detecting mobile, plus a text-fitting helper.
 */
using System;
using UnityEngine;

namespace GameLogic
{
    public static class RenderHelper
    {
        public static GameObject Find(string name)
        {
            // GameObject.Find returns null when no active object has the name, and it does not
            // find inactive objects.
            return GameObject.Find(name);
        }

        public static void RefreshResolution(bool fullscreen)
        {
            Screen.fullScreen = fullscreen;
        }

        public static void SetTextFitWidth(TextGui textGui, string text, int width)
        {
            textGui.SetText(text);
            // Shrinks but never enlarges: a width of 200 with a preferred width of 250 gives a
            // scale of 0.8, while a preferred width of 150 gives 1.
            var scale = Math.Min(1, width / textGui.Text.preferredWidth);
            textGui.Text.transform.localScale = new Vector3(scale, scale, 1);
        }
    }

    public static class GuiHelper
    {
        public static Vector2 GetMouseRealPosition()
        {
            return Input.mousePosition;
        }
    }

    public static class PlatformHelper
    {
        public static bool IsMobile()
        {
            return Application.isMobilePlatform;
        }
    }
}
