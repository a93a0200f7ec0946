/*
 * Converts the checkout-session response model to and from JSON with System.Text.Json. Read walks
 * the reader token by token and keeps each recognised top-level property in an Option local, so a
 * missing property can be told apart from one sent as null. Only after the closing token does it
 * copy the set Options onto a new model. Write opens an object and hands off to WriteProperties,
 * which emits amount and expiresAt on every call and each other property only under its own
 * presence check. The three static date formats are shared by every use of the converter and are
 * read only on the write side.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using Telteno.Core;

namespace Telteno.Checkout.Models
{
    /// <summary>
    /// Nested model types, lists and dictionaries are not parsed here. They are handed to
    /// JsonSerializer with the caller's options, so any converters those options carry also apply
    /// to amounts, addresses, line items and the other nested values.
    /// </summary>
    public class CreateCheckoutSessionResponseJsonConverter : JsonConverter<CreateCheckoutSessionResponse>
    {
        /// <summary>
        /// The format to use to serialize ExpiresAt
        /// </summary>
        public static string ExpiresAtFormat { get; set; } = "yyyy'-'MM'-'dd'T'HH':'mm':'ss'.'fffffffK";

        /// <summary>
        /// The format to use to serialize DateOfBirth
        /// </summary>
        public static string DateOfBirthFormat { get; set; } = "yyyy'-'MM'-'dd'T'HH':'mm':'ss'.'fffffffK";

        /// <summary>
        /// The format to use to serialize DeliverAt
        /// </summary>
        public static string DeliverAtFormat { get; set; } = "yyyy'-'MM'-'dd'T'HH':'mm':'ss'.'fffffffK";

        /// <summary>
        /// Deserializes json to a CreateCheckoutSessionResponse.
        /// </summary>
        public override CreateCheckoutSessionResponse Read(ref Utf8JsonReader utf8JsonReader, Type typeToConvert, JsonSerializerOptions jsonSerializerOptions)
        {
            // Depth of the opening token. Properties that belong to this object sit one level
            // deeper, and the matching closing token comes back at this same depth. That is how
            // the loop below finds where the value ends without counting braces itself.
            int currentDepth = utf8JsonReader.CurrentDepth;

            // Anything other than an opening brace or bracket is rejected before any state is
            // built; for example, a bare string or number at this position throws.
            if (utf8JsonReader.TokenType != JsonTokenType.StartObject && utf8JsonReader.TokenType != JsonTokenType.StartArray)
            {
                throw new JsonException();
            }
            // Remembered so the exit test matches the kind of token that opened the value: an
            // object closes on EndObject, an array on EndArray.
            JsonTokenType startingTokenType = utf8JsonReader.TokenType;

            // One Option per known property. Each starts as default and is replaced only when its
            // property shows up. The build step below can then skip properties the JSON omitted
            // while still copying an explicit null wherever the field's reading accepts one.
            Option<Amount?> amount = default;
            // Declared nullable to fit the Option shape, but its case below stores the result of a
            // non-nullable DateTimeOffset read. Once set, it therefore always holds a value.
            Option<DateTimeOffset?> expiresAt = default;
            Option<string?> id = default;
            Option<string?> merchantAccount = default;
            Option<string?> reference = default;
            Option<string?> returnUrl = default;
            Option<AccountInfo?> accountInfo = default;
            Option<Amount?> additionalAmount = default;
            Option<Dictionary<string, string>?> additionalData = default;
            Option<List<string>?> allowedPaymentMethods = default;
            Option<ApplicationInfo?> applicationInfo = default;
            Option<AuthenticationData?> authenticationData = default;
            Option<BillingAddress?> billingAddress = default;
            Option<List<string>?> blockedPaymentMethods = default;
            // Declared as int? so a JSON null for captureDelayHours can be kept as set-but-empty,
            // distinct from an absent property.
            Option<int?> captureDelayHours = default;
            // Enum-like fields are read as raw strings first and mapped inside their switch cases;
            // the channel case below shows the pattern.
            Option<CreateCheckoutSessionResponse.ChannelEnum?> channel = default;
            Option<Company?> company = default;
            Option<string?> countryCode = default;
            Option<DateTimeOffset?> dateOfBirth = default;
            Option<DateTimeOffset?> deliverAt = default;
            Option<DeliveryAddress?> deliveryAddress = default;
            Option<bool?> enableOneClick = default;
            Option<bool?> enablePayOut = default;
            Option<bool?> enableRecurring = default;
            Option<FundOrigin?> fundOrigin = default;
            Option<FundRecipient?> fundRecipient = default;
            Option<Dictionary<string, CheckoutSessionInstallmentOption>?> installmentOptions = default;
            Option<List<LineItem>?> lineItems = default;
            Option<Mandate?> mandate = default;
            Option<string?> mcc = default;
            Option<string?> merchantOrderReference = default;
            Option<Dictionary<string, string>?> metadata = default;
            Option<CreateCheckoutSessionResponse.ModeEnum?> mode = default;
            Option<ThreeDSecureData?> mpiData = default;
            Option<PlatformChargebackLogic?> platformChargebackLogic = default;
            Option<string?> recurringExpiry = default;
            Option<string?> recurringFrequency = default;
            Option<CreateCheckoutSessionResponse.RecurringProcessingModelEnum?> recurringProcessingModel = default;
            Option<string?> redirectFromIssuerMethod = default;
            Option<string?> redirectToIssuerMethod = default;
            Option<RiskData?> riskData = default;
            Option<string?> sessionData = default;
            Option<string?> shopperEmail = default;
            Option<string?> shopperIP = default;
            Option<CreateCheckoutSessionResponse.ShopperInteractionEnum?> shopperInteraction = default;
            Option<string?> shopperLocale = default;
            Option<ShopperName?> shopperName = default;
            Option<string?> shopperReference = default;
            Option<string?> shopperStatement = default;
            Option<bool?> showInstallmentAmount = default;
            Option<bool?> showRemovePaymentMethodButton = default;
            Option<string?> socialSecurityNumber = default;
            Option<bool?> splitCardFundingSources = default;
            Option<List<Split>?> splits = default;
            Option<string?> store = default;
            Option<CreateCheckoutSessionResponse.StoreFiltrationModeEnum?> storeFiltrationMode = default;
            Option<bool?> storePaymentMethod = default;
            Option<CreateCheckoutSessionResponse.StorePaymentMethodModeEnum?> storePaymentMethodMode = default;
            Option<string?> telephoneNumber = default;
            Option<string?> themeId = default;
            Option<ThirdPartyTokenRedundancyInfo?> thirdPartyTokenRedundancyInfo = default;
            Option<CheckoutSessionThreeDS2RequestData?> threeDS2RequestData = default;
            Option<bool?> threeDSAuthenticationOnly = default;
            Option<bool?> trustedShopper = default;
            Option<string?> url = default;

            // Each pass advances one token. Nested values of recognised properties are consumed
            // whole inside the switch. The loop itself therefore mostly sees this object's own
            // property names, primitive values, and the insides of unknown properties, which the
            // depth test below passes over.
            while (utf8JsonReader.Read())
            {
                // Leaves at the closing brace of the object this call started on. Closing braces
                // of nested objects arrive at deeper depths and don't match. The reader is left on
                // this closing token, which is where System.Text.Json expects a converter's Read
                // to stop.
                if (startingTokenType == JsonTokenType.StartObject && utf8JsonReader.TokenType == JsonTokenType.EndObject && currentDepth == utf8JsonReader.CurrentDepth)
                    break;

                // The same exit rule for a value that opened with a bracket. JSON allows no
                // property name directly inside an array, so for array input the loop just walks
                // to the closing bracket and every Option stays unset.
                if (startingTokenType == JsonTokenType.StartArray && utf8JsonReader.TokenType == JsonTokenType.EndArray && currentDepth == utf8JsonReader.CurrentDepth)
                    break;

                // Only names exactly one level below the start are handled. Example: for
                // {"amount":{...},"extra":{"id":"x"}} read at depth 0, amount and extra are at
                // depth 1 and reach the switch. The id inside extra is at depth 2 and is passed
                // over, so it cannot overwrite the top-level id.
                if (utf8JsonReader.TokenType == JsonTokenType.PropertyName && currentDepth == utf8JsonReader.CurrentDepth - 1)
                {
                    // On a PropertyName token, GetString returns the unescaped name and never
                    // null.
                    string? jsonPropertyName = utf8JsonReader.GetString();
                    // Moves onto the value, so each case below starts with the reader on the
                    // value's first token: a primitive, StartObject or StartArray.
                    utf8JsonReader.Read();

                    // String switch cases compare ordinally and case-sensitively, so names such as
                    // Amount or expires_at fall to default and are dropped. A property repeated in
                    // the input is read each time, and the last occurrence wins because each case
                    // replaces its Option.
                    switch (jsonPropertyName)
                    {
                        case "amount":
                            // Deserialize with a ref reader consumes the whole nested value and
                            // leaves the reader on its last token, so the loop's next Read lands
                            // after it. The trailing ! only silences the compiler's nullable
                            // warning and checks nothing at run time.
                            amount = new Option<Amount?>(JsonSerializer.Deserialize<Amount>(ref utf8JsonReader, jsonSerializerOptions)!);
                            break;
                        case "expiresAt":
                            // Read as a non-nullable DateTimeOffset, so the value must be a date
                            // string the serializer's built-in parser accepts. A JSON null or an
                            // unparseable string makes the serializer throw instead of leaving
                            // expiresAt unset. ExpiresAtFormat plays no part here.
                            expiresAt = new Option<DateTimeOffset?>(JsonSerializer.Deserialize<DateTimeOffset>(ref utf8JsonReader, jsonSerializerOptions)!);
                            break;
                        case "id":
                            // GetString returns null for a JSON null and throws
                            // InvalidOperationException for a number, boolean, object or array. So
                            // id must be a string or null. The reader does not move here; the
                            // loop's next Read steps past the value. Every plain string case below
                            // behaves the same way.
                            id = new Option<string?>(utf8JsonReader.GetString()!);
                            break;
                        case "merchantAccount":
                            merchantAccount = new Option<string?>(utf8JsonReader.GetString()!);
                            break;
                        case "reference":
                            reference = new Option<string?>(utf8JsonReader.GetString()!);
                            break;
                        case "returnUrl":
                            returnUrl = new Option<string?>(utf8JsonReader.GetString()!);
                            break;
                        case "accountInfo":
                            accountInfo = new Option<AccountInfo?>(JsonSerializer.Deserialize<AccountInfo>(ref utf8JsonReader, jsonSerializerOptions)!);
                            break;
                        case "additionalAmount":
                            additionalAmount = new Option<Amount?>(JsonSerializer.Deserialize<Amount>(ref utf8JsonReader, jsonSerializerOptions)!);
                            break;
                        case "additionalData":
                            // With default options, every member value of additionalData must be a
                            // JSON string or null. A number or nested object inside it makes the
                            // serializer throw, because the dictionary's value type is string.
                            additionalData = new Option<Dictionary<string, string>?>(JsonSerializer.Deserialize<Dictionary<string, string>>(ref utf8JsonReader, jsonSerializerOptions)!);
                            break;
                        case "allowedPaymentMethods":
                            // A JSON array of strings becomes a new list. An empty array gives an
                            // empty list held in a set Option, not an unset one.
                            allowedPaymentMethods = new Option<List<string>?>(JsonSerializer.Deserialize<List<string>>(ref utf8JsonReader, jsonSerializerOptions)!);
                            break;
                        case "applicationInfo":
                            applicationInfo = new Option<ApplicationInfo?>(JsonSerializer.Deserialize<ApplicationInfo>(ref utf8JsonReader, jsonSerializerOptions)!);
                            break;
                        case "authenticationData":
                            authenticationData = new Option<AuthenticationData?>(JsonSerializer.Deserialize<AuthenticationData>(ref utf8JsonReader, jsonSerializerOptions)!);
                            break;
                        case "billingAddress":
                            billingAddress = new Option<BillingAddress?>(JsonSerializer.Deserialize<BillingAddress>(ref utf8JsonReader, jsonSerializerOptions)!);
                            break;
                        case "blockedPaymentMethods":
                            blockedPaymentMethods = new Option<List<string>?>(JsonSerializer.Deserialize<List<string>>(ref utf8JsonReader, jsonSerializerOptions)!);
                            break;
                        case "captureDelayHours":
                            // Null is tested first because GetInt32 throws on a Null token.
                            // GetInt32 also throws for a quoted number such as "24", for a
                            // fractional number such as 1.5, and for values outside the Int32
                            // range; it does not round or clamp.
                            captureDelayHours = new Option<int?>(utf8JsonReader.TokenType == JsonTokenType.Null ? (int?)null : utf8JsonReader.GetInt32());
                            break;
                        case "channel":
                            // A JSON null yields a null raw value, which still goes through the
                            // mapping on the next line. A number or boolean here makes GetString
                            // throw.
                            string? channelRawValue = utf8JsonReader.GetString();
                            // Known names map through FromStringOrDefault. When that returns null,
                            // the raw string is passed to the type's explicit conversion from
                            // string instead, so the result for unrecognised text depends on that
                            // conversion, not on this method.
                            channel = new Option<CreateCheckoutSessionResponse.ChannelEnum?>(CreateCheckoutSessionResponse.ChannelEnum.FromStringOrDefault(channelRawValue) ?? (CreateCheckoutSessionResponse.ChannelEnum)channelRawValue);
                            break;
                        case "company":
                            company = new Option<Company?>(JsonSerializer.Deserialize<Company>(ref utf8JsonReader, jsonSerializerOptions)!);
                            break;
                        case "countryCode":
                            countryCode = new Option<string?>(utf8JsonReader.GetString()!);
                            break;
                        case "dateOfBirth":
                            dateOfBirth = new Option<DateTimeOffset?>(JsonSerializer.Deserialize<DateTimeOffset>(ref utf8JsonReader, jsonSerializerOptions)!);
                            break;
                        case "deliverAt":
                            deliverAt = new Option<DateTimeOffset?>(JsonSerializer.Deserialize<DateTimeOffset>(ref utf8JsonReader, jsonSerializerOptions)!);
                            break;
                        case "deliveryAddress":
                            deliveryAddress = new Option<DeliveryAddress?>(JsonSerializer.Deserialize<DeliveryAddress>(ref utf8JsonReader, jsonSerializerOptions)!);
                            break;
                        case "enableOneClick":
                            // Same null-first pattern as captureDelayHours. A JSON null is kept as
                            // a set Option holding null. GetBoolean throws for anything other than
                            // true or false, including the quoted strings "true" and "false".
                            enableOneClick = new Option<bool?>(utf8JsonReader.TokenType == JsonTokenType.Null ? (bool?)null : utf8JsonReader.GetBoolean());
                            break;
                        case "enablePayOut":
                            enablePayOut = new Option<bool?>(utf8JsonReader.TokenType == JsonTokenType.Null ? (bool?)null : utf8JsonReader.GetBoolean());
                            break;
                        case "enableRecurring":
                            enableRecurring = new Option<bool?>(utf8JsonReader.TokenType == JsonTokenType.Null ? (bool?)null : utf8JsonReader.GetBoolean());
                            break;
                        case "fundOrigin":
                            fundOrigin = new Option<FundOrigin?>(JsonSerializer.Deserialize<FundOrigin>(ref utf8JsonReader, jsonSerializerOptions)!);
                            break;
                        case "fundRecipient":
                            fundRecipient = new Option<FundRecipient?>(JsonSerializer.Deserialize<FundRecipient>(ref utf8JsonReader, jsonSerializerOptions)!);
                            break;
                        case "installmentOptions":
                            // Dictionary keys are the JSON member names inside installmentOptions.
                            // Each member value is deserialized as a
                            // CheckoutSessionInstallmentOption with the same options.
                            installmentOptions = new Option<Dictionary<string, CheckoutSessionInstallmentOption>?>(JsonSerializer.Deserialize<Dictionary<string, CheckoutSessionInstallmentOption>>(ref utf8JsonReader, jsonSerializerOptions)!);
                            break;
                        case "lineItems":
                            lineItems = new Option<List<LineItem>?>(JsonSerializer.Deserialize<List<LineItem>>(ref utf8JsonReader, jsonSerializerOptions)!);
                            break;
                        case "mandate":
                            mandate = new Option<Mandate?>(JsonSerializer.Deserialize<Mandate>(ref utf8JsonReader, jsonSerializerOptions)!);
                            break;
                        case "mcc":
                            mcc = new Option<string?>(utf8JsonReader.GetString()!);
                            break;
                        case "merchantOrderReference":
                            merchantOrderReference = new Option<string?>(utf8JsonReader.GetString()!);
                            break;
                        case "metadata":
                            metadata = new Option<Dictionary<string, string>?>(JsonSerializer.Deserialize<Dictionary<string, string>>(ref utf8JsonReader, jsonSerializerOptions)!);
                            break;
                        case "mode":
                            string? modeRawValue = utf8JsonReader.GetString();
                            // mode uses the same two-step mapping as channel: FromStringOrDefault
                            // first, then the explicit string conversion when that gives null.
                            mode = new Option<CreateCheckoutSessionResponse.ModeEnum?>(CreateCheckoutSessionResponse.ModeEnum.FromStringOrDefault(modeRawValue) ?? (CreateCheckoutSessionResponse.ModeEnum)modeRawValue);
                            break;
                        case "mpiData":
                            mpiData = new Option<ThreeDSecureData?>(JsonSerializer.Deserialize<ThreeDSecureData>(ref utf8JsonReader, jsonSerializerOptions)!);
                            break;
                        case "platformChargebackLogic":
                            platformChargebackLogic = new Option<PlatformChargebackLogic?>(JsonSerializer.Deserialize<PlatformChargebackLogic>(ref utf8JsonReader, jsonSerializerOptions)!);
                            break;
                        case "recurringExpiry":
                            recurringExpiry = new Option<string?>(utf8JsonReader.GetString()!);
                            break;
                        case "recurringFrequency":
                            recurringFrequency = new Option<string?>(utf8JsonReader.GetString()!);
                            break;
                        case "recurringProcessingModel":
                            string? recurringProcessingModelRawValue = utf8JsonReader.GetString();
                            // recurringProcessingModel follows the channel pattern as well, so
                            // unrecognised text is handed to the type's string conversion rather
                            // than rejected here.
                            recurringProcessingModel = new Option<CreateCheckoutSessionResponse.RecurringProcessingModelEnum?>(CreateCheckoutSessionResponse.RecurringProcessingModelEnum.FromStringOrDefault(recurringProcessingModelRawValue) ?? (CreateCheckoutSessionResponse.RecurringProcessingModelEnum)recurringProcessingModelRawValue);
                            break;
                        case "redirectFromIssuerMethod":
                            redirectFromIssuerMethod = new Option<string?>(utf8JsonReader.GetString()!);
                            break;
                        case "redirectToIssuerMethod":
                            redirectToIssuerMethod = new Option<string?>(utf8JsonReader.GetString()!);
                            break;
                        case "riskData":
                            riskData = new Option<RiskData?>(JsonSerializer.Deserialize<RiskData>(ref utf8JsonReader, jsonSerializerOptions)!);
                            break;
                        case "sessionData":
                            sessionData = new Option<string?>(utf8JsonReader.GetString()!);
                            break;
                        case "shopperEmail":
                            shopperEmail = new Option<string?>(utf8JsonReader.GetString()!);
                            break;
                        case "shopperIP":
                            shopperIP = new Option<string?>(utf8JsonReader.GetString()!);
                            break;
                        case "shopperInteraction":
                            string? shopperInteractionRawValue = utf8JsonReader.GetString();
                            shopperInteraction = new Option<CreateCheckoutSessionResponse.ShopperInteractionEnum?>(CreateCheckoutSessionResponse.ShopperInteractionEnum.FromStringOrDefault(shopperInteractionRawValue) ?? (CreateCheckoutSessionResponse.ShopperInteractionEnum)shopperInteractionRawValue);
                            break;
                        case "shopperLocale":
                            shopperLocale = new Option<string?>(utf8JsonReader.GetString()!);
                            break;
                        case "shopperName":
                            shopperName = new Option<ShopperName?>(JsonSerializer.Deserialize<ShopperName>(ref utf8JsonReader, jsonSerializerOptions)!);
                            break;
                        case "shopperReference":
                            shopperReference = new Option<string?>(utf8JsonReader.GetString()!);
                            break;
                        case "shopperStatement":
                            shopperStatement = new Option<string?>(utf8JsonReader.GetString()!);
                            break;
                        case "showInstallmentAmount":
                            showInstallmentAmount = new Option<bool?>(utf8JsonReader.TokenType == JsonTokenType.Null ? (bool?)null : utf8JsonReader.GetBoolean());
                            break;
                        case "showRemovePaymentMethodButton":
                            showRemovePaymentMethodButton = new Option<bool?>(utf8JsonReader.TokenType == JsonTokenType.Null ? (bool?)null : utf8JsonReader.GetBoolean());
                            break;
                        case "socialSecurityNumber":
                            socialSecurityNumber = new Option<string?>(utf8JsonReader.GetString()!);
                            break;
                        case "splitCardFundingSources":
                            splitCardFundingSources = new Option<bool?>(utf8JsonReader.TokenType == JsonTokenType.Null ? (bool?)null : utf8JsonReader.GetBoolean());
                            break;
                        case "splits":
                            splits = new Option<List<Split>?>(JsonSerializer.Deserialize<List<Split>>(ref utf8JsonReader, jsonSerializerOptions)!);
                            break;
                        case "store":
                            store = new Option<string?>(utf8JsonReader.GetString()!);
                            break;
                        case "storeFiltrationMode":
                            string? storeFiltrationModeRawValue = utf8JsonReader.GetString();
                            storeFiltrationMode = new Option<CreateCheckoutSessionResponse.StoreFiltrationModeEnum?>(CreateCheckoutSessionResponse.StoreFiltrationModeEnum.FromStringOrDefault(storeFiltrationModeRawValue) ?? (CreateCheckoutSessionResponse.StoreFiltrationModeEnum)storeFiltrationModeRawValue);
                            break;
                        case "storePaymentMethod":
                            storePaymentMethod = new Option<bool?>(utf8JsonReader.TokenType == JsonTokenType.Null ? (bool?)null : utf8JsonReader.GetBoolean());
                            break;
                        case "storePaymentMethodMode":
                            string? storePaymentMethodModeRawValue = utf8JsonReader.GetString();
                            storePaymentMethodMode = new Option<CreateCheckoutSessionResponse.StorePaymentMethodModeEnum?>(CreateCheckoutSessionResponse.StorePaymentMethodModeEnum.FromStringOrDefault(storePaymentMethodModeRawValue) ?? (CreateCheckoutSessionResponse.StorePaymentMethodModeEnum)storePaymentMethodModeRawValue);
                            break;
                        case "telephoneNumber":
                            telephoneNumber = new Option<string?>(utf8JsonReader.GetString()!);
                            break;
                        case "themeId":
                            themeId = new Option<string?>(utf8JsonReader.GetString()!);
                            break;
                        case "thirdPartyTokenRedundancyInfo":
                            thirdPartyTokenRedundancyInfo = new Option<ThirdPartyTokenRedundancyInfo?>(JsonSerializer.Deserialize<ThirdPartyTokenRedundancyInfo>(ref utf8JsonReader, jsonSerializerOptions)!);
                            break;
                        case "threeDS2RequestData":
                            threeDS2RequestData = new Option<CheckoutSessionThreeDS2RequestData?>(JsonSerializer.Deserialize<CheckoutSessionThreeDS2RequestData>(ref utf8JsonReader, jsonSerializerOptions)!);
                            break;
                        case "threeDSAuthenticationOnly":
                            threeDSAuthenticationOnly = new Option<bool?>(utf8JsonReader.TokenType == JsonTokenType.Null ? (bool?)null : utf8JsonReader.GetBoolean());
                            break;
                        case "trustedShopper":
                            trustedShopper = new Option<bool?>(utf8JsonReader.TokenType == JsonTokenType.Null ? (bool?)null : utf8JsonReader.GetBoolean());
                            break;
                        case "url":
                            url = new Option<string?>(utf8JsonReader.GetString()!);
                            break;
                        // Unknown names are ignored without skipping their value. The reader stays
                        // on the value's first token. If that token opens an object or array, the
                        // loop keeps reading through it, and the depth checks keep its inner names
                        // and closing tokens from being treated as this object's.
                        default:
                            break;
                    }
                }
            }

            // Build step. A model property is assigned only when its Option was set, so properties
            // the JSON omitted keep whatever the model's constructor gives them.
            CreateCheckoutSessionResponse createCheckoutSessionResponse = new CreateCheckoutSessionResponse();
            // The ! on amount.Value only quiets the nullable check on assignment; it does not
            // reject a null.
            if (amount.IsSet)
                createCheckoutSessionResponse.Amount = amount.Value!;

            // The Option holds a DateTimeOffset? that the reading step never leaves null.
            // Unwrapping with .Value cannot fail here, and the model receives the plain
            // DateTimeOffset.
            if (expiresAt.IsSet)
                createCheckoutSessionResponse.ExpiresAt = expiresAt.Value!.Value;

            // String fields are copied exactly as read, including a null that came from an
            // explicit JSON null.
            if (id.IsSet)
                createCheckoutSessionResponse.Id = id.Value;

            if (merchantAccount.IsSet)
                createCheckoutSessionResponse.MerchantAccount = merchantAccount.Value;

            if (reference.IsSet)
                createCheckoutSessionResponse.Reference = reference.Value;

            if (returnUrl.IsSet)
                createCheckoutSessionResponse.ReturnUrl = returnUrl.Value;

            if (accountInfo.IsSet)
                createCheckoutSessionResponse.AccountInfo = accountInfo.Value;

            if (additionalAmount.IsSet)
                createCheckoutSessionResponse.AdditionalAmount = additionalAmount.Value;

            if (additionalData.IsSet)
                createCheckoutSessionResponse.AdditionalData = additionalData.Value;

            if (allowedPaymentMethods.IsSet)
                createCheckoutSessionResponse.AllowedPaymentMethods = allowedPaymentMethods.Value;

            if (applicationInfo.IsSet)
                createCheckoutSessionResponse.ApplicationInfo = applicationInfo.Value;

            if (authenticationData.IsSet)
                createCheckoutSessionResponse.AuthenticationData = authenticationData.Value;

            if (billingAddress.IsSet)
                createCheckoutSessionResponse.BillingAddress = billingAddress.Value;

            if (blockedPaymentMethods.IsSet)
                createCheckoutSessionResponse.BlockedPaymentMethods = blockedPaymentMethods.Value;

            // A captureDelayHours sent as null is assigned as null, while an absent one is not
            // assigned at all. The IsSet test is what keeps those two cases apart.
            if (captureDelayHours.IsSet)
                createCheckoutSessionResponse.CaptureDelayHours = captureDelayHours.Value;

            // Copies whatever the two-step mapping produced, including a value that came from the
            // fallback string conversion.
            if (channel.IsSet)
                createCheckoutSessionResponse.Channel = channel.Value;

            if (company.IsSet)
                createCheckoutSessionResponse.Company = company.Value;

            if (countryCode.IsSet)
                createCheckoutSessionResponse.CountryCode = countryCode.Value;

            // dateOfBirth and deliverAt keep their nullable type on the model, unlike expiresAt,
            // which is unwrapped above.
            if (dateOfBirth.IsSet)
                createCheckoutSessionResponse.DateOfBirth = dateOfBirth.Value;

            if (deliverAt.IsSet)
                createCheckoutSessionResponse.DeliverAt = deliverAt.Value;

            if (deliveryAddress.IsSet)
                createCheckoutSessionResponse.DeliveryAddress = deliveryAddress.Value;

            if (enableOneClick.IsSet)
                createCheckoutSessionResponse.EnableOneClick = enableOneClick.Value;

            if (enablePayOut.IsSet)
                createCheckoutSessionResponse.EnablePayOut = enablePayOut.Value;

            if (enableRecurring.IsSet)
                createCheckoutSessionResponse.EnableRecurring = enableRecurring.Value;

            if (fundOrigin.IsSet)
                createCheckoutSessionResponse.FundOrigin = fundOrigin.Value;

            if (fundRecipient.IsSet)
                createCheckoutSessionResponse.FundRecipient = fundRecipient.Value;

            // installmentOptions is assigned with ! as amount is; the annotation changes nothing
            // at run time.
            if (installmentOptions.IsSet)
                createCheckoutSessionResponse.InstallmentOptions = installmentOptions.Value!;

            if (lineItems.IsSet)
                createCheckoutSessionResponse.LineItems = lineItems.Value;

            if (mandate.IsSet)
                createCheckoutSessionResponse.Mandate = mandate.Value;

            if (mcc.IsSet)
                createCheckoutSessionResponse.Mcc = mcc.Value;

            if (merchantOrderReference.IsSet)
                createCheckoutSessionResponse.MerchantOrderReference = merchantOrderReference.Value;

            if (metadata.IsSet)
                createCheckoutSessionResponse.Metadata = metadata.Value;

            if (mode.IsSet)
                createCheckoutSessionResponse.Mode = mode.Value;

            if (mpiData.IsSet)
                createCheckoutSessionResponse.MpiData = mpiData.Value;

            if (platformChargebackLogic.IsSet)
                createCheckoutSessionResponse.PlatformChargebackLogic = platformChargebackLogic.Value;

            if (recurringExpiry.IsSet)
                createCheckoutSessionResponse.RecurringExpiry = recurringExpiry.Value;

            if (recurringFrequency.IsSet)
                createCheckoutSessionResponse.RecurringFrequency = recurringFrequency.Value;

            if (recurringProcessingModel.IsSet)
                createCheckoutSessionResponse.RecurringProcessingModel = recurringProcessingModel.Value;

            if (redirectFromIssuerMethod.IsSet)
                createCheckoutSessionResponse.RedirectFromIssuerMethod = redirectFromIssuerMethod.Value;

            if (redirectToIssuerMethod.IsSet)
                createCheckoutSessionResponse.RedirectToIssuerMethod = redirectToIssuerMethod.Value;

            if (riskData.IsSet)
                createCheckoutSessionResponse.RiskData = riskData.Value;

            if (sessionData.IsSet)
                createCheckoutSessionResponse.SessionData = sessionData.Value;

            if (shopperEmail.IsSet)
                createCheckoutSessionResponse.ShopperEmail = shopperEmail.Value;

            if (shopperIP.IsSet)
                createCheckoutSessionResponse.ShopperIP = shopperIP.Value;

            if (shopperInteraction.IsSet)
                createCheckoutSessionResponse.ShopperInteraction = shopperInteraction.Value;

            if (shopperLocale.IsSet)
                createCheckoutSessionResponse.ShopperLocale = shopperLocale.Value;

            if (shopperName.IsSet)
                createCheckoutSessionResponse.ShopperName = shopperName.Value;

            if (shopperReference.IsSet)
                createCheckoutSessionResponse.ShopperReference = shopperReference.Value;

            if (shopperStatement.IsSet)
                createCheckoutSessionResponse.ShopperStatement = shopperStatement.Value;

            if (showInstallmentAmount.IsSet)
                createCheckoutSessionResponse.ShowInstallmentAmount = showInstallmentAmount.Value;

            if (showRemovePaymentMethodButton.IsSet)
                createCheckoutSessionResponse.ShowRemovePaymentMethodButton = showRemovePaymentMethodButton.Value;

            if (socialSecurityNumber.IsSet)
                createCheckoutSessionResponse.SocialSecurityNumber = socialSecurityNumber.Value;

            if (splitCardFundingSources.IsSet)
                createCheckoutSessionResponse.SplitCardFundingSources = splitCardFundingSources.Value;

            if (splits.IsSet)
                createCheckoutSessionResponse.Splits = splits.Value;

            if (store.IsSet)
                createCheckoutSessionResponse.Store = store.Value;

            if (storeFiltrationMode.IsSet)
                createCheckoutSessionResponse.StoreFiltrationMode = storeFiltrationMode.Value;

            if (storePaymentMethod.IsSet)
                createCheckoutSessionResponse.StorePaymentMethod = storePaymentMethod.Value;

            if (storePaymentMethodMode.IsSet)
                createCheckoutSessionResponse.StorePaymentMethodMode = storePaymentMethodMode.Value;

            if (telephoneNumber.IsSet)
                createCheckoutSessionResponse.TelephoneNumber = telephoneNumber.Value;

            if (themeId.IsSet)
                createCheckoutSessionResponse.ThemeId = themeId.Value;

            if (thirdPartyTokenRedundancyInfo.IsSet)
                createCheckoutSessionResponse.ThirdPartyTokenRedundancyInfo = thirdPartyTokenRedundancyInfo.Value;

            if (threeDS2RequestData.IsSet)
                createCheckoutSessionResponse.ThreeDS2RequestData = threeDS2RequestData.Value;

            if (threeDSAuthenticationOnly.IsSet)
                createCheckoutSessionResponse.ThreeDSAuthenticationOnly = threeDSAuthenticationOnly.Value;

            if (trustedShopper.IsSet)
                createCheckoutSessionResponse.TrustedShopper = trustedShopper.Value;

            if (url.IsSet)
                createCheckoutSessionResponse.Url = url.Value;

            // Returned even when the input held none of the known properties; this method requires
            // no field to be present.
            return createCheckoutSessionResponse;
        }

        /// <summary>
        /// Writes the CreateCheckoutSessionResponse as a JSON object.
        /// </summary>
        public override void Write(Utf8JsonWriter writer, CreateCheckoutSessionResponse createCheckoutSessionResponse, JsonSerializerOptions jsonSerializerOptions)
        {
            // Write supplies the braces. WriteProperties writes only name-value pairs, so it must
            // be called while the writer is inside an open object.
            writer.WriteStartObject();
            
            // All property output, including the order of keys, comes from WriteProperties.
            WriteProperties(writer, createCheckoutSessionResponse, jsonSerializerOptions);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Writes the properties of the CreateCheckoutSessionResponse, skipping optional properties that are not set.
        /// </summary>
        public void WriteProperties(Utf8JsonWriter writer, CreateCheckoutSessionResponse createCheckoutSessionResponse, JsonSerializerOptions jsonSerializerOptions)
        {
            // amount is written on every call, with no Option or null check. If the model value is
            // null, the serializer writes a JSON null for the key.
            writer.WritePropertyName("amount");
            JsonSerializer.Serialize(writer, createCheckoutSessionResponse.Amount, jsonSerializerOptions);
            // expiresAt is also written on every call. It is formatted with ExpiresAtFormat into a
            // plain string rather than passed to the serializer, so DateTimeOffset converters in
            // the options are bypassed for this field.
            writer.WriteString("expiresAt", createCheckoutSessionResponse.ExpiresAt.ToString(ExpiresAtFormat));
            // id, merchantAccount, reference and returnUrl are checked only for null, not through
            // an Option. An empty string is still written, while a null value leaves the key out.
            if (createCheckoutSessionResponse.Id != null)
                writer.WriteString("id", createCheckoutSessionResponse.Id);

            if (createCheckoutSessionResponse.MerchantAccount != null)
                writer.WriteString("merchantAccount", createCheckoutSessionResponse.MerchantAccount);

            if (createCheckoutSessionResponse.Reference != null)
                writer.WriteString("reference", createCheckoutSessionResponse.Reference);

            if (createCheckoutSessionResponse.ReturnUrl != null)
                writer.WriteString("returnUrl", createCheckoutSessionResponse.ReturnUrl);

            // Nested-object fields test only the model's Option flag. When the flag is set but the
            // value is null, the key is still emitted with a null value. String fields, by
            // contrast, also need a non-null value.
            if (createCheckoutSessionResponse._AccountInfoOption.IsSet)
            {
                writer.WritePropertyName("accountInfo");
                JsonSerializer.Serialize(writer, createCheckoutSessionResponse.AccountInfo, jsonSerializerOptions);
            }
            if (createCheckoutSessionResponse._AdditionalAmountOption.IsSet)
            {
                writer.WritePropertyName("additionalAmount");
                JsonSerializer.Serialize(writer, createCheckoutSessionResponse.AdditionalAmount, jsonSerializerOptions);
            }
            if (createCheckoutSessionResponse._AdditionalDataOption.IsSet)
            {
                writer.WritePropertyName("additionalData");
                JsonSerializer.Serialize(writer, createCheckoutSessionResponse.AdditionalData, jsonSerializerOptions);
            }
            if (createCheckoutSessionResponse._AllowedPaymentMethodsOption.IsSet)
            {
                writer.WritePropertyName("allowedPaymentMethods");
                JsonSerializer.Serialize(writer, createCheckoutSessionResponse.AllowedPaymentMethods, jsonSerializerOptions);
            }
            if (createCheckoutSessionResponse._ApplicationInfoOption.IsSet)
            {
                writer.WritePropertyName("applicationInfo");
                JsonSerializer.Serialize(writer, createCheckoutSessionResponse.ApplicationInfo, jsonSerializerOptions);
            }
            if (createCheckoutSessionResponse._AuthenticationDataOption.IsSet)
            {
                writer.WritePropertyName("authenticationData");
                JsonSerializer.Serialize(writer, createCheckoutSessionResponse.AuthenticationData, jsonSerializerOptions);
            }
            if (createCheckoutSessionResponse._BillingAddressOption.IsSet)
            {
                writer.WritePropertyName("billingAddress");
                JsonSerializer.Serialize(writer, createCheckoutSessionResponse.BillingAddress, jsonSerializerOptions);
            }
            if (createCheckoutSessionResponse._BlockedPaymentMethodsOption.IsSet)
            {
                writer.WritePropertyName("blockedPaymentMethods");
                JsonSerializer.Serialize(writer, createCheckoutSessionResponse.BlockedPaymentMethods, jsonSerializerOptions);
            }
            // Both checks are needed before WriteNumber. An Option that is set but holds null
            // writes nothing, so a captureDelayHours read from a JSON null leaves the key out here
            // rather than writing null.
            if (createCheckoutSessionResponse._CaptureDelayHoursOption.IsSet)
                if (createCheckoutSessionResponse._CaptureDelayHoursOption.Value != null)
                    writer.WriteNumber("captureDelayHours", createCheckoutSessionResponse._CaptureDelayHoursOption.Value.Value);

            // Enum fields need the flag set and a non-null property before ToJsonValue is called,
            // so an Option set to null writes nothing.
            if (createCheckoutSessionResponse._ChannelOption.IsSet && createCheckoutSessionResponse.Channel != null)
            {
                // ToJsonValue turns the stored value back into its JSON string. If it returns
                // null, WriteString emits a JSON null for the key.
                string? channelRawValue = CreateCheckoutSessionResponse.ChannelEnum.ToJsonValue(createCheckoutSessionResponse._ChannelOption.Value!.Value);
                writer.WriteString("channel", channelRawValue);
            }
            if (createCheckoutSessionResponse._CompanyOption.IsSet)
            {
                writer.WritePropertyName("company");
                JsonSerializer.Serialize(writer, createCheckoutSessionResponse.Company, jsonSerializerOptions);
            }
            // String fields after the first four get two checks, the Option flag and a non-null
            // value, so a set Option holding null omits the key.
            if (createCheckoutSessionResponse._CountryCodeOption.IsSet)
                if (createCheckoutSessionResponse.CountryCode != null)
                    writer.WriteString("countryCode", createCheckoutSessionResponse.CountryCode);

            // Formatted with DateOfBirthFormat from the Option's own value instead of the property
            // getter. Only set, non-null dates are written, and always as a formatted string.
            if (createCheckoutSessionResponse._DateOfBirthOption.IsSet)
                if (createCheckoutSessionResponse._DateOfBirthOption.Value != null)
                    writer.WriteString("dateOfBirth", createCheckoutSessionResponse._DateOfBirthOption.Value!.Value.ToString(DateOfBirthFormat));

            // Same pattern as dateOfBirth but with DeliverAtFormat. Because each date has its own
            // static format, expiresAt, dateOfBirth and deliverAt can each be written in a
            // different layout.
            if (createCheckoutSessionResponse._DeliverAtOption.IsSet)
                if (createCheckoutSessionResponse._DeliverAtOption.Value != null)
                    writer.WriteString("deliverAt", createCheckoutSessionResponse._DeliverAtOption.Value!.Value.ToString(DeliverAtFormat));

            if (createCheckoutSessionResponse._DeliveryAddressOption.IsSet)
            {
                writer.WritePropertyName("deliveryAddress");
                JsonSerializer.Serialize(writer, createCheckoutSessionResponse.DeliveryAddress, jsonSerializerOptions);
            }
            // Boolean fields read the Option's value directly. true and false are written as JSON
            // literals, and a set Option holding null writes nothing.
            if (createCheckoutSessionResponse._EnableOneClickOption.IsSet)
                if (createCheckoutSessionResponse._EnableOneClickOption.Value != null)
                    writer.WriteBoolean("enableOneClick", createCheckoutSessionResponse._EnableOneClickOption.Value.Value);

            if (createCheckoutSessionResponse._EnablePayOutOption.IsSet)
                if (createCheckoutSessionResponse._EnablePayOutOption.Value != null)
                    writer.WriteBoolean("enablePayOut", createCheckoutSessionResponse._EnablePayOutOption.Value.Value);

            if (createCheckoutSessionResponse._EnableRecurringOption.IsSet)
                if (createCheckoutSessionResponse._EnableRecurringOption.Value != null)
                    writer.WriteBoolean("enableRecurring", createCheckoutSessionResponse._EnableRecurringOption.Value.Value);

            if (createCheckoutSessionResponse._FundOriginOption.IsSet)
            {
                writer.WritePropertyName("fundOrigin");
                JsonSerializer.Serialize(writer, createCheckoutSessionResponse.FundOrigin, jsonSerializerOptions);
            }
            if (createCheckoutSessionResponse._FundRecipientOption.IsSet)
            {
                writer.WritePropertyName("fundRecipient");
                JsonSerializer.Serialize(writer, createCheckoutSessionResponse.FundRecipient, jsonSerializerOptions);
            }
            // installmentOptions is serialized as a JSON object keyed by the dictionary's keys. An
            // empty dictionary still writes {} because only the flag is tested.
            if (createCheckoutSessionResponse._InstallmentOptionsOption.IsSet)
            {
                writer.WritePropertyName("installmentOptions");
                JsonSerializer.Serialize(writer, createCheckoutSessionResponse.InstallmentOptions, jsonSerializerOptions);
            }
            // Only the flag is tested, not the count, so an empty lineItems list writes [].
            if (createCheckoutSessionResponse._LineItemsOption.IsSet)
            {
                writer.WritePropertyName("lineItems");
                JsonSerializer.Serialize(writer, createCheckoutSessionResponse.LineItems, jsonSerializerOptions);
            }
            if (createCheckoutSessionResponse._MandateOption.IsSet)
            {
                writer.WritePropertyName("mandate");
                JsonSerializer.Serialize(writer, createCheckoutSessionResponse.Mandate, jsonSerializerOptions);
            }
            if (createCheckoutSessionResponse._MccOption.IsSet)
                if (createCheckoutSessionResponse.Mcc != null)
                    writer.WriteString("mcc", createCheckoutSessionResponse.Mcc);

            if (createCheckoutSessionResponse._MerchantOrderReferenceOption.IsSet)
                if (createCheckoutSessionResponse.MerchantOrderReference != null)
                    writer.WriteString("merchantOrderReference", createCheckoutSessionResponse.MerchantOrderReference);

            if (createCheckoutSessionResponse._MetadataOption.IsSet)
            {
                writer.WritePropertyName("metadata");
                JsonSerializer.Serialize(writer, createCheckoutSessionResponse.Metadata, jsonSerializerOptions);
            }
            // mode uses the same flag-and-null guard and ToJsonValue mapping as channel.
            if (createCheckoutSessionResponse._ModeOption.IsSet && createCheckoutSessionResponse.Mode != null)
            {
                string? modeRawValue = CreateCheckoutSessionResponse.ModeEnum.ToJsonValue(createCheckoutSessionResponse._ModeOption.Value!.Value);
                writer.WriteString("mode", modeRawValue);
            }
            if (createCheckoutSessionResponse._MpiDataOption.IsSet)
            {
                writer.WritePropertyName("mpiData");
                JsonSerializer.Serialize(writer, createCheckoutSessionResponse.MpiData, jsonSerializerOptions);
            }
            if (createCheckoutSessionResponse._PlatformChargebackLogicOption.IsSet)
            {
                writer.WritePropertyName("platformChargebackLogic");
                JsonSerializer.Serialize(writer, createCheckoutSessionResponse.PlatformChargebackLogic, jsonSerializerOptions);
            }
            if (createCheckoutSessionResponse._RecurringExpiryOption.IsSet)
                if (createCheckoutSessionResponse.RecurringExpiry != null)
                    writer.WriteString("recurringExpiry", createCheckoutSessionResponse.RecurringExpiry);

            if (createCheckoutSessionResponse._RecurringFrequencyOption.IsSet)
                if (createCheckoutSessionResponse.RecurringFrequency != null)
                    writer.WriteString("recurringFrequency", createCheckoutSessionResponse.RecurringFrequency);

            // recurringProcessingModel is written through ToJsonValue under the same flag-and-null
            // guard as the other enum fields.
            if (createCheckoutSessionResponse._RecurringProcessingModelOption.IsSet && createCheckoutSessionResponse.RecurringProcessingModel != null)
            {
                string? recurringProcessingModelRawValue = CreateCheckoutSessionResponse.RecurringProcessingModelEnum.ToJsonValue(createCheckoutSessionResponse._RecurringProcessingModelOption.Value!.Value);
                writer.WriteString("recurringProcessingModel", recurringProcessingModelRawValue);
            }
            if (createCheckoutSessionResponse._RedirectFromIssuerMethodOption.IsSet)
                if (createCheckoutSessionResponse.RedirectFromIssuerMethod != null)
                    writer.WriteString("redirectFromIssuerMethod", createCheckoutSessionResponse.RedirectFromIssuerMethod);

            if (createCheckoutSessionResponse._RedirectToIssuerMethodOption.IsSet)
                if (createCheckoutSessionResponse.RedirectToIssuerMethod != null)
                    writer.WriteString("redirectToIssuerMethod", createCheckoutSessionResponse.RedirectToIssuerMethod);

            if (createCheckoutSessionResponse._RiskDataOption.IsSet)
            {
                writer.WritePropertyName("riskData");
                JsonSerializer.Serialize(writer, createCheckoutSessionResponse.RiskData, jsonSerializerOptions);
            }
            if (createCheckoutSessionResponse._SessionDataOption.IsSet)
                if (createCheckoutSessionResponse.SessionData != null)
                    writer.WriteString("sessionData", createCheckoutSessionResponse.SessionData);

            if (createCheckoutSessionResponse._ShopperEmailOption.IsSet)
                if (createCheckoutSessionResponse.ShopperEmail != null)
                    writer.WriteString("shopperEmail", createCheckoutSessionResponse.ShopperEmail);

            if (createCheckoutSessionResponse._ShopperIPOption.IsSet)
                if (createCheckoutSessionResponse.ShopperIP != null)
                    writer.WriteString("shopperIP", createCheckoutSessionResponse.ShopperIP);

            if (createCheckoutSessionResponse._ShopperInteractionOption.IsSet && createCheckoutSessionResponse.ShopperInteraction != null)
            {
                string? shopperInteractionRawValue = CreateCheckoutSessionResponse.ShopperInteractionEnum.ToJsonValue(createCheckoutSessionResponse._ShopperInteractionOption.Value!.Value);
                writer.WriteString("shopperInteraction", shopperInteractionRawValue);
            }
            if (createCheckoutSessionResponse._ShopperLocaleOption.IsSet)
                if (createCheckoutSessionResponse.ShopperLocale != null)
                    writer.WriteString("shopperLocale", createCheckoutSessionResponse.ShopperLocale);

            if (createCheckoutSessionResponse._ShopperNameOption.IsSet)
            {
                writer.WritePropertyName("shopperName");
                JsonSerializer.Serialize(writer, createCheckoutSessionResponse.ShopperName, jsonSerializerOptions);
            }
            if (createCheckoutSessionResponse._ShopperReferenceOption.IsSet)
                if (createCheckoutSessionResponse.ShopperReference != null)
                    writer.WriteString("shopperReference", createCheckoutSessionResponse.ShopperReference);

            if (createCheckoutSessionResponse._ShopperStatementOption.IsSet)
                if (createCheckoutSessionResponse.ShopperStatement != null)
                    writer.WriteString("shopperStatement", createCheckoutSessionResponse.ShopperStatement);

            if (createCheckoutSessionResponse._ShowInstallmentAmountOption.IsSet)
                if (createCheckoutSessionResponse._ShowInstallmentAmountOption.Value != null)
                    writer.WriteBoolean("showInstallmentAmount", createCheckoutSessionResponse._ShowInstallmentAmountOption.Value.Value);

            if (createCheckoutSessionResponse._ShowRemovePaymentMethodButtonOption.IsSet)
                if (createCheckoutSessionResponse._ShowRemovePaymentMethodButtonOption.Value != null)
                    writer.WriteBoolean("showRemovePaymentMethodButton", createCheckoutSessionResponse._ShowRemovePaymentMethodButtonOption.Value.Value);

            if (createCheckoutSessionResponse._SocialSecurityNumberOption.IsSet)
                if (createCheckoutSessionResponse.SocialSecurityNumber != null)
                    writer.WriteString("socialSecurityNumber", createCheckoutSessionResponse.SocialSecurityNumber);

            if (createCheckoutSessionResponse._SplitCardFundingSourcesOption.IsSet)
                if (createCheckoutSessionResponse._SplitCardFundingSourcesOption.Value != null)
                    writer.WriteBoolean("splitCardFundingSources", createCheckoutSessionResponse._SplitCardFundingSourcesOption.Value.Value);

            // splits follows the nested-object rule: a set flag with a null list writes the key
            // with a JSON null.
            if (createCheckoutSessionResponse._SplitsOption.IsSet)
            {
                writer.WritePropertyName("splits");
                JsonSerializer.Serialize(writer, createCheckoutSessionResponse.Splits, jsonSerializerOptions);
            }
            if (createCheckoutSessionResponse._StoreOption.IsSet)
                if (createCheckoutSessionResponse.Store != null)
                    writer.WriteString("store", createCheckoutSessionResponse.Store);

            // storeFiltrationMode follows the enum rule, so a set Option holding null writes
            // nothing.
            if (createCheckoutSessionResponse._StoreFiltrationModeOption.IsSet && createCheckoutSessionResponse.StoreFiltrationMode != null)
            {
                string? storeFiltrationModeRawValue = CreateCheckoutSessionResponse.StoreFiltrationModeEnum.ToJsonValue(createCheckoutSessionResponse._StoreFiltrationModeOption.Value!.Value);
                writer.WriteString("storeFiltrationMode", storeFiltrationModeRawValue);
            }
            if (createCheckoutSessionResponse._StorePaymentMethodOption.IsSet)
                if (createCheckoutSessionResponse._StorePaymentMethodOption.Value != null)
                    writer.WriteBoolean("storePaymentMethod", createCheckoutSessionResponse._StorePaymentMethodOption.Value.Value);

            // storePaymentMethodMode is a separate enum from the storePaymentMethod boolean above,
            // and each is guarded on its own.
            if (createCheckoutSessionResponse._StorePaymentMethodModeOption.IsSet && createCheckoutSessionResponse.StorePaymentMethodMode != null)
            {
                string? storePaymentMethodModeRawValue = CreateCheckoutSessionResponse.StorePaymentMethodModeEnum.ToJsonValue(createCheckoutSessionResponse._StorePaymentMethodModeOption.Value!.Value);
                writer.WriteString("storePaymentMethodMode", storePaymentMethodModeRawValue);
            }
            if (createCheckoutSessionResponse._TelephoneNumberOption.IsSet)
                if (createCheckoutSessionResponse.TelephoneNumber != null)
                    writer.WriteString("telephoneNumber", createCheckoutSessionResponse.TelephoneNumber);

            if (createCheckoutSessionResponse._ThemeIdOption.IsSet)
                if (createCheckoutSessionResponse.ThemeId != null)
                    writer.WriteString("themeId", createCheckoutSessionResponse.ThemeId);

            if (createCheckoutSessionResponse._ThirdPartyTokenRedundancyInfoOption.IsSet)
            {
                writer.WritePropertyName("thirdPartyTokenRedundancyInfo");
                JsonSerializer.Serialize(writer, createCheckoutSessionResponse.ThirdPartyTokenRedundancyInfo, jsonSerializerOptions);
            }
            if (createCheckoutSessionResponse._ThreeDS2RequestDataOption.IsSet)
            {
                writer.WritePropertyName("threeDS2RequestData");
                JsonSerializer.Serialize(writer, createCheckoutSessionResponse.ThreeDS2RequestData, jsonSerializerOptions);
            }
            if (createCheckoutSessionResponse._ThreeDSAuthenticationOnlyOption.IsSet)
                if (createCheckoutSessionResponse._ThreeDSAuthenticationOnlyOption.Value != null)
                    writer.WriteBoolean("threeDSAuthenticationOnly", createCheckoutSessionResponse._ThreeDSAuthenticationOnlyOption.Value.Value);

            if (createCheckoutSessionResponse._TrustedShopperOption.IsSet)
                if (createCheckoutSessionResponse._TrustedShopperOption.Value != null)
                    writer.WriteBoolean("trustedShopper", createCheckoutSessionResponse._TrustedShopperOption.Value.Value);

            // url is the last key. Output order is fixed by the order of these statements, not by
            // the order keys had on input, and Read does not depend on key order.
            if (createCheckoutSessionResponse._UrlOption.IsSet)
                if (createCheckoutSessionResponse.Url != null)
                    writer.WriteString("url", createCheckoutSessionResponse.Url);
        }
    }
}
