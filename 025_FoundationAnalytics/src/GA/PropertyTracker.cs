/*
 * Sends analytics hits over an HTTP channel that each instance creates in its constructor from the
 * shared endpoint. Track first lets every appender add parameters to the builder, then asks the
 * filters whether the hit may go out. An accepted hit is built into a string, UTF-8 encoded and
 * posted to the relative "hits" path. A static retry policy, shared by all instances, repeats the
 * post when an HttpChannelException occurs. Dispose releases the channel once, under a lock. Track
 * rethrows only InvalidOperationException; it logs all other failures and swallows them.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Foundation.Analytics.GA.Appender;
using Foundation.Analytics.GA.Builder;
using Foundation.Analytics.GA.Filter;
using Foundation.Common.Diagnostics;
using Foundation.Common.Web;
using NLog;
using Polly;

namespace Foundation.Analytics.GA
{
    /// <summary>
    /// Отправитель данных отслеживания.
    /// </summary>
    [SuppressMessage("ReSharper", "RedundantInheritdocConventionCommentWithinDeclaration", Justification = "Наследованные различные сводки.")]
    [SuppressMessage("ReSharper", "UseStringInterpolation", Justification = "Сообщения в журнал.")]
    internal sealed class PropertyTracker : IPropertyTracker, IDisposable
    {
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Hits are posted to the relative "hits" path under this base address (the setting
        /// GoogleAnalyticsUrl, App.config).
        /// </summary>
        private static readonly Uri AnalyticsEndpoint = new Uri(System.Configuration.ConfigurationManager.AppSettings["GoogleAnalyticsUrl"] ?? "https://analytics.example/", UriKind.Absolute);
        /// <summary>
        /// This path is relative, so each request resolves it against the base address the channel
        /// was created with.
        /// </summary>
        private static readonly Uri Uri = new Uri("hits", UriKind.Relative);
        /// <summary>
        /// Built once when the type is initialised and shared by all trackers.
        /// </summary>
        private static readonly IAsyncPolicy RetryPolicy = CreateRetryPolicy();
        private readonly IReadOnlyCollection<IAnalyticsParametersAppender> appenders;
        /// <summary>
        /// Guards isDisposed so that concurrent Dispose calls release the channel only once.
        /// </summary>
        private readonly object locker;
        private readonly IReadOnlyCollection<IAnalyticsHitFilter> filters;
        private readonly HttpChannel httpChannel;
        private bool isDisposed;

        /// <summary>
        /// Initializes an instance of the <see cref="PropertyTracker"/> class.
        /// </summary>
        /// <param name="appenders">
        /// Компоновщики параметров построителей аналитических данных.
        /// </param>
        /// <param name="filters">
        /// Фильтры для определения, стоит ли отправлять данные аналитики.
        /// </param>
        /// <param name="channelFactory">
        /// Фабрика каналов HTTP.
        /// </param>
        internal PropertyTracker(
            [NotNull] IReadOnlyCollection<IAnalyticsParametersAppender> appenders,
            [NotNull] IReadOnlyCollection<IAnalyticsHitFilter> filters,
            [NotNull] IHttpChannelFactory channelFactory)
        {
            this.locker = new object();
            this.appenders = Annotations.Check.NotNull(appenders, nameof(appenders));
            this.filters = Annotations.Check.NotNull(filters, nameof(filters));

            Annotations.Check.NotNull(channelFactory, nameof(channelFactory));

            // Every request gets a one-minute timeout and a payload limit of 16 * 1024 = 16384
            // bytes.
            var parameters = new ChannelParameters
            {
                Timeout = TimeSpan.FromMinutes(1),
                MaxPayloadSize = 16 * 1024
            };

            this.httpChannel = channelFactory.Create(AnalyticsEndpoint, parameters);
        }

        /// <inheritdoc/>
        public void Dispose()
        {
            lock (this.locker)
            {
                // A repeated Dispose call returns here without touching the channel again.
                if (this.isDisposed)
                {
                    return;
                }

                this.httpChannel.Dispose();

                this.isDisposed = true;
            }
        }

        /// <inheritdoc/>
        public async Task Track([NotNull] HitBuilder builder)
        {
            Annotations.Check.NotNull(builder, nameof(builder));

            try
            {
                // Appenders run before the filters, so the filters judge the hit with the appended
                // parameters already in place.
                foreach (IAnalyticsParametersAppender appender in this.appenders)
                {
                    appender.AppendTo(builder);
                }

                // A rejected hit is logged at Info level and Track completes normally, without
                // sending anything.
                if (!this.Accept(builder))
                {
                    Logger.Info(CultureInfo.InvariantCulture, "Данные аналитики не отправлены: {0}", "Доступ запрещен");

                    return;
                }

                string build = builder.Build();

                Logger.Trace(CultureInfo.InvariantCulture, "Преобразованы данный аналитики: [{0}]", build);

                // The payload is encoded once, outside the retry, so every attempt sends the same
                // bytes.
                byte[] payload = Encoding.UTF8.GetBytes(build);

                await RetryPolicy.ExecuteAsync(
                    async () =>
                    {
                        // Content, request and response are created and disposed inside the
                        // lambda, so each retry builds fresh objects.
                        using var content = new ByteArrayContent(payload);
                        using HttpChannelRequest request = this.httpChannel.CreateRequest(HttpMethod.Post, Uri, content);
                        using HttpChannelResponse response = await request.Invoke();

                        response.EnsureSuccessStatusCode();
                    });
            }
            catch (InvalidOperationException ex)
            {
                // Only this exception type is rethrown to the caller, after it has been logged.
                Logger.Error(ex, "Не корректные кодировки");

                throw;
            }
            catch (HttpChannelException ex)
            {
                // не получилось связаться с сервером
                Logger.Error(ex, "Не возможно отправить данные аналитики на сервер");
            }
            catch (Exception ex)
            {
                // все остальные ошибки
                ExceptionPolicy.ReportException(ex);

                // Any other failure is first reported through ExceptionPolicy and then logged, and
                // it is not rethrown.
                Logger.Error(ex, "Ошибка при регистрации аналитики");
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("ReSharper", "UseStringInterpolation", Justification = "Сообщения в журнал.")]
        private static IAsyncPolicy CreateRetryPolicy()
        {
            // Retries up to three times after the first attempt, so at most four posts are made,
            // with no delay between them. Each retry is logged at Trace level with its number,
            // from 1 to 3. Once the retries run out, the exception reaches the
            // HttpChannelException handler in Track.
            return Policy.Handle<HttpChannelException>().RetryAsync(3, (exception, retryNumber) => Logger.Trace(exception, CultureInfo.InvariantCulture, "Повтор № {0}", retryNumber));
        }

        /// <summary>
        /// The first filter that returns Allow or Deny decides the result, and any other result
        /// moves on to the next filter. With no filters, or when no filter decides, the hit is
        /// sent. For example, filters returning other, then Deny, then Allow give false.
        /// </summary>
        private bool Accept(HitBuilder builder)
        {
            foreach (IAnalyticsHitFilter filter in this.filters)
            {
                switch (filter.Apply(builder))
                {
                    case AnalyticsHitFilterResult.Allow:
                        return true;

                    case AnalyticsHitFilterResult.Deny:
                        return false;
                }
            }

            return true;
        }
    }
}
