using System.IO;
using System.Text.Json;

namespace Jalnovik.EDS.ExcelAddIn.Commons
{
    /// <summary>
    /// Saves and loads a whole object as JSON.
    /// </summary>
    public static class ReaderHelper
    {
        public static void Serialize<T>(string filename, T obj)
        {
            File.WriteAllText(filename, JsonSerializer.Serialize(obj));
        }

        public static T Deserialize<T>(string filename)
        {
            return JsonSerializer.Deserialize<T>(File.ReadAllText(filename));
        }
    }
}
