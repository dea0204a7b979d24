/*
 * Six JSON value kinds, one for each value type that JSON itself defines.
 */
namespace GameFramework.Helper
{
    public enum JSONValueType
    {
        String,
        Number,
        Object,
        Array,
        Boolean,
        Null
    }
}
