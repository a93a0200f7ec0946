/*
 * Each test builds a fresh events object for one service and subscribes two handlers: the success
 * handler stores the response in answered, and the error handler stores the exception in failed.
 * It passes the events into the service it creates through the RecordingHandler, sets the canned
 * answer and calls the operation. It then checks method, absolute URL, API key, exact body and the
 * typed result. answered and failed live on the test instance, which xUnit recreates for each
 * test, so nothing carries over. AssertFailureIsReported runs last because the Failure it sets
 * stays on the handler.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;
using Telteno.BalancePlatform.Models;
using Telteno.BalancePlatform.Services;
using Telteno.Core.Client;
using Telteno.LegalEntityManagement.Models;
using Telteno.LegalEntityManagement.Services;
using Telteno.Management.Models;
using Telteno.Management.Services;
using Telteno.Transfers.Models;
using Telteno.Transfers.Services;
using Xunit;

namespace Telteno.Tests
{
    /// <summary>
    /// Per service: one operation's method, URL, body, success event and typed result, and a
    /// transport failure that raises its error event and is rethrown.
    /// </summary>
    public class OperationServicesTests
    {
        private readonly RecordingHandler handler = new RecordingHandler();
        /// <summary>
        /// Set only by the success handler a test subscribes. It is compared by reference with the
        /// returned response, so the event must pass that same object.
        /// </summary>
        private ApiResponse? answered;
        /// <summary>
        /// Set only by the subscribed error handler; it stays null until a transport failure is
        /// raised.
        /// </summary>
        private Exception? failed;

        /// <summary>
        /// body is the raw request text; pass null for requests expected to send no content, such
        /// as the DELETE and the cancel POST. Unlike the capital tests, the Accept header is not
        /// checked here.
        /// </summary>
        private void AssertRequest(HttpMethod method, string url, string? body)
        {
            Assert.Equal(method, handler.Request!.Method);
            Assert.Equal(url, handler.Request.RequestUri!.AbsoluteUri);
            Assert.Equal("test-key", handler.Header("X-API-Key"));
            Assert.Equal(body, handler.RequestBody);
        }

        /// <summary>
        /// Sets Failure so the next call throws instead of answering. The awaited call must rethrow
        /// the same exception instance that its error event received.
        /// </summary>
        private async Task AssertFailureIsReported(Func<Task> call)
        {
            handler.Failure = new HttpRequestException("down");
            var thrown = await Assert.ThrowsAsync<HttpRequestException>(call);
            Assert.Same(thrown, failed);
        }

        [Fact]
        public async Task TransactionRules_Update()
        {
            var events = new TransactionRulesServiceEvents();
            events.OnUpdateTransactionRule += (_, e) => answered = e.ApiResponse;
            events.OnErrorUpdateTransactionRule += (_, e) => failed = e.Exception;
            var service = handler.Create<TransactionRulesService, TransactionRulesService>((o, l, f, c, j, k) => new TransactionRulesService(o, l, f, c, j, k, events));
            handler.Body = """{"id":"TR 1","status":"inactive"}""";
            // status is given through AdditionalProperties as a JsonElement and must come out as
            // an ordinary property after id, as the expected body shows.
            var rule = new TransactionRule { Id = "TR 1", AdditionalProperties = { ["status"] = JsonSerializer.SerializeToElement("inactive") } };

            var response = await service.UpdateTransactionRuleAsync("TR 1", rule);

            // The space in the rule id is escaped as %20 in the path, while the body keeps TR 1 as
            // it is.
            AssertRequest(HttpMethod.Patch, "https://balanceplatform-api-test.telteno.com/balancePlatform/v1/transactionRules/TR%201", """{"id":"TR 1","status":"inactive"}""");
            Assert.Same(response, answered);
            // The response's status is likewise read back from AdditionalProperties.
            Assert.Equal("inactive", response.Ok()!.AdditionalProperties["status"].GetString());
            await AssertFailureIsReported(() => service.UpdateTransactionRuleAsync("TR 1", rule));
        }

        [Fact]
        public async Task Balances_DeleteWebhookSetting_HasNoBody()
        {
            var events = new BalancesServiceEvents();
            events.OnDeleteWebhookSetting += (_, e) => answered = e.ApiResponse;
            events.OnErrorDeleteWebhookSetting += (_, e) => failed = e.Exception;
            var service = handler.Create<BalancesService, BalancesService>((o, l, f, c, j, k) => new BalancesService(o, l, f, c, j, k, events));
            // A 204 with an empty body leaves nothing to read, so only IsNoContent is checked.
            handler.Status = HttpStatusCode.NoContent;
            handler.Body = "";

            var response = await service.DeleteWebhookSettingAsync("BP1", "WH1", "S1");

            // DELETE carries three ids in the path and no body, hence null.
            AssertRequest(HttpMethod.Delete, "https://balanceplatform-api-test.telteno.com/balancePlatform/v1/balancePlatforms/BP1/webhooks/WH1/settings/S1", null);
            Assert.Same(response, answered);
            Assert.True(response.IsNoContent);
            await AssertFailureIsReported(() => service.DeleteWebhookSettingAsync("BP1", "WH1", "S1"));
        }

        [Fact]
        public async Task AuthorizedCardUsers_GetAll_AndNotFound()
        {
            var events = new AuthorizedCardUsersServiceEvents();
            events.OnGetAllAuthorisedCardUsers += (_, e) => answered = e.ApiResponse;
            events.OnErrorGetAllAuthorisedCardUsers += (_, e) => failed = e.Exception;
            var service = handler.Create<AuthorizedCardUsersService, AuthorizedCardUsersService>((o, l, f, c, j, k) => new AuthorizedCardUsersService(o, l, f, c, j, k, events));
            handler.Body = """{"legalEntityIds":["LE1"]}""";

            var response = await service.GetAllAuthorisedCardUsersAsync("BA1", "SW1");

            AssertRequest(HttpMethod.Get, "https://balanceplatform-api-test.telteno.com/balancePlatform/v1/balanceAccounts/BA1/sweeps/SW1/authorisedCardUsers", null);
            Assert.Same(response, answered);
            // legalEntityIds comes back as an array JsonElement; indexing it gives the first id.
            Assert.Equal("LE1", response.Ok()!.AdditionalProperties["legalEntityIds"][0].GetString());
            // The same call again, this time with a 404 problem body that is read through
            // NotFound().
            handler.Status = HttpStatusCode.NotFound;
            handler.Body = """{"status":404,"detail":"No sweep"}""";
            Assert.Equal("No sweep", (await service.GetAllAuthorisedCardUsersAsync("BA1", "SW1")).NotFound()!.Detail);
            await AssertFailureIsReported(() => service.GetAllAuthorisedCardUsersAsync("BA1", "SW1"));
        }

        [Fact]
        public async Task Transfers_GetAllByBalanceAccount_AndApprove()
        {
            var events = new TransfersServiceEvents();
            events.OnGetAllTransfers += (_, e) => answered = e.ApiResponse;
            // The error handler belongs to ApproveInitiatedTransfers, not GetAllTransfers, because
            // the failure check at the end calls the approve operation.
            events.OnErrorApproveInitiatedTransfers += (_, e) => failed = e.Exception;
            var service = handler.Create<TransfersService, TransfersService>((o, l, f, c, j, k) => new TransfersService(o, l, f, c, j, k, events));
            handler.Body = """{"data":[{"id":"TF1","amount":{"value":5}}]}""";

            var response = await service.GetAllTransfersAsync("BA 1");

            // balanceAccountId goes into the query, with its space escaped as %20.
            AssertRequest(HttpMethod.Get, "https://balanceplatform-api-test.telteno.com/transfers/v1/transfers?balanceAccountId=BA%201", null);
            Assert.Same(response, answered);
            Assert.Equal("TF1", response.Ok()!.Data![0].Id);
            // The list body is still set, but for the 204 only IsNoContent is checked.
            handler.Status = HttpStatusCode.NoContent;
            Assert.True((await service.ApproveInitiatedTransfersAsync(new TransferIds { Ids = new List<string> { "TF1" } })).IsNoContent);
            // AssertRequest now reads the approve request; the Ids member is written under the
            // name transferIds.
            AssertRequest(HttpMethod.Post, "https://balanceplatform-api-test.telteno.com/transfers/v1/transfers/approve", """{"transferIds":["TF1"]}""");
            // An empty TransferIds is enough, since only the thrown exception matters here.
            await AssertFailureIsReported(() => service.ApproveInitiatedTransfersAsync(new TransferIds()));
        }

        [Fact]
        public async Task Documents_Upload()
        {
            var events = new DocumentsServiceEvents();
            events.OnUploadDocumentForVerificationChecks += (_, e) => answered = e.ApiResponse;
            events.OnErrorUploadDocumentForVerificationChecks += (_, e) => failed = e.Exception;
            var service = handler.Create<DocumentsService, DocumentsService>((o, l, f, c, j, k) => new DocumentsService(o, l, f, c, j, k, events));
            handler.Body = """{"id":"DO1","type":"passport"}""";
            // Id is left unset, and the expected body below shows it written as null before the
            // extra type property. The webhook data model in the JSON tests, by contrast, leaves
            // unset members out.
            var document = new Document { AdditionalProperties = { ["type"] = JsonSerializer.SerializeToElement("passport") } };

            var response = await service.UploadDocumentForVerificationChecksAsync(document);

            // Legal entity operations use a different host and base path from the balance platform
            // ones.
            AssertRequest(HttpMethod.Post, "https://legalentity-api-test.telteno.com/legalEntityManagement/v1/documents", """{"id":null,"type":"passport"}""");
            Assert.Same(response, answered);
            Assert.Equal("DO1", response.Ok()!.Id);
            await AssertFailureIsReported(() => service.UploadDocumentForVerificationChecksAsync(document));
        }

        [Fact]
        public async Task TransferInstruments_Get()
        {
            var events = new TransferInstrumentsServiceEvents();
            events.OnGetTransferInstrument += (_, e) => answered = e.ApiResponse;
            events.OnErrorGetTransferInstrument += (_, e) => failed = e.Exception;
            var service = handler.Create<TransferInstrumentsService, TransferInstrumentsService>((o, l, f, c, j, k) => new TransferInstrumentsService(o, l, f, c, j, k, events));
            handler.Body = """{"id":"TI/1","bankAccount":{"iban":"NL00"}}""";

            var response = await service.GetTransferInstrumentAsync("TI/1");

            // The slash in the instrument id is escaped as %2F so it stays one path segment.
            AssertRequest(HttpMethod.Get, "https://legalentity-api-test.telteno.com/legalEntityManagement/v1/transferInstruments/TI%2F1", null);
            Assert.Same(response, answered);
            // bankAccount arrives as a nested JsonElement, so GetProperty reaches its iban.
            Assert.Equal("NL00", response.Ok()!.AdditionalProperties["bankAccount"].GetProperty("iban").GetString());
            await AssertFailureIsReported(() => service.GetTransferInstrumentAsync("TI/1"));
        }

        [Fact]
        public async Task TerminalSettingsCompanyLevel_UpdateLogo()
        {
            var events = new TerminalSettingsCompanyLevelServiceEvents();
            events.OnUpdateTerminalLogo += (_, e) => answered = e.ApiResponse;
            events.OnErrorUpdateTerminalLogo += (_, e) => failed = e.Exception;
            var service = handler.Create<TerminalSettingsCompanyLevelService, TerminalSettingsCompanyLevelService>((o, l, f, c, j, k) => new TerminalSettingsCompanyLevelService(o, l, f, c, j, k, events));
            handler.Body = """{"data":"aGVsbG8="}""";
            // The data string is passed through as an opaque value; request and response must
            // carry it unchanged.
            var logo = new Logo { AdditionalProperties = { ["data"] = JsonSerializer.SerializeToElement("aGVsbG8=") } };

            var response = await service.UpdateTerminalLogoAsync("C1", "T1", logo);

            // T1 goes into the model query parameter rather than the path, and the management host
            // differs from the other areas.
            AssertRequest(HttpMethod.Patch, "https://management-test.telteno.com/management/v1/companies/C1/terminalLogos?model=T1", """{"data":"aGVsbG8="}""");
            Assert.Same(response, answered);
            Assert.Equal("aGVsbG8=", response.Ok()!.AdditionalProperties["data"].GetString());
            await AssertFailureIsReported(() => service.UpdateTerminalLogoAsync("C1", "T1", logo));
        }

        [Fact]
        public async Task TerminalOrdersMerchantLevel_CancelOrder()
        {
            var events = new TerminalOrdersMerchantLevelServiceEvents();
            events.OnCancelOrder += (_, e) => answered = e.ApiResponse;
            events.OnErrorCancelOrder += (_, e) => failed = e.Exception;
            var service = handler.Create<TerminalOrdersMerchantLevelService, TerminalOrdersMerchantLevelService>((o, l, f, c, j, k) => new TerminalOrdersMerchantLevelService(o, l, f, c, j, k, events));
            handler.Body = """{"id":"TO1","status":"Cancelled"}""";

            var response = await service.CancelOrderAsync("M1", "TO1");

            // Cancel is a POST with both ids in the path and no body, hence null.
            AssertRequest(HttpMethod.Post, "https://management-test.telteno.com/management/v1/merchants/M1/terminalOrders/TO1/cancel", null);
            Assert.Same(response, answered);
            Assert.Equal("Cancelled", response.Ok()!.AdditionalProperties["status"].GetString());
            await AssertFailureIsReported(() => service.CancelOrderAsync("M1", "TO1"));
        }
    }
}
