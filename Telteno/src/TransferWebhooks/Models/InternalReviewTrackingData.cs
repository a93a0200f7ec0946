/*
 * Models the internal review stage of a transfer as a "type" string plus every other JSON property
 * kept whole, with its own converter for both directions. Read accepts only an object and splits
 * "type" from the rest. Write puts "type" first, when it is set, and the stored extras after it.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Telteno.TransferWebhooks.Models
{
    /// <summary>
    /// The internal review stage of a transfer: its type, and the rest of its JSON kept whole.
    /// </summary>
    [JsonConverter(typeof(InternalReviewTrackingDataJsonConverter))]
    public class InternalReviewTrackingData
    {
        public InternalReviewTrackingData() { }

        [JsonPropertyName("type")]
        public string? Type { get; set; }

        /// <summary>
        /// Starts as an empty dictionary, which WriteProperties relies on, since it enumerates the
        /// dictionary without a null check.
        /// </summary>
        [JsonExtensionData]
        public Dictionary<string, JsonElement> AdditionalProperties { get; set; } = new Dictionary<string, JsonElement>();
    }

    /// <summary>
    /// A custom JSON converter for the <see cref="InternalReviewTrackingData"/> object
    /// </summary>
    public class InternalReviewTrackingDataJsonConverter : JsonConverter<InternalReviewTrackingData>
    {
        public override InternalReviewTrackingData Read(ref Utf8JsonReader utf8JsonReader, Type typeToConvert, JsonSerializerOptions jsonSerializerOptions)
        {
            if (utf8JsonReader.TokenType != JsonTokenType.StartObject)
                throw new JsonException();

            InternalReviewTrackingData internalReviewTrackingData = new InternalReviewTrackingData();
            foreach (JsonProperty property in JsonElement.ParseValue(ref utf8JsonReader).EnumerateObject())
            {
                // Only the exact key "type" is lifted out. GetString returns null for a JSON null
                // and throws InvalidOperationException for a number or an object.
                if (property.Name == "type")
                    internalReviewTrackingData.Type = property.Value.GetString();
                else
                    internalReviewTrackingData.AdditionalProperties[property.Name] = property.Value;
            }

            return internalReviewTrackingData;
        }

        public override void Write(Utf8JsonWriter writer, InternalReviewTrackingData internalReviewTrackingData, JsonSerializerOptions jsonSerializerOptions)
        {
            writer.WriteStartObject();
            WriteProperties(writer, internalReviewTrackingData, jsonSerializerOptions);
            writer.WriteEndObject();
        }

        /// <summary>
        /// In a round trip, {"k":[1,2],"type":"t"} is read into Type "t" and one extra, then
        /// written back as {"type":"t","k":[1,2]}.
        /// </summary>
        public void WriteProperties(Utf8JsonWriter writer, InternalReviewTrackingData internalReviewTrackingData, JsonSerializerOptions jsonSerializerOptions)
        {
            if (internalReviewTrackingData.Type != null)
                writer.WriteString("type", internalReviewTrackingData.Type);

            foreach (KeyValuePair<string, JsonElement> property in internalReviewTrackingData.AdditionalProperties)
            {
                writer.WritePropertyName(property.Key);
                property.Value.WriteTo(writer);
            }
        }
    }
}
