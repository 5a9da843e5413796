/*
 * Pairs a language key with a display name built from four fixed keys, and gives an empty name for
 * any other key.
 */
namespace CommonLib.Languages.Entities
{
    /// <summary>
    /// 语言信息
    /// </summary>
    public class LanguageInfoEnitiy
    {
        public string Key { get; set; }
        public string Name { get; set; }

        internal LanguageInfoEnitiy(string key)
        {
            Key = key;
            Name = ConvertLanguageKey(key);
        }

        /// <summary>
        /// 转换语言简称为完整语言名称
        /// </summary>
        internal string ConvertLanguageKey(string Key)
        {
            // The match is exact and case-sensitive: "en-us" gives "English", while "EN-US" or
            // "de-de" falls through to the empty-string return.
            switch (Key)
            {
                case "zh-cn":
                    return "简体中文";
                case "zh-tw":
                    return "繁體中文";
                case "en-us":
                    return "English";
                case "ja-jp":
                    return "日本語";
                default:
                    break;
            }
            return string.Empty;
        }
    }
}
