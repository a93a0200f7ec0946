/*
 * Converts a BulkAddress to and from JSON with System.Text.Json, mapping thirteen camelCase string
 * fields. Read walks the reader from an opening object or array to its matching end token. It
 * buffers each recognized top-level field in an Option, so an absent key can be told apart from a
 * key whose value is null. Then it copies only the present fields onto a new BulkAddress. Write
 * opens an object and hands off to WriteProperties, which emits the fields in a fixed order and
 * leaves out null values.
 */
#nullable enable

using Telteno.Core;
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Telteno.RelayedAuthorizationWebhooks.Models
{
    /// <summary>
    /// A custom JSON converter for the <see cref="BulkAddress"/> class.
    /// </summary>
    public class BulkAddressJsonConverter : JsonConverter<BulkAddress>
    {
        /// <summary>
        /// The method called when deserializing a BulkAddress.
        /// </summary>
        /// <param name="utf8JsonReader"></param>
        /// <param name="typeToConvert"></param>
        /// <param name="jsonSerializerOptions"></param>
        /// <returns></returns>
        public override BulkAddress Read(
            ref Utf8JsonReader utf8JsonReader,
            Type typeToConvert,
            JsonSerializerOptions jsonSerializerOptions)
        {
            // The depth of the opening token marks the level whose closing token ends this value
            // and whose direct children are the fields to read.
            var currentDepth = utf8JsonReader.CurrentDepth;

            // Any other starting token, such as a bare string or number, fails with a
            // JsonException that carries no message.
            if (utf8JsonReader.TokenType != JsonTokenType.StartObject &&
                utf8JsonReader.TokenType != JsonTokenType.StartArray)
            {
                throw new JsonException();
            }

            // Kept so the loop only stops on the end token that matches this start, not on a
            // nested closing token of the other kind.
            JsonTokenType startingTokenType = utf8JsonReader.TokenType;

            // Each Option starts unset; it becomes set once its key is seen, even if the JSON
            // value is null.
            Option<string?> country = default;
            Option<string?> city = default;
            Option<string?> company = default;
            Option<string?> email = default;
            Option<string?> houseNumberOrName = default;
            Option<string?> line1 = default;
            Option<string?> line2 = default;
            Option<string?> line3 = default;
            Option<string?> mobile = default;
            Option<string?> name = default;
            Option<string?> postalCode = default;
            Option<string?> stateOrProvince = default;
            Option<string?> street = default;

            // If the input ends before the matching end token, Read returns false and the loop
            // exits with whatever fields were gathered.
            while (utf8JsonReader.Read())
            {
                if (startingTokenType == JsonTokenType.StartObject && utf8JsonReader.TokenType == JsonTokenType.EndObject && currentDepth == utf8JsonReader.CurrentDepth)
                    break;

                if (startingTokenType == JsonTokenType.StartArray && utf8JsonReader.TokenType == JsonTokenType.EndArray && currentDepth == utf8JsonReader.CurrentDepth)
                    break;

                // Only property names exactly one level below the start are taken, so keys inside
                // nested objects are ignored. For an array start, the direct children are values
                // rather than names, so no field is filled.
                if (utf8JsonReader.TokenType == JsonTokenType.PropertyName && currentDepth == utf8JsonReader.CurrentDepth - 1)
                {
                    var localVarJsonPropertyName = utf8JsonReader.GetString();
                    // Moves onto the value token, because GetString below reads the current token.
                    utf8JsonReader.Read();

                    // Matching is case-sensitive on the exact camelCase name. If a key repeats,
                    // the later value overwrites the earlier one.
                    switch (localVarJsonPropertyName)
                    {
                        case "country":
                            // GetString returns null for a JSON null and throws for tokens that
                            // are not strings, such as numbers or booleans.
                            country = new Option<string?>(utf8JsonReader.GetString());
                            break;
                        case "city":
                            city = new Option<string?>(utf8JsonReader.GetString());
                            break;
                        case "company":
                            company = new Option<string?>(utf8JsonReader.GetString());
                            break;
                        case "email":
                            email = new Option<string?>(utf8JsonReader.GetString());
                            break;
                        case "houseNumberOrName":
                            houseNumberOrName = new Option<string?>(utf8JsonReader.GetString());
                            break;
                        case "line1":
                            line1 = new Option<string?>(utf8JsonReader.GetString());
                            break;
                        case "line2":
                            line2 = new Option<string?>(utf8JsonReader.GetString());
                            break;
                        case "line3":
                            line3 = new Option<string?>(utf8JsonReader.GetString());
                            break;
                        case "mobile":
                            mobile = new Option<string?>(utf8JsonReader.GetString());
                            break;
                        case "name":
                            name = new Option<string?>(utf8JsonReader.GetString());
                            break;
                        case "postalCode":
                            postalCode = new Option<string?>(utf8JsonReader.GetString());
                            break;
                        case "stateOrProvince":
                            stateOrProvince = new Option<string?>(utf8JsonReader.GetString());
                            break;
                        case "street":
                            street = new Option<string?>(utf8JsonReader.GetString());
                            break;
                        // An unknown key is skipped. If its value is an object or array, the loop
                        // walks through its tokens, and the depth check keeps them from being read
                        // as fields.
                        default:
                            break;
                    }
                }
            }

            // Only keys present in the input are assigned, so absent ones keep whatever the
            // BulkAddress constructor leaves. For example, {"city":"Oslo","line1":null} sets City
            // to "Oslo" and Line1 to null and touches nothing else.
            BulkAddress bulkAddress = new BulkAddress();
            if (country.IsSet)
                bulkAddress.Country = country.Value;
            if (city.IsSet)
                bulkAddress.City = city.Value;
            if (company.IsSet)
                bulkAddress.Company = company.Value;
            if (email.IsSet)
                bulkAddress.Email = email.Value;
            if (houseNumberOrName.IsSet)
                bulkAddress.HouseNumberOrName = houseNumberOrName.Value;
            if (line1.IsSet)
                bulkAddress.Line1 = line1.Value;
            if (line2.IsSet)
                bulkAddress.Line2 = line2.Value;
            if (line3.IsSet)
                bulkAddress.Line3 = line3.Value;
            if (mobile.IsSet)
                bulkAddress.Mobile = mobile.Value;
            if (name.IsSet)
                bulkAddress.Name = name.Value;
            if (postalCode.IsSet)
                bulkAddress.PostalCode = postalCode.Value;
            if (stateOrProvince.IsSet)
                bulkAddress.StateOrProvince = stateOrProvince.Value;
            if (street.IsSet)
                bulkAddress.Street = street.Value;
            return bulkAddress;
        }

        /// <summary>
        /// The method called when serializing a BulkAddress.
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="bulkAddress"></param>
        /// <param name="jsonSerializerOptions"></param>
        public override void Write(
            Utf8JsonWriter writer,
            BulkAddress bulkAddress,
            JsonSerializerOptions jsonSerializerOptions)
        {
            // The object braces live here, so WriteProperties can also add these fields to an
            // object that a caller has already opened.
            writer.WriteStartObject();

            WriteProperties(writer, bulkAddress, jsonSerializerOptions);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Serializes the properties of the instance of BulkAddress into a Json string
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="bulkAddress"></param>
        /// <param name="jsonSerializerOptions"></param>
        public void WriteProperties(
            Utf8JsonWriter writer,
            BulkAddress bulkAddress,
            JsonSerializerOptions jsonSerializerOptions)
        {
            // Country is written whenever it is non-null, with no check of an option flag, unlike
            // the fields after it.
            if (bulkAddress.Country != null)
                writer.WriteString("country", bulkAddress.Country);

            // Each of the other fields is written only when its backing option on the model is set
            // and its value is non-null. A field explicitly set to null is therefore left out
            // rather than written as a JSON null.
            if (bulkAddress._CityOption.IsSet && bulkAddress.City != null)
                writer.WriteString("city", bulkAddress.City);

            if (bulkAddress._CompanyOption.IsSet && bulkAddress.Company != null)
                writer.WriteString("company", bulkAddress.Company);

            if (bulkAddress._EmailOption.IsSet && bulkAddress.Email != null)
                writer.WriteString("email", bulkAddress.Email);

            if (bulkAddress._HouseNumberOrNameOption.IsSet && bulkAddress.HouseNumberOrName != null)
                writer.WriteString("houseNumberOrName", bulkAddress.HouseNumberOrName);

            if (bulkAddress._Line1Option.IsSet && bulkAddress.Line1 != null)
                writer.WriteString("line1", bulkAddress.Line1);

            if (bulkAddress._Line2Option.IsSet && bulkAddress.Line2 != null)
                writer.WriteString("line2", bulkAddress.Line2);

            if (bulkAddress._Line3Option.IsSet && bulkAddress.Line3 != null)
                writer.WriteString("line3", bulkAddress.Line3);

            if (bulkAddress._MobileOption.IsSet && bulkAddress.Mobile != null)
                writer.WriteString("mobile", bulkAddress.Mobile);

            if (bulkAddress._NameOption.IsSet && bulkAddress.Name != null)
                writer.WriteString("name", bulkAddress.Name);

            if (bulkAddress._PostalCodeOption.IsSet && bulkAddress.PostalCode != null)
                writer.WriteString("postalCode", bulkAddress.PostalCode);

            if (bulkAddress._StateOrProvinceOption.IsSet && bulkAddress.StateOrProvince != null)
                writer.WriteString("stateOrProvince", bulkAddress.StateOrProvince);

            // Fields come out in this fixed order whatever order they were read in, so a round
            // trip through Read and Write can reorder keys and drop null-valued ones.
            if (bulkAddress._StreetOption.IsSet && bulkAddress.Street != null)
                writer.WriteString("street", bulkAddress.Street);
        }
    }
}
