/*
 * Reads the last-used settings from Configuration\lastsetting.xml under the application folder
 * when built, keeps them in memory, and writes a given entity back to that file on request; a
 * separate default entity is kept alongside.
 */
using CommonLib.Helpers;
using Services.Entity;
using System;
using System.IO;

namespace Services.Instances
{
    public class LastSettingInstance
    {
        private readonly string LastSettingPath = AppDomain.CurrentDomain.BaseDirectory + $@"\Configuration\lastsetting.xml";

        private LastSettingEntity lastSetting;
        private LastSettingEntity defaultLastSetting;

        public LastSettingInstance()
        {
            this.defaultLastSetting = new LastSettingEntity();
            this.lastSetting = new LastSettingEntity();
            LoadLastSetting();
        }

        public void LoadLastSetting()
        {
            // Without the file, lastSetting stays the new entity made in the constructor.
            if (File.Exists(LastSettingPath))
            {
                this.lastSetting = XmlHelper.ReadXML<LastSettingEntity>(LastSettingPath);
            }
        }

        public void SaveLastSetting(LastSettingEntity entity)
        {
            // Only the file is written; GetLastSetting keeps returning the loaded entity until
            // LoadLastSetting runs again.
            string xml = XmlHelper.SerializeToXmlStr(entity, false);
            File.WriteAllText(LastSettingPath, xml);
        }

        public LastSettingEntity GetLastSetting()
        {
            return this.lastSetting;
        }

        public LastSettingEntity GetDefaultLastSetting()
        {
            return this.defaultLastSetting;
        }

    }
}
