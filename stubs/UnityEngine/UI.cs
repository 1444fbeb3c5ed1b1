// Part of the stand-in for the Unity engine, which can't be had here.
namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Sprite sprite;
        Sprite overriding;
        public Color color = Color.white;

        /// <summary>
        /// The sprite shown: the override where one is set, else sprite.
        /// </summary>
        public Sprite overrideSprite
        {
            get => ReferenceEquals(overriding, null) ? sprite : overriding;
            set => overriding = value;
        }
    }

    public class Text : Component
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Button : Component
    {
        public SpriteState spriteState;
    }

    public struct SpriteState
    {
        public Sprite pressedSprite;
    }
}
