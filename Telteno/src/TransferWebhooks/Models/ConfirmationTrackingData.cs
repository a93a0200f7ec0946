/*
 * Models the confirmation stage of a transfer and converts it to and from JSON by hand. The "type"
 * string is kept apart and every other property is kept verbatim. Write opens the object and
 * delegates to WriteProperties, which emits "type" first and then the stored extras, so the output
 * key order can differ from the input's.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Telteno.TransferWebhooks.Models
{
    /// <summary>
    /// The confirmation stage of a transfer: its type, and the rest of its JSON kept whole.
    /// </summary>
    [JsonConverter(typeof(ConfirmationTrackingDataJsonConverter))]
    public class ConfirmationTrackingData
    {
        public ConfirmationTrackingData() { }

        [JsonPropertyName("type")]
        public string? Type { get; set; }

        [JsonExtensionData]
        public Dictionary<string, JsonElement> AdditionalProperties { get; set; } = new Dictionary<string, JsonElement>();
    }

    /// <summary>
    /// A custom JSON converter for the <see cref="ConfirmationTrackingData"/> object
    /// </summary>
    public class ConfirmationTrackingDataJsonConverter : JsonConverter<ConfirmationTrackingData>
    {
        public override ConfirmationTrackingData Read(ref Utf8JsonReader utf8JsonReader, Type typeToConvert, JsonSerializerOptions jsonSerializerOptions)
        {
            if (utf8JsonReader.TokenType != JsonTokenType.StartObject)
                throw new JsonException();

            ConfirmationTrackingData confirmationTrackingData = new ConfirmationTrackingData();
            // ParseValue reads the complete object and leaves the reader on its closing brace, as
            // a converter must. The returned element does not depend on the reader's buffer, so
            // its child values can be stored and used after Read returns.
            foreach (JsonProperty property in JsonElement.ParseValue(ref utf8JsonReader).EnumerateObject())
            {
                // Any key other than exactly "type" goes into the dictionary through its indexer,
                // so a repeated key keeps its last value instead of throwing.
                if (property.Name == "type")
                    confirmationTrackingData.Type = property.Value.GetString();
                else
                    confirmationTrackingData.AdditionalProperties[property.Name] = property.Value;
            }

            return confirmationTrackingData;
        }

        public override void Write(Utf8JsonWriter writer, ConfirmationTrackingData confirmationTrackingData, JsonSerializerOptions jsonSerializerOptions)
        {
            writer.WriteStartObject();
            WriteProperties(writer, confirmationTrackingData, jsonSerializerOptions);
            writer.WriteEndObject();
        }

        public void WriteProperties(Utf8JsonWriter writer, ConfirmationTrackingData confirmationTrackingData, JsonSerializerOptions jsonSerializerOptions)
        {
            if (confirmationTrackingData.Type != null)
                writer.WriteString("type", confirmationTrackingData.Type);

            foreach (KeyValuePair<string, JsonElement> property in confirmationTrackingData.AdditionalProperties)
            {
                writer.WritePropertyName(property.Key);
                property.Value.WriteTo(writer);
            }
        }
    }
}
