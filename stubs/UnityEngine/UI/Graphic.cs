// Stand-in for uGUI's graphics (UnityEngine.UI): Text and Image keep what the game sets; nothing is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public partial class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
    }

    public partial class Text : Graphic
    {
        public string text = "";
    }

    public partial class Image : Graphic
    {
        public Sprite sprite;
    }
}
