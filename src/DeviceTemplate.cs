/*
 * Keeps device templates as one serialized file per template, in a folder named after the device
 * under the preferences directory, and loads every file in that folder back as DevTemplate
 * objects.
 */
using LORRIRIA.Helper_Classes;
using VelleNix;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace LORRIRIA
{
    public static class DeviceTemplate
    {
        private static string templatePath = Preferences.PrefDir + @"\Preferences\Device_Templates\";

        public static DevTemplate[] GetTemplates(Device device)
        {
            List<DevTemplate> templates = new List<DevTemplate>();

            if (!Directory.Exists(templatePath + device.Name))
                return templates.ToArray();

            DirectoryInfo dirInfo = new DirectoryInfo(templatePath + device.Name);
            foreach (FileInfo fInfo in dirInfo.GetFiles())
            {
                // GetFiles() is called with no pattern, so every file in the folder is read, not
                // only .dvt files.
                DevTemplate template = (DevTemplate)SerializerHelper.DeserializePreferencesFile(fInfo.FullName, false);
                templates.Add(template);
            }

            return templates.ToArray();
        }

        public static void SaveTemplate(Device device, string fileName)
        {
            // This is the same device.Name folder that GetTemplates reads, and the file name also
            // becomes the template's Name.
            string dirPath = templatePath + device.Name;
            if (!Directory.Exists(dirPath))
                Directory.CreateDirectory(dirPath);

            DevTemplate template = new DevTemplate() {  Name = fileName, Device = device };
            SerializerHelper.SerializePreferencesFile(dirPath + @"\" + fileName + ".dvt", template, false);
        }
    }
}
