/*
 * Writes one log entry per request and one per response around the rest of the pipeline. Invoke
 * makes the request body rereadable, copies it into a pooled stream, rewinds the original for the
 * controller and logs the copy. It then swaps the response stream for a pooled one, runs the next
 * stages, logs what they wrote and copies it to the client's stream. The original stream is put
 * back in the finally block. If a later stage throws, the response is neither logged nor copied,
 * and the exception passes on.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;
using Microsoft.IO;

namespace GarriRia
{
    /// <summary>
    /// Logs each request (method, path, query, body) and its response (status code, body). The
    /// response is written to a pooled buffer first and then copied on to the client unchanged.
    /// </summary>
    public class RequestResponseLoggingMiddleware
    {
        private readonly RequestDelegate _next;
        private readonly ILogger _logger;
        private readonly RecyclableMemoryStreamManager _streamManager = new RecyclableMemoryStreamManager();

        public RequestResponseLoggingMiddleware(RequestDelegate next, ILogger<RequestResponseLoggingMiddleware> logger)
        {
            _next = next;
            _logger = logger;
        }

        public async Task Invoke(HttpContext context)
        {
            // Buffering makes the body seekable, so the rewind below lets the controller read the
            // same bytes again.
            context.Request.EnableBuffering();
            await using (var requestBody = _streamManager.GetStream())
            {
                await context.Request.Body.CopyToAsync(requestBody);
                context.Request.Body.Position = 0;
                _logger.LogInformation("Request: {Method} {Path} {Query} {Body}", context.Request.Method,
                    context.Request.Path, context.Request.QueryString, ReadAll(requestBody));
            }

            var originalBody = context.Response.Body;
            await using var responseBody = _streamManager.GetStream();
            context.Response.Body = responseBody;
            try
            {
                await _next(context);
                _logger.LogInformation("Response: {StatusCode} {Body}", context.Response.StatusCode, ReadAll(responseBody));
                // ReadAll left the position at the end, so without this rewind nothing would be
                // copied to the client.
                responseBody.Position = 0;
                await responseBody.CopyToAsync(originalBody);
            }
            finally
            {
                context.Response.Body = originalBody;
            }
        }

        private static string ReadAll(Stream stream)
        {
            stream.Position = 0;
            // leaveOpen keeps the pooled stream usable for the copy that follows.
            return new StreamReader(stream, leaveOpen: true).ReadToEnd();
        }
    }
}
