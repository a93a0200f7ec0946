/*
 * Models a bank transfer category and converts it to and from JSON by hand. Read parses the whole
 * object once, lifts "type" into Type and keeps every other property as a JsonElement in
 * AdditionalProperties. Write reverses this through WriteProperties, so fields the model does not
 * name survive a round trip.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Telteno.TransferWebhooks.Models
{
    /// <summary>
    /// A bank transfer: its type, and the rest of its JSON kept whole.
    /// </summary>
    [JsonConverter(typeof(BankCategoryDataJsonConverter))]
    public class BankCategoryData
    {
        public BankCategoryData() { }

        [JsonPropertyName("type")]
        public string? Type { get; set; }

        [JsonExtensionData]
        public Dictionary<string, JsonElement> AdditionalProperties { get; set; } = new Dictionary<string, JsonElement>();
    }

    /// <summary>
    /// A custom JSON converter for the <see cref="BankCategoryData"/> object
    /// </summary>
    public class BankCategoryDataJsonConverter : JsonConverter<BankCategoryData>
    {
        public override BankCategoryData Read(ref Utf8JsonReader utf8JsonReader, Type typeToConvert, JsonSerializerOptions jsonSerializerOptions)
        {
            // Read must start on the object's opening brace; any other token, such as an array
            // start or a string, throws JsonException.
            if (utf8JsonReader.TokenType != JsonTokenType.StartObject)
                throw new JsonException();

            BankCategoryData bankCategoryData = new BankCategoryData();
            foreach (JsonProperty property in JsonElement.ParseValue(ref utf8JsonReader).EnumerateObject())
            {
                // The match is ordinal and case-sensitive, so a key "Type" lands in
                // AdditionalProperties. A "type" value that is a number or an object makes
                // GetString throw.
                if (property.Name == "type")
                    bankCategoryData.Type = property.Value.GetString();
                else
                    bankCategoryData.AdditionalProperties[property.Name] = property.Value;
            }

            return bankCategoryData;
        }

        public override void Write(Utf8JsonWriter writer, BankCategoryData bankCategoryData, JsonSerializerOptions jsonSerializerOptions)
        {
            writer.WriteStartObject();
            WriteProperties(writer, bankCategoryData, jsonSerializerOptions);
            writer.WriteEndObject();
        }

        public void WriteProperties(Utf8JsonWriter writer, BankCategoryData bankCategoryData, JsonSerializerOptions jsonSerializerOptions)
        {
            // A null Type writes no "type" key at all, so {"type":null,"a":1} read in comes back
            // out as {"a":1}.
            if (bankCategoryData.Type != null)
                writer.WriteString("type", bankCategoryData.Type);

            foreach (KeyValuePair<string, JsonElement> property in bankCategoryData.AdditionalProperties)
            {
                writer.WritePropertyName(property.Key);
                property.Value.WriteTo(writer);
            }
        }
    }
}
