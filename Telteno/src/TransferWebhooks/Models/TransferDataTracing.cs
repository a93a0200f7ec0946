using System;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using Task = System.Threading.Tasks.Task;

namespace Telteno.TransferWebhooks.Models
{
  /// <summary>
  /// Wrapper holds one tracing variant, picked by the payload's "type"; each constructor sets
  /// exactly one property and leaves the other null.
  /// </summary>
  [JsonConverter(typeof(TransferDataTracingJsonConverter))]
  public class TransferDataTracing
  {
    /// <summary>
    /// Initializes a new instance of <see cref="TransferDataTracing" />.
    /// </summary>
    public TransferDataTracing(UKFpsTracingData uKFpsTracingData)
    {
      UKFpsTracingData = uKFpsTracingData;
    }
    
    /// <summary>
    /// Initializes a new instance of <see cref="TransferDataTracing" />.
    /// </summary>
    public TransferDataTracing(USAchTracingData uSAchTracingData)
    {
      USAchTracingData = uSAchTracingData;
    }

    public UKFpsTracingData UKFpsTracingData { get; set; }

    public USAchTracingData USAchTracingData { get; set; }

    /// <summary>
    /// Returns the string presentation of the object
    /// </summary>
    /// <returns>String presentation of the object</returns>
    public override string ToString()
    {
      StringBuilder sb = new StringBuilder();
      sb.Append("class TransferDataTracing {\n");
      if (this.UKFpsTracingData != null)
        sb.Append(this.UKFpsTracingData.ToString().Replace("\n", "\n  "));
      if (this.USAchTracingData != null)
        sb.Append(this.USAchTracingData.ToString().Replace("\n", "\n  "));
      sb.Append("}\n");
      return sb.ToString();
    }

    /// <summary>
    /// String-backed enum: unknown values are kept as new instances instead of failing, so values
    /// added later still round-trip.
    /// </summary>
    [JsonConverter(typeof(TypeEnumJsonConverter))]
    public class TypeEnum : Telteno.Core.IEnum
    {
      /// <summary>
      /// ukFps
      /// </summary>
      public static readonly TypeEnum UkFps = new("ukFps");
      /// <summary>
      /// usAch
      /// </summary>
      public static readonly TypeEnum UsAch = new("usAch");
      /// <summary>
      /// Gets the string value of the <see cref="TypeEnum"/>
      /// </summary>
      public string Value { get; set; }

      /// <summary>
      /// The <see cref="TypeEnum"/> provides a mechanism to create a discriminator instance/> class.
      /// </summary>
      private TypeEnum(string value)
      {
        Value = value;
      }

      /// <summary>
      /// Implicit conversion from a string to <see cref="TypeEnum"/>.
      /// </summary>
      /// <param name="value"></param>
      /// <returns></returns>
      public static implicit operator TypeEnum(string value)
      {
        // Creates a fresh instance even for known values; compare with == or Equals, not by
        // reference.
        return value != null ? new TypeEnum(value) : null;
      }

      /// <summary>
      /// Implicit conversion from <see cref="TypeEnum"/> to a string.
      /// </summary>
      /// <param name="option"></param>
      /// <returns></returns>
      public static implicit operator string(TypeEnum option)
      {
        return option?.Value;
      }

      /// <summary>
      /// Equals override for TypeEnum
      /// </summary>
      /// <param name="left"></param>
      /// <param name="right"></param>
      /// <returns></returns>
      public static bool operator ==(TypeEnum left, TypeEnum right)
      {
        // Comparison ignores case, so "UKFPS" equals UkFps; two null values are equal.
        return String.Equals(left?.Value, right?.Value, StringComparison.OrdinalIgnoreCase);
      }

      /// <summary>
      /// Equals override for TypeEnum
      /// </summary>
      /// <param name="left"></param>
      /// <param name="right"></param>
      /// <returns></returns>
      public static bool operator !=(TypeEnum left, TypeEnum right)
      {
        return !String.Equals(left?.Value, right?.Value, StringComparison.OrdinalIgnoreCase);
      }

      /// <summary>
      /// Equals override for TypeEnum
      /// </summary>
      /// <param name="obj"></param>
      /// <returns></returns>
      public override bool Equals(object obj)
      {
        return obj is TypeEnum option && String.Equals(this.Value, option.Value, StringComparison.OrdinalIgnoreCase);
      }

