/*
 * Reads and writes a wrapper that holds one of four category payloads, chosen by the JSON object's
 * own "type" string. Read first scans a copy of the reader for a top-level "type" property. It
 * then deserializes the whole object into the model that value names and moves the caller's reader
 * to the object's closing token. A matched payload is returned wrapped, and anything else gives
 * null. Write puts the held payload's properties into a single JSON object.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Telteno.TransferWebhooks.Models
{
  /// <summary>
  /// A JsonConverter for type `TransferDataCategoryData`
  /// </summary>
  public class TransferDataCategoryDataJsonConverter : JsonConverter<TransferDataCategoryData>
  {
    /// <summary>
    /// Deserializes json to <see cref="TransferDataCategoryData"/>
    /// </summary>
    /// <param name="utf8JsonReader"></param>
    /// <param name="typeToConvert"></param>
    /// <param name="jsonSerializerOptions"></param>
    /// <returns></returns>
    public override TransferDataCategoryData Read(
        ref Utf8JsonReader utf8JsonReader,
        Type typeToConvert,
        JsonSerializerOptions jsonSerializerOptions)
    {
      // Depth of the opening token; the object's own properties sit one level deeper. With the
      // object at depth 0, its "type" is at depth 1, and a "type" inside a nested object (depth 2)
      // is ignored.
      int currentDepth = utf8JsonReader.CurrentDepth;

      // The converter must be entered on an opening token; a string, number or null here fails at
      // once with JsonException.
      if (utf8JsonReader.TokenType != JsonTokenType.StartObject && utf8JsonReader.TokenType != JsonTokenType.StartArray)
        throw new JsonException();

      // Together with currentDepth, this picks the close token that ends this value. For an array,
      // no property name lies exactly one level down, so nothing matches and Read returns null.
      JsonTokenType startingTokenType = utf8JsonReader.TokenType;

      Models.BankCategoryData bankCategoryData = default;
      Models.InternalCategoryData internalCategoryData = default;
      Models.IssuedCard issuedCard = default;
      Models.PlatformPayment platformPayment = default;

      // Utf8JsonReader is a struct, so this copy scans ahead while the caller's reader stays on
      // the opening token.
      Utf8JsonReader utf8JsonReaderDiscriminatorCheck = utf8JsonReader;
      while (utf8JsonReaderDiscriminatorCheck.Read())
      {
        if (startingTokenType == JsonTokenType.StartObject && utf8JsonReaderDiscriminatorCheck.TokenType == JsonTokenType.EndObject && currentDepth == utf8JsonReaderDiscriminatorCheck.CurrentDepth)
          break;

        if (startingTokenType == JsonTokenType.StartArray && utf8JsonReaderDiscriminatorCheck.TokenType == JsonTokenType.EndArray && currentDepth == utf8JsonReaderDiscriminatorCheck.CurrentDepth)
          break;

        // Only names directly on this object count, which is the case when CurrentDepth - 1 equals
        // the starting depth.
        if (utf8JsonReaderDiscriminatorCheck.TokenType == JsonTokenType.PropertyName && currentDepth == utf8JsonReaderDiscriminatorCheck.CurrentDepth - 1)
        {
          string propertyName = utf8JsonReaderDiscriminatorCheck.GetString();
          utf8JsonReaderDiscriminatorCheck.Read();

          // The name match is exact and case-sensitive, so "Type" is not taken as the
          // discriminator.
          if (propertyName?.Equals("type") == true)
          {
            // A JSON null gives null and matches no branch; a non-string value such as a number
            // makes GetString throw.
            string testDiscriminator = utf8JsonReaderDiscriminatorCheck.GetString();

            if (testDiscriminator?.Equals("bank") == true)
            {
              // Each branch takes a fresh copy still on the opening token, so the model is
              // deserialized from the whole object, "type" included. For example,
              // {"type":"bank",...} becomes a BankCategoryData.
              Utf8JsonReader utf8JsonReaderBankCategoryData = utf8JsonReader;
              bankCategoryData = JsonSerializer.Deserialize<Models.BankCategoryData>(ref utf8JsonReaderBankCategoryData, jsonSerializerOptions);
            }

            if (testDiscriminator?.Equals("internal") == true)
            {
              Utf8JsonReader utf8JsonReaderInternalCategoryData = utf8JsonReader;
              internalCategoryData = JsonSerializer.Deserialize<Models.InternalCategoryData>(ref utf8JsonReaderInternalCategoryData, jsonSerializerOptions);
            }

            if (testDiscriminator?.Equals("issuedCard") == true)
            {
              Utf8JsonReader utf8JsonReaderIssuedCard = utf8JsonReader;
              issuedCard = JsonSerializer.Deserialize<Models.IssuedCard>(ref utf8JsonReaderIssuedCard, jsonSerializerOptions);
            }

            if (testDiscriminator?.Equals("platformPayment") == true)
            {
              Utf8JsonReader utf8JsonReaderPlatformPayment = utf8JsonReader;
              platformPayment = JsonSerializer.Deserialize<Models.PlatformPayment>(ref utf8JsonReaderPlatformPayment, jsonSerializerOptions);
            }
          }
        }
      }

      // Walks the real reader to this value's closing token. A converter has to leave the reader
      // there, or the serializer reading the enclosing JSON throws.
      while (utf8JsonReader.Read())
      {
        if (startingTokenType == JsonTokenType.StartObject && utf8JsonReader.TokenType == JsonTokenType.EndObject && currentDepth == utf8JsonReader.CurrentDepth)
          break;

        if (startingTokenType == JsonTokenType.StartArray && utf8JsonReader.TokenType == JsonTokenType.EndArray && currentDepth == utf8JsonReader.CurrentDepth)
          break;

        if (utf8JsonReader.TokenType == JsonTokenType.PropertyName && currentDepth == utf8JsonReader.CurrentDepth - 1)
        {
          string propertyName = utf8JsonReader.GetString();
          utf8JsonReader.Read();

          switch (propertyName)
          {
            case "type":
              string typeRawValue = utf8JsonReader.GetString();
              TransferDataCategoryData.TypeEnum typeDiscriminatorValue = typeRawValue == null
                ? null
                : TransferDataCategoryData.TypeEnum.FromStringOrDefault(typeRawValue);
              break;
            default:
              break;
          }
        }
      }

      // The first non-null wins in this fixed order, so if several "type" properties matched, bank
      // beats internal, issuedCard and platformPayment.
      if (bankCategoryData != null)
        return new TransferDataCategoryData(bankCategoryData);

      if (internalCategoryData != null)
        return new TransferDataCategoryData(internalCategoryData);

      if (issuedCard != null)
        return new TransferDataCategoryData(issuedCard);

      if (platformPayment != null)
        return new TransferDataCategoryData(platformPayment);

      // A missing "type", an unknown value or an array input all end here with null rather than an
      // exception.
      return null;
    }

    /// <summary>
    /// Serializes a <see cref="TransferDataCategoryData"/>
    /// </summary>
    /// <param name="writer"></param>
    /// <param name="transferDataCategoryData"></param>
    /// <param name="jsonSerializerOptions"></param>
    public override void Write(
        Utf8JsonWriter writer,
        TransferDataCategoryData transferDataCategoryData,
        JsonSerializerOptions jsonSerializerOptions)
    {
      // The payload's fields are written straight into this one object, not under a nested key.
      writer.WriteStartObject();

      // The cast expects the options to resolve the runtime type to this exact converter class;
      // any other registered converter makes it throw InvalidCastException. If several payloads
      // are set, all their properties land in the same object in this order.
      if (transferDataCategoryData.BankCategoryData != null)
        ((BankCategoryDataJsonConverter)jsonSerializerOptions.GetConverter(transferDataCategoryData.BankCategoryData.GetType())).WriteProperties(writer, transferDataCategoryData.BankCategoryData, jsonSerializerOptions);
      if (transferDataCategoryData.InternalCategoryData != null)
        ((InternalCategoryDataJsonConverter)jsonSerializerOptions.GetConverter(transferDataCategoryData.InternalCategoryData.GetType())).WriteProperties(writer, transferDataCategoryData.InternalCategoryData, jsonSerializerOptions);
      if (transferDataCategoryData.IssuedCard != null)
        ((IssuedCardJsonConverter)jsonSerializerOptions.GetConverter(transferDataCategoryData.IssuedCard.GetType())).WriteProperties(writer, transferDataCategoryData.IssuedCard, jsonSerializerOptions);
      if (transferDataCategoryData.PlatformPayment != null)
        ((PlatformPaymentJsonConverter)jsonSerializerOptions.GetConverter(transferDataCategoryData.PlatformPayment.GetType())).WriteProperties(writer, transferDataCategoryData.PlatformPayment, jsonSerializerOptions);

      WriteProperties(writer, transferDataCategoryData, jsonSerializerOptions);
      writer.WriteEndObject();
    }

    /// <summary>
    /// Serializes the properties of <see cref="TransferDataCategoryData"/>
    /// </summary>
    public void WriteProperties(Utf8JsonWriter writer, TransferDataCategoryData transferDataCategoryData, JsonSerializerOptions jsonSerializerOptions)
    {
    }
  }
}
