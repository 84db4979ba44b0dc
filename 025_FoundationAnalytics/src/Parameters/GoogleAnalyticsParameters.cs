/*
 * Carries the tracking ID and identification used by the base Google Analytics parameters. The
 * parameterless constructor produces an empty tracking ID and an identification built from
 * Guid.Empty. The other constructor rejects a null or empty tracking ID and a null identification
 * through the guard calls.
 */
using System;
using System.Runtime.CompilerServices;

using Foundation.Analytics.GA.Parameters;
using Foundation.Analytics.Identification;

using EncodedStrings;
using Identifiers;
using Protection;
using Validation;

namespace Foundation.Analytics.Parameters
{
  internal sealed class GoogleAnalyticsParameters : BaseGoogleAnalyticsParameters
  {
    private readonly string trackingId;

    private readonly IAnalyticsIdentification identification;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public GoogleAnalyticsParameters()
    {
      RuntimeGuard.Initialize();
      trackingId = string.Empty;
      // Placeholder identification whose GUID is all zeros.
      identification = new GuidAnalyticsIdentification(Guid.Empty);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public GoogleAnalyticsParameters(string trackingId, IAnalyticsIdentification identification)
    {
      RuntimeGuard.Initialize();
      this.trackingId = Guard.NotNullOrEmpty(trackingId, StringTable.Get(1008));
      this.identification = Guard.NotNull(identification, StringTable.Get(1032));
    }

    public override string TrackingId
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return trackingId;
      }
    }

    public override IAnalyticsIdentification Identification
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return identification;
      }
    }
  }
}
