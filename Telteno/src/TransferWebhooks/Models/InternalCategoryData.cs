/*
 * Models an internal transfer category, with a converter that turns a JSON object into a Type
 * string plus a dictionary of the remaining properties, and back again. Read and Write are
 * inverses except in two cases. Key order may change, and a JSON null "type" is read as a null
 * Type and then left out on write.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Telteno.TransferWebhooks.Models
{
    /// <summary>
    /// An internal transfer: its type, and the rest of its JSON kept whole.
    /// </summary>
    [JsonConverter(typeof(InternalCategoryDataJsonConverter))]
    public class InternalCategoryData
    {
        /// <summary>
        /// Starts with Type null and an empty dictionary, which is the state Read then fills.
        /// </summary>
        public InternalCategoryData() { }

        [JsonPropertyName("type")]
        public string? Type { get; set; }

        [JsonExtensionData]
        public Dictionary<string, JsonElement> AdditionalProperties { get; set; } = new Dictionary<string, JsonElement>();
    }

    /// <summary>
    /// A custom JSON converter for the <see cref="InternalCategoryData"/> object
    /// </summary>
    public class InternalCategoryDataJsonConverter : JsonConverter<InternalCategoryData>
    {
        public override InternalCategoryData Read(ref Utf8JsonReader utf8JsonReader, Type typeToConvert, JsonSerializerOptions jsonSerializerOptions)
        {
            if (utf8JsonReader.TokenType != JsonTokenType.StartObject)
                throw new JsonException();

            InternalCategoryData internalCategoryData = new InternalCategoryData();
            // Each JsonElement stored here is a child of the parsed object, which outlives the
            // reader, so the dictionary can keep it after Read returns.
            foreach (JsonProperty property in JsonElement.ParseValue(ref utf8JsonReader).EnumerateObject())
            {
                if (property.Name == "type")
                    internalCategoryData.Type = property.Value.GetString();
                else
                    internalCategoryData.AdditionalProperties[property.Name] = property.Value;
            }

            return internalCategoryData;
        }

        public override void Write(Utf8JsonWriter writer, InternalCategoryData internalCategoryData, JsonSerializerOptions jsonSerializerOptions)
        {
            writer.WriteStartObject();
            WriteProperties(writer, internalCategoryData, jsonSerializerOptions);
            writer.WriteEndObject();
        }

        public void WriteProperties(Utf8JsonWriter writer, InternalCategoryData internalCategoryData, JsonSerializerOptions jsonSerializerOptions)
        {
            if (internalCategoryData.Type != null)
                writer.WriteString("type", internalCategoryData.Type);

            // Each extra is written as its key followed by its raw element through WriteTo, so
            // nested objects and arrays come out as they were read.
            foreach (KeyValuePair<string, JsonElement> property in internalCategoryData.AdditionalProperties)
            {
                writer.WritePropertyName(property.Key);
                property.Value.WriteTo(writer);
            }
        }
    }
}
