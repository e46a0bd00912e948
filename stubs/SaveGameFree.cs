// Stand-in for the SaveGameFree asset (BayatGames): reads an identifier's JSON file from
// Application.persistentDataPath.
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace BayatGames.SaveGameFree
{
    public static class SaveGame
    {
        static string PathOf(string identifier) => Path.Combine(Application.persistentDataPath, identifier);

        public static bool Exists(string identifier) => File.Exists(PathOf(identifier));

        public static T Load<T>(string identifier, T defaultValue)
        {
            if (!Exists(identifier)) return defaultValue;
            return JsonSerializer.Deserialize<T>(File.ReadAllText(PathOf(identifier)), new JsonSerializerOptions { IncludeFields = true });
        }
    }
}
