using System;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using Task = System.Threading.Tasks.Task;

namespace Telteno.TransferWebhooks.Models
{
  /// <summary>
  /// Wrapper holds one tracking variant, chosen by the payload's "type"; each constructor sets
  /// exactly one property.
  /// </summary>
  [JsonConverter(typeof(TransferDataTrackingJsonConverter))]
  public class TransferDataTracking
  {
    /// <summary>
    /// Initializes a new instance of <see cref="TransferDataTracking" />.
    /// </summary>
    public TransferDataTracking(ConfirmationTrackingData confirmationTrackingData)
    {
      ConfirmationTrackingData = confirmationTrackingData;
    }
    
    /// <summary>
    /// Initializes a new instance of <see cref="TransferDataTracking" />.
    /// </summary>
    public TransferDataTracking(EstimationTrackingData estimationTrackingData)
    {
      EstimationTrackingData = estimationTrackingData;
    }
    
    /// <summary>
    /// Initializes a new instance of <see cref="TransferDataTracking" />.
    /// </summary>
    public TransferDataTracking(InternalReviewTrackingData internalReviewTrackingData)
    {
      InternalReviewTrackingData = internalReviewTrackingData;
    }

    public ConfirmationTrackingData ConfirmationTrackingData { get; set; }

    public EstimationTrackingData EstimationTrackingData { get; set; }

    public InternalReviewTrackingData InternalReviewTrackingData { get; set; }

    /// <summary>
    /// Returns the string presentation of the object
    /// </summary>
    /// <returns>String presentation of the object</returns>
    public override string ToString()
    {
      StringBuilder sb = new StringBuilder();
      sb.Append("class TransferDataTracking {\n");
      // Each present variant is written with nested lines indented by two spaces.
      if (this.ConfirmationTrackingData != null)
        sb.Append(this.ConfirmationTrackingData.ToString().Replace("\n", "\n  "));
      if (this.EstimationTrackingData != null)
        sb.Append(this.EstimationTrackingData.ToString().Replace("\n", "\n  "));
      if (this.InternalReviewTrackingData != null)
        sb.Append(this.InternalReviewTrackingData.ToString().Replace("\n", "\n  "));
      sb.Append("}\n");
      return sb.ToString();
    }

    /// <summary>
    /// Extensible string enum: values not listed here are kept rather than rejected.
    /// </summary>
    [JsonConverter(typeof(TypeEnumJsonConverter))]
    public class TypeEnum : Telteno.Core.IEnum
    {
      /// <summary>
      /// confirmation
      /// </summary>
      public static readonly TypeEnum Confirmation = new("confirmation");
      /// <summary>
      /// estimation
      /// </summary>
      public static readonly TypeEnum Estimation = new("estimation");
      /// <summary>
      /// internalReview
      /// </summary>
      public static readonly TypeEnum InternalReview = new("internalReview");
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
        // Every conversion makes a new instance, so identity checks against Confirmation and the
        // others fail; use ==.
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
        // Case-insensitive; null equals null, and null never equals a non-null value.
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
      /// <param name="value">confirmation</param>
      /// <param name="value">estimation</param>
      /// <param name="value">internalReview</param>
      /// <returns></returns>
      public static TypeEnum FromStringOrDefault(string value)
      {
        // Exact-case lookup; anything else, including other casings, gives null.
        return value switch
        {
          "confirmation" => TypeEnum.Confirmation,
          "estimation" => TypeEnum.Estimation,
          "internalReview" => TypeEnum.InternalReview,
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
        if (value == null)
        {
          return null;
        }

        // Known values are normalised to their canonical casing, e.g. "ESTIMATION" is written as
        // "estimation"; others are written unchanged.
        if (value == Confirmation)
            return "confirmation";
        if (value == Estimation)
            return "estimation";
        if (value == InternalReview)
            return "internalReview";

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
          // Throws on a non-string token; JSON null maps to a null TypeEnum.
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
          writer.WriteStringValue(TransferDataTracking.TypeEnum.ToJsonValue(value));
        }
      }
    }
  }
}
