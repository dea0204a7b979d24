/*
 * Four tonemapping choices, with Disabled first so it is the default value 0.
 */
namespace AmplifyColor
{
    public enum Tonemapping
    {
        Disabled,
        Photographic,
        FilmicHable,
        FilmicACES
    }
}
