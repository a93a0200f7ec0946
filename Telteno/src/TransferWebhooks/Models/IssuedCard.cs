/*
 * Models a transfer made with an issued card, reduced to a Type string and a bag of the other JSON
 * properties. Its converter parses the object in one step and routes the "type" key to Type and
 * everything else to AdditionalProperties. On output it writes the two back in that order.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Telteno.TransferWebhooks.Models
{
    /// <summary>
    /// A transfer made with an issued card: its type, and the rest of its JSON kept whole.
    /// </summary>
    [JsonConverter(typeof(IssuedCardJsonConverter))]
    public class IssuedCard
    {
        public IssuedCard() { }

        [JsonPropertyName("type")]
        public string? Type { get; set; }

        [JsonExtensionData]
        public Dictionary<string, JsonElement> AdditionalProperties { get; set; } = new Dictionary<string, JsonElement>();
    }

    /// <summary>
    /// A custom JSON converter for the <see cref="IssuedCard"/> object
    /// </summary>
    public class IssuedCardJsonConverter : JsonConverter<IssuedCard>
    {
        public override IssuedCard Read(ref Utf8JsonReader utf8JsonReader, Type typeToConvert, JsonSerializerOptions jsonSerializerOptions)
        {
            // A converter is entered on the value's first token, so requiring StartObject rejects
            // arrays and scalars with JsonException.
            if (utf8JsonReader.TokenType != JsonTokenType.StartObject)
                throw new JsonException();

            IssuedCard issuedCard = new IssuedCard();
            foreach (JsonProperty property in JsonElement.ParseValue(ref utf8JsonReader).EnumerateObject())
            {
                // The comparison is case-sensitive, and a key that appears twice keeps its last
                // value because the dictionary indexer overwrites.
                if (property.Name == "type")
                    issuedCard.Type = property.Value.GetString();
                else
                    issuedCard.AdditionalProperties[property.Name] = property.Value;
            }

            return issuedCard;
        }

        public override void Write(Utf8JsonWriter writer, IssuedCard issuedCard, JsonSerializerOptions jsonSerializerOptions)
        {
            writer.WriteStartObject();
            WriteProperties(writer, issuedCard, jsonSerializerOptions);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Emits members only, with no braces. The Type check keeps a null Type from being written
        /// as "type":null.
        /// </summary>
        public void WriteProperties(Utf8JsonWriter writer, IssuedCard issuedCard, JsonSerializerOptions jsonSerializerOptions)
        {
            if (issuedCard.Type != null)
                writer.WriteString("type", issuedCard.Type);

            foreach (KeyValuePair<string, JsonElement> property in issuedCard.AdditionalProperties)
            {
                writer.WritePropertyName(property.Key);
                // WriteTo copies the element unchanged, nested objects and arrays included.
                property.Value.WriteTo(writer);
            }
        }
    }
}
