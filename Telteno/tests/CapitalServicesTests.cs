/*
 * Runs the grant, grant account and grant offer services against a RecordingHandler. Each test
 * sets the status, body or failure the handler answers with, calls one operation, then checks the
 * captured request and the typed result. xUnit makes a new instance per test, so handler and
 * events start clean. Within one test, though, the handler keeps its earlier settings across
 * calls.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Telteno.Capital.Models;
using Telteno.Capital.Services;
using Telteno.Core.Client;
using Xunit;

namespace Telteno.Tests
{
    public class CapitalServicesTests
    {
        /// <summary>
        /// Prefix of every expected capital URL; tests append the path, so each one compares the
        /// full absolute address.
        /// </summary>
        private const string Base = "https://balanceplatform-api-test.telteno.com/capital/v1";
        private readonly RecordingHandler handler = new RecordingHandler();
        /// <summary>
        /// Shared with every GrantsService that Grants() builds, so a handler subscribed in a test
        /// sees events from any service that test creates.
        /// </summary>
        private readonly GrantsServiceEvents events = new GrantsServiceEvents();

        /// <summary>
        /// Builds a new GrantsService on each call, passing the six values from Create straight to
        /// the constructor and adding the shared events.
        /// </summary>
        private GrantsService Grants() => handler.Create<GrantsService, GrantsService>((o, l, f, c, j, k) => new GrantsService(o, l, f, c, j, k, events));

        /// <summary>
        /// AbsoluteUri keeps percent-escapes, so escaped ids and query values are compared exactly
        /// as sent; both headers are expected on every request.
        /// </summary>
        private void AssertRequest(HttpMethod method, string url)
        {
            Assert.Equal(method, handler.Request!.Method);
            Assert.Equal(url, handler.Request.RequestUri!.AbsoluteUri);
            Assert.Equal("test-key", handler.Header("X-API-Key"));
            Assert.Equal("application/json", handler.Header("Accept"));
        }

        [Fact]
        public async Task GetAllGrantDisbursements_EscapesTheId_AndReadsTheList()
        {
            // The grant id holds a slash, which must go out as %2F so it stays one path segment
            // instead of adding a level.
            handler.Body = """{"disbursements":[{"id":"D1","grantId":"a/b","amount":{"currency":"EUR","value":500},"status":"Pending"}]}""";

            var response = await Grants().GetAllGrantDisbursementsAsync("a/b");

            AssertRequest(HttpMethod.Get, Base + "/grants/a%2Fb/disbursements");
            var disbursement = response.Ok()!.DisbursementList![0];
            Assert.Equal(("D1", 500L, "Pending"), (disbursement.Id, disbursement.Amount!.Value, disbursement.Status));
        }

        [Fact]
        public async Task GetAllGrants_SendsTheCounterpartyQuery_AndReadsNotFound()
        {
            handler.Status = HttpStatusCode.NotFound;
            // A problem body with a 404: Ok() must give null, while the not-found reader still
            // parses the error fields.
            handler.Body = """{"title":"Not found","status":404,"detail":"No account holder","errorCode":"30_001"}""";

            var response = await Grants().GetAllGrantsAsync("AH 1&2");

            // The space and the ampersand are escaped in the query; an unescaped & would split the
            // id into a second parameter.
            AssertRequest(HttpMethod.Get, Base + "/grants?counterpartyAccountHolderId=AH%201%262");
            Assert.Null(response.Ok());
            Assert.True(response.TryDeserializeNotFoundResponse(out var error));
            Assert.Equal(("30_001", 404), (error!.ErrorCode, error.Status));
        }

        [Fact]
        public async Task GetGrant_ReadsTheGrant()
        {
            handler.Body = """{"id":"G1","grantAccountId":"GA-1","grantOfferId":"GO-1","counterparty":{"accountHolderId":"AH-1"},"amount":{"currency":"EUR","value":1000},"status":"Active"}""";

            var grant = (await Grants().GetGrantAsync("G1")).Ok()!;

            AssertRequest(HttpMethod.Get, Base + "/grants/G1");
            Assert.Equal(("GA-1", "GO-1", "AH-1", "Active"), (grant.GrantAccountId, grant.GrantOfferId, grant.Counterparty!.AccountHolderId, grant.Status));
        }

        [Fact]
        public async Task GetGrantDisbursement_PutsBothIdsInThePath()
        {
            handler.Body = """{"id":"D 1","grantId":"G1"}""";

            // Only the disbursement id needs escaping here: its space becomes %20 in the last
            // segment, while G1 passes unchanged.
            var response = await Grants().GetGrantDisbursementAsync("G1", "D 1");

            AssertRequest(HttpMethod.Get, Base + "/grants/G1/disbursements/D%201");
            Assert.True(response.TryDeserializeOkResponse(out var disbursement));
            Assert.Equal("G1", disbursement!.GrantId);
        }

        [Fact]
        public async Task RequestGrant_PostsTheJsonBody_AndReadsUnprocessableContent()
        {
            handler.Status = HttpStatusCode.UnprocessableEntity;
            handler.Body = """{"title":"Invalid","status":422,"detail":"Unknown offer"}""";

            // Only the two set fields may appear in the body. Unset optional properties must be
            // left out, and property order matters because the comparison is on the raw string.
            var response = await Grants().RequestGrantAsync(new GrantInfo { GrantAccountId = "GA-1", GrantOfferId = "GO-9" });

            AssertRequest(HttpMethod.Post, Base + "/grants");
            Assert.Equal("""{"grantAccountId":"GA-1","grantOfferId":"GO-9"}""", handler.RequestBody);
            Assert.Equal("application/json", handler.Request!.Content!.Headers.ContentType!.MediaType);
            Assert.Equal("telteno-dotnet-api-library", handler.Header("telteno-library-name"));
            // A 422 is not OK, yet its problem body can still be read through
            // UnprocessableContent().
            Assert.False(response.IsOk);
            Assert.Equal("Unknown offer", response.UnprocessableContent()!.Detail);
        }

        [Fact]
        public async Task UpdateGrantDisbursement_PatchesTheAmount()
        {
            handler.Body = """{"id":"D1","grantId":"G1","amount":{"currency":"EUR","value":300}}""";

            // The PATCH body must hold only amount, the one property set on the update model.
            var response = await Grants().UpdateGrantDisbursementAsync("G1", "D1", new DisbursementInfoUpdate { Amount = new Amount { Currency = "EUR", Value = 300 } });

            AssertRequest(HttpMethod.Patch, Base + "/grants/G1/disbursements/D1");
            Assert.Equal("""{"amount":{"currency":"EUR","value":300}}""", handler.RequestBody);
            Assert.Equal(300, response.Ok()!.Amount!.Value);
        }

        [Fact]
        public async Task Events_SuccessOnAnErrorStatus_ErrorAndRethrowOnATransportFailure()
        {
            ApiResponse? answered = null;
            Exception? failed = null;
            // OnGetGrant fires for a 500 too, because an error status still comes back as a
            // response; only a thrown failure reaches OnErrorGetGrant.
            events.OnGetGrant += (_, e) => answered = e.ApiResponse;
            events.OnErrorGetGrant += (_, e) => failed = e.Exception;
            handler.Status = HttpStatusCode.InternalServerError;

            await Grants().GetGrantAsync("G1");
            Assert.Equal(HttpStatusCode.InternalServerError, answered!.StatusCode);

            // Status stays 500, but with Failure set the second call throws. The error event must
            // receive the very exception that is rethrown to the caller.
            handler.Failure = new HttpRequestException("connection refused");
            var thrown = await Assert.ThrowsAsync<HttpRequestException>(() => Grants().GetGrantAsync("G1"));
            Assert.Same(thrown, failed);
        }

        [Fact]
        public async Task GetGrantAccountInformation_ReadsTheBalance()
        {
            handler.Body = """{"id":"GA-1","balance":{"currency":"EUR","value":1000}}""";
            var service = handler.Create<GrantAccountsService, GrantAccountsService>((o, l, f, c, j, k) => new GrantAccountsService(o, l, f, c, j, k));

            var account = (await service.GetGrantAccountInformationAsync("GA-1")).Ok()!;

            AssertRequest(HttpMethod.Get, Base + "/grantAccounts/GA-1");
            Assert.Equal(1000, account.Balance!.Value);
        }

        [Fact]
        public async Task GrantOffers_ListByAccountHolder_AndReadOne()
        {
            var service = handler.Create<GrantOffersService, GrantOffersService>((o, l, f, c, j, k) => new GrantOffersService(o, l, f, c, j, k));
            handler.Body = """{"grantOffers":[{"id":"GO-1","accountHolderId":"AH-1","amount":{"currency":"EUR","value":100}}]}""";

            var offers = (await service.GetAllGrantOffersAsync("AH-1")).Ok()!;
            AssertRequest(HttpMethod.Get, Base + "/grantOffers?accountHolderId=AH-1");
            Assert.Equal("GO-1", offers.GrantOfferList![0].Id);

            // Body still holds the offer list from the first call; for the 404 only IsNotFound is
            // checked, and the slash in GO/2 must be escaped as %2F.
            handler.Status = HttpStatusCode.NotFound;
            var missing = await service.GetGrantOfferAsync("GO/2");
            AssertRequest(HttpMethod.Get, Base + "/grantOffers/GO%2F2");
            Assert.True(missing.IsNotFound);
        }
    }
}
