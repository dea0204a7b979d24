// Stand-in for UnityEngine.Video: src only names the namespace, so its types are blank.
namespace UnityEngine.Video
{
    public class VideoPlayer : Behaviour { }

    public class VideoClip : Object { }
}
