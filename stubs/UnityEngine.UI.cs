// Stand-in for Unity's uGUI package (UnityEngine.UI): the Image component, with what the scripts use of it
namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public Sprite sprite;
        public RectTransform rectTransform { get; } = new RectTransform();
    }
}
