/*
 * Keeps remembered screen settings in memory as name-to-text pairs in the static LastSettings and
 * turns them back into typed values on read. LastSettingsByXmlName maps a file path to the
 * attribute names already registered for it. ReadValue with a file name registers a name and its
 * default on first use, and later calls return the stored text instead. WriteValue overwrites a
 * stored value, the single-key ReadValue reads one back, and ClearLastSetting empties the values
 * and every name list so defaults are taken again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;

namespace CommonLib.Helpers
{
    /// <summary>
    /// 記錄畫面參數相關操作類別
    /// </summary>
    public class LastSettingHelper
    {
        #region  共用變數
        /// <summary>
        /// 畫面參數與值暫存，供讀寫操作使用
        /// </summary>
        public static Dictionary<string, List<string>> LastSettingsByXmlName = new Dictionary<string, List<string>>();
        /// <summary>
        /// 畫面參數檔案路徑
        /// </summary>
        public static readonly string LastSettingPath = AppDomain.CurrentDomain.BaseDirectory + @"\Configuration\lastsetting.xml";
        /// <summary>
        /// 根節點預設名稱
        /// </summary>
        public const string RootElementName = "LastSettings";
        /// <summary>
        /// 屬性子節點預設名稱
        /// </summary>
        public const string AttributeElementName = "Attribute";
        /// <summary>
        /// 儲存所有參數及值
        /// </summary>
        public static IDictionary<string, string> LastSettings { get; set; } = new Dictionary<string, string>();
        #endregion
        #region public 方法
        /// <summary>
        /// 載入參數
        /// </summary>
        /// <returns>所有參數Attribute及對應的內容</returns>
        public static IDictionary<string, string> LoadLastSetting()
        {
            // Returns the dictionary instance itself, so changes made through it show up in every
            // later read.
            return LastSettings;
        }

        /// <summary>
        /// 卸載參數
        /// </summary>
        /// <returns>一律回傳true</returns>
        public static bool UnloadLastSetting()
        {
            return true;
        }

        /// <summary>
        /// 清除暫存參數
        /// </summary>
        public static void ClearLastSetting()
        {
            // The name lists in LastSettingsByXmlName are emptied too, so each file registers its
            // names and defaults again.
            LastSettings.Clear();
            foreach (var names in LastSettingsByXmlName.Values)
                names.Clear();
        }

        /// <summary>
        /// 讀取記錄的物件參數，指定型態及值
        /// </summary>
        /// <typeparam name="T">回傳的型態</typeparam>
        /// <param name="key">物件路徑和參數名稱(ex: panelData:mTouchPanelRowRange)</param>
        /// <returns>記錄之參數值，若無記錄則回傳T型態的null值</returns>
        public static T ReadValue<T>(string key)
        {
            try
            {
                // A missing key falls through to default(T) below, and a failed conversion reaches
                // the same result through the catch.
                if (LastSettings.ContainsKey(key))
                {
                    string attValue = LastSettings[key];
                    Type type = typeof(T);
                    if (type.IsEnum)   //是列舉型態，查名稱轉換
                    {
                        // Enum.Parse matches member names case-sensitively and also accepts
                        // numeric text, so for ReceiveType both "Angle" and "4" give Angle.
                        return (T)Enum.Parse(type, attValue);
                    }
                    else //非列舉型態，解決未定義Bool型態字型轉換
                    {
                        var c = TypeDescriptor.GetConverter(type);
                        if (c is BooleanConverter)
                        {
                            // Text other than true or false, in any casing, throws, and the catch
                            // turns that into false.
                            return (T)(object)bool.Parse(attValue);
                        }
                        // If the type's converter cannot handle the text, the exception is caught
                        // and default(T) is returned.
                        return (T)c.ConvertFromString(attValue);
                    }
                }
            }
            catch
            {
                return default(T);
            }
            return default(T);
        }

        /// <summary>
        /// 寫入參數
        /// </summary>
        /// <param name="key">物件路徑和參數名稱(ex: panelData:mTouchPanelRowRange)</param>
        /// <param name="value">要寫入之參數值</param>
        public static void WriteValue(string key, object value)
        {
            // Only the text before the first colon becomes the key, so
            // "panelData:mTouchPanelRowRange" is stored under "panelData", while a key without a
            // colon is kept whole.
            string[] pathattname = key.Split(':');
            if (pathattname.Length > 1)
            {
                key = pathattname[0];
            }

            // A null value leaves any earlier value for the key in place.
            if (value == null) return;
            // Removing first lets Add act as an overwrite instead of throwing on an existing key.
            if (LastSettings.ContainsKey(key))
                LastSettings.Remove(key);
            LastSettings.Add(key, value.ToString());
        }


        /// <summary>
        /// 讀取記錄的參數，指定型態及值
        /// </summary>
        /// <typeparam name="T">回傳的型態</typeparam>
        /// <param name="xmlName">要讀取xml的檔名</param>
        /// <param name="attributeName">Attribute名稱</param>
        /// <returns>記錄之參數值，若無記錄則回傳T型態的null值</returns>
        public static T ReadValue<T>(string xmlName, string attributeName)
        {
            try
            {
                // Only the first registered path, in dictionary order, whose file name contains
                // xmlName is used, so "main" also matches "mainmenu.xml".
                foreach (var fileattvalue in LastSettingsByXmlName)
                {
                    if (Path.GetFileName(fileattvalue.Key).Contains(xmlName))
                    {
                        List<string> attValues = fileattvalue.Value;
                        string[] pathattname = attributeName.Split(':');   //檢查有沒有:，有的話分出Attribute名稱及預設值
                        string attName = attributeName, attValue = "";
                        // Only a name with exactly one colon carries a default: "Speed:5" gives
                        // name Speed and default 5, while "a:b:c" is taken whole as the name with
                        // an empty default.
                        if (pathattname.Length == 2)
                        {
                            attName = pathattname[0];
                            attValue = pathattname[1];
                        }
                        if(attValues.Contains(attName))   //檢查是否有重複的Attribute
                        {
                            // For a registered name the stored value wins and the default is
                            // ignored, so after "Speed:5" a later "Speed:9" still returns 5.
                            attValue = LastSettings[attName];
                        }
                        else   //如果沒有重複的key，加到attribute集合及暫存記錄中
                        {
                            attValues.Add(attName);
                            // Add throws if LastSettings already holds this name, for example from
                            // WriteValue; the catch then returns default(T), and the name stays
                            // registered, so the next read returns the stored value.
                            LastSettings.Add(attName, attValue);
                        }
                        Type type = typeof(T);
                        if (type.IsEnum)   //是列舉型態，查名稱轉換
                        {
                            return (T)Enum.Parse(type, attValue);
                        }
                        else //非列舉型態，解決未定義Bool型態字型轉換
                        {
                            var c = TypeDescriptor.GetConverter(type);
                            if (c is BooleanConverter)
                            {
                                // With no default given the text is empty, so a first bool read of
                                // a new name returns false through the catch.
                                return (T)(object)bool.Parse(attValue);
                            }
                            return (T)c.ConvertFromString(attValue);
                        }
                    }
                }
                // Reached when no registered file name contains xmlName, including when
                // LastSettingsByXmlName is empty.
                return default(T);
            }
            catch (Exception)
            {
                return default(T);
            }
        }
        #endregion
    }

    /// <summary>
    /// 接收視訊方向
    /// </summary>
    public enum ReceiveType
    {
        /// <summary>
        /// ZoomIn按鍵
        /// </summary>
        ZoomIn = 2,
        /// <summary>
        /// ZoomOut按鍵
        /// </summary>
        ZoomOut = 3,
        /// <summary>
        /// 轉向
        /// </summary>
        Angle = 4,
        /// <summary>
        /// 凍結
        /// </summary>
        Freeze = 5
    }
}
