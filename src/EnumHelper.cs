using System;

public static class EnumHelper
{
    // The member of that name (any case), or defaultValue when the text is empty or names no member.
    public static T ToEnum<T>(string value, T defaultValue) where T : struct
    {
        T result;
        if (string.IsNullOrEmpty(value) || !Enum.TryParse(value, true, out result))
        {
            return defaultValue;
        }
        return result;
    }
}
