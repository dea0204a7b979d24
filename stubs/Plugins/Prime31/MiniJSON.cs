// Stand-in for the MiniJSON decoder that ships with Prime31's plug-ins: JSON text to Hashtable/ArrayList/double/string/bool,
// parsed by System.Text.Json; null when the text is not JSON.
using System.Collections;
using System.Text.Json;

public static class MiniJSON
{
    public static object jsonDecode(string json)
    {
        if (string.IsNullOrEmpty(json)) return null;
        try
        {
            using (var doc = JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip }))
                return Convert(doc.RootElement);
        }
        catch (JsonException) { return null; }
    }

    static object Convert(JsonElement e)
    {
        switch (e.ValueKind)
        {
            case JsonValueKind.Object:
                var table = new Hashtable();
                foreach (var p in e.EnumerateObject()) table[p.Name] = Convert(p.Value);
                return table;
            case JsonValueKind.Array:
                var list = new ArrayList();
                foreach (var item in e.EnumerateArray()) list.Add(Convert(item));
                return list;
            case JsonValueKind.String: return e.GetString();
            case JsonValueKind.Number: return e.GetDouble();
            case JsonValueKind.True: return true;
            case JsonValueKind.False: return false;
            default: return null;
        }
    }
}
