/*
 * Round-trips the settings through DimXSSettingsProvider's XML file: it deletes the file so the
 * defaults load, saves changed values, reloads them, and checks that the stored hot key name
 * parses back to its virtual key code.
 */
using System;
using System.IO;
using WinFormKeys;
using Xunit;

namespace DimXS.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void ValuesComeBackFromTheFileAndTheSavedHotKeyNameGivesItsVirtualKeyCode()
        {
            // With no file, GetPropertyValues sets no serialized value, so each property falls
            // back to its default.
            File.Delete(DimXSSettingsProvider.FilePath);
            var settings = Properties.Settings.Default;
            DimXSSettingsProvider.ApplyProvider(settings);

            Assert.Equal(0.8, settings.GlobalOpacity);
            Assert.Equal("F9", settings.HotKey);
            Assert.True(settings.HotKeyCTRL);
            Assert.True(settings.MinToTray);
            Assert.Equal(0UL, settings.DimCfg);

            settings.GlobalOpacity = 0.5;
            settings.HotKey = Keys.D5.ToString();
            settings.HotKeyCTRL = false;
            settings.DimCfg = 5;
            settings.Save();
            Assert.True(File.Exists(DimXSSettingsProvider.FilePath));

            settings.Reload();
            Assert.Equal(0.5, settings.GlobalOpacity);
            Assert.False(settings.HotKeyCTRL);
            Assert.Equal(5UL, settings.DimCfg);
            Assert.True(settings.MinToTray);
            // Keys.D5 is stored as the name "D5", and parsing it back gives 0x35.
            Assert.Equal(0x35, (int)(Keys)Enum.Parse(typeof(Keys), settings.HotKey, true));
        }
    }
}
