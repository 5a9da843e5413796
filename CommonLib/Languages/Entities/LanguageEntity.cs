/*
 * Holds one loaded language, pairing its key with the text-by-key dictionary that LanguageInstance
 * builds and searches.
 */
using System.Collections.Generic;

namespace CommonLib.Languages.Entities
{
    internal class LanguageEntity
    {
        internal string Key { get; set; }

        internal IDictionary<string,string> KeyValues { get; set; }

        internal LanguageEntity(IDictionary<string, string> valuePairs, string langKey)
        {
            Key = langKey;
            KeyValues = valuePairs;
        }

    }
}
