// Stand-in for UI Extensions' TextPic (text with inline icons): a Text; the icons are not drawn.
namespace UnityEngine.UI.Extensions
{
    public class TextPic : Text
    {
    }
}
