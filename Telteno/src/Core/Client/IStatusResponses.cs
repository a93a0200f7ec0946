using System.Diagnostics.CodeAnalysis;

namespace Telteno.Core.Client
{
    /// <summary>
    /// A response that can carry a OK body.
    /// </summary>
    public interface IOk<TType> : IApiResponse
    {
        bool IsOk { get; }
        TType? Ok();
        bool TryDeserializeOkResponse([NotNullWhen(true)] out TType? result);
    }

    /// <summary>
    /// A response that can carry a NotFound body.
    /// </summary>
    public interface INotFound<TType> : IApiResponse
    {
        bool IsNotFound { get; }
        TType? NotFound();
        bool TryDeserializeNotFoundResponse([NotNullWhen(true)] out TType? result);
    }

    /// <summary>
    /// A response that can carry a BadRequest body.
    /// </summary>
    public interface IBadRequest<TType> : IApiResponse
    {
        bool IsBadRequest { get; }
        TType? BadRequest();
        bool TryDeserializeBadRequestResponse([NotNullWhen(true)] out TType? result);
    }

    /// <summary>
    /// A response that can carry a Unauthorized body.
    /// </summary>
    public interface IUnauthorized<TType> : IApiResponse
    {
        bool IsUnauthorized { get; }
        TType? Unauthorized();
        bool TryDeserializeUnauthorizedResponse([NotNullWhen(true)] out TType? result);
    }

    /// <summary>
    /// A response that can carry a Forbidden body.
    /// </summary>
    public interface IForbidden<TType> : IApiResponse
    {
        bool IsForbidden { get; }
        TType? Forbidden();
        bool TryDeserializeForbiddenResponse([NotNullWhen(true)] out TType? result);
    }

    /// <summary>
    /// A response that can carry a UnprocessableEntity body.
    /// </summary>
    public interface IUnprocessableContent<TType> : IApiResponse
    {
        bool IsUnprocessableContent { get; }
        TType? UnprocessableContent();
        bool TryDeserializeUnprocessableContentResponse([NotNullWhen(true)] out TType? result);
    }

    /// <summary>
    /// A response that can carry a InternalServerError body.
    /// </summary>
    public interface IInternalServerError<TType> : IApiResponse
    {
        bool IsInternalServerError { get; }
        TType? InternalServerError();
        bool TryDeserializeInternalServerErrorResponse([NotNullWhen(true)] out TType? result);
    }
}
