/*
 * Awaits a Kiota call and returns a success ApiResult when it completes normally, or a failed one
 * when it throws an ApiException, so callers branch on the result instead of catching.
 */
using System.Threading.Tasks;

using Microsoft.Kiota.Abstractions;

namespace Evritro.Kiota.Abstractions.Extensions
{
    public static class TaskExtensions
    {
        public static async Task<ApiResult<TResult>> TryAsync<TResult>(this Task<TResult> task)
        {
            // Only ApiException is caught; any other exception, including cancellation, still
            // reaches the awaiting caller.
            try
            {
                TResult result = await task;
                return ApiResult.Success<TResult>(result);
            }
            catch (ApiException apiEx)
            {
                return ApiResult.Error<TResult>(apiEx);
            }
        }

        public static async Task<ApiResult> TryAsync(this Task task) 
        {
            try
            {
                await task;
                return ApiResult.Success();
            }
            catch (ApiException apiEx)
            {
                return ApiResult.Error(apiEx);
            }
        }

    }
}
