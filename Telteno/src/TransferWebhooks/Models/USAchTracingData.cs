/*
 * Reads and writes a transfer's US ACH tracing object as JSON through a custom converter. The
 * "type" member goes to Type, and every other member is kept unchanged as a JsonElement in
 * AdditionalProperties. Read parses the whole object at once and sorts its members by name. Write
 * emits Type first when it is set, then the kept members, so fields the class does not model
 * survive a read-then-write round trip.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Telteno.TransferWebhooks.Models
{
    /// <summary>
    /// US ACH tracing data of a transfer: its type, and the rest of its JSON kept whole.
    /// </summary>
    [JsonConverter(typeof(USAchTracingDataJsonConverter))]
    public class USAchTracingData
    {
        public USAchTracingData() { }

        [JsonPropertyName("type")]
        public string? Type { get; set; }

        /// <summary>
        /// The type-level converter, not this attribute, decides how these members are read and
        /// written. The dictionary starts out empty, so Read can add to it without creating it
        /// first.
        /// </summary>
        [JsonExtensionData]
        public Dictionary<string, JsonElement> AdditionalProperties { get; set; } = new Dictionary<string, JsonElement>();
    }

    /// <summary>
    /// A custom JSON converter for the <see cref="USAchTracingData"/> object
    /// </summary>
    public class USAchTracingDataJsonConverter : JsonConverter<USAchTracingData>
    {
        public override USAchTracingData Read(ref Utf8JsonReader utf8JsonReader, Type typeToConvert, JsonSerializerOptions jsonSerializerOptions)
        {
            // The converter must be positioned on the object's opening brace; any other token
            // raises JsonException before anything is parsed.
            if (utf8JsonReader.TokenType != JsonTokenType.StartObject)
                throw new JsonException();

            USAchTracingData uSAchTracingData = new USAchTracingData();
            // ParseValue consumes the whole object and leaves the reader on its closing brace, as
            // a converter's Read must. A repeated key overwrites the earlier value.
            foreach (JsonProperty property in JsonElement.ParseValue(ref utf8JsonReader).EnumerateObject())
            {
                // The name match is exact and case-sensitive, so a member called "Type" lands in
                // AdditionalProperties. GetString throws when "type" holds anything other than a
                // string or null.
                if (property.Name == "type")
                    uSAchTracingData.Type = property.Value.GetString();
                else
                    uSAchTracingData.AdditionalProperties[property.Name] = property.Value;
            }

            return uSAchTracingData;
        }

        public override void Write(Utf8JsonWriter writer, USAchTracingData uSAchTracingData, JsonSerializerOptions jsonSerializerOptions)
        {
            writer.WriteStartObject();
            WriteProperties(writer, uSAchTracingData, jsonSerializerOptions);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Writes only the members, without braces, so the caller must already have an object open
        /// on the writer.
        /// </summary>
        public void WriteProperties(Utf8JsonWriter writer, USAchTracingData uSAchTracingData, JsonSerializerOptions jsonSerializerOptions)
        {
            // A null Type is left out entirely rather than written as a JSON null.
            if (uSAchTracingData.Type != null)
                writer.WriteString("type", uSAchTracingData.Type);

            foreach (KeyValuePair<string, JsonElement> property in uSAchTracingData.AdditionalProperties)
            {
                writer.WritePropertyName(property.Key);
                property.Value.WriteTo(writer);
            }
        }
    }
}
