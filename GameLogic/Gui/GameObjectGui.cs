/*
 * Base wrapper around a Unity GameObject that the other Gui classes extend: it finds children by
 * name and reads or writes position and size. There are two kinds of position. Virtual positions
 * are local, relative to the parent, and some are typed through XVector2 and XVectorDelta2 with
 * VirtualScreenSpace. Real positions are world-space transform positions.
 */
using System;
using UnityEngine;

namespace GameLogic
{
    public class GameObjectGui
    {
        protected readonly GameObject GameObject;

        public GameObjectGui(GameObject gameObject)
        {
            GameObject = gameObject;
        }

        /// <summary>
        /// Throws with both names in the message, for example 'Panel' has no child 'Caption'. Use
        /// GetChildNullable where the child may legitimately be absent.
        /// </summary>
        public GameObject GetChild(string name)
        {
            var child = GetChildNullable(name);
            if (child == null)
                throw new Exception(string.Format("'{0}' has no child '{1}'", GameObject.name, name));

            return child;
        }

        public GameObject GetChildNullable(string name)
        {
            // Transform.Find searches only direct children, unless the name is a slash-separated
            // path such as "A/B".
            var child = GameObject.transform.Find(name);
            return child != null ? child.gameObject : null;
        }

        public void SetActive(bool active)
        {
            GameObject.SetActive(active);
        }

        public void SetLocalPosition(XVector2<VirtualScreenSpace> position)
        {
            // Z is reset to 0.
            GameObject.transform.localPosition = new Vector3(position.X, position.Y, 0);
        }

        public XVector2<VirtualScreenSpace> GetLocalVirtualPosition()
        {
            var position = GameObject.transform.localPosition;
            return new XVector2<VirtualScreenSpace>(position.x, position.y);
        }

        public void SetSize(XVectorDelta2<VirtualScreenSpace> size)
        {
            // sizeDelta equals the visible size only when the anchors coincide. With stretched
            // anchors it is the difference from the anchor rectangle.
            GameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(size.X, size.Y);
        }

        public XVectorDelta2<VirtualScreenSpace> GetVirtualSize2()
        {
            var size = GameObject.GetComponent<RectTransform>().sizeDelta;
            return new XVectorDelta2<VirtualScreenSpace>(size.x, size.y);
        }

        public Vector2 GetGlobalRealPosition()
        {
            // The Vector3 to Vector2 conversion drops z.
            return GameObject.transform.position;
        }

        public void SetGlobalRealPosition(Vector2 position)
        {
            // Assigning a Vector2 sets the world z to 0.
            GameObject.transform.position = position;
        }

        public Vector2 GetVirtualPosition()
        {
            return GameObject.transform.localPosition;
        }

        public void SetVirtualPosition(Vector2 position)
        {
            GameObject.transform.localPosition = position;
        }
    }
}
