using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Remoting.Messaging;
using System.Threading;
using System.Threading.Tasks;
using Foundation.Annotations;
using Foundation.Common.Extensions;

namespace Foundation.Common.Threading;

internal static class TaskQueueHelper
{
    public static string GetOperationName<T>(Func<CancellationToken, Task<T>> taskFunc)
    {
        // A name set in the logical call context takes precedence over any name derived from the
        // delegate.
        if (TryGetOperationNameFromContext(out string operationName))
        {
            return operationName;
        }

        Delegate currentDelegate = taskFunc;
        string result = currentDelegate.Method.Name;

        // While the delegate's target is a compiler-generated closure, this takes the closure's
        // first public instance field of delegate type and reports that delegate's method name. A
        // lambda wrapping another delegate thus reports the inner one. The loop stops at a target
        // that is not such a closure, one with no delegate field, or a delegate whose target is the
        // closure it was read from.
        while (currentDelegate != null)
        {
            Type delegateTargetType = currentDelegate.Target?.GetType();

            if (delegateTargetType == null || !IsAsyncStateMachine(delegateTargetType))
            {
                break;
            }

            FieldInfo currentField = delegateTargetType.GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance)
                .FirstOrDefault(field => typeof(Delegate).IsAssignableFrom(field.FieldType));

            if (currentField == null)
            {
                break;
            }

            object previousTarget = currentDelegate.Target;
            currentDelegate = currentField.GetValue(previousTarget) as Delegate;

            if (currentDelegate != null)
            {
                result = currentDelegate.Method.Name;

                if (ReferenceEquals(currentDelegate.Target, previousTarget))
                {
                    break;
                }
            }
        }

        return result;
    }

    public static void SetContextOperationName(string operationName)
    {
        // Logical call context data flows to async continuations and tasks started afterwards on
        // this logical flow.
        CallContext.LogicalSetData("OperationName", operationName);
    }

    private static bool TryGetOperationNameFromContext([NotNullWhen(true)] out string operationName)
    {
        operationName = null;

        if (CallContext.LogicalGetData("OperationName") is string name)
        {
            operationName = name;
        }

        return !(operationName == null);
    }

    private static bool IsAsyncStateMachine(Type type)
    {
        // Matches non-public, compiler-generated types whose names start with "<>c__"; that prefix
        // also covers the display class names.
        if (Attribute.IsDefined(type, typeof(CompilerGeneratedAttribute), false) &&
            (type.Name.StartsWith("<>c__", StringComparison.Ordinal) ||
             type.Name.StartsWith("<>c__DisplayClass", StringComparison.Ordinal)))
        {
            return type.Attributes.HasFlags(System.Reflection.TypeAttributes.NotPublic);
        }

        return false;
    }
}
