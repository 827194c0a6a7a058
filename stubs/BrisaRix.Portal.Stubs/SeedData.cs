// Stand-in for the portal's database: loads the seed files shipped in Data/ (copied next to the assembly).
using System.Text.Json;

namespace BrisaRix.Portal.Stubs;

public static class SeedData
{
    public static readonly JsonSerializerOptions Json = new(JsonSerializerDefaults.Web);

    public static string DataDirectory =>
        Path.Combine(Path.GetDirectoryName(typeof(SeedData).Assembly.Location) ?? AppContext.BaseDirectory, "Data");

    /// <summary>Reads Data/&lt;name&gt;.json into T (web JSON rules: property names case-insensitive).</summary>
    public static T Load<T>(string name)
    {
        var path = Path.Combine(DataDirectory, name + ".json");
        using var stream = File.OpenRead(path);
        return JsonSerializer.Deserialize<T>(stream, Json)
            ?? throw new InvalidDataException($"Seed file {path} is empty.");
    }
}