      /// <summary>
      /// GetHashCode override for TypeEnum
      /// </summary>
      /// <returns></returns>
      public override int GetHashCode()
      {
        return this.Value != null ? StringComparer.OrdinalIgnoreCase.GetHashCode(this.Value) : 0;
      }

      /// <summary>
      /// ToString override for TypeEnum
      /// </summary>
      /// <returns></returns>
      public override string ToString()
      {
        return this.Value ?? string.Empty;
      }

      /// <summary>
      /// Returns the <see cref="TypeEnum"/> enum with the provided string value.
      /// </summary>
      /// <param name="value">ukFps</param>
      /// <param name="value">usAch</param>
      /// <returns></returns>
      public static TypeEnum FromStringOrDefault(string value)
      {
        // Unlike ==, this lookup is case-sensitive: "UkFps" returns null.
        return value switch
        {
          "ukFps" => TypeEnum.UkFps,
          "usAch" => TypeEnum.UsAch,
           _ => null,
        };
      }

      /// <summary>
      /// Returns the JSON string presentation for <see cref="TypeEnum"/>.
      /// </summary>
      /// <param name="value"><see cref="TypeEnum"/>.</param>
      /// <returns>JSON string presentation of <see cref="TypeEnum"/>.</returns>
      public static string ToJsonValue(TypeEnum value)
      {
        // The == here is the overloaded operator, so a null check relies on its null-to-null
        // equality.
        if (value == null)
        {
          return null;
        }

        // Case-insensitive match, so a value read as "UKFPS" is written back as "ukFps"; unknown
        // values are written as read.
        if (value == UkFps)
            return "ukFps";
        if (value == UsAch)
            return "usAch";

        return value.Value;
      }

      /// <summary>
      /// A JsonConverter for <see cref="TypeEnum"/>.
      /// </summary>
      public class TypeEnumJsonConverter : JsonConverter<TypeEnum>
      {
        /// <summary>
        /// Returns a <see cref="TypeEnum"/> from the Json object.
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="typeToConvert"></param>
        /// <param name="jsonOptions"></param>
        /// <returns></returns>
        public override TypeEnum Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions jsonOptions)
        {
          // GetString throws if the token is not a string or null; JSON null gives a null
          // TypeEnum.
          string value = reader.GetString();
          return value != null
            ? TypeEnum.FromStringOrDefault(value) ?? new TypeEnum(value)
            : null;
        }

