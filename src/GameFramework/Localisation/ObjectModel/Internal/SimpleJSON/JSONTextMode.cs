/*
 * Output styles for JSON text, with Compact first as the default value 0.
 */
namespace GameFramework.Localisation.ObjectModel.Internal.SimpleJSON
{
    public enum JSONTextMode
    {
        Compact,
        Indent
    }
}
