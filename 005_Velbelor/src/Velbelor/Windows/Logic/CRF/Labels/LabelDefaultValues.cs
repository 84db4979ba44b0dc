/*
 * Supplies the value each label is seeded with when LabelService first stores it, matched to the
 * LabelKeys property of the same name. Every default is zero, an empty string or false, except
 * ClientAppVersion, which reads Utility.AppVersion on each access. The property's type becomes the
 * T of the seeding call. Values are stored as text, so later reads through GetLabelByKey should
 * ask for that same type.
 */
using System.Runtime.CompilerServices;
using Foundation.Vpn.VelbeLor;

namespace Velbelor.Windows.Logic.CRF.Labels
{
	public static class LabelDefaultValues
	{
		public static int BeforeConnectAvgPingLoss
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return 0;
			}
		}

		public static int BeforeConnectAvgPingDelay
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return 0;
			}
		}

		public static int AfterConnectAvgPingLoss
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return 0;
			}
		}

		public static int AfterConnectAvgPingDelay
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return 0;
			}
		}

		/// <summary>
		/// An empty string is stored as empty text; reading it back as a number through
		/// GetLabelByKey would make Convert.ChangeType throw.
		/// </summary>
		public static string Country
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return string.Empty;
			}
		}

		public static string Language
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return string.Empty;
			}
		}

		public static int InstallAppButtonClick
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return 0;
			}
		}

		public static int WatchVideoButtonClick
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return 0;
			}
		}

		public static int AvgDailyVisit
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return 0;
			}
		}

		public static int AvgSessionLength
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return 0;
			}
		}

		public static string UserClass
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return string.Empty;
			}
		}

		/// <summary>
		/// A long, so a seeding call would store it as "0"; InitLabelDefaultValues does not seed
		/// this label, nor FailedConnectionCount.
		/// </summary>
		public static long InstallationDate
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return 0L;
			}
		}

		public static bool TwitterShared
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return false;
			}
		}

		public static bool FacebookShared
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return false;
			}
		}

		public static int ConnectedCount
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return 0;
			}
		}

		public static int FailedConnectionCount
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return 0;
			}
		}

		/// <summary>
		/// It follows Utility.AppVersion, and UpdateConstantLabels rewrites the stored label with
		/// it on every call, while seeding leaves an existing value alone.
		/// </summary>
		public static string ClientAppVersion
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return Utility.AppVersion;
			}
		}

		/// <summary>
		/// Booleans are stored as "True" or "False" by Convert.ToString, which Convert.ChangeType
		/// turns back into bool on read.
		/// </summary>
		public static bool Satisfaction
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return false;
			}
		}

		public static int AvgConnectingDelay
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return 0;
			}
		}

		public static bool LinkStatus
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return false;
			}
		}

		public static bool PremiumStatus
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return false;
			}
		}

		public static int TotalVisit
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return 0;
			}
		}
	}
}
