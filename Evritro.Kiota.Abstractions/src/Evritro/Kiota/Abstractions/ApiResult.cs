using System;
using System.Threading.Tasks;
using Microsoft.Kiota.Abstractions;

#nullable enable

namespace Evritro.Kiota.Abstractions
{
    /// <summary>
    /// Represents the success/failure of a Kiota operation to a service.
    /// </summary>
    public readonly struct ApiResult
    {
        #region fields
        /// <summary>
        /// Left holds the error and right holds success. A default ApiResult has IsRight false and
        /// a null exception, so it reads as a failure with a null ApiException.
        /// </summary>
        private readonly Either<ApiException, bool> _result;
        #endregion

        /// <summary>
        /// Read only when the result is not a success, so the cast to ApiException never throws,
        /// but it can yield null on a default instance.
        /// </summary>
        public ApiException? ApiException => IsSuccess ? null : (ApiException)_result;

        /// <summary>
        /// Returns a value indicating whether the current <see cref="ApiResult"/> represents a successful instance.
        /// </summary>
        public bool IsSuccess => _result.IsRight;

        /// <summary>
        /// Constructs a new <see cref="ApiResult"/> instance from an successful operation.
        /// </summary>
        /// <param name="success"></param>
        public ApiResult(bool success) => _result = success;

        /// <summary>
        /// Constructs an instance of <see cref="ApiResult"/> from a <see cref="Microsoft.Kiota.Abstractions.ApiException"/>.
        /// </summary>
        /// <param name="apiException">A <see cref="Microsoft.Kiota.Abstractions.ApiException"/> representing the details of and error that occurred.</param>
        /// <returns></returns>
        public ApiResult(ApiException apiException) => _result = apiException is null ?
                throw new ArgumentNullException(nameof(apiException)):
                apiException;

        #region Static helpers: Converts to a ApiResult from the underlying types.

        /// <summary>
        /// Converts the successful result into an instance of <see cref="ApiResult"/>
        /// </summary>
        /// <returns></returns>
        public static ApiResult Success() => new(true);

        /// <summary>
        /// Converts a <see cref="Microsoft.Kiota.Abstractions.ApiException"/> into a <see cref="ApiResult"/>
        /// </summary>
        /// <param name="apiException"></param>
        /// <returns></returns>
        public static ApiResult Error(ApiException apiException) => new(apiException);

        #endregion

        #region generic Static helpers: Converts to a ApiResult<typeparamref name="TResult"/> from the underlying types.

        /// <summary>
        /// Converts the successful result, with a value of type <typeparamref name="TResult"/> into an instance of <see cref="ApiResult{TResult}"/> containing <paramref name="value"/>.
        /// </summary>
        /// <typeparam name="TResult">The type of the underlying value.</typeparam>
        /// <param name="value">The value returned by the operation.</param>
        /// <returns>A new result of <see cref="ApiResult{TResult}"/> containing the passed value.</returns>
        public static ApiResult<TResult> Success<TResult>(TResult value) => new(value);

        /// <summary>
        /// Converts a <see cref="Microsoft.Kiota.Abstractions.ApiException"/> into a <see cref="ApiResult{TResult}"/>
        /// </summary>
        /// <typeparam name="TResult">The type of the underlying value.</typeparam>
        /// <param name="apiException"></param>
        /// <returns></returns>
        public static ApiResult<TResult> Error<TResult>(ApiException apiException) => new(apiException);

        #endregion

        #region implicit conversions: Allows Kiota results to be explicitly cast into <see cref="ApiResult<TResult>"/> instances.

        /// <summary>
        /// Converts a Kiota <see cref="Microsoft.Kiota.Abstractions.ApiException"/> into a <see cref="ApiResult"/>.
        /// </summary>
        /// <param name="apiException">Kiota <see cref="Microsoft.Kiota.Abstractions.ApiException"/> instance.</param>
        public static implicit operator ApiResult(ApiException apiException) => new(apiException);


        /// <summary>
        /// Converts <see cref="ApiResult"/> to <see cref="bool"/>.
        /// </summary>
        /// <param name="apiResult">Target <see cref="ApiResult"/>.</param>
        public static implicit operator bool(ApiResult apiResult) => apiResult.IsSuccess;


        /// <summary>
        /// Converts <see cref="ApiResult"/> to <see cref="Task{ApiResult}"/>.
        /// </summary>
        /// <param name="apiResult">Target <see cref="ApiResult"/>.</param>
        public static implicit operator Task<ApiResult>(ApiResult apiResult) => apiResult.AsTask;

        #endregion

        #region deconstructors: Allows implicit conversion to the underlying value of the result.

        /// <summary>
        /// Exposes the inner value of the <see cref="ApiResult"/>:
        /// <para><paramref name="success"/>: <see cref="IsSuccess"/></para>
        /// <para><paramref name="apiException"/>: <see cref="Microsoft.Kiota.Abstractions.ApiException"/></para>
        /// </summary>
        public void Deconstruct(out bool success, out ApiException? apiException) => (success, apiException) = (IsSuccess, ApiException);
        #endregion

        #region promotions: Convert to tasks, from plain ApiResult
        /// <summary>
        /// Returns <see langword="this"/> as a task.
        /// </summary>
        public Task<ApiResult> AsTask => Task.FromResult(this);
        #endregion

        /// <summary>
        /// Invokes the appropriate pass function depending on the state of the <see cref="ApiResult"/>.
        /// </summary>
        /// <param name="success">Function to call in the case of an successful operation.</param>
        /// <param name="error">Function to call in the case of an error.</param>
        public void Match(Action success, Action<ApiException> error)
        {
            if (success is null) throw new ArgumentNullException(nameof(success));
            if (error is null) throw new ArgumentNullException(nameof(error));

            // Either.Match takes the left (error) handler first, so the arguments are swapped
            // relative to this method's order. The bool carried on the right is ignored.
            _result.Match(error, _ => { success(); return; });
        }
    }

