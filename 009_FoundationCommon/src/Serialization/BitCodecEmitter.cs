using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using Foundation.Annotations;
using Foundation.Common.Reflection;

#nullable enable

namespace Foundation.Common.Serialization
{
    /// <summary>
    /// Builds a runtime type that adapts BitCodec.Get&lt;T&gt;() for one parameter type to the
    /// typed, object-based and untyped codec interfaces.
    /// </summary>
    internal sealed class BitCodecEmitter
    {
        #region implementation

        private TypeBuilder? _typeBuilder;
        private readonly Type _parameterType;

        public BitCodecEmitter(Type parameterType)
        {
            _parameterType = Check.NotNull(parameterType);
        }

        private static class Static
        {
            public static readonly AssemblyName AssemblyName =
                new(
                    string.Format(
                        CultureInfo.InvariantCulture,
                        "{0}, Culture=neutral, Version=1.0.0.0, PublicKeyToken=null",
                        "BitCodecEmitAssembly"));

            /// <summary>
            /// One run-only dynamic assembly and module are shared by every emitter, so each
            /// generated codec type is defined into the same module.
            /// </summary>
            public static readonly AssemblyBuilder AssemblyBuilder =
                AssemblyBuilder.DefineDynamicAssembly(AssemblyName, AssemblyBuilderAccess.Run);

            public static readonly ModuleBuilder ModuleBuilder =
                AssemblyBuilder.DefineDynamicModule("MainModule");

            private static MethodInfo? _getCodecMethod;
            private static MethodInfo? _safeUnboxMethod;
            private static MethodInfo? _safeCastMethod;

            /// <summary>
            /// Resolved lazily and cached; a missing method throws on first use instead of emitting
            /// an invalid call.
            /// </summary>
            public static MethodInfo GetCodecMethod =>
                _getCodecMethod ??=
                    typeof(BitCodec).GetMethod(nameof(BitCodec.Get), BindingFlags.Public | BindingFlags.Static, Type.DefaultBinder, Type.EmptyTypes, Array.Empty<ParameterModifier>())
                    ?? throw Error.RequiredMethodNotFound(nameof(BitCodec), nameof(BitCodec.Get));

            public static MethodInfo SafeUnboxMethod =>
                _safeUnboxMethod ??=
                    typeof(BitCodec).GetMethod(nameof(BitCodec.SafeUnbox), BindingFlags.Public | BindingFlags.Static)
                    ?? throw Error.RequiredMethodNotFound(nameof(BitCodec), nameof(BitCodec.SafeUnbox));

            public static MethodInfo SafeCastMethod =>
                _safeCastMethod ??=
                    typeof(BitCodec).GetMethod(nameof(BitCodec.SafeCast), BindingFlags.Public | BindingFlags.Static)
                    ?? throw Error.RequiredMethodNotFound(nameof(BitCodec), nameof(BitCodec.SafeCast));
        }

        private Type ParameterType => _parameterType;

        [MemberNotNull(nameof(_typeBuilder))]
        public object GetInstance()
        {
            // The name is built from the type name plus a unique suffix, so every call defines a
            // distinct dynamic type name in the shared module.
            _typeBuilder = Static.ModuleBuilder.DefineType(ParameterType.Name + "BitCodec" + Guid.NewGuid().ToString("N"), TypeAttributes.Public);

            // Add default interface implementations. Generic object implementations are an adapted late binding kind of implementations.
            // Non-generic implementations are different due the fact that we have to differentiate between value types and reference types.
            _typeBuilder.AddInterfaceImplementation(typeof(IBitCodec));
            _typeBuilder.AddInterfaceImplementation(typeof(IBitCodec<object>));
            _typeBuilder.AddInterfaceImplementation(typeof(IBitCodec<>).MakeGenericType(ParameterType));

            var interfaceTypes = new[]
            {
                typeof(IInputBitCodec<>).MakeGenericType(ParameterType),
                typeof(IOutputBitCodec<>).MakeGenericType(ParameterType),
                typeof(IInputBitCodec<object>),
                typeof(IOutputBitCodec<object>),
                typeof(IInputBitCodec),
                typeof(IOutputBitCodec),
            };

            foreach (var interfaceType in interfaceTypes)
            {
                AddInterface(interfaceType);
            }

            // The type must be fully created before it can be instantiated; the instance exposes
            // all nine interfaces.
            return Activator.CreateInstance(_typeBuilder.CreateTypeInfo()!)!;
        }

