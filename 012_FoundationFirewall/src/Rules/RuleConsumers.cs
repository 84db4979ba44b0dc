using System.Collections.Generic;
using Foundation.Firewall.Context;

namespace Foundation.Firewall.Rules
{
	/// <summary>
	/// Takes the filtering rules of all modules, ordered by module priority, each time they change.
	/// </summary>
	public interface IFilteringRuleConsumer
	{
		void Consume(IEnumerable<FilteringRule> e);

		void Clear();
	}

	public interface IBindingRuleConsumer
	{
		void Consume(IEnumerable<BindingRule> e);

		void Clear();
	}

	public interface IFilteringRuleBuilderFactory
	{
		FilteringRuleBuilder CreateFilteringRule(string name);
	}

	public interface IBindingRuleBuilderFactory
	{
		BindingRuleBuilder CreateBindingRule();
	}

	internal sealed class DefaultRuleBuilderFactory : IFilteringRuleBuilderFactory, IBindingRuleBuilderFactory
	{
		public FilteringRuleBuilder CreateFilteringRule(string name) => new FilteringRuleBuilder(name);

		public BindingRuleBuilder CreateBindingRule() => new BindingRuleBuilder();
	}
}
