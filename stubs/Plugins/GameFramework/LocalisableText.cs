// Stands in for Game Framework's LocalisableText (GameFramework.Localisation.ObjectModel): a serialized text that is either plain (Data is the text) or localised (Data is a key for GlobalLocalisation).
using System;

namespace GameFramework.Localisation.ObjectModel
{
    [Serializable]
    public class LocalisableText
    {
        public bool IsLocalised;
        public string Data;

        public LocalisableText() { }
        public LocalisableText(bool isLocalised, string data) { IsLocalised = isLocalised; Data = data; }

        public string FormatValue(params object[] args)
        {
            return GlobalLocalisation.Format(IsLocalised ? GlobalLocalisation.GetText(Data) : Data ?? "", args);
        }
    }
}