        private void AddInterface(Type interfaceType)
        {
            // Add interface implementation to type.
            _typeBuilder!.AddInterfaceImplementation(interfaceType);

            // Get the implemented interface method
            var method = interfaceType.GetMethods()[0];

            // Determine whether the specified interfaceType is an input or output codec.
            // This is the deciding upon factor to define the resulting method signature.
            var isInputCodec = TypeTraits.IsByteArray(method.GetParameters()[0].ParameterType);
            // A parameter of byte[] marks the decoding direction and a byte[] return marks the
            // encoding direction; the rest of the emitted body branches on these.
            var isOutputCodec = TypeTraits.IsByteArray(method.ReturnType);

            // Create and wire up the corresponding method signature
            var methodBuilder = _typeBuilder.DefineMethod(
                name: $"{interfaceType}.{(method.Name)}",
                attributes: MethodAttributes.Private | MethodAttributes.Virtual | MethodAttributes.HideBySig | MethodAttributes.NewSlot | MethodAttributes.Final,
                returnType: method.ReturnType,
                parameterTypes: method.GetParameters().Select(x => x.ParameterType).ToArray());

            // The method is private and final, so it can only be reached through the interface it
            // overrides.
            _typeBuilder.DefineMethodOverride(methodBuilder, method);

            // We are about to create a new method body,
            // this body must be fully implemented in MSIL
            // language to work properly, by obtaining the
            // ILGenerator class, we can inject our own MSIL
            // code inside this type member
            var returnType = isInputCodec ? typeof(IInputBitCodec<>) : typeof(IOutputBitCodec<>);

            // The call target is always the typed interface for ParameterType, whichever typed,
            // object or untyped interface is being implemented.
            var coMethod = returnType.MakeGenericType(ParameterType).GetMethods()[0];
            var ilGenerator = methodBuilder.GetILGenerator();

            if (isOutputCodec &&
                (interfaceType == typeof(IOutputBitCodec<object>) || interfaceType == typeof(IOutputBitCodec)))
            {
                // Declared first, so it is local 0, which the Ldloc_0 below depends on.
                var unboxedValue = ilGenerator.DeclareLocal(ParameterType);

                ilGenerator.Emit(OpCodes.Ldarg_1);
                ilGenerator.Emit(OpCodes.Ldloca_S, unboxedValue);

                // Value types go through SafeUnbox and reference types through SafeCast; either
                // writes the converted argument into the local passed by address.
                var conversion = ParameterType.IsValueType ? Static.SafeUnboxMethod : Static.SafeCastMethod;

                ilGenerator.EmitCall(OpCodes.Call, conversion.MakeGenericMethod(ParameterType), default);
                ilGenerator.EmitCall(OpCodes.Call, Static.GetCodecMethod.MakeGenericMethod(ParameterType), default);
                // Local 0 is the converted value stored by the conversion call; it is loaded after
                // the codec so the codec ends up as the call target.
                ilGenerator.Emit(OpCodes.Ldloc_0);
                ilGenerator.EmitCall(OpCodes.Callvirt, coMethod, default);
            }
            else
            {
                // Call the method 'BitCodec.Get<T>()' to obtain the specialized framework codec
                // for the parameterType. This results in a type assertion call to the
                // corresponding codec in this case.
                ilGenerator.EmitCall(OpCodes.Call, Static.GetCodecMethod.MakeGenericMethod(ParameterType), default);

                // Push the argument as target of the call onto the evaluation stack
                ilGenerator.Emit(OpCodes.Ldarg_1);

                // The typed output interface receives ParameterType directly, so it needs no
                // conversion; only object arguments are unboxed or cast.
                if (isOutputCodec)
                {
                    if (ParameterType.IsValueType && (interfaceType == typeof(IOutputBitCodec) || interfaceType == typeof(IOutputBitCodec<object>)))
                    {
                        // We know for sure that we have a value type
                        // (But we might not have the right type at all!)
                        ilGenerator.Emit(OpCodes.Unbox_Any, ParameterType);
                    }
                    else if (interfaceType == typeof(IOutputBitCodec) || interfaceType == typeof(IOutputBitCodec<object>))
                    {
                        // Of understandable reasons we can't unbox a reference type.
                        ilGenerator.Emit(OpCodes.Castclass, ParameterType);
                    }
                }

                // Call the method 'Encode' of the specialized codec
                // that simply routes the call to the corresponding target
                // instance
                ilGenerator.EmitCall(OpCodes.Callvirt, coMethod, default);

                // Box the result to match method return type.
                if (interfaceType == typeof(IInputBitCodec) || interfaceType == typeof(IInputBitCodec<object>))
                {
                    // The object-returning interfaces need the result as object; for reference
                    // types Box leaves the reference unchanged.
                    ilGenerator.Emit(OpCodes.Box, ParameterType);
                }
            }

            // Return the value returned by the call to the specialized codec
            ilGenerator.Emit(OpCodes.Ret);
        }

        #endregion
    }
}
