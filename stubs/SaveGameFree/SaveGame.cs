// Replacement for the SaveGameFree engine asset (not served by any registry): saves each value as
// an XML file named after its key, under the folder named by the setting SAVEGAME_PATH (default:
// <dataPath>/SaveGame), and loads it back.
using System.IO;
using System.Xml.Serialization;

namespace BayatGames.SaveGameFree
{
    public static class SaveGame
    {
        static string Folder => System.Environment.GetEnvironmentVariable("SAVEGAME_PATH")
            ?? Path.Combine(UnityEngine.Application.dataPath, "SaveGame");

        public static void Save<T>(string identifier, T obj)
        {
            Directory.CreateDirectory(Folder);
            using (var stream = File.Create(Path.Combine(Folder, identifier)))
                new XmlSerializer(typeof(T)).Serialize(stream, obj);
        }

        public static T Load<T>(string identifier, T defaultValue)
        {
            var file = Path.Combine(Folder, identifier);
            if (!File.Exists(file)) return defaultValue;
            using (var stream = File.OpenRead(file))
                return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
        }
    }
}
