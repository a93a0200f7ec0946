/*
 * Models UK Faster Payments tracing data of a transfer as a "type" string plus the rest of its
 * JSON kept verbatim. The converter reads the whole object at once and splits it. On output it
 * writes "type" when present, then each stored extra as its key and raw value.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Telteno.TransferWebhooks.Models
{
    /// <summary>
    /// UK Faster Payments tracing data of a transfer: its type, and the rest of its JSON kept whole.
    /// </summary>
    [JsonConverter(typeof(UKFpsTracingDataJsonConverter))]
    public class UKFpsTracingData
    {
        public UKFpsTracingData() { }

        [JsonPropertyName("type")]
        public string? Type { get; set; }

        [JsonExtensionData]
        public Dictionary<string, JsonElement> AdditionalProperties { get; set; } = new Dictionary<string, JsonElement>();
    }

    /// <summary>
    /// A custom JSON converter for the <see cref="UKFpsTracingData"/> object
    /// </summary>
    public class UKFpsTracingDataJsonConverter : JsonConverter<UKFpsTracingData>
    {
        public override UKFpsTracingData Read(ref Utf8JsonReader utf8JsonReader, Type typeToConvert, JsonSerializerOptions jsonSerializerOptions)
        {
            // Only an object is accepted; any other starting token raises JsonException before
            // anything is read.
            if (utf8JsonReader.TokenType != JsonTokenType.StartObject)
                throw new JsonException();

            UKFpsTracingData uKFpsTracingData = new UKFpsTracingData();
            // The parsed element is independent of the reader's buffer, so its child elements stay
            // usable once they are stored in the dictionary.
            foreach (JsonProperty property in JsonElement.ParseValue(ref utf8JsonReader).EnumerateObject())
            {
                if (property.Name == "type")
                    uKFpsTracingData.Type = property.Value.GetString();
                else
                    uKFpsTracingData.AdditionalProperties[property.Name] = property.Value;
            }

            return uKFpsTracingData;
        }

        public override void Write(Utf8JsonWriter writer, UKFpsTracingData uKFpsTracingData, JsonSerializerOptions jsonSerializerOptions)
        {
            writer.WriteStartObject();
            WriteProperties(writer, uKFpsTracingData, jsonSerializerOptions);
            writer.WriteEndObject();
        }

        public void WriteProperties(Utf8JsonWriter writer, UKFpsTracingData uKFpsTracingData, JsonSerializerOptions jsonSerializerOptions)
        {
            // When Type is null no "type" key is written, so {"type":null} reads in and writes
            // back as {}.
            if (uKFpsTracingData.Type != null)
                writer.WriteString("type", uKFpsTracingData.Type);

            foreach (KeyValuePair<string, JsonElement> property in uKFpsTracingData.AdditionalProperties)
            {
                writer.WritePropertyName(property.Key);
                property.Value.WriteTo(writer);
            }
        }
    }
}
