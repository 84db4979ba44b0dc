/*
 * Reads and writes named labels through the database service, storing every value as text from
 * Convert.ToString and turning it back with Convert.ChangeType on read. InitLabelDefaultValues
 * seeds each listed label only if its key is absent, so stored values survive later runs, while
 * UpdateConstantLabels overwrites the app-version label each time. Writes go through
 * UpdateLabelValue(Label), which adds the label or, when the add returns false, updates it. The
 * database service is fetched once in the constructor and used by every call.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Foundation.Vpn.VelbeLor.Database;
using Foundation.Vpn.VelbeLor.Services;

namespace Velbelor.Windows.Logic.CRF.Labels
{
	public sealed class LabelService : ILabelService
	{
		private readonly IDatabaseService databaseService;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void InitLabelDefaultValues()
		{
			// Repeated calls change only keys that are still missing, since each call checks
			// existence before writing.
			UpdateLabelValueIfNotExist(LabelKeys.BeforeConnectAvgPingLoss, LabelDefaultValues.BeforeConnectAvgPingLoss);
			UpdateLabelValueIfNotExist(LabelKeys.BeforeConnectAvgPingDelay, LabelDefaultValues.BeforeConnectAvgPingDelay);
			UpdateLabelValueIfNotExist(LabelKeys.AfterConnectAvgPingDelay, LabelDefaultValues.AfterConnectAvgPingDelay);
			UpdateLabelValueIfNotExist(LabelKeys.AfterConnectAvgPingLoss, LabelDefaultValues.AfterConnectAvgPingLoss);
			UpdateLabelValueIfNotExist(LabelKeys.Country, LabelDefaultValues.Country);
			UpdateLabelValueIfNotExist(LabelKeys.Language, LabelDefaultValues.Language);
			UpdateLabelValueIfNotExist(LabelKeys.InstallAppButtonClick, LabelDefaultValues.InstallAppButtonClick);
			UpdateLabelValueIfNotExist(LabelKeys.WatchVideoButtonClick, LabelDefaultValues.WatchVideoButtonClick);
			UpdateLabelValueIfNotExist(LabelKeys.AvgDailyVisit, LabelDefaultValues.AvgDailyVisit);
			UpdateLabelValueIfNotExist(LabelKeys.AvgSessionLength, LabelDefaultValues.AvgSessionLength);
			UpdateLabelValueIfNotExist(LabelKeys.UserClass, LabelDefaultValues.UserClass);
			UpdateLabelValueIfNotExist(LabelKeys.TwitterShared, LabelDefaultValues.TwitterShared);
			UpdateLabelValueIfNotExist(LabelKeys.FacebookShared, LabelDefaultValues.FacebookShared);
			UpdateLabelValueIfNotExist(LabelKeys.ConnectedCount, LabelDefaultValues.ConnectedCount);
			UpdateLabelValueIfNotExist(LabelKeys.ClientAppVersion, LabelDefaultValues.ClientAppVersion);
			UpdateLabelValueIfNotExist(LabelKeys.Satisfaction, LabelDefaultValues.Satisfaction);
			UpdateLabelValueIfNotExist(LabelKeys.AvgConnectingDelay, LabelDefaultValues.AvgConnectingDelay);
			UpdateLabelValueIfNotExist(LabelKeys.LinkStatus, LabelDefaultValues.LinkStatus);
			UpdateLabelValueIfNotExist(LabelKeys.PremiumStatus, LabelDefaultValues.PremiumStatus);
			UpdateLabelValueIfNotExist(LabelKeys.TotalVisit, LabelDefaultValues.TotalVisit);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void UpdateLabelValue<T>(Label<T> label) where T : IConvertible, IComparable<T>
		{
			// Example: an int 5 is stored as "5" and a bool true as "True"; when the add returns
			// false, the update replaces the stored text and Temp flag.
			if (!databaseService.AddLabelIfNotExists(label.Key, System.Convert.ToString(label.Value), label.Temp))
			{
				databaseService.UpdateLabel(label.Key, System.Convert.ToString(label.Value), label.Temp);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void UpdateLabelValue<T>(string key, T value, bool temp = false) where T : IConvertible, IComparable<T>
		{
			UpdateLabelValue(GetLabel(key, value, temp));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public Label<T> GetLabelByKey<T>(string key) where T : IConvertible, IComparable<T>
		{
			// If the stored text can't be parsed as T, or is null for a value type,
			// Convert.ChangeType throws. Value and DefaultValue of the result both hold the stored
			// value, not the seed from LabelDefaultValues.
			T defaultValue = (T)System.Convert.ChangeType(GetLabelValue(key), typeof(T));
			return GetLabel(key, defaultValue);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void UpdateLabelIfWasEqual<T>(string key, T value, T valueToCheck) where T : IConvertible, IComparable<T>
		{
			// Compare-and-set: with stored "0", valueToCheck 0 and value 1, the label becomes "1";
			// otherwise nothing is written. The write passes Temp as false, and the read and write
			// are separate database calls.
			if (EqualityComparer<T>.Default.Equals(GetLabelByKey<T>(key).Value, valueToCheck))
			{
				UpdateLabelValue(key, value);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void UpdateLabelValueIfNotExist<T>(string key, T value, bool temp = false) where T : IConvertible, IComparable<T>
		{
			// UpdateLabelValue itself adds or updates, so this check is what keeps an existing
			// value from being overwritten.
			if (!databaseService.IsLabelExists(key))
			{
				UpdateLabelValue(key, value, temp);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool IsLabelExists(string key)
		{
			return databaseService.IsLabelExists(key);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void UpdateConstantLabels()
		{
			UpdateLabelValue(LabelKeys.ClientAppVersion, LabelDefaultValues.ClientAppVersion);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private Label<T> GetLabel<T>(string key, T value, bool temp = false)
		{
			// DefaultValue and Value start equal; the callers here read only Key, Value and Temp.
			return new Label<T>
			{
				DefaultValue = value,
				Value = value,
				Key = key,
				Temp = temp
			};
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private string GetLabelValue(string key)
		{
			return databaseService.GetLabelValue(key);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public LabelService()
		{
			databaseService = ServiceFactory.GetDatabaseService();
		}
	}
}