    /// <summary>
    /// Success holds a TResult on the right and failure an ApiException on the left. If TResult is
    /// itself ApiException, the overloaded constructors and conversions become ambiguous.
    /// </summary>
    public readonly struct ApiResult<TResult>
    {
        #region fields
        private readonly Either<ApiException, TResult> _result;
        #endregion

        /// <summary>
        /// Returns the underlying value if the result is successful, the default value otherwise.
        /// </summary>
        public TResult? Value => IsSuccess ? ((TResult)_result) : default;
        /// <summary>
        /// Null whenever IsSuccess is true. Otherwise it holds the exception passed in, or null for
        /// a default instance.
        /// </summary>
        public ApiException? ApiException => IsSuccess ? null : (ApiException)_result;

        /// <summary>
        /// Returns a value indicating whether the current <see cref="ApiResult{TResult}"/> represents a successful instance.
        /// </summary>
        public bool IsSuccess => _result.IsRight;

        /// <summary>
        /// Constructs a new <see cref="ApiResult{TResult}"/> instance from an successful response.
        /// </summary>
        /// <param name="value"></param>
        public ApiResult(TResult value) => _result = value;


        /// <summary>
        /// Constructs an instance of <see cref="ApiResult{TResult}"/> from a <see cref="Microsoft.Kiota.Abstractions.ApiException"/>.
        /// </summary>
        /// <param name="apiException">A <see cref="Microsoft.Kiota.Abstractions.ApiException"/> representing the details of and error that occurred.</param>
        /// <returns></returns>
        public ApiResult(ApiException apiException) => _result = apiException is null ?
                throw new ArgumentNullException(nameof(apiException)) :
                apiException;

        #region Static helpers: Converts to a ApiResult<typeparamref name="TResult"/> from the underlying types.

        /// <summary>
        /// Converts the successful result, with a value of type <typeparamref name="TResult"/>, into an instance of <see cref="ApiResult{TResult}"/>
        /// </summary>
        /// <param name="value">The result of the query operation.</param>
        /// <returns>A new result of <see cref="ApiResult{TResult}"/> containing the passed value.</returns>
        public static implicit operator ApiResult<TResult>(TResult value) => new(value);

        /// <summary>
        /// Converts a <see cref="Microsoft.Kiota.Abstractions.ApiException"/> into a <see cref="ApiResult{TResult}"/>
        /// </summary>
        /// <param name="apiException"></param>
        /// <returns></returns>
        public static implicit operator ApiResult<TResult>(ApiException apiException) => new(apiException);

        #endregion

        #region deconstructors: Allows implicit conversion to the underlying value of the result.
        /// <summary>
        /// Exposes the inner value of the <see cref="ApiResult"/>:
        /// <para><paramref name="success"/>: <see langword="true"/> if the underlying value is <see cref="ApiResult{TResult}"/> is a success, <see langword="false"/> otherwise.</para>
        /// <para><paramref name="value"/>: The underlying value contained in the <see cref="ApiResult{TResult}"/> instance.</para>
        /// </summary>
        public void Deconstruct(out bool success, out TResult? value) => (success, value) = (IsSuccess, Value);

        /// <summary>
        /// Exposes the inner value of the <see cref="ApiResult"/>:
        /// <para><paramref name="success"/>: <see langword="true"/> if the underlying value is <see cref="ApiResult{TResult}"/> is a success, <see langword="false"/> otherwise.</para>
        /// <para><paramref name="value"/>: The underlying value contained in the <see cref="ApiResult{TResult}"/> instance.</para>
        /// <para><paramref name="apiException"/>: The underlying value contained in the <see cref="ApiResult{TResult}"/> instance.</para>
        /// </summary>
        public void Deconstruct(out bool success, out TResult? value, out ApiException? apiException) =>
            (success, value, apiException) = (IsSuccess, Value, ApiException);

        #endregion

        #region implicit conversions: Allows Kiota results to be explicitly cast into <see cref="ApiResult<TResult>"/> instances.
        /// <summary>
        /// Converts <see cref="ApiResult{TResult}"/> to <see cref="bool"/>.
        /// </summary>
        /// <param name="apiResult">Target <see cref="ApiResult{TResult}"/>.</param>
        public static implicit operator bool(ApiResult<TResult> apiResult) => apiResult.IsSuccess;


        /// <summary>
        /// Converts <see cref="ApiResult{TResult}"/> to <see cref="Task{TResult}"/>.
        /// </summary>
        /// <param name="apiResult">Target <see cref="ApiResult{TResult}"/>.</param>
        public static implicit operator Task<ApiResult<TResult>>(ApiResult<TResult> apiResult) => apiResult.AsTask;
        #endregion

        #region promotions: Convert to tasks, from plain ApiResult
        /// <summary>
        /// Returns <see langword="this"/> as a task.
        /// </summary>
        public Task<ApiResult<TResult>> AsTask => Task.FromResult(this);
        #endregion

        /// <summary>
        /// Invokes the appropriate pass function depending on the state of the <see cref="ApiResult{TResult}"/>.
        /// </summary>
        /// <param name="success">Function to run in the case of an successful Kiota operation.</param>
        /// <param name="error">Function to run in the case of an error.</param>
        /// <returns>The result of executing either <paramref name="success"/> or <paramref name="error"/>.</returns>
        public TResult? Match(Func<TResult, TResult> success, Func<ApiException, TResult> error)
        {
            if (error is null) throw new ArgumentNullException(nameof(error));
            if (success is null) throw new ArgumentNullException(nameof(success));

            return _result.Match(error, success);
        }

        /// <summary>
        /// Invokes the appropriate pass function depending on the state of the <see cref="ApiResult{TResult}"/>.
        /// </summary>
        /// <param name="success">Action to take in the case of an successful Kiota operation.</param>
        /// <param name="error">Action to take in the case of an error.</param>
        public void Match(Action<TResult> success, Action<ApiException> error)
        {
            if (error is null) throw new ArgumentNullException(nameof(error));
            if (success is null) throw new ArgumentNullException(nameof(success));

            _result.Match(error, success);
        }
    }
}
