/*
 * Checks language switching and reading through LanguageInstance, the last-setting store in
 * LastSettingHelper, and reading a missing configuration key.
 */
using System.Collections.Generic;
using System.Globalization;
using CommonLib.Events.Entities;
using CommonLib.Events.Enums;
using CommonLib.Helpers;
using CommonLib.Languages;
using Prism.Events;
using Prism.Ioc;
using Xunit;

namespace Booth.Tests
{
    public class LanguageAndSettingsTests
    {
        [Fact]
        public void ShippedLanguageIsReadAndAChangeIsPublishedOnce()
        {
            var container = TestProgram.Container();
            var changes = new List<BaseEntity>();
            // Every bus message is collected, so the asserts count the Language actions each
            // change publishes.
            container.Resolve<IEventAggregator>().GetEvent<Event.BaseEvent<BaseEntity>>().Subscribe(changes.Add);
            var language = container.Resolve<LanguageInstance>();

            language.ChangeCurrentLanguage("en-us");
            Assert.Equal("OK", language.Read("Common_Ok"));
            // An unknown key reads as an empty string rather than null.
            Assert.Equal("", language.Read("No_Such_Key"));

            language.ChangeCurrentLanguage("fr-fr");
            Assert.Equal("D'accord", language.Read("Common_Ok"));
            Assert.Equal(new[] { ActionEnum.Language, ActionEnum.Language }, changes.ConvertAll(c => c.Action));

            // The same language again, or an unknown one, publishes nothing; the same one stays
            // even where the system's language is another.
            CultureInfo.CurrentCulture = new CultureInfo("en-US");
            // Asking for the current language again keeps French although the culture was just set
            // to English, and neither this nor the unknown xx-xx adds a message.
            language.ChangeCurrentLanguage("fr-fr");
            Assert.Equal("D'accord", language.Read("Common_Ok"));
            language.ChangeCurrentLanguage("xx-xx");
            Assert.Equal(2, changes.Count);
        }

        [Fact]
        public void LastSettingsReadBackNumbersAndDefaultsAfterAClear()
        {
            // The part before the colon names the entry: writing "test:zoom" with 3 reads back as
            // 3 under "test".
            LastSettingHelper.WriteValue("test:zoom", 3);
            Assert.Equal(3, LastSettingHelper.ReadValue<int>("test"));

            LastSettingHelper.LastSettingsByXmlName["testview.xml"] = new List<string>();
            // With an empty list for testview.xml, the number after the colon in the default is
            // returned: 2 here, and 5 after ClearLastSetting.
            Assert.Equal(2, LastSettingHelper.ReadValue<int>("testview", "Scale:2"));
            LastSettingHelper.ClearLastSetting();
            Assert.Equal(5, LastSettingHelper.ReadValue<int>("testview", "Scale:5"));
        }

        [Fact]
        public void MissingConfigurationKeyReadsAsEmpty()
        {
            // The video screen lower-cases this value at once when a camera opens.
            Assert.Equal("", ConfigurationHelper.Read("HasTouchPanelVisualizer"));
        }
    }
}
