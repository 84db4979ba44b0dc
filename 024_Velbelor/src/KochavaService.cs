/*
 * Sends a tracking POST and stores its outcome in the data container, so that later calls can skip
 * sending. TryTrackAsync moves off the caller's context and reads a stored flag. Only when that
 * flag is missing or false does it call SendTrackRequestAsync, which gets a UTF-8 JSON body from
 * CreatePayload and KochavaTrackRequest, posts it to TrackUri and reads the success field of the
 * reply. The true or false result is written back under the same key, so a failed attempt is tried
 * again on the next call and a success stops further sends.
 */
namespace Velbelor {
	namespace Windows {
		namespace Services {
			namespace Kochava {
				using System;
				using System.Globalization;
				using Foundation.Common.Data;
				using System.Net.Http;
				using Foundation.Common.Serialization;
				using System.Text;
				using Foundation.Common.Threading;
				using System.Threading.Tasks;
				using Foundation.Common.Web;
				using NLog;
				using Foundation.Vpn.Sdk;

				internal sealed class KochavaService : Kochava.IKochavaService {
					private static readonly NLog.ILogger Logger;
					/// <summary>
					/// Set once in the static constructor, and every request posts to this address.
					/// </summary>
					private static readonly System.Uri TrackUri;
					/// <summary>
					/// Holds the stored flag that TryTrackAsync reads before sending and writes
					/// after sending.
					/// </summary>
					private readonly Foundation.Common.Data.IDataContainer dataContainer;
					/// <summary>
					/// Supplies the version and device hash that CreatePayload puts into each
					/// request body.
					/// </summary>
					private readonly Foundation.Vpn.Sdk.IProductInstance productInstance;
					
