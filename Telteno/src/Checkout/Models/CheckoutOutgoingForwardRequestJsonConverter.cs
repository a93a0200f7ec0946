/*
 * Converts CheckoutOutgoingForwardRequest to and from JSON with System.Text.Json. Read walks the
 * tokens of one object, stores each recognised property in an Option so that a missing key can be
 * told apart from one that is present, and then copies only the set options onto a new instance.
 * Write wraps WriteProperties in a JSON object. WriteProperties emits body and httpMethod whenever
 * they are non-null, but emits credentials, headers and urlSuffix only when their backing options
 * are set.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using Telteno.Core;
using Telteno.Checkout.Models;

namespace Telteno.Checkout.Models

{
    /// <summary>
    /// A Json Converter for type <see cref="CheckoutOutgoingForwardRequest" />
    /// </summary>
    public class CheckoutOutgoingForwardRequestJsonConverter : JsonConverter<CheckoutOutgoingForwardRequest>
    {
        /// <summary>
        /// Deserializes json to <see cref="CheckoutOutgoingForwardRequest" />
        /// </summary>
        /// <param name="utf8JsonReader"></param>
        /// <param name="typeToConvert"></param>
        /// <param name="jsonSerializerOptions"></param>
        /// <returns></returns>
        /// <exception cref="JsonException"></exception>
        public override CheckoutOutgoingForwardRequest Read(ref Utf8JsonReader utf8JsonReader, Type typeToConvert, JsonSerializerOptions jsonSerializerOptions)
        {
            // The starting depth is used for two checks: to find the matching end token, and to
            // accept only property names one level deeper. Names inside nested values are never
            // matched against the known keys.
            int currentDepth = utf8JsonReader.CurrentDepth;

            // Any other starting token, such as a bare string or number, is rejected before
            // anything is read.
            if (utf8JsonReader.TokenType != JsonTokenType.StartObject && utf8JsonReader.TokenType != JsonTokenType.StartArray)
                throw new JsonException();

            JsonTokenType startingTokenType = utf8JsonReader.TokenType;

            Option<string?> body = default;
            Option<CheckoutOutgoingForwardRequest.HttpMethodEnum?> httpMethod = default;
            Option<string?> credentials = default;
            Option<Dictionary<string, string>?> headers = default;
            Option<string?> urlSuffix = default;

            // The loop stops at the end token that sits at the starting depth. If the reader runs
            // out of data first, the fields collected so far are still returned.
            while (utf8JsonReader.Read())
            {
                if (startingTokenType == JsonTokenType.StartObject && utf8JsonReader.TokenType == JsonTokenType.EndObject && currentDepth == utf8JsonReader.CurrentDepth)
                    break;

                if (startingTokenType == JsonTokenType.StartArray && utf8JsonReader.TokenType == JsonTokenType.EndArray && currentDepth == utf8JsonReader.CurrentDepth)
                    break;

                // For example, an object starting at depth 0 has its own property names at depth
                // 1. A name at depth 2, inside an unknown nested object, fails this test and is
                // passed over.
                if (utf8JsonReader.TokenType == JsonTokenType.PropertyName && currentDepth == utf8JsonReader.CurrentDepth - 1)
                {
                    string? localVarPropertyName = utf8JsonReader.GetString();
                    // This advances onto the value token, so the GetString calls below read the
                    // property's value rather than its name. GetString throws if that value is not
                    // a string or null.
                    utf8JsonReader.Read();

                    switch (localVarPropertyName)
                    {
                        case "body":
                            body = new Option<string?>(utf8JsonReader.GetString()!);
                            break;
                        case "httpMethod":
                            string? httpMethodRawValue = utf8JsonReader.GetString()!;
                            // If FromStringOrDefault yields null, the raw string is explicitly
                            // converted to HttpMethodEnum instead.
                            httpMethod = new Option<CheckoutOutgoingForwardRequest.HttpMethodEnum?>(CheckoutOutgoingForwardRequest.HttpMethodEnum.FromStringOrDefault(httpMethodRawValue) ?? (CheckoutOutgoingForwardRequest.HttpMethodEnum)httpMethodRawValue);
                            break;
                        case "credentials":
                            credentials = new Option<string?>(utf8JsonReader.GetString()!);
                            break;
                        case "headers":
                            // Deserialize consumes the whole headers value and leaves the reader
                            // on its closing token. The next Read in the loop therefore continues
                            // after it instead of walking into the dictionary.
                            headers = new Option<Dictionary<string, string>?>(JsonSerializer.Deserialize<Dictionary<string, string>?>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        case "urlSuffix":
                            urlSuffix = new Option<string?>(utf8JsonReader.GetString()!);
                            break;
                        // Unknown keys are ignored. Their nested tokens are read by the loop, but
                        // the depth checks keep them from matching or ending it.
                        default:
                            break;
                    }
                }
            }

            // Only properties whose options were set are assigned. A key absent from the JSON
            // leaves whatever value the constructor gives.
            CheckoutOutgoingForwardRequest checkoutOutgoingForwardRequest = new CheckoutOutgoingForwardRequest();

            if (body.IsSet)
                checkoutOutgoingForwardRequest.Body = body.Value;

            if (httpMethod.IsSet)
                checkoutOutgoingForwardRequest.HttpMethod = httpMethod.Value!;

            if (credentials.IsSet)
                checkoutOutgoingForwardRequest.Credentials = credentials.Value!;

            if (headers.IsSet)
                checkoutOutgoingForwardRequest.Headers = headers.Value!;

            if (urlSuffix.IsSet)
                checkoutOutgoingForwardRequest.UrlSuffix = urlSuffix.Value!;
            return checkoutOutgoingForwardRequest;
        }

        /// <summary>
        /// Serializes a <see cref="CheckoutOutgoingForwardRequest" />
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="checkoutOutgoingForwardRequest"></param>
        /// <param name="jsonSerializerOptions"></param>
        public override void Write(Utf8JsonWriter writer, CheckoutOutgoingForwardRequest checkoutOutgoingForwardRequest, JsonSerializerOptions jsonSerializerOptions)
        {
            writer.WriteStartObject();

            WriteProperties(writer, checkoutOutgoingForwardRequest, jsonSerializerOptions);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Serializes the properties of <see cref="CheckoutOutgoingForwardRequest" />
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="checkoutOutgoingForwardRequest"></param>
        /// <param name="jsonSerializerOptions"></param>
        public void WriteProperties(Utf8JsonWriter writer, CheckoutOutgoingForwardRequest checkoutOutgoingForwardRequest, JsonSerializerOptions jsonSerializerOptions)
        {
            if (checkoutOutgoingForwardRequest.Body != null)
                writer.WriteString("body", checkoutOutgoingForwardRequest.Body);

            // Unlike the three option-backed fields below, httpMethod is written whenever it is
            // non-null. ToJsonValue supplies the string that is written.
            if (checkoutOutgoingForwardRequest.HttpMethod != null)
            {
                string? httpMethodRawValue = CheckoutOutgoingForwardRequest.HttpMethodEnum.ToJsonValue(checkoutOutgoingForwardRequest.HttpMethod);
                writer.WriteString("httpMethod", httpMethodRawValue);
            }

            // Credentials needs both a set option and a non-null value, so an explicitly set null
            // is omitted rather than written as null.
            if (checkoutOutgoingForwardRequest._CredentialsOption.IsSet && checkoutOutgoingForwardRequest.Credentials != null)
                writer.WriteString("credentials", checkoutOutgoingForwardRequest.Credentials);

            // Headers checks only the option. A set but null dictionary is therefore serialized as
            // a JSON null.
            if (checkoutOutgoingForwardRequest._HeadersOption.IsSet)
            {
                writer.WritePropertyName("headers");
                JsonSerializer.Serialize(writer, checkoutOutgoingForwardRequest.Headers, jsonSerializerOptions);
            }
            if (checkoutOutgoingForwardRequest._UrlSuffixOption.IsSet && checkoutOutgoingForwardRequest.UrlSuffix != null)
                writer.WriteString("urlSuffix", checkoutOutgoingForwardRequest.UrlSuffix);
        }
    }
}
