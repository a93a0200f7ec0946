/*
 * Models a platform payment transfer as a Type string plus all other JSON properties held as
 * JsonElement values, with a converter covering both directions. Only "type" is interpreted. Any
 * fields the model does not name are kept and written back after "type".
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Telteno.TransferWebhooks.Models
{
    /// <summary>
    /// A platform payment transfer: its type, and the rest of its JSON kept whole.
    /// </summary>
    [JsonConverter(typeof(PlatformPaymentJsonConverter))]
    public class PlatformPayment
    {
        public PlatformPayment() { }

        [JsonPropertyName("type")]
        public string? Type { get; set; }

        [JsonExtensionData]
        public Dictionary<string, JsonElement> AdditionalProperties { get; set; } = new Dictionary<string, JsonElement>();
    }

    /// <summary>
    /// A custom JSON converter for the <see cref="PlatformPayment"/> object
    /// </summary>
    public class PlatformPaymentJsonConverter : JsonConverter<PlatformPayment>
    {
        public override PlatformPayment Read(ref Utf8JsonReader utf8JsonReader, Type typeToConvert, JsonSerializerOptions jsonSerializerOptions)
        {
            if (utf8JsonReader.TokenType != JsonTokenType.StartObject)
                throw new JsonException();

            // Starts with Type null and an empty dictionary, so an empty object {} reads in as
            // exactly that and writes back out as {}.
            PlatformPayment platformPayment = new PlatformPayment();
            foreach (JsonProperty property in JsonElement.ParseValue(ref utf8JsonReader).EnumerateObject())
            {
                // Case matters here: a key "TYPE" is treated as an extra. A repeated key keeps its
                // last value through the dictionary indexer.
                if (property.Name == "type")
                    platformPayment.Type = property.Value.GetString();
                else
                    platformPayment.AdditionalProperties[property.Name] = property.Value;
            }

            return platformPayment;
        }

        public override void Write(Utf8JsonWriter writer, PlatformPayment platformPayment, JsonSerializerOptions jsonSerializerOptions)
        {
            // Write owns the object's braces and WriteProperties writes only its members, so the
            // two calls must stay paired here.
            writer.WriteStartObject();
            WriteProperties(writer, platformPayment, jsonSerializerOptions);
            writer.WriteEndObject();
        }

        public void WriteProperties(Utf8JsonWriter writer, PlatformPayment platformPayment, JsonSerializerOptions jsonSerializerOptions)
        {
            if (platformPayment.Type != null)
                writer.WriteString("type", platformPayment.Type);

            foreach (KeyValuePair<string, JsonElement> property in platformPayment.AdditionalProperties)
            {
                writer.WritePropertyName(property.Key);
                property.Value.WriteTo(writer);
            }
        }
    }
}
