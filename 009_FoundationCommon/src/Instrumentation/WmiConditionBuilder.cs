/*
 * Builds the text of a WQL WHERE condition from a chain of comparisons. Where must open the chain
 * on an empty builder; And and Or then append further comparisons, each stored as a WmiOperation
 * in call order. WmiOperation rejects value and operator pairs that WQL cannot compare. Build
 * walks the list once, turning operators into WQL tokens and joining comparisons left to right
 * without parentheses, and returns null when nothing was added.
 */
#region Usings

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Foundation.Annotations;
using Foundation.Common.Extensions;

#endregion

namespace Foundation.Common.Instrumentation;

public sealed class WmiConditionBuilder
{
    public enum Operator
    {
        Equal,

        Less,

        Greater,

        LessOrEqual,

        GreaterOrEqual,

        NotEqual,

        Is,

        IsNot,

        Like
    }

    /// <summary>
    /// Set only on the second and later operations; the first keeps a null logical operator, which
    /// Build uses to check the list's order.
    /// </summary>
    private enum LogicalOperator
    {
        And = 0,

        Or = 1
    }

    /// <summary>
    /// Operations in the order they were added; the first node comes from Where and every later
    /// node from And or Or.
    /// </summary>
    private readonly LinkedList<WmiOperation> m_Operations;

    public WmiConditionBuilder()
    {
        m_Operations = new LinkedList<WmiOperation>();
    }

    public WmiConditionBuilder Where(string property, Operator @operator, object value)
    {
        Check.NotEmpty(property, nameof(property));

        // Where only opens a chain; calling it on a builder that already holds conditions throws
        // instead of replacing them.
        if (!m_Operations.IsEmpty())
        {
            throw new InvalidOperationException("Can not add first condition to a non empty condition list.");
        }

        m_Operations.AddFirst(new WmiOperation(property, @operator, value));
        return this;
    }

    public WmiConditionBuilder Or(string property, Operator @operator, object value)
    {
        Check.NotEmpty(property, nameof(property));

        // Or and And need an existing first condition, so every chain must begin with Where.
        if (m_Operations.IsEmpty())
        {
            throw new InvalidOperationException("Can not add the subsequent condition to an empty condition list.");
        }

        var operation = new WmiOperation(property, @operator, value) { LogicalOperator = LogicalOperator.Or };
        m_Operations.AddLast(operation);
        return this;
    }

    public WmiConditionBuilder And(string property, Operator @operator, object value)
    {
        Check.NotEmpty(property, nameof(property));

        if (m_Operations.IsEmpty())
        {
            throw new InvalidOperationException("Can not add the subsequent condition to an empty condition list.");
        }

        // Each appended condition is tagged with its joining keyword, which Build prints in front
        // of it.
        var operation = new WmiOperation(property, @operator, value) { LogicalOperator = LogicalOperator.And };
        m_Operations.AddLast(operation);
        return this;
    }

    /// <summary>
    /// For Where("A", Equal, 1).Or("B", Less, 2).And("C", NotEqual, 3), the result is "A = 1 OR B
    /// &lt; 2 AND C != 3", with no grouping added. An empty builder returns null rather than an
    /// empty string.
    /// </summary>
    public string? Build()
    {
        if (m_Operations.IsEmpty())
        {
            return null;
        }

        var builder = new StringBuilder(1024);

        var node = m_Operations.First;

        // ReSharper disable once PossibleNullReferenceException
        node.Value.Unwrap(out var logicalOperator, out var property, out var @operator, out var value);

        // The first operation must have no logical operator; one that has it means the list was
        // not opened by Where.
        if (logicalOperator.HasValue)
        {
            throw new InvalidOperationException("Invalid logical operator in the condition list.");
        }

        var op = ToOperatorString(@operator);
        // Values are formatted with the invariant culture, so decimals always use a period.
        // Strings are inserted as they are, so any quoting must be part of the value itself.
        builder.AppendFormat(CultureInfo.InvariantCulture, "{0} {1} {2}", property, op, value);

        node = node.Next;
        while (node != null)
        {
            // ReSharper disable once PossibleNullReferenceException
            node.Value.Unwrap(out logicalOperator, out property, out @operator, out value);

            // Every later operation must carry AND or OR, which And and Or always set.
            if (!logicalOperator.HasValue)
            {
                throw new InvalidOperationException("Invalid logical operator in the condition list.");
            }

            var lc = ToLogicalOperatorString(logicalOperator.Value);

            op = ToOperatorString(@operator);
            builder.AppendFormat(CultureInfo.InvariantCulture, " {0} {1} {2} {3}", new object?[] { lc, property, op, value });

            node = node.Next;
        }

        return builder.ToString();
    }

    private sealed class WmiOperation
    {
        private readonly string m_Property;
        private readonly object? m_Value;
        private readonly Operator m_Operator;

        public WmiOperation(string property, Operator @operator, object? value)
        {
            Check.NotEmpty(property, nameof(property));

            CheckValueANDOperatorCombination(value, @operator);

            m_Property = property;
            m_Value = value;
            m_Operator = @operator;
        }

        public string Property => m_Property;

        public object? Value => m_Value;

        public Operator Operator => m_Operator;

        /// <summary>
        /// Null for the chain's first operation; because it is init-only, it is fixed when the
        /// operation is created.
        /// </summary>
        public LogicalOperator? LogicalOperator { get; init; }

        /// <summary>
        /// Rejects a non-null value with IS or IS NOT, and a Boolean value with any operator other
        /// than = or !=. A null value passes with every operator.
        /// </summary>
        private static void CheckValueANDOperatorCombination(object? value, Operator @operator)
        {
            if (value is not null)
            {
                if (@operator is Operator.Is or Operator.IsNot)
                {
                    throw new ArgumentException("The value can not be combined with the given operator.", nameof(value));
                }
            }

            if (value is bool)
            {
                // https://docs.microsoft.com/en-us/windows/win32/wmisdk/wql-booleans-and-null
                // Comparing with a Boolean value is only possible by using the following operators: =, !=.
                if (@operator is not (Operator.Equal or Operator.NotEqual))
                {
                    throw new ArgumentException("The value can not be combined with the given operator.", nameof(value));
                }
            }
        }

        public void Unwrap(out LogicalOperator? logicalOperator, out string property, out Operator @operator, out object? value)
        {
            property = Property;
            value = Value;
            @operator = Operator;
            logicalOperator = LogicalOperator;
        }

        public void Unwrap(out string property, out Operator @operator, out object? value)
        {
            property = Property;
            value = Value;
            @operator = Operator;
        }
    }

    /// <summary>
    /// Maps each operator to its WQL token. A value outside the enum, such as a cast integer,
    /// throws ArgumentOutOfRangeException.
    /// </summary>
    internal static string ToOperatorString(Operator opr)
    {
        return opr switch
        {
            Operator.Equal => "=",
            Operator.Less => "<",
            Operator.Greater => ">",
            Operator.LessOrEqual => "<=",
            Operator.GreaterOrEqual => ">=",
            Operator.NotEqual => "!=",
            Operator.Is => "IS",
            Operator.IsNot => "IS NOT",
            Operator.Like => "LIKE",
            _ => throw new ArgumentOutOfRangeException()
        };
    }

    /// <summary>
    /// Gives the keyword that Build places before each later condition; an undefined value throws.
    /// </summary>
    private static string ToLogicalOperatorString(LogicalOperator opr)
    {
        return opr switch
        {
            LogicalOperator.And => "AND",
            LogicalOperator.Or => "OR",
            _ => throw new ArgumentOutOfRangeException()
        };
    }
}