        /// <summary>
        /// Writes the <see cref="TypeEnum"/> as a Json object.
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="value"></param>
        /// <param name="jsonOptions"></param>
        public override void Write(Utf8JsonWriter writer, TypeEnum value, JsonSerializerOptions jsonOptions)
        {
          writer.WriteStringValue(TransferDataTracing.TypeEnum.ToJsonValue(value));
        }
      }
    }
  }

    /// <summary>
    /// A Json converter for type <see cref="TransferDataTracing" />
    /// </summary>
    public class TransferDataTracingJsonConverter : JsonConverter<TransferDataTracing>
    {
        /// <summary>
        /// Deserializes json to <see cref="TransferDataTracing" />
        /// </summary>
        /// <param name="utf8JsonReader"></param>
        /// <param name="typeToConvert"></param>
        /// <param name="jsonSerializerOptions"></param>
        /// <returns></returns>
        public override TransferDataTracing Read(
          ref Utf8JsonReader utf8JsonReader,
          Type typeToConvert,
          JsonSerializerOptions jsonSerializerOptions)
        {
            // Same two-pass scheme as the category converter: a copied reader finds "type", then
            // the real reader is consumed to the end token.
            int currentDepth = utf8JsonReader.CurrentDepth;

            if (utf8JsonReader.TokenType != JsonTokenType.StartObject && utf8JsonReader.TokenType != JsonTokenType.StartArray)
                throw new JsonException();

            JsonTokenType startingTokenType = utf8JsonReader.TokenType;

            Models.UKFpsTracingData uKFpsTracingData = default;
            Models.USAchTracingData uSAchTracingData = default;
            
            // A struct copy, so the look-ahead leaves the caller's reader at the start token.
            Utf8JsonReader utf8JsonReaderDiscriminatorCheck = utf8JsonReader;
            while (utf8JsonReaderDiscriminatorCheck.Read())
            {
                if (startingTokenType == JsonTokenType.StartObject && utf8JsonReaderDiscriminatorCheck.TokenType == JsonTokenType.EndObject && currentDepth == utf8JsonReaderDiscriminatorCheck.CurrentDepth)
                    break;

                if (startingTokenType == JsonTokenType.StartArray && utf8JsonReaderDiscriminatorCheck.TokenType == JsonTokenType.EndArray && currentDepth == utf8JsonReaderDiscriminatorCheck.CurrentDepth)
                    break;
                
                // Only a "type" directly inside this object counts; nested "type" properties in
                // the tracing data are ignored.
                if (utf8JsonReaderDiscriminatorCheck.TokenType == JsonTokenType.PropertyName && currentDepth == utf8JsonReaderDiscriminatorCheck.CurrentDepth - 1)
                {
                    string propertyName = utf8JsonReaderDiscriminatorCheck.GetString();
                    utf8JsonReaderDiscriminatorCheck.Read();

                    if (propertyName?.Equals("type") == true)
                    {
                      string testDiscriminator = utf8JsonReaderDiscriminatorCheck.GetString();

                      if (testDiscriminator?.Equals("ukFps") == true)
                      {
                        // Deserialized from a copy positioned at the start token, so the variant
                        // sees the whole object.
                        Utf8JsonReader utf8JsonReaderUKFpsTracingData = utf8JsonReader;
                        uKFpsTracingData = JsonSerializer.Deserialize<Models.UKFpsTracingData>(ref utf8JsonReaderUKFpsTracingData, jsonSerializerOptions);
                        }

                      if (testDiscriminator?.Equals("usAch") == true)
                      {
                        Utf8JsonReader utf8JsonReaderUSAchTracingData = utf8JsonReader;
                        uSAchTracingData = JsonSerializer.Deserialize<Models.USAchTracingData>(ref utf8JsonReaderUSAchTracingData, jsonSerializerOptions);
                      }
                    }
                }
            }

            // Must consume the outer reader up to the matching end token or the serializer reports
            // the converter read too little.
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
                        // The value is computed but not used; an unknown type does not throw here.
                        TransferDataTracing.TypeEnum typeDiscriminatorValue = typeRawValue == null
                          ? null
                          : TransferDataTracing.TypeEnum.FromStringOrDefault(typeRawValue);
                        break;
                      default:
                        break;
                    }
                }
            }

            // A missing or unrecognised "type" returns null rather than throwing.
            if (uKFpsTracingData != null)
              return new TransferDataTracing(uKFpsTracingData);

            if (uSAchTracingData != null)
              return new TransferDataTracing(uSAchTracingData);
            

            return null;
        }

        /// <summary>
        /// Serializes a <see cref="TransferDataTracing" />
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="transferDataTracing"></param>
        /// <param name="jsonSerializerOptions"></param>
        public override void Write(
          Utf8JsonWriter writer,
          TransferDataTracing transferDataTracing,
          JsonSerializerOptions jsonSerializerOptions)
        {
            writer.WriteStartObject();

            // Writes variant properties straight into this object; the cast throws if the options
            // give another converter for the variant type.
            if (transferDataTracing.UKFpsTracingData != null)
              ((UKFpsTracingDataJsonConverter)jsonSerializerOptions.GetConverter(transferDataTracing.UKFpsTracingData.GetType())).WriteProperties(writer, transferDataTracing.UKFpsTracingData, jsonSerializerOptions);
            if (transferDataTracing.USAchTracingData != null)
              ((USAchTracingDataJsonConverter)jsonSerializerOptions.GetConverter(transferDataTracing.USAchTracingData.GetType())).WriteProperties(writer, transferDataTracing.USAchTracingData, jsonSerializerOptions);

            WriteProperties(writer, transferDataTracing, jsonSerializerOptions);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Serializes the properties of <see cref="TransferDataTracing" />
        /// </summary>
        public void WriteProperties(Utf8JsonWriter writer, TransferDataTracing transferDataTracing, JsonSerializerOptions jsonSerializerOptions)
        {
        }
    }
}
