using System.Text.Json;
using System.Text.Json.Serialization;

namespace BrisaRix.Ctf.Shared.Enums;

/// <summary>
/// A subscription status as a "smart enum": one shared instance per status, so statuses may be
/// compared by reference. In JSON a status is its name, read back as the shared instance.
/// </summary>
[JsonConverter(typeof(StripeSubscriptionStatusJsonConverter))]
public sealed class StripeSubscriptionStatus
{
    public static readonly StripeSubscriptionStatus Active = new(nameof(Active));
    public static readonly StripeSubscriptionStatus JustCreated = new(nameof(JustCreated));

    private static readonly StripeSubscriptionStatus[] All = { Active, JustCreated };

    private StripeSubscriptionStatus(string name)
    {
        Name = name;
    }

    public string Name { get; }

    /// <summary>
    /// The shared instance of that name; an unknown name gets an instance of its own.
    /// </summary>
    public static StripeSubscriptionStatus FromName(string name)
    {
        return All.FirstOrDefault(status => status.Name == name) ?? new StripeSubscriptionStatus(name);
    }

    private sealed class StripeSubscriptionStatusJsonConverter : JsonConverter<StripeSubscriptionStatus>
    {
        public override StripeSubscriptionStatus Read(ref Utf8JsonReader reader, Type typeToConvert,
            JsonSerializerOptions options)
        {
            return FromName(reader.GetString()!);
        }

        public override void Write(Utf8JsonWriter writer, StripeSubscriptionStatus value, JsonSerializerOptions options)
        {
            writer.WriteStringValue(value.Name);
        }
    }
}
