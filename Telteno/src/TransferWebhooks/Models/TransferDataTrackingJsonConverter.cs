/*
 * Converts between JSON and a wrapper that holds one of three tracking payloads, chosen by the
 * object's "type" string. Read makes one pass over a copy of the reader to find a top-level "type"
 * and deserialize the whole object as the matching model. A second pass moves the real reader to
 * the closing token. The result is wrapped, or null when nothing matched. Write emits one object
 * and fills it through the held payload's own converter.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Telteno.TransferWebhooks.Models
{
    /// <summary>
    /// A Json converter for type <see cref="TransferDataTracking" />
    /// </summary>
    public class TransferDataTrackingJsonConverter : JsonConverter<TransferDataTracking>
    {
        /// <summary>
        /// Deserializes json to <see cref="TransferDataTracking" />
        /// </summary>
        /// <param name="utf8JsonReader"></param>
        /// <param name="typeToConvert"></param>
        /// <param name="jsonSerializerOptions"></param>
        /// <returns></returns>
        public override TransferDataTracking Read(
          ref Utf8JsonReader utf8JsonReader,
          Type typeToConvert,
          JsonSerializerOptions jsonSerializerOptions)
        {
            // Captured so that only properties exactly one level below this token are examined.
            // With the object at depth 2, its "type" is read at depth 3, and a "type" inside a
            // nested object at depth 4 is skipped.
            int currentDepth = utf8JsonReader.CurrentDepth;

            // Anything other than an object or array start is rejected with JsonException before
            // any state is set up.
            if (utf8JsonReader.TokenType != JsonTokenType.StartObject && utf8JsonReader.TokenType != JsonTokenType.StartArray)
                throw new JsonException();

            // Each loop ends only at the close token of the same kind and depth as this start, so
            // closes of nested values do not stop the scan early.
            JsonTokenType startingTokenType = utf8JsonReader.TokenType;

            Models.ConfirmationTrackingData confirmationTrackingData = default;
            Models.EstimationTrackingData estimationTrackingData = default;
            Models.InternalReviewTrackingData internalReviewTrackingData = default;
            
            // Copying the struct reader lets this pass look ahead freely; the caller's reader
            // keeps its place on the opening token for the second pass.
            Utf8JsonReader utf8JsonReaderDiscriminatorCheck = utf8JsonReader;
            while (utf8JsonReaderDiscriminatorCheck.Read())
            {
                if (startingTokenType == JsonTokenType.StartObject && utf8JsonReaderDiscriminatorCheck.TokenType == JsonTokenType.EndObject && currentDepth == utf8JsonReaderDiscriminatorCheck.CurrentDepth)
                    break;

                if (startingTokenType == JsonTokenType.StartArray && utf8JsonReaderDiscriminatorCheck.TokenType == JsonTokenType.EndArray && currentDepth == utf8JsonReaderDiscriminatorCheck.CurrentDepth)
                    break;
                
                // Property names at other depths, such as those inside nested values or inside
                // array elements, never reach the discriminator test.
                if (utf8JsonReaderDiscriminatorCheck.TokenType == JsonTokenType.PropertyName && currentDepth == utf8JsonReaderDiscriminatorCheck.CurrentDepth - 1)
                {
                    string propertyName = utf8JsonReaderDiscriminatorCheck.GetString();
                    utf8JsonReaderDiscriminatorCheck.Read();

                    // Compared ordinally and case-sensitively, so only the exact key "type" is
                    // considered.
                    if (propertyName?.Equals("type") == true)
                    {
                      // The reader now sits on the property's value. A null value gives null and
                      // matches nothing, while a number or boolean makes GetString throw.
                      string testDiscriminator = utf8JsonReaderDiscriminatorCheck.GetString();

                      if (testDiscriminator?.Equals("confirmation") == true)
                      {
                        // A new copy taken from the untouched reader starts at the opening token,
                        // so the model receives the complete object. For example,
                        // {"type":"estimation",...} reaches the estimation branch instead.
                        Utf8JsonReader utf8JsonReaderConfirmationTrackingData = utf8JsonReader;
                        confirmationTrackingData = JsonSerializer.Deserialize<Models.ConfirmationTrackingData>(ref utf8JsonReaderConfirmationTrackingData, jsonSerializerOptions);
                        }

                      if (testDiscriminator?.Equals("estimation") == true)
                      {
                        Utf8JsonReader utf8JsonReaderEstimationTrackingData = utf8JsonReader;
                        estimationTrackingData = JsonSerializer.Deserialize<Models.EstimationTrackingData>(ref utf8JsonReaderEstimationTrackingData, jsonSerializerOptions);
                        }

                      if (testDiscriminator?.Equals("internalReview") == true)
                      {
                        Utf8JsonReader utf8JsonReaderInternalReviewTrackingData = utf8JsonReader;
                        internalReviewTrackingData = JsonSerializer.Deserialize<Models.InternalReviewTrackingData>(ref utf8JsonReaderInternalReviewTrackingData, jsonSerializerOptions);
                      }
                    }
                }
            }

            // This pass exists to consume this value's tokens on the caller's reader. Without it,
            // the reader would stay on the opening token and the serializer would report the value
            // as only partly read.
            while (utf8JsonReader.Read())
            {
              if (startingTokenType == JsonTokenType.StartObject && utf8JsonReader.TokenType == JsonTokenType.EndObject && currentDepth == utf8JsonReader.CurrentDepth)
                    break;

                if (startingTokenType == JsonTokenType.StartArray && utf8JsonReader.TokenType == JsonTokenType.EndArray && currentDepth == utf8JsonReader.CurrentDepth)
                    break;
                
                if (utf8JsonReader.TokenType == JsonTokenType.PropertyName && currentDepth == utf8JsonReader.CurrentDepth - 1)
                {
                    string propertyName = utf8JsonReader.GetString();
                    // Steps onto the value. If it is an object or array, later iterations walk
                    // through its tokens, and the depth test keeps their names from matching.
                    utf8JsonReader.Read();

                    switch (propertyName)
                    {
                      case "type":
                        string typeRawValue = utf8JsonReader.GetString();
                        TransferDataTracking.TypeEnum typeDiscriminatorValue = typeRawValue == null
                          ? null
                          : TransferDataTracking.TypeEnum.FromStringOrDefault(typeRawValue);
                        break;
                      default:
                        break;
                    }
                }
            }

            // When duplicate "type" properties filled several locals, this order decides:
            // confirmation, then estimation, then internalReview.
            if (confirmationTrackingData != null)
              return new TransferDataTracking(confirmationTrackingData);

            if (estimationTrackingData != null)
              return new TransferDataTracking(estimationTrackingData);

            if (internalReviewTrackingData != null)
              return new TransferDataTracking(internalReviewTrackingData);
            

            // Reached when "type" is absent, is not one of the three values, or the input was an
            // array.
            return null;
        }

        /// <summary>
        /// Serializes a <see cref="TransferDataTracking" />
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="transferDataTracking"></param>
        /// <param name="jsonSerializerOptions"></param>
        public override void Write(
          Utf8JsonWriter writer,
          TransferDataTracking transferDataTracking,
          JsonSerializerOptions jsonSerializerOptions)
        {
            // The output is always a single object, whichever payload is held.
            writer.WriteStartObject();

            // The converter returned for the payload's runtime type must be this exact class or
            // the cast throws. Its WriteProperties adds the payload's fields directly to the open
            // object. Each non-null payload is written in turn, so more than one set payload
            // shares this object.
            if (transferDataTracking.ConfirmationTrackingData != null)
              ((ConfirmationTrackingDataJsonConverter)jsonSerializerOptions.GetConverter(transferDataTracking.ConfirmationTrackingData.GetType())).WriteProperties(writer, transferDataTracking.ConfirmationTrackingData, jsonSerializerOptions);
            if (transferDataTracking.EstimationTrackingData != null)
              ((EstimationTrackingDataJsonConverter)jsonSerializerOptions.GetConverter(transferDataTracking.EstimationTrackingData.GetType())).WriteProperties(writer, transferDataTracking.EstimationTrackingData, jsonSerializerOptions);
            if (transferDataTracking.InternalReviewTrackingData != null)
              ((InternalReviewTrackingDataJsonConverter)jsonSerializerOptions.GetConverter(transferDataTracking.InternalReviewTrackingData.GetType())).WriteProperties(writer, transferDataTracking.InternalReviewTrackingData, jsonSerializerOptions);

            WriteProperties(writer, transferDataTracking, jsonSerializerOptions);
            // Closes the object opened above, which keeps the start and end writes balanced for
            // the writer.
            writer.WriteEndObject();
        }

        /// <summary>
        /// Serializes the properties of <see cref="TransferDataTracking" />
        /// </summary>
        public void WriteProperties(Utf8JsonWriter writer, TransferDataTracking transferDataTracking, JsonSerializerOptions jsonSerializerOptions)
        {
        }
    }
}
