/*
 * Extension helpers for Newtonsoft JSON tokens. They walk an object's tokens breadth-first, look
 * up a value under several candidate keys ignoring case, turn integer, date or timespan tokens
 * into a DateTimeOffset, and round-trip a token through gzip inside an ObjectProtector stream.
 * DeflateAndProtect writes JSON text into gzip, which writes into the protecting stream. The three
 * expose methods stack the exposing stream, gzip decompression and a JSON reader in the matching
 * order to read that data back. Conversion and inflate failures are reported through the shared
 * class logger.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Threading.Tasks;
using JetBrains.Annotations;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using NotNullAttribute = Foundation.Annotations.NotNullAttribute;
using Foundation.Annotations;

#nullable enable

namespace Foundation.Common.Data;

[PublicAPI]
public static class JsonExtensions
{
    static readonly ILogger log = LogManager.GetCurrentClassLogger();

    /// <summary>
    /// Being an iterator, the null check runs only when enumeration starts. Direct children are
    /// yielded first, then each dequeued token's children are queued. For example, {"a":{"b":1}}
    /// yields property a, then the inner object, then property b, then the value 1.
    /// </summary>
    public static IEnumerable<JToken> AllTokens(this JObject root)
    {
        Foundation.Annotations.Check.NotNull(root, nameof(root));
        var children = new Queue<JToken>(root.Children());
        while (children.Count > 0)
        {
            JToken next = children.Dequeue();
            yield return next;

            foreach (JToken child in next)
            {
                children.Enqueue(child);
            }
        }
    }

    /// <summary>
    /// Keys are tried in the given order and the first match wins. An empty key sequence returns
    /// false with a null token.
    /// </summary>
    public static bool TryFindValue(
        [NotNull] this JObject container,
        [NotNull] IEnumerable<string> keys,
        [NotNullWhen(true)] out JToken? token)
    {
        Foundation.Annotations.Check.NotNull(container, nameof(container));
        Foundation.Annotations.Check.NotNull(keys, nameof(keys));
        foreach (string key in keys)
        {
            if (container.TryGetValue(key, StringComparison.OrdinalIgnoreCase, out token))
            {
                return true;
            }
        }
        token = null;
        return false;
    }

    /// <summary>
    /// Integer tokens are taken as Unix seconds and Date tokens are converted to UTC. A Date token
    /// whose value is not a DateTime fails without logging. On failure value is DateTime.MinValue
    /// marked as UTC.
    /// </summary>
    public static bool TryExtractDateTimeOffset([NotNull] this JToken token, out DateTimeOffset value)
    {
        Foundation.Annotations.Check.NotNull(token, nameof(token));
        switch (token.Type)
        {
            case JTokenType.Integer:
                return Chrono.TryFromUnixTimeSeconds(token.ToObject<long>(), out value);

            case JTokenType.Date:
                if (((JValue)token).Value is DateTime expiresOn)
                {
                    value = expiresOn.ToUniversalTime();
                    return true;
                }
                break;

            default:
                log.Error(Strings.FormatUnknownType(token.Type));
                break;
        }
        value = DateTime.SpecifyKind(DateTime.MinValue, DateTimeKind.Utc);
        return false;
    }

    /// <summary>
    /// Works like TryExtractDateTimeOffset, but it also accepts TimeSpan tokens, and on failure it
    /// reports the current UTC time instead of MinValue.
    /// </summary>
    public static bool TryExtractExpiration([NotNull] this JToken token, out DateTimeOffset expiration)
    {
        Foundation.Annotations.Check.NotNull(token, nameof(token));
        switch (token.Type)
        {
            case JTokenType.Integer:
                return Chrono.TryFromUnixTimeSeconds(token.ToObject<long>(), out expiration);

            case JTokenType.Date:
                if (((JValue)token).Value is DateTime expiresOn)
                {
                    expiration = expiresOn.ToUniversalTime();
                    return true;
                }
                break;
                    
            case JTokenType.TimeSpan:
                // A TimeSpan of 30 minutes gives an expiration 30 minutes after now.
                expiration = DateTime.UtcNow + (TimeSpan)((JValue)token).Value!;
                return true;

            default:
                log.Error(Strings.FormatUnknownType(token.Type));
                break;
        }
        expiration = DateTime.UtcNow;
        return false;
    }

    public static void DeflateAndProtect([NotNull] this JToken token, Stream stream)
    {
        Foundation.Annotations.Check.NotNull(token, nameof(token));
        using var encryptor = Foundation.Common.Security.ObjectProtector.CreateProtectingStream(stream);
        // The gzip stream leaves the protecting stream open, so that stream is closed by its own
        // using declaration.
        using var gzipStream = new GZipStream(encryptor, CompressionLevel.Optimal, true);
        using var sw = new StreamWriter(gzipStream, Encoding.UTF8);
        token.WriteTo(new JsonTextWriter(sw));
        encryptor.Flush();
    }

    /// <summary>
    /// Any exception from decrypting, decompressing or parsing is logged and returned as false with
    /// a null token. ExposeAndInflate instead lets it propagate.
    /// </summary>
    public static bool TryExposeAndInflate(Stream stream, [NotNullWhen(true)] out JToken? token)
    {
        token = null;
        try
        {
            using var decryptor = Security.ObjectProtector.CreateExposingStream(stream);
            using var gzipStream = new GZipStream(decryptor, CompressionMode.Decompress, true);
            using var sr = new StreamReader(gzipStream, Encoding.UTF8);
            token = JToken.ReadFrom(new JsonTextReader(sr));
        }
        catch(Exception ex)
        {
            log.Error(ex, Strings.FormatCannotInflateToken(ex.Message));
        }
        return !(token is null);
    }

    [return: NotNull]
    public static JToken ExposeAndInflate(Stream stream)
    {
        using var decryptor = Security.ObjectProtector.CreateExposingStream(stream);
        using var gzipStream = new GZipStream(decryptor, CompressionMode.Decompress, true);
        using var sr = new StreamReader(gzipStream, Encoding.UTF8);
        return JToken.ReadFrom(new JsonTextReader(sr));
    }

    public static async Task<JToken> ExposeAndInflateAsync(Stream stream)
    {
        using var decryptor = Security.ObjectProtector.CreateExposingStream(stream);
        using var gzipStream = new GZipStream(decryptor, CompressionMode.Decompress, true);
        using var sr = new StreamReader(gzipStream, Encoding.UTF8);
        // ConfigureAwait(false) means the rest of the method does not resume on the caller's
        // synchronization context.
        return await JToken.ReadFromAsync(new JsonTextReader(sr)).ConfigureAwait(false);
    }
}
