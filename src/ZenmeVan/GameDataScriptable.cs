using UnityEngine;

namespace ZenmeVan
{
    /// <summary>
    /// One rotor: the symbol and size of each of its 20 positions, and its personal images.
    /// </summary>
    public class GameDataScriptable : ScriptableObject
    {
        public Sprite[] spritesList = new Sprite[20];
        public Vector2[] imagesSize = new Vector2[20];
        public Texture2D personalImageAbove;
        public Texture2D personalImageBelow;
    }
}
