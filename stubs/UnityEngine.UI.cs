// Stand-in for Unity's UI (UnityEngine.UI): only the members that the game's scripts call.
namespace UnityEngine.UI
{
    /// <summary>
    /// A text on screen.
    /// </summary>
    public class Text : MonoBehaviour
    {
        //-------------------------------------------------------------
        public string text = "";
    }

    /// <summary>
    /// An image on screen, filled from 0 to 1.
    /// </summary>
    public class Image : MonoBehaviour
    {
        //-------------------------------------------------------------
        public Sprite sprite;
        public float fillAmount = 1f;
    }
}
