// Stand-in for the Unity engine's UI module: the HUD's Image.
namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
    }
}