					[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
					public KochavaService(Foundation.Common.Data.IDataContainer e, Foundation.Vpn.Sdk.IProductInstance o) {
						KAMMKGDFPEKDGJOAIPMAODLCCDHFLNIJGEOJ.INCOHFKBFJJCCCJDAHALGLACNPNFBIDJCIDJ.PIBPBDFNLHFHEHFNFONKHFBFDAAOJBJFNABJ();
						dataContainer = e;
						productInstance = o;
					}

					private Foundation.Common.Data.IDataContainer DataContainer {
						[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
						get {
							return dataContainer;
						}
					}

					private Foundation.Vpn.Sdk.IProductInstance ProductInstance {
						[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
						get {
							return productInstance;
						}
					}
					
					public async Task<bool> TryTrackAsync() {
						// Awaiting this resumes the rest of the method away from the caller's
						// context, so the read, the network call and the write do not run on it.
						await default(SwitchToThreadPool);
						bool alreadyTracked;
						// A missing key and a stored false both fall through to sending. Only a
						// stored true returns at once, so false from here means nothing was sent,
						// not that a send failed.
						if(DataContainer.TryRead<bool>(OHLEINBPKGCFADMBGLHJGFFNGDHHPEEBLGLP.AGBEFAFKIBGIOHAHKCEDONLPOHEBDJGCNECG.FPOELELEPKHACOHJADHKFJFBGNGHBHFMJIFK(12880), out alreadyTracked) && alreadyTracked) {
							return false;
						}
						var tracked = await SendTrackRequestAsync();
						try {
							// The result is stored whether it is true or false. A stored false
							// does not block the next attempt.
							DataContainer.Write(OHLEINBPKGCFADMBGLHJGFFNGDHHPEEBLGLP.AGBEFAFKIBGIOHAHKCEDONLPOHEBDJGCNECG.FPOELELEPKHACOHJADHKFJFBGNGHBHFMJIFK(12880), (object)tracked);
						} catch(Exception exception) {
							Logger.Error(exception, OHLEINBPKGCFADMBGLHJGFFNGDHHPEEBLGLP.AGBEFAFKIBGIOHAHKCEDONLPOHEBDJGCNECG.FPOELELEPKHACOHJADHKFJFBGNGHBHFMJIFK(12908));
						}
						return tracked;
					}

					/// <summary>
					/// Returns true only for a success status, a non-blank body and a deserialized
					/// Success equal to 1. For example, a 200 reply with {"success":0} gives
					/// Success 0 and returns false. Errors from sending, reading or parsing are
					/// logged and return false.
					/// </summary>
					private async Task<bool> SendTrackRequestAsync() {
						byte[] payload;
						payload = CreatePayload();
						HttpClient client;
						// A new client is made for each call and disposed in the outermost
						// finally, after the content and then the request.
						client = new HttpClient();
						try {
							HttpRequestMessage request;
							request = new HttpRequestMessage(HttpMethod.Post, TrackUri);
							try {
								ByteArrayContent content;
								content = new ByteArrayContent(payload);
								try {
									// Turns off the Expect: 100-continue header, so the body is
									// sent without first waiting for an interim reply.
									request.Headers.ExpectContinue = false;
									request.Headers.Accept.ParseAdd(OHLEINBPKGCFADMBGLHJGFFNGDHHPEEBLGLP.AGBEFAFKIBGIOHAHKCEDONLPOHEBDJGCNECG.FPOELELEPKHACOHJADHKFJFBGNGHBHFMJIFK(4918));
									// A user-agent string that cannot be parsed is logged, and the
									// request is still sent without that header.
									if(!request.Headers.UserAgent.TryParseAdd(HttpHeaderUtility.SystemUserAgent)) {
										Logger.Error(CultureInfo.InvariantCulture, OHLEINBPKGCFADMBGLHJGFFNGDHHPEEBLGLP.AGBEFAFKIBGIOHAHKCEDONLPOHEBDJGCNECG.FPOELELEPKHACOHJADHKFJFBGNGHBHFMJIFK(13036), HttpHeaderUtility.SystemUserAgent);
									}
									request.Content = content;
									try {
										using(var response = await client.SendAsync(request)) {
											if(response.IsSuccessStatusCode) {
												string body;
												body = await response.Content.ReadAsStringAsync();
												// A blank body has no success field to read, so it
												// is logged and counted as a failure.
												if(!string.IsNullOrWhiteSpace(body)) {
													return ObjectFormatter.FromJson<KochavaTrackResponse>(body).Success == 1;
												} else {
													Logger.Error(OHLEINBPKGCFADMBGLHJGFFNGDHHPEEBLGLP.AGBEFAFKIBGIOHAHKCEDONLPOHEBDJGCNECG.FPOELELEPKHACOHJADHKFJFBGNGHBHFMJIFK(13192));
													return false;
												}
											} else {
												Logger.Error(OHLEINBPKGCFADMBGLHJGFFNGDHHPEEBLGLP.AGBEFAFKIBGIOHAHKCEDONLPOHEBDJGCNECG.FPOELELEPKHACOHJADHKFJFBGNGHBHFMJIFK(13132));
												return false;
											}
										}
									} catch(Exception exception) {
										Logger.Error(exception, OHLEINBPKGCFADMBGLHJGFFNGDHHPEEBLGLP.AGBEFAFKIBGIOHAHKCEDONLPOHEBDJGCNECG.FPOELELEPKHACOHJADHKFJFBGNGHBHFMJIFK(13274));
										return false;
									}
								} finally {
									((IDisposable)content)?.Dispose();
								}
							} finally {
								((IDisposable)request)?.Dispose();
							}
						} finally {
							((IDisposable)client)?.Dispose();
						}
					}
					
					[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
					private byte[] CreatePayload() {
						string json;
						json = ObjectFormatter.FormatToJson<KochavaTrackRequest>(new KochavaTrackRequest(ProductInstance));
						return Encoding.UTF8.GetBytes(json);
					}

					[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
					static KochavaService() {
						KAMMKGDFPEKDGJOAIPMAODLCCDHFLNIJGEOJ.INCOHFKBFJJCCCJDAHALGLACNPNFBIDJCIDJ.PIBPBDFNLHFHEHFNFONKHFBFDAAOJBJFNABJ();
						Logger = LogManager.GetCurrentClassLogger();
						TrackUri = new System.Uri(OHLEINBPKGCFADMBGLHJGFFNGDHHPEEBLGLP.AGBEFAFKIBGIOHAHKCEDONLPOHEBDJGCNECG.FPOELELEPKHACOHJADHKFJFBGNGHBHFMJIFK(8044));
					}
				}
			}
		}
	}
}
