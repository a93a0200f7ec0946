/*
 * Wraps one of four transfer category variants, each in its own nullable property, while a
 * separate converter handles the JSON. Each constructor sets exactly one variant and leaves the
 * other three null, though the public setters let callers change that afterwards. The nested
 * TypeEnum holds the "type" values as an open set. The four known spellings are static instances,
 * and any other string still becomes a usable value.
 */
using System;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using Telteno.Core;

namespace Telteno.TransferWebhooks.Models
{
    /// <summary>
    /// The category of a transfer: one of its variants, chosen by the "type" field.
    /// </summary>
    [JsonConverter(typeof(TransferDataCategoryDataJsonConverter))]
    public class TransferDataCategoryData
    {
        /// <summary>
        /// Each overload stores only its argument, so the constructor used decides which single
        /// variant is non-null.
        /// </summary>
        public TransferDataCategoryData(BankCategoryData bankCategoryData)
        {
            BankCategoryData = bankCategoryData;
        }

        public TransferDataCategoryData(InternalCategoryData internalCategoryData)
        {
            InternalCategoryData = internalCategoryData;
        }

        public TransferDataCategoryData(IssuedCard issuedCard)
        {
            IssuedCard = issuedCard;
        }

        public TransferDataCategoryData(PlatformPayment platformPayment)
        {
            PlatformPayment = platformPayment;
        }

        public BankCategoryData? BankCategoryData { get; set; }

        public InternalCategoryData? InternalCategoryData { get; set; }

        public IssuedCard? IssuedCard { get; set; }

        public PlatformPayment? PlatformPayment { get; set; }

        /// <summary>
        /// Appends a header, then the text of every non-null variant, then a closing brace; each
        /// newline in a variant's text gets two spaces after it so nested lines are indented. With
        /// no variant set, the result is "class TransferDataCategoryData {\n}\n".
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("class TransferDataCategoryData {\n");
            if (this.BankCategoryData != null)
                sb.Append(this.BankCategoryData.ToString()!.Replace("\n", "\n  "));
            if (this.InternalCategoryData != null)
                sb.Append(this.InternalCategoryData.ToString()!.Replace("\n", "\n  "));
            if (this.IssuedCard != null)
                sb.Append(this.IssuedCard.ToString()!.Replace("\n", "\n  "));
            if (this.PlatformPayment != null)
                sb.Append(this.PlatformPayment.ToString()!.Replace("\n", "\n  "));
            sb.Append("}\n");
            return sb.ToString();
        }

        /// <summary>
        /// Extensible string enum: values not listed here are kept rather than rejected.
        /// </summary>
        [JsonConverter(typeof(TypeEnumJsonConverter))]
        public class TypeEnum : IEnum
        {
            /// <summary>
            /// These are shared instances for the four known values. Equality compares Value, not
            /// references, so a TypeEnum converted from the string "bank" still equals Bank.
            /// </summary>
            public static readonly TypeEnum Bank = new("bank");

            public static readonly TypeEnum Internal = new("internal");

            public static readonly TypeEnum IssuedCard = new("issuedCard");

            public static readonly TypeEnum PlatformPayment = new("platformPayment");

            public string Value { get; set; }

            private TypeEnum(string value)
            {
                Value = value;
            }

            /// <summary>
            /// Every non-null string becomes a fresh instance, not one of the static instances
            /// above; null maps to null.
            /// </summary>
            public static implicit operator TypeEnum?(string? value)
            {
                return value != null ? new TypeEnum(value) : null;
            }

            public static implicit operator string?(TypeEnum? option)
            {
                return option?.Value;
            }

            /// <summary>
            /// The comparison is ordinal and case-insensitive, so "BANK" == Bank is true, and two
            /// nulls compare equal.
            /// </summary>
            public static bool operator ==(TypeEnum? left, TypeEnum? right)
            {
                return string.Equals(left?.Value, right?.Value, StringComparison.OrdinalIgnoreCase);
            }

            public static bool operator !=(TypeEnum? left, TypeEnum? right)
            {
                return !string.Equals(left?.Value, right?.Value, StringComparison.OrdinalIgnoreCase);
            }

            public override bool Equals(object? obj)
            {
                return obj is TypeEnum option && string.Equals(Value, option.Value, StringComparison.OrdinalIgnoreCase);
            }

            /// <summary>
            /// Hashes with the same case-insensitive comparer that Equals uses, so equal values
            /// always give equal hash codes.
            /// </summary>
            public override int GetHashCode()
            {
                return StringComparer.OrdinalIgnoreCase.GetHashCode(Value);
            }

            public override string ToString()
            {
                return Value;
            }

            /// <summary>
            /// Unlike ==, this switch is case-sensitive: "bank" returns the Bank instance, but
            /// "Bank" returns null.
            /// </summary>
            public static TypeEnum? FromStringOrDefault(string value)
            {
            return value switch
            {
                "bank" => Bank,
                "internal" => Internal,
                "issuedCard" => IssuedCard,
                "platformPayment" => PlatformPayment,
                _ => null,
            };
            }

            /// <summary>
            /// Known values are written in their canonical spelling because == ignores case. A
            /// value read as "BANK" is written as "bank", while an unlisted value is written as it
            /// came.
            /// </summary>
            public static string? ToJsonValue(TypeEnum? value)
            {
                if (value == null)
                    return null;
                if (value == Bank)
                    return "bank";
                if (value == Internal)
                    return "internal";
                if (value == IssuedCard)
                    return "issuedCard";
                if (value == PlatformPayment)
                    return "platformPayment";

                return value.Value;
            }

            public class TypeEnumJsonConverter : JsonConverter<TypeEnum>
            {
                /// <summary>
                /// A known string yields its static instance and an unknown one yields a new
                /// instance, so unrecognised types survive the read. A null string returns null,
                /// and a non-string token makes GetString throw.
                /// </summary>
                public override TypeEnum? Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions jsonOptions)
                {
                    string? value = reader.GetString();
                    return value != null ? FromStringOrDefault(value) ?? new TypeEnum(value) : null;
                }

                public override void Write(Utf8JsonWriter writer, TypeEnum value, JsonSerializerOptions jsonOptions)
                {
                    writer.WriteStringValue(ToJsonValue(value));
                }
            }
        }
    }
}
