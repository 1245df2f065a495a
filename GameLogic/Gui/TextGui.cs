/*
 * GameObjectGui subclasses that cache a UI Text or Image component at construction and then set
 * its content.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GameLogic
{
    public class TextGui : GameObjectGui
    {
        public readonly Text Text;

        public TextGui(GameObject gameObject)
            : base(gameObject)
        {
            Text = gameObject.GetComponent<Text>();
        }

        public void SetText(string text)
        {
            Text.text = text;
        }
    }

    public class ImageGui : GameObjectGui
    {
        private readonly Image Image;

        public ImageGui(GameObject gameObject)
            : base(gameObject)
        {
            // AnimButtonGui derives from ImageGui, so every animated button's object is expected
            // to carry an Image.
            Image = gameObject.GetComponent<Image>();
        }

        public void SetSprite(Sprite sprite)
        {
            Image.sprite = sprite;
        }
    }
}
