// Stand-in for Unity's uGUI (UnityEngine.UI): components that hold what the scripts set.
namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }
    public class Text : Graphic
    {
        public string text = "";
        public int fontSize;
    }
    public class Image : Graphic
    {
        public Sprite sprite;
    }
}
