// Scene "Intro", its consent part: the consent popup (ShowG2WGDPRPopup on its DialogInstance).
namespace Host.Scenes
{
    public static class IntroConsentBuilder
    {
        public static void Build()
        {
        }
    }
}
