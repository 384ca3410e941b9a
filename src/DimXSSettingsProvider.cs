using System.Configuration;
using System.IO;
using System.Reflection;
using System.Xml.Linq;

namespace DimXS
{
    /// <summary>
    /// Keeps every setting in one XML file beside the exe, FilePath, so the settings travel with the
    /// program. A missing file or value gives the property's default.
    /// </summary>
    public class DimXSSettingsProvider : SettingsProvider
    {
        public static string FilePath
        {
            get { return Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "DimXS.settings"); }
        }

        public override string ApplicationName
        {
            get { return "DimXS"; }
            set { }
        }

        /// <summary>
        /// Makes one provider the provider of every property and reloads, so the values come from
        /// the file.
        /// </summary>
        public static void ApplyProvider(ApplicationSettingsBase settings)
        {
            var provider = new DimXSSettingsProvider();
            provider.Initialize("DimXSSettingsProvider", null);
            settings.Providers.Add(provider);
            foreach (SettingsProperty property in settings.Properties)
            {
                property.Provider = provider;
            }
            settings.Reload();
        }

        public override SettingsPropertyValueCollection GetPropertyValues(SettingsContext context, SettingsPropertyCollection collection)
        {
            XElement saved = File.Exists(FilePath) ? XElement.Load(FilePath) : new XElement("Settings");
            var values = new SettingsPropertyValueCollection();
            foreach (SettingsProperty property in collection)
            {
                var value = new SettingsPropertyValue(property);
                XElement element = saved.Element(property.Name);
                if (element != null)
                {
                    value.SerializedValue = element.Value;
                }
                values.Add(value);
            }
            return values;
        }

        public override void SetPropertyValues(SettingsContext context, SettingsPropertyValueCollection collection)
        {
            var saved = new XElement("Settings");
            foreach (SettingsPropertyValue value in collection)
            {
                saved.Add(new XElement(value.Name, value.SerializedValue));
            }
            saved.Save(FilePath);
        }
    }
}
