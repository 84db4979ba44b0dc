/*
 * Gives the storage key under which each label is saved and looked up; LabelService pairs each key
 * with the default of the same name in LabelDefaultValues. Each getter calls EncodedStrings.Decode
 * with a fixed integer and returns its result, so the key is produced on every access rather than
 * held in a field. A key's argument must stay the same, because stored labels are found only by
 * the key text, and a changed key would leave the old stored value unreachable.
 */
using System.Runtime.CompilerServices;

namespace Velbelor.Windows.Logic.CRF.Labels
{
	public static class LabelKeys
	{
		/// <summary>
		/// Adding a label takes an entry here, one of the same name in LabelDefaultValues, and a
		/// seeding call in InitLabelDefaultValues if it should exist from startup.
		/// </summary>
		public static string BeforeConnectAvgPingLoss
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return EncodedStrings.Decode(976);
			}
		}

		public static string BeforeConnectAvgPingDelay
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return EncodedStrings.Decode(1036);
			}
		}

		public static string AfterConnectAvgPingLoss
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return EncodedStrings.Decode(1098);
			}
		}

		public static string AfterConnectAvgPingDelay
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return EncodedStrings.Decode(1156);
			}
		}

		public static string Country
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return EncodedStrings.Decode(1216);
			}
		}

		public static string Language
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return EncodedStrings.Decode(1234);
			}
		}

		public static string InstallAppButtonClick
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return EncodedStrings.Decode(1254);
			}
		}

		public static string WatchVideoButtonClick
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return EncodedStrings.Decode(1306);
			}
		}

		public static string AvgDailyVisit
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return EncodedStrings.Decode(1358);
			}
		}

		public static string AvgSessionLength
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return EncodedStrings.Decode(1392);
			}
		}

		public static string UserClass
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return EncodedStrings.Decode(1432);
			}
		}

		/// <summary>
		/// Like FailedConnectionCount, this key is not seeded by InitLabelDefaultValues, though
		/// LabelDefaultValues has a default for it.
		/// </summary>
		public static string InstallationDate
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return EncodedStrings.Decode(1456);
			}
		}

		public static string TwitterShared
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return EncodedStrings.Decode(1494);
			}
		}

		public static string FacebookShared
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return EncodedStrings.Decode(1526);
			}
		}

		public static string ConnectedCount
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return EncodedStrings.Decode(1560);
			}
		}

		public static string FailedConnectionCount
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return EncodedStrings.Decode(1594);
			}
		}

		/// <summary>
		/// The only key that UpdateConstantLabels overwrites; every other seeded key keeps whatever
		/// value is already stored.
		/// </summary>
		public static string ClientAppVersion
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return EncodedStrings.Decode(1644);
			}
		}

		public static string Satisfaction
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return EncodedStrings.Decode(1670);
			}
		}

		/// <summary>
		/// Survey has no counterpart in LabelDefaultValues and is not seeded by
		/// InitLabelDefaultValues, so it is in storage only once some caller writes it.
		/// </summary>
		public static string Survey
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return EncodedStrings.Decode(1698);
			}
		}

		public static string AvgConnectingDelay
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return EncodedStrings.Decode(1722);
			}
		}

		public static string LinkStatus
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return EncodedStrings.Decode(1766);
			}
		}

		public static string PremiumStatus
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return EncodedStrings.Decode(1792);
			}
		}

		public static string TotalVisit
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return EncodedStrings.Decode(1824);
			}
		}
	}
}
