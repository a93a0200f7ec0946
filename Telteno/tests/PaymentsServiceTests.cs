/*
 * Runs PaymentsService against a RecordingHandler instead of the network. Each test sets the
 * status and JSON body the handler will answer with, then calls one payment endpoint. It then
 * checks the recorded request (method, full URL, API key header and exact body) and reads the
 * typed result for that status. xUnit builds a new class instance for every fact, so the handler
 * and its settings start fresh in each test. Within one test, a later status change applies to
 * later calls on the same service.
 */
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Telteno.Payment.Models;
using Telteno.Payment.Services;
using Xunit;

namespace Telteno.Tests
{
    public class PaymentsServiceTests
    {
        /// <summary>
        /// RecordingHandler.Create gives the HttpClient no BaseAddress, so the service must build
        /// this absolute prefix itself.
        /// </summary>
        private const string Base = "https://pal-test.telteno.com/pal/servlet/Payment/v68";
        private readonly RecordingHandler handler = new RecordingHandler();

        /// <summary>
        /// Builds a new service over the shared handler. The lambda only forwards the six
        /// dependencies Create supplies, with PaymentsService as the logger category.
        /// </summary>
        private PaymentsService Payments() => handler.Create<PaymentsService, PaymentsService>((o, l, f, c, j, k) => new PaymentsService(o, l, f, c, j, k));

        /// <summary>
        /// Checks only the last request, because the handler keeps just one. It must therefore run
        /// before the test sends another request.
        /// </summary>
        private void AssertPost(string path, string body)
        {
            Assert.Equal(HttpMethod.Post, handler.Request!.Method);
            Assert.Equal(Base + path, handler.Request.RequestUri!.AbsoluteUri);
            // The expected key is the ApiKey that RecordingHandler.Create puts in the options.
            Assert.Equal("test-key", handler.Header("X-API-Key"));
            // An exact string comparison, so property names, their order and any fields left out
            // must all match the serializer output.
            Assert.Equal(body, handler.RequestBody);
        }

        private static PaymentRequest Request() => new PaymentRequest
        {
            Amount = new Amount { Currency = "EUR", Value = 2500 },
            Card = new Card { Number = "4111111111111111", ExpiryMonth = "03", ExpiryYear = "2030", Cvc = "737", HolderName = "J K" },
            MerchantAccount = "M",
            Reference = "R1",
        };

        /// <summary>
        /// The expected serialization of Request(). The 3ds2 test reuses it because it copies the
        /// same amount, card, account and reference into its request.
        /// </summary>
        private const string RequestJson = """{"amount":{"currency":"EUR","value":2500},"card":{"number":"4111111111111111","expiryMonth":"03","expiryYear":"2030","cvc":"737","holderName":"J K"},"merchantAccount":"M","reference":"R1"}""";

        [Fact]
        public async Task Authorise_PostsThePayment_AndReadsTheResult()
        {
            handler.Body = """{"pspReference":"PSP1","resultCode":"Authorised","authCode":"123456"}""";

            // Ok() gives the typed success body. The null-forgiving operator states that a 200
            // answer must produce one.
            var result = (await Payments().AuthoriseAsync(Request())).Ok()!;

            AssertPost("/authorise", RequestJson);
            Assert.Equal(("PSP1", "Authorised", "123456"), (result.PspReference, result.ResultCode, result.AuthCode));
        }

        [Fact]
        public async Task Authorise3d_PostsTheMd_AndReadsUnauthorized()
        {
            handler.Status = HttpStatusCode.Unauthorized;
            handler.Body = """{"status":401,"errorCode":"000","message":"HTTP Status Response - Unauthorized","errorType":"security"}""";

            var response = await Payments().Authorise3dAsync(new PaymentRequest3d { MerchantAccount = "M", Md = "md1", PaResponse = "pa" });

            AssertPost("/authorise3d", """{"merchantAccount":"M","md":"md1","paResponse":"pa"}""");
            // Proves the 401 body is parsed into the unauthorized error model rather than just
            // flagged by status.
            Assert.True(response.TryDeserializeUnauthorizedResponse(out var error));
            Assert.Equal("security", error!.ErrorType);
        }

        [Fact]
        public async Task Authorise3ds2_PostsThePayment_AndReadsBadRequest()
        {
            handler.Status = HttpStatusCode.BadRequest;
            handler.Body = """{"status":400,"errorCode":"101","message":"Invalid card number"}""";
            var request = Request();

            // Amount and Card are taken from Request() so that this request serializes to the same
            // RequestJson.
            var response = await Payments().Authorise3ds2Async(new PaymentRequest3ds2 { Amount = request.Amount, Card = request.Card, MerchantAccount = "M", Reference = "R1" });

            AssertPost("/authorise3ds2", RequestJson);
            Assert.Equal("101", response.BadRequest()!.ErrorCode);
            // For a 400 answer Ok() yields null, so each accessor reads the body only for its own
            // status.
            Assert.Null(response.Ok());
        }

        [Fact]
        public async Task GetAuthenticationResult_ReadsTheResult_AndForbidden()
        {
            handler.Body = """{"pspReference":"PSP1","authenticationResult":"Authenticated"}""";
            var service = Payments();

            var result = (await service.GetAuthenticationResultAsync(new AuthenticationResultRequest { MerchantAccount = "M", PspReference = "PSP1" })).Ok()!;
            AssertPost("/getAuthenticationResult", """{"merchantAccount":"M","pspReference":"PSP1"}""");
            Assert.Equal("Authenticated", result.AuthenticationResult);

            // Same service, and the body is still the earlier success JSON. IsForbidden is still
            // expected to be true, so only the new 403 status drives it. The empty request is
            // never checked.
            handler.Status = HttpStatusCode.Forbidden;
            Assert.True((await service.GetAuthenticationResultAsync(new AuthenticationResultRequest())).IsForbidden);
        }

        [Fact]
        public async Task Retrieve3ds2Result_ReadsTheStatus_AndInternalServerError()
        {
            handler.Body = """{"pspReference":"PSP1","transStatus":"Y"}""";
            var service = Payments();

            var result = (await service.Retrieve3ds2ResultAsync(new ThreeDS2ResultRequest { MerchantAccount = "M", PspReference = "PSP1" })).Ok()!;
            AssertPost("/retrieve3ds2Result", """{"merchantAccount":"M","pspReference":"PSP1"}""");
            Assert.Equal("Y", result.TransStatus);

            handler.Status = HttpStatusCode.InternalServerError;
            handler.Body = """{"status":500,"errorCode":"905","message":"Payment details are not supported"}""";
            // The 500 body is read through InternalServerError(), which exposes the errorCode.
            Assert.Equal("905", (await service.Retrieve3ds2ResultAsync(new ThreeDS2ResultRequest())).InternalServerError()!.ErrorCode);
        }
    }
}
