/*
 * Adds RequestResponseLoggingMiddleware to the pipeline at the point of the call, so it sees only
 * requests that earlier components pass on.
 */
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.IO;
using Microsoft.Extensions.Configuration;

namespace GarriRia {
    public static class RequestResponseLoggingMiddlewareExtensions
    {
        public static IApplicationBuilder UseRequestResponseLogging(this IApplicationBuilder builder)
        {
            return builder.UseMiddleware<RequestResponseLoggingMiddleware>();
        }
    }
}
