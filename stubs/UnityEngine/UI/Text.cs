// Stand-in for the Unity engine's UI text (not Unity itself): keeps what was set so the host can print it.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
        public Color color;
    }
}
