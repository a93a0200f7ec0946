/*
 * Round-trips model JSON through System.Text.Json. Each document is read into its model type and
 * written back, and the output must match the input character for character. So property order,
 * left-out optional fields, date and time formats and unlisted string values all have to survive.
 * Two further tests check that only set optional fields are written, and that a JSON string where
 * an object belongs is rejected.
 */
using System;
using System.Text.Encodings.Web;
using System.Text.Json;
using Telteno.BalancePlatform.Models;
using Telteno.Checkout.Models;
using Telteno.ConfigurationWebhooks.Models;
using Telteno.Payment.Models;
using Telteno.RelayedAuthorizationWebhooks.Models;
using Telteno.TransferWebhooks.Models;
using Telteno.Transfers.Models;
using Xunit;

namespace Telteno.Tests
{
    public class JsonConverterTests
    {
        /// <summary>
        /// The default encoder writes characters such as + and quotes inside strings as numeric
        /// escapes. That would break the exact comparison on offsets like +00:00 and on the
        /// embedded JSON in the forward request body; relaxed escaping writes them as given.
        /// </summary>
        private static readonly JsonSerializerOptions Options = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        /// <summary>
        /// Each document sets required and optional fields, unlisted enum values and nested
        /// objects, and leaves other optional fields out; read and written again it comes back the same.
        /// </summary>
        [Theory]
        [InlineData(typeof(PaymentInstrumentInfo), """{"balanceAccountId":"BA1","issuingCountryCode":"NL","type":"card","card":{"formFactor":"virtual","cardholderName":"Sam"},"reference":"r1","status":"active","statusReason":"newReason"}""")]
        [InlineData(typeof(PaymentInstrumentRequirement), """{"description":"d","issuingCountryCodes":["NL","BE"],"onlyForCrossBalancePlatform":true,"paymentInstrumentType":"card","type":"paymentInstrumentRequirement"}""")]
        [InlineData(typeof(BalancePlatformConfigurations), """{"balancePlatformPayoutSchedules":[{"balancePlatformId":"BP1","createdAt":"2026-01-02T03:04:05.0000000+00:00","payoutScheduleDescription":"daily","userSettlementDelay":1,"userSettlementTime":"06:30:00","enabled":true,"maxPayoutAmount":1000}]}""")]
        [InlineData(typeof(CheckoutOutgoingForwardRequest), """{"body":"{\"a\":1}","httpMethod":"post","credentials":"c","headers":{"X-A":"b"},"urlSuffix":"/pay"}""")]
        [InlineData(typeof(CreateCheckoutSessionResponse), """{"amount":{"currency":"EUR","value":1000},"expiresAt":"2026-12-14T10:00:00.0000000+00:00","id":"CS1","merchantAccount":"M","reference":"R","returnUrl":"https://shop.example/return","accountInfo":{"accountAgeIndicator":"notApplicable"},"channel":"Web","enableOneClick":true,"installmentOptions":{"card":{"values":[3,6]}},"lineItems":[{"id":"L1","quantity":2}],"mode":"embedded","riskData":{"clientData":"x"},"storeFiltrationMode":"inclusive"}""")]
        [InlineData(typeof(AccountPayoutAutoApplicationWebhookData), """{"balanceAccountId":"BA1","balancePlatform":"BP","reason":"auto"}""")]
        [InlineData(typeof(AccountPayoutConfigWebhookData), """{"balanceAccountId":"BA1","currency":"EUR","enabled":false,"frequencyValue":2,"maxPayoutAmount":5000}""")]
        [InlineData(typeof(DeviceRenderOptions), """{"sdkInterface":"native","sdkUiType":["multiSelect","otherHtml"]}""")]
        [InlineData(typeof(DonationRequest), """{"donationAccount":"D","merchantAccount":"M","modificationAmount":{"currency":"EUR","value":500},"platformChargebackLogic":{"behavior":"deductFromOneBalanceAccount"},"reference":"r"}""")]
        [InlineData(typeof(ExternalPlatform), """{"integrator":"i","name":"n","version":"1.0"}""")]
        [InlineData(typeof(BulkAddress), """{"country":"NL","city":"Amsterdam","postalCode":"1011","street":"Main"}""")]
        [InlineData(typeof(MerchantData), """{"acquirerId":"A1","mcc":"5411","merchantId":"M1","nameLocation":{"city":"Utrecht","name":"Shop"},"postalCode":"3511"}""")]
        [InlineData(typeof(MerchantPurchaseData), """{"airline":{"legs":[{"from":"AMS"}]},"lodging":[{"checkInDate":"2026-01-01","numberOfNights":2}],"type":"merchantPurchaseData"}""")]
        [InlineData(typeof(TransferDataTracking), """{"type":"confirmation","status":"credited"}""")]
        [InlineData(typeof(TransferDataTracking), """{"type":"estimation","estimatedArrivalTime":"2026-12-15T10:00:00+01:00"}""")]
        [InlineData(typeof(TransferDataTracking), """{"type":"internalReview","reason":"x","status":{"code":1}}""")]
        [InlineData(typeof(TransferDataTracing), """{"type":"ukFps","endToEndId":"E2E"}""")]
        [InlineData(typeof(TransferDataTracing), """{"type":"usAch","traceNumber":"123"}""")]
        [InlineData(typeof(TransferDataCategoryData), """{"type":"bank","priority":"fast"}""")]
        [InlineData(typeof(TransferDataCategoryData), """{"type":"internal","modificationPspReference":"P1"}""")]
        [InlineData(typeof(TransferDataCategoryData), """{"type":"issuedCard","panEntryMode":"chip","relayedAuthorisationData":{"metadata":{"k":"v"}}}""")]
        [InlineData(typeof(TransferDataCategoryData), """{"type":"platformPayment","platformPaymentType":"Remainder"}""")]
        public void ReadThenWrite_GivesBackTheSameJson(Type type, string json)
        {
            // The non-generic overload takes the model type at run time, since InlineData passes
            // it as a Type value. The same Options are used for reading and writing, so escaping
            // matches both ways.
            var model = JsonSerializer.Deserialize(json, type, Options);

            // Several documents for one type differ in their type value and carry different
            // fields, so each variant has to read and write its own fields. The estimation
            // document, for one, must keep its +01:00 offset instead of converting it.
            Assert.Equal(json, JsonSerializer.Serialize(model, type, Options));
        }

        [Fact]
        public void OptionalFieldsSetInCode_AreWritten_AbsentOnesAreNot()
        {
            var data = new AccountPayoutAutoApplicationWebhookData { Reason = "manual" };

            // Default options here; the output holds reason alone, so unset optional members are
            // left out rather than written as null.
            Assert.Equal("""{"reason":"manual"}""", JsonSerializer.Serialize(data));
        }

        [Theory]
        [InlineData(typeof(PaymentInstrumentInfo))]
        [InlineData(typeof(CreateCheckoutSessionResponse))]
        [InlineData(typeof(DeviceRenderOptions))]
        [InlineData(typeof(MerchantPurchaseData))]
        [InlineData(typeof(TransferDataCategoryData))]
        [InlineData(typeof(IssuedCard))]
        public void WrongStartToken_Throws(Type type)
        {
            // A bare JSON string where an object is expected must fail with JsonException for each
            // listed type, not yield null or an empty model. Default options suffice, since
            // nothing is written.
            Assert.Throws<JsonException>(() => JsonSerializer.Deserialize("\"text\"", type));
        }
    }
}
