/*
 * Models the estimated-arrival data of a transfer with a hand-written converter. The "type" string
 * gets its own property, and every other JSON property is kept as a JsonElement and written back
 * unchanged after it. The extras are never inspected, so new fields pass through this model
 * without any change to it.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Telteno.TransferWebhooks.Models
{
    /// <summary>
    /// The estimated arrival of a transfer: its type, and the rest of its JSON kept whole.
    /// </summary>
    [JsonConverter(typeof(EstimationTrackingDataJsonConverter))]
    public class EstimationTrackingData
    {
        public EstimationTrackingData() { }

        [JsonPropertyName("type")]
        public string? Type { get; set; }

        [JsonExtensionData]
        public Dictionary<string, JsonElement> AdditionalProperties { get; set; } = new Dictionary<string, JsonElement>();
    }

    /// <summary>
    /// A custom JSON converter for the <see cref="EstimationTrackingData"/> object
    /// </summary>
    public class EstimationTrackingDataJsonConverter : JsonConverter<EstimationTrackingData>
    {
        public override EstimationTrackingData Read(ref Utf8JsonReader utf8JsonReader, Type typeToConvert, JsonSerializerOptions jsonSerializerOptions)
        {
            if (utf8JsonReader.TokenType != JsonTokenType.StartObject)
                throw new JsonException();

            EstimationTrackingData estimationTrackingData = new EstimationTrackingData();
            // For {"type":"t","k":2} the loop sets Type to "t" and stores
            // AdditionalProperties["k"] as the number element 2.
            foreach (JsonProperty property in JsonElement.ParseValue(ref utf8JsonReader).EnumerateObject())
            {
                if (property.Name == "type")
                    estimationTrackingData.Type = property.Value.GetString();
                else
                    estimationTrackingData.AdditionalProperties[property.Name] = property.Value;
            }

            return estimationTrackingData;
        }

        /// <summary>
        /// Write brackets WriteProperties with the object's braces. WriteProperties itself writes
        /// no braces, so calling it alone needs an object already open on the writer.
        /// </summary>
        public override void Write(Utf8JsonWriter writer, EstimationTrackingData estimationTrackingData, JsonSerializerOptions jsonSerializerOptions)
        {
            writer.WriteStartObject();
            WriteProperties(writer, estimationTrackingData, jsonSerializerOptions);
            writer.WriteEndObject();
        }

        public void WriteProperties(Utf8JsonWriter writer, EstimationTrackingData estimationTrackingData, JsonSerializerOptions jsonSerializerOptions)
        {
            if (estimationTrackingData.Type != null)
                writer.WriteString("type", estimationTrackingData.Type);

            foreach (KeyValuePair<string, JsonElement> property in estimationTrackingData.AdditionalProperties)
            {
                writer.WritePropertyName(property.Key);
                property.Value.WriteTo(writer);
            }
        }
    }
}
