namespace Foundation.Interop.Wfp
{
	using System.Collections.Generic;
	using System.Runtime.InteropServices;

	/// <summary>
	/// A filtering condition; conditions joined with &amp; must all match.
	/// </summary>
	public abstract class Condition
	{
		internal abstract void CreateCondition(ref UnsafeNativeMethods.FWPM_FILTER_CONDITION0 condition0);

		internal abstract FwpmConditionPtr CreateConditionPtr();

		internal virtual IEnumerable<Condition> Parts
		{
			get { yield return this; }
		}

		public static Condition operator &(Condition left, Condition right) => new AndCondition(left, right);

		private sealed class AndCondition : Condition
		{
			private readonly List<Condition> parts = new List<Condition>();

			public AndCondition(Condition left, Condition right)
			{
				parts.AddRange(left.Parts);
				parts.AddRange(right.Parts);
			}

			internal override IEnumerable<Condition> Parts => parts;

			internal override void CreateCondition(ref UnsafeNativeMethods.FWPM_FILTER_CONDITION0 condition0) => parts[0].CreateCondition(ref condition0);

			internal override FwpmConditionPtr CreateConditionPtr()
			{
				// The engine reads the conditions as one array, one structure after the other.
				var ptr = new FwpmConditionPtr(parts.Count);
				int size = Marshal.SizeOf(typeof(UnsafeNativeMethods.FWPM_FILTER_CONDITION0));
				for (int i = 0; i < parts.Count; i++)
				{
					var condition0 = new UnsafeNativeMethods.FWPM_FILTER_CONDITION0();
					parts[i].CreateCondition(ref condition0);
					Marshal.StructureToPtr(condition0, ptr.Address + i * size, false);
				}

				return ptr;
			}
		}
	}
}
