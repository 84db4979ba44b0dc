/*
 * Builds a public, sealed, serializable class at run time with Reflection.Emit that implements a
 * contract interface and the inherited interfaces ContractFusion does not treat as known, keeping
 * each property in a private field. ImplementISealable runs first and opens the CanSeal and Seal
 * bodies. ImplementInterface then walks each property and appends IL to bodies shared by all
 * properties: the parameterless constructor for default values, the type initializer for codecs,
 * GetObjectData, Clone, Seal and CanSeal. Create closes each shared body with its ending
 * instructions and only then calls CreateTypeInfo. Interface-typed properties are created on first
 * read until the instance is sealed, and after that setters throw.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.InteropServices;
using Foundation.Common.Data.Coding;
using Foundation.Common.Data.Declarative;
using Foundation.Common.Reflection;

namespace Foundation.Common.Data.Fusion
{
    /// <summary>
    /// Each instance owns one TypeBuilder. The fields below keep IL generators whose method bodies
    /// stay open while ImplementInterface appends code for each property, and Create closes them.
    /// </summary>
    [SuppressMessage("ReSharper", "AssignNullToNotNullAttribute")]
    internal sealed class BinderType
    {
        #region Type Creation

        /// <summary>
        /// The generated bool instance field. The IsSealed getter returns it, each generated setter
        /// and interface getter tests it first, and the Seal body sets it to true at its end.
        /// </summary>
        private FieldInfo _sealedField;
        /// <summary>
        /// IL of the public parameterless constructor. Default-value stores from ImplementInterface
        /// collect here until Create emits Ret.
        /// </summary>
        private ILGenerator _copyConstructorGenerator;
        /// <summary>
        /// IL of the type initializer. It exists only once some property carries a CodecAttribute
        /// and stays null otherwise, so Create closes it only when it was created.
        /// </summary>
        private ILGenerator _throwingStaticConstructorGenerator;
        /// <summary>
        /// Declared as the first local of the type initializer, so it is local 0, which the Stloc_0
        /// in ImplementInterface relies on.
        /// </summary>
        private LocalBuilder _throwingStaticConstructorCodecHandleLocal;
        /// <summary>
        /// GetObjectData IL. EmitGetInfo appends one AddValue call per property.
        /// </summary>
        private ILGenerator _getInfoGenerator;
        /// <summary>
        /// Clone method shared by the contract's own ICloneable&lt;T&gt; mapping and by each
        /// forwarding Clone defined in AddCloneableInterface.
        /// </summary>
        private MethodBuilder _cloneMethodBuilder;
        private ILGenerator _cloneMethodGenerator;
        private MethodBuilder _sealMethodBuilder;
        /// <summary>
        /// IL of the CanSeal getter. FailIfAnyInnerTypesCanNotSeal appends one check per sealable
        /// nested field, and Create appends the return-true and return-false tails.
        /// </summary>
        private ILGenerator _getCanSealCode;
        /// <summary>
        /// Branch target of every failed nested CanSeal check. Create marks it after the
        /// return-true path, where it loads false.
        /// </summary>
        private Label _endIfAlreadySealed;
        private MethodBuilder _sealCodeProxy;
        /// <summary>
        /// IL of Seal. SealNestedContracts appends a Seal call per sealable nested field, and
        /// Create then sets _sealedField, so nested contracts are sealed before this one reports
        /// IsSealed.
        /// </summary>
        private ILGenerator _sealCode;

        private readonly Type _contractInterface;
        private readonly TypeBuilder _builder;

        private BinderType(Type contractInterface)
        {
            _contractInterface = contractInterface;
            // The Serializable flag goes together with the GetObjectData implementation that
            // Create adds through ISerializable.
            _builder = ContractFusion.ModuleBuilder.DefineType(ToFusionTypeName(ContractInterface),
                TypeAttributes.Public | TypeAttributes.Sealed | TypeAttributes.Serializable);
        }

        private Type ContractInterface => _contractInterface;
        private TypeBuilder Builder => _builder;

        /// <summary>
        /// Validates the contract, then builds and returns a new runtime type that implements it.
        /// Nothing in this method caches the result, so each call defines another type in the
        /// shared module.
        /// </summary>
        public static Type For<TContract>() where TContract : class
        {
            Type contractInterface = typeof(TContract);
            if (!ContractFusion.ValidateContractInterface(contractInterface, false, false, true)) throw new InvalidOperationException(Resources.ContractFusionInterfaceInvalidSummary);
            BinderType binder = new(contractInterface);
            return binder.Create();
        }

        /// <summary>
        /// Picks a prebuilt generic collection by the element contract's traits instead of emitting
        /// code. For example, a cloneable but not sealable contract yields
        /// DeepCloneContractCollection&lt;TContract&gt;, and one that is neither yields
        /// ShallowCloneContractCollection&lt;TContract&gt;.
        /// </summary>
        public static Type ForCollectionOf<TContract>() where TContract : class
        {
            var cloneable           = TypeTraits.IsCloneable<TContract>();
            var sealable            = TypeTraits.IsSealable<TContract>();

            if(cloneable)
            {
                if(sealable) return typeof(DeepCloneSealableContractCollection<>).MakeGenericType(typeof(TContract));
                return typeof(DeepCloneContractCollection<>).MakeGenericType(typeof(TContract));
            }

            if(sealable) return typeof(ShallowCloneSealableContractCollection<>).MakeGenericType(typeof(TContract));
            return typeof(ShallowCloneContractCollection<>).MakeGenericType(typeof(TContract));
        }

        /// <summary>
        /// Returns the Write and Object Read Value for a given PropertyInfo.
        /// </summary>
        private static (Type, Type) GetCodingValueTypesForMember(Type type, CodecAttribute attr)
        {
            (Type TSource, Type TTarget)[] supportedCodecs = attr.GetSupportedCodecPairs()!;

            // Finds a codec (source, target) pair for a property type. The first pass uses pairs
            // whose source is exactly the type, and the second pass uses pairs whose source is
            // assignable from it. In each pass a single candidate wins outright, and several
            // candidates are narrowed by the attribute's TargetType type code. With no pick,
            // (object, object) is returned. A nonzero ConvertTo asks for a target that
            // TypeTraits.IsObject accepts.
            var isGenericRead = attr.ConvertTo != 0;

            (Type, Type)? match = null;
            var supportedPairs = supportedCodecs.Where(x => x.TSource == type && TypeTraits.IsObject(x.TTarget) == isGenericRead).ToArray();
            if(supportedPairs.Length == 1)
            {
                match = supportedPairs[0];
            }
            else if(supportedPairs.Length > 1)
            {
                // FirstOrDefault yields a default tuple with both items null when nothing matches
                // TargetType. That case leaves match null, so the next pass still runs.
                var result = supportedPairs!.FirstOrDefault(x => Type.GetTypeCode(x.TTarget) == attr.TargetType);
                if(result.TSource != null || result.TTarget != null)
                {
                    match = result;
                }
            }

            // Interface or base matches
            if(match == null)
            {
                // This pass also admits the exact-type pairs from the first pass. So when several
                // exact pairs exist but none fits TargetType, the candidates are those pairs plus
                // any base or interface pairs.
                supportedPairs = supportedCodecs.Where(x => x.TSource.IsAssignableFrom(type) && TypeTraits.IsObject(x.TTarget) == isGenericRead).ToArray();
                if(supportedPairs.Length == 1)
                {
                    match = supportedPairs[0];
                }
                else if(supportedPairs.Length > 1)
                {
                    var result = supportedPairs!.FirstOrDefault(x => Type.GetTypeCode(x.TTarget) == attr.TargetType);
                    if(result.TSource != null || result.TTarget != null)
                    {
                        match = result;
                    }
                }
            }

            // The result becomes the ICodec<,> type arguments in ImplementInterface, so with no
            // match the codec field is typed ICodec<object, object>.
            return match ?? (TypeCache.Object, TypeCache.Object);
        }

        /// <summary>
        /// Places the generated type in the contract's namespace. IPerson becomes Person, and a
        /// name without a leading I, such as Person, becomes PersonImpl.
        /// </summary>
        private static string ToFusionTypeName(Type type)
        {
            var name = type.Name;
            if(name.StartsWith("I", StringComparison.Ordinal))
            {
                name = name.Substring(1);
            }
            else
            {
                name += "Impl";
            }

            return type.Namespace + "." + name;
        }

        /// <summary>
        /// Lowers only the first character, so FirstName becomes firstName. A codec field adds the
        /// suffix Codec, as in firstNameCodec.
        /// </summary>
        private static string ToFusionPropertyFieldName(string name) => char.ToLowerInvariant(name[0]) + name.Substring(1);

        #endregion

        #region Static Code Generation

        /// <summary>
        /// Defines the constructor once and emits the call to object's constructor first.
        /// Default-value stores are appended later, so the body stays open until Create emits Ret.
        /// </summary>
        private ILGenerator GetDefaultConstructorGenerator()
        {
            if(_copyConstructorGenerator != null) return _copyConstructorGenerator;

            var ctor = Builder.DefineConstructor(MethodAttributes.Public | MethodAttributes.HideBySig | MethodAttributes.SpecialName | MethodAttributes.RTSpecialName,
                                                 CallingConventions.Standard, Type.EmptyTypes);
            _copyConstructorGenerator = ctor.GetILGenerator();

            _copyConstructorGenerator.Emit(OpCodes.Ldarg_0);
            _copyConstructorGenerator.Emit(OpCodes.Call, ObjectReflection.DefaultConstructor);

            return _copyConstructorGenerator;
        }

        /// <summary>
        /// Runs only for the first codec property. The GCHandle local declared here is the one the
        /// codec-loading IL reaches through Stloc_0 and Ldloca_S.
        /// </summary>
        private ILGenerator GetStaticConstructorGenerator()
        {
            if(_throwingStaticConstructorGenerator != null) return _throwingStaticConstructorGenerator;

            var ctor = Builder.DefineTypeInitializer();
            _throwingStaticConstructorGenerator = ctor.GetILGenerator();
            _throwingStaticConstructorCodecHandleLocal = _throwingStaticConstructorGenerator.DeclareLocal(typeof(GCHandle));

            return _throwingStaticConstructorGenerator;
        }

        private ILGenerator GetGetInfoGenerator()
        {
            if(_getInfoGenerator != null) return _getInfoGenerator;

            // The Family and FamANDAssem bits combine to access value 6, which is Public.
            // VtableLayoutMask has the same value as NewSlot. The method is bound to the interface
            // through DefineMethodOverride, not by its name.
            var getInfo = Builder.DefineMethod("System.Runtime.Serialization.ISerializable.GetObjectData",
                                               MethodAttributes.Family | MethodAttributes.HideBySig | MethodAttributes.Virtual | MethodAttributes.VtableLayoutMask | MethodAttributes.Final | MethodAttributes.FamANDAssem,
                                               TypeCache.Void,
                                               new[] { TypeCache.SerializationInfo, TypeCache.StreamingContext });

            // Create adds ISerializable to the type's interfaces before any property reaches this
            // method.
            Builder.DefineMethodOverride(getInfo, TypeCache.ISerializable.GetMethod(nameof(System.Runtime.Serialization.ISerializable.GetObjectData))!);
            _getInfoGenerator = getInfo.GetILGenerator();
            return _getInfoGenerator;
        }

        private MethodBuilder GetCloneMethodBuilder()
        {
            if(_cloneMethodBuilder != null) return _cloneMethodBuilder;
            // Returns the contract interface type rather than object. This lets the same method
            // back ICloneable<T>.Clone for the contract and, through forwarders, for its base
            // interfaces.
            _cloneMethodBuilder = Builder.DefineMethod("System.ICloneable.Clone", MethodAttributes.Virtual | MethodAttributes.VtableLayoutMask | MethodAttributes.Final | MethodAttributes.HideBySig | MethodAttributes.Family | MethodAttributes.FamANDAssem, ContractInterface, Type.EmptyTypes);
            return _cloneMethodBuilder;
        }

        /// <summary>
        /// The clone body starts with MemberwiseClone of this, cast to the generated type, and
        /// keeps that copy on the evaluation stack for the field-cloning code that
        /// EnsureClonedCanSafelyAssume appends.
        /// </summary>
        private ILGenerator GetCloneMethodGenerator()
        {
            if(_cloneMethodGenerator != null) return _cloneMethodGenerator;
            _cloneMethodGenerator = GetCloneMethodBuilder().GetILGenerator();
            _cloneMethodGenerator.Emit(OpCodes.Ldarg_0);
            _cloneMethodGenerator.EmitCall(OpCodes.Call, ObjectReflection.MemberwiseCloneMethod!, null);
            _cloneMethodGenerator.Emit(OpCodes.Castclass, Builder);
            return _cloneMethodGenerator;
        }

        /// <summary>
        /// ImplementISealable must run before any ImplementInterface call, because the seal and
        /// CanSeal code for each property is appended to the generators it creates.
        /// </summary>
        private Type Create()
        {
            Builder.AddInterfaceImplementation(TypeCache.ISerializable);
            Builder.AddInterfaceImplementation(TypeCache.ISealable);
            ImplementISealable();
            // GetInterfaces returns every inherited interface, direct or indirect. Each base
            // contract's properties therefore get their own fields and accessors, and known
            // interfaces are skipped.
            foreach(var @interface in ContractInterface.GetInterfaces().Where(x => !ContractFusion.IsKnownInterface(x)).ToArray())
            {
                Builder.AddInterfaceImplementation(@interface);
                ImplementInterface(@interface);
                if(TypeTraits.IsCloneable(@interface))
                {
                    AddCloneableInterface(@interface);
                }
            }

            Builder.AddInterfaceImplementation(ContractInterface);
            ImplementInterface(ContractInterface);
            // For the contract itself, ICloneable<Contract>.Clone maps straight to the shared
            // clone method, without the forwarder that AddCloneableInterface builds for base
            // interfaces.
            if(TypeTraits.IsCloneable(ContractInterface))
            {
                var cloneableInterface = TypeCache.ICloneableGeneric.MakeGenericType(ContractInterface);
                Builder.AddInterfaceImplementation(cloneableInterface);
                Builder.DefineMethodOverride(GetCloneMethodBuilder(), cloneableInterface.GetMethod(TypeCache.ICloneableClone!.Name)!);
            }

            // Closes GetObjectData after the AddValue calls that EmitGetInfo appended, one per
            // property.
            GetGetInfoGenerator().Emit(OpCodes.Ret);
            // The clone body starts with a memberwise copy left on the stack. Each non-null
            // cloneable nested field then stores its own clone into that copy, so this Ret returns
            // the copy.
            GetCloneMethodGenerator().Emit(OpCodes.Ret);

            // Ensure storing static properties works.
            _throwingStaticConstructorGenerator?.Emit(OpCodes.Ret);
            // The public parameterless constructor is always defined here: TypeBuilder supplies
            // one only when no constructor at all is defined, and under Mono the static
            // constructor of a contract with codecs counts as one.
            GetDefaultConstructorGenerator().Emit(OpCodes.Ret);

            // Seal ends by setting the flag, after the nested Seal calls. Once IsSealed is true,
            // Seal has been called on each non-null nested sealable contract.
            _sealCode.Emit(OpCodes.Ldarg_0);
            _sealCode.Emit(OpCodes.Ldc_I4_1);
            _sealCode.Emit(OpCodes.Stfld, _sealedField);

            _sealCode.Emit(OpCodes.Ret);

            // This is reached only if every non-null nested sealable field reported CanSeal true.
            // Any false branches to the label marked below, which returns false.
            _getCanSealCode.Emit(OpCodes.Ldc_I4_1);
            _getCanSealCode.Emit(OpCodes.Ret);

            _getCanSealCode.MarkLabel(_endIfAlreadySealed);
            _getCanSealCode.Emit(OpCodes.Ldc_I4_0);
            _getCanSealCode.Emit(OpCodes.Ret);

            // Finalizes the type. After this the TypeBuilder can no longer be changed.
            return Builder.CreateTypeInfo();
        }

        /// <summary>
        /// Makes the type implement ICloneable&lt;Base&gt; for a cloneable inherited interface
        /// through a method that forwards to the shared clone method. Its contract-typed result is
        /// already assignable to the base interface, so no cast is emitted.
        /// </summary>
        private void AddCloneableInterface(Type @interface)
        {
            var interfaceType = TypeCache.ICloneableGeneric.MakeGenericType(@interface);
            Builder.AddInterfaceImplementation(interfaceType);
            var clone = Builder.DefineMethod($"{@interface.FullName}.Clone",
                                             MethodAttributes.VtableLayoutMask | MethodAttributes.Final | MethodAttributes.Virtual | MethodAttributes.HideBySig,
                                             @interface, Type.EmptyTypes);
            var gen = clone.GetILGenerator();
            gen.Emit(OpCodes.Ldarg_0);
            gen.EmitCall(OpCodes.Call, GetCloneMethodBuilder(), null);
            gen.Emit(OpCodes.Ret);
            Builder.DefineMethodOverride(clone, interfaceType.GetMethod(TypeCache.ICloneableClone!.Name)!);
        }

        /// <summary>
        /// Adds the sealed flag and the ISealable members: a CanSeal getter whose body stays open
        /// for nested checks, an IsSealed getter returning the flag, and a private Seal method
        /// whose body stays open for nested Seal calls.
        /// </summary>
        [MemberNotNull(nameof(_sealCode), nameof(_getCanSealCode))]
        private void ImplementISealable()
        {
            _sealedField = Builder.DefineField("__foundation_fusion__contract_metadata__sealed__", TypeCache.Boolean, FieldAttributes.Private);

            // isSealedGetter is the CanSeal getter and isSealedGetterCode is the IsSealed getter.
            // The properties defined from them below carry those names.
            var isSealedGetter = ISealableReflection.CanSealGetter;
            var isSealedGetterCode = ISealableReflection.IsSealedGetter;
            var sealCode = ISealableReflection.SealMethod;

            _sealMethodBuilder = Builder.DefineMethod($"{TypeCache.ISealable.FullName}.{isSealedGetter.Name}",
                                                      MethodAttributes.Family | MethodAttributes.HideBySig | MethodAttributes.Virtual | MethodAttributes.VtableLayoutMask | MethodAttributes.Final | MethodAttributes.FamANDAssem | MethodAttributes.SpecialName,
                                                      isSealedGetter.ReturnType, Type.EmptyTypes);
            _getCanSealCode = _sealMethodBuilder.GetILGenerator();
            // Defined here but marked only in Create, after all per-field checks, so every failed
            // check can branch to one shared return-false tail.
            _endIfAlreadySealed = _getCanSealCode.DefineLabel();

            Builder.DefineMethodOverride(_sealMethodBuilder, isSealedGetter);
            Builder.DefineProperty($"{TypeCache.ISealable.FullName}.{ISealableReflection.CanSealName}", PropertyAttributes.None, isSealedGetter.ReturnType, Type.EmptyTypes)
                .SetGetMethod(_sealMethodBuilder);

            var isSealedGetterCodeMethod = Builder.DefineMethod($"{TypeCache.ISealable.FullName}.{isSealedGetterCode.Name}",
                                                                MethodAttributes.Family | MethodAttributes.HideBySig | MethodAttributes.Virtual | MethodAttributes.VtableLayoutMask | MethodAttributes.Final | MethodAttributes.FamANDAssem | MethodAttributes.SpecialName,
                                                                isSealedGetterCode.ReturnType, Type.EmptyTypes);
            var gen2 = isSealedGetterCodeMethod.GetILGenerator();
            gen2.Emit(OpCodes.Ldarg_0);
            gen2.Emit(OpCodes.Ldfld, _sealedField);
            gen2.Emit(OpCodes.Ret);
            Builder.DefineMethodOverride(isSealedGetterCodeMethod, isSealedGetterCode);
            Builder.DefineProperty($"{TypeCache.ISealable.FullName}.{ISealableReflection.IsSealedName}", PropertyAttributes.None, isSealedGetterCode.ReturnType, Type.EmptyTypes)
                .SetGetMethod(isSealedGetterCodeMethod);

            // Unlike the getters, Seal is emitted as Private. Its body is filled by
            // SealNestedContracts and closed in Create.
            _sealCodeProxy = Builder.DefineMethod($"{TypeCache.ISealable.FullName}.{sealCode.Name}", MethodAttributes.Private | MethodAttributes.HideBySig | MethodAttributes.Virtual | MethodAttributes.VtableLayoutMask | MethodAttributes.Final, sealCode.ReturnType, Type.EmptyTypes);
            _sealCode = _sealCodeProxy.GetILGenerator();

            Builder.DefineMethodOverride(_sealCodeProxy, sealCode);
        }

        /// <summary>
        /// For each property, defines a backing field, an optional static codec and an optional
        /// constructor default, then the getter and setter. Interface types also get clone and seal
        /// code, and every property gets its GetObjectData entry.
        /// </summary>
        private void ImplementInterface(Type @interface)
        {
            foreach(var member in @interface.GetProperties())
            {
                var innerType = member.PropertyType;
                var name = ToFusionPropertyFieldName(member.Name);

                var field = Builder.DefineField(name, innerType, FieldAttributes.Private);

                FieldBuilder codecField = null;
                var attr = member.GetCustomAttribute<CodecAttribute>();
                if(attr != null)
                {
                    var (writerType, readerType) = GetCodingValueTypesForMember(innerType, attr);
                    // The codec field is static and InitOnly, so the type initializer is its only
                    // writer.
                    codecField = Builder.DefineField(name + "Codec",
                                                              typeof(ICodec<,>).MakeGenericType(writerType, readerType),
                                                              FieldAttributes.Private | FieldAttributes.Static | FieldAttributes.InitOnly);

                    // The codec is created now, during generation, and kept alive by a GCHandle
                    // whose numeric value is baked into the type initializer as a constant. When
                    // the type initializes, that code rebuilds the handle, reads Target, casts it
                    // to the field type, stores it and frees the handle.
                    var codecHandle = GCHandle.Alloc(attr.CreateCodec());

                    var ilGenerator = GetStaticConstructorGenerator();
                    // The handle value is emitted as a 32-bit or 64-bit constant to match the
                    // pointer size, then converted back to an IntPtr.
                    if(IntPtr.Size == 4)
                    {
                        ilGenerator.Emit(OpCodes.Ldc_I4, (int)GCHandle.ToIntPtr(codecHandle));
                        ilGenerator.EmitCall(OpCodes.Call, IntPtrReflection.FromInt32Explicit!, null);
                    }
                    else
                    {
                        ilGenerator.Emit(OpCodes.Ldc_I8, (long)GCHandle.ToIntPtr(codecHandle));
                        ilGenerator.EmitCall(OpCodes.Call, IntPtrReflection.FromInt64Explicit!, null);
                    }

                    ilGenerator.EmitCall(OpCodes.Call, GCHandleReflection.FromIntPtrMethod!, null);
                    // Target and Free are instance members of the GCHandle struct, so after
                    // storing it in local 0 they are called on the local's address.
                    ilGenerator.Emit(OpCodes.Stloc_0);
                    ilGenerator.Emit(OpCodes.Ldloca_S, _throwingStaticConstructorCodecHandleLocal);
                    ilGenerator.EmitCall(OpCodes.Call, GCHandleReflection.TargetGetter!, null);
                    ilGenerator.Emit(OpCodes.Castclass, codecField.FieldType);
                    ilGenerator.Emit(OpCodes.Stsfld, codecField);
                    ilGenerator.Emit(OpCodes.Ldloca_S, _throwingStaticConstructorCodecHandleLocal);
                    ilGenerator.EmitCall(OpCodes.Call, GCHandleReflection.FreeMethod!, null);
                }

                var metadata = member.GetCustomAttribute<PropertyMetadataAttribute>();
                // The serialization key is the metadata Name when present, otherwise the
                // lowercased field name. Property Age without metadata is written under age.
                var dataName = metadata?.Name ?? name;
                var defaultValue = metadata?.DefaultValue;

                // Add initial value if valid.
                if(defaultValue != null)
                {
                    // Interface-typed properties cannot take a default, because their getter
                    // creates a value on first read instead.
                    if(innerType.IsInterface)
                    {
                        throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, Resources.BinderType_ImplementInterface_Acccessor_property_type_cannot_be_an_interface, member.Name));
                    }

                    // DefaultValue names a public static member of the property type. A property
                    // is preferred and its getter used; otherwise the first method with that name
                    // is used. For a DateTime property, Now resolves to get_Now, whose return type
                    // matches, so the constructor stores its result in the field.
                    var defaultMappings = innerType.GetMember(defaultValue, BindingFlags.Static | BindingFlags.Public);
                    if(defaultMappings.Length == 0)
                    {
                        throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, Resources.BinderType_ImplementInterface_Could_not_resolve_a_default_value, member.Name, innerType, defaultValue));
                    }

                    var defaultMapping = defaultMappings.FirstOrDefault(x => x.MemberType == MemberTypes.Property);
                    if(defaultMapping is PropertyInfo pi)
                    {
                        defaultMapping = pi.GetGetMethod();
                    }

                    defaultMapping ??= defaultMappings.FirstOrDefault(x => x.MemberType == MemberTypes.Method);

                    if(defaultMapping == null)
                    {
                        throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, Resources.BinderType_ImplementInterface_Could_not_resolve_a_default_property_null, member.Name, innerType, defaultValue));
                    }

                    var defaultMethod = (MethodInfo)defaultMapping;
                    // The return type must equal the property type exactly. A derived or
                    // convertible return type is rejected.
                    if(defaultMethod.ReturnType != innerType)
                    {
                        throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, Resources.BinderType_ImplementInterface_Invalid_default_value_return_type, member.Name, innerType, defaultValue));
                    }

                    var construct = GetDefaultConstructorGenerator();
                    construct.Emit(OpCodes.Ldarg_0);
                    construct.EmitCall(OpCodes.Call, defaultMethod, null);
                    construct.Emit(OpCodes.Stfld, field);
                }

                var getter = ImplementGetter(Builder, member, field);
                // Read-only interface properties get only a getter over the field.
                var setter = member.CanWrite ? ImplementSetter(Builder, member, field) : null;

                var info = Builder.DefineProperty(member.Name, PropertyAttributes.None, innerType, Type.EmptyTypes);
                info.SetGetMethod(getter);
                if(setter != null)
                {
                    info.SetSetMethod(setter);
                }

                // Hiding interface properties from the debugger keeps a debugger view from running
                // the getter, which may create and store a nested contract.
                if(innerType.IsInterface)
                {
                    info.SetCustomAttribute(CustomAttributeCache.DebuggerBrowsableNever);
                    if(TypeTraits.IsCloneable(innerType))
                    {
                        EnsureClonedCanSafelyAssume(field);
                    }

                    if(TypeTraits.IsSealable(innerType))
                    {
                        SealNestedContracts(field);
                        FailIfAnyInnerTypesCanNotSeal(field);
                    }
                }

                // Every property gets a GetObjectData entry, whether its type is an interface or
                // not.
                EmitGetInfo(dataName, field, codecField);
            }
        }

        /// <summary>
        /// Appends to GetObjectData the equivalent of info.AddValue(name, value), or
        /// info.AddValue(name, boxed, typeof(T)) for value types. With a codec, the stored value is
        /// Encode(field) and its type is the codec's second type argument. For example, an int
        /// field age without a codec gives AddValue("age", (object)age, typeof(int)).
        /// </summary>
        private void EmitGetInfo(string propertyName, FieldInfo valueField, [AllowNull] FieldInfo? codec)
        {
            var il = GetGetInfoGenerator();
            il.Emit(OpCodes.Ldarg_1); // SerializationInfo info

            il.Emit(OpCodes.Ldstr, propertyName);
            Type valueFieldType;
            if(codec == null)
            {
                il.Emit(OpCodes.Ldarg_0);
                il.Emit(OpCodes.Ldfld, valueField);

                valueFieldType = valueField.FieldType;
            }
            else
            {
                il.Emit(OpCodes.Ldsfld, codec);
                il.Emit(OpCodes.Ldarg_0);
                il.Emit(OpCodes.Ldfld, valueField);

                var codecTypes = codec.FieldType.GenericTypeArguments;

                // A value-type field is boxed before Encode only when the codec's source type is
                // object or an interface. Otherwise it is passed unboxed.
                if(valueField.FieldType.IsValueType)
                {
                    if(codecTypes[0] == TypeCache.Object || codecTypes[0].IsInterface)
                    {
                        il.Emit(OpCodes.Box, valueField.FieldType);
                    }
                }

                il.EmitCall(OpCodes.Callvirt, codec.FieldType.GetMethod(nameof(ICodec<object, object>.Encode))!, null);

                valueFieldType = codecTypes[1];
            }

            // With a codec, valueFieldType is the encoded type, so boxing and typeof follow the
            // codec's output rather than the field.
            if(valueFieldType.IsValueType)
            {
                il.Emit(OpCodes.Box, valueFieldType);
                il.Emit(OpCodes.Ldtoken, valueFieldType);
                il.EmitCall(OpCodes.Call, TypeReflection.GetTypeFromHandleMethod!, null);
                il.EmitCall(OpCodes.Callvirt, SerializationInfoReflection.AddValueWithTypeMethod!, null);
            }
            else
            {
                il.EmitCall(OpCodes.Callvirt, SerializationInfoReflection.AddValueMethod!, null);
            }
        }

        /// <summary>
        /// Appends clone code for one cloneable interface field: when the original's field is
        /// non-null, the copy's field becomes that value's ICloneable&lt;T&gt;.Clone result. The
        /// stack goes [copy] → Dup → [copy, copy] → load the original's field → [copy, copy, orig]
        /// → Clone → [copy, copy, clone] → Stfld → [copy]. The copy is left for the next field or
        /// for the final Ret.
        /// </summary>
        private void EnsureClonedCanSafelyAssume(FieldInfo valueField)
        {
            var methodGenerator = GetCloneMethodGenerator();
            var afterClone = methodGenerator.DefineLabel();

            // A null field, such as one never read, stays null in the copy.
            methodGenerator.Emit(OpCodes.Ldarg_0);
            methodGenerator.Emit(OpCodes.Ldfld, valueField);
            methodGenerator.Emit(OpCodes.Brfalse_S, afterClone);

            methodGenerator.Emit(OpCodes.Dup); // Copy so it can loaded by assignment

            methodGenerator.Emit(OpCodes.Ldarg_0);
            methodGenerator.Emit(OpCodes.Ldfld, valueField);
            var cloneMethod = TypeCache.ICloneableGeneric.MakeGenericType(valueField.FieldType).GetMethod(TypeCache.ICloneableClone!.Name)!;
            methodGenerator.Emit(OpCodes.Callvirt, cloneMethod);
            methodGenerator.Emit(OpCodes.Stfld, valueField);
            methodGenerator.MarkLabel(afterClone);
        }

        /// <summary>
        /// Appends a CanSeal check for one sealable interface field that jumps to the shared
        /// return-false tail when the nested CanSeal is false. The long-form Brfalse is used
        /// because that tail lies after the checks for all later fields.
        /// </summary>
        private void FailIfAnyInnerTypesCanNotSeal(FieldInfo valueField)
        {
            var methodGenerator = _getCanSealCode;
            var afterCanSeal = methodGenerator.DefineLabel();
            // A null field, such as one never read, is skipped, as Seal skips it.
            methodGenerator.Emit(OpCodes.Ldarg_0);
            methodGenerator.Emit(OpCodes.Ldfld, valueField);
            methodGenerator.Emit(OpCodes.Brfalse_S, afterCanSeal);
            methodGenerator.Emit(OpCodes.Ldarg_0);
            methodGenerator.Emit(OpCodes.Ldfld, valueField);
            methodGenerator.EmitCall(OpCodes.Callvirt, ISealableReflection.CanSealGetter!, null);
            methodGenerator.Emit(OpCodes.Brfalse, _endIfAlreadySealed);
            methodGenerator.MarkLabel(afterCanSeal);
        }

        /// <summary>
        /// Appends a Seal call on one sealable interface field when it is non-null. Dup keeps one
        /// copy for the null test and one as the call target. On null, the leftover copy is popped
        /// so the stack is empty before the next field's code.
        /// </summary>
        private void SealNestedContracts(FieldInfo valueField)
        {
            var methodGenerator = _sealCode;
            var sealDone = methodGenerator.DefineLabel();
            var afterSealDone = methodGenerator.DefineLabel();

            methodGenerator.Emit(OpCodes.Ldarg_0);
            methodGenerator.Emit(OpCodes.Ldfld, valueField);
            methodGenerator.Emit(OpCodes.Dup);
            methodGenerator.Emit(OpCodes.Brtrue_S, sealDone);
            methodGenerator.Emit(OpCodes.Pop);
            methodGenerator.Emit(OpCodes.Br_S, afterSealDone);

            methodGenerator.MarkLabel(sealDone);
            methodGenerator.Emit(OpCodes.Callvirt, ISealableReflection.SealMethod!);
            methodGenerator.MarkLabel(afterSealDone);
        }

        /// <summary>
        /// Builds a getter typed as the backing field. Non-interface properties return the field
        /// directly. Interface properties return the field when the instance is sealed, even if it
        /// is null, and also when it is non-null. Otherwise the getter creates a value, stores it
        /// and returns it.
        /// </summary>
        private MethodBuilder ImplementGetter(TypeBuilder builder, PropertyInfo prop, FieldInfo? field)
        {
            var getter = prop.GetGetMethod();
            var generator = builder.DefineMethod(getter.Name, MethodAttributes.Family | MethodAttributes.HideBySig | MethodAttributes.Virtual | MethodAttributes.VtableLayoutMask | MethodAttributes.Final | MethodAttributes.FamANDAssem | MethodAttributes.SpecialName, field.FieldType, Type.EmptyTypes);
            var il = generator.GetILGenerator();

            var propertyType = prop.PropertyType;

            var isInterface = propertyType.IsInterface;
            var isCollectionType = ContractFusion.IsContractCollection(propertyType);
            if(isInterface)
            {
                // Local 0 holds the created value so it can still be returned after Stfld consumes
                // it.
                il.DeclareLocal(propertyType);
            }

            if(isInterface)
            {
                var afterSealedCheck = il.DefineLabel();
                var lazyResolve = il.DefineLabel();
                il.Emit(OpCodes.Ldarg_0);
                il.Emit(OpCodes.Ldfld, _sealedField);
                il.Emit(OpCodes.Brfalse_S, afterSealedCheck);
                il.Emit(OpCodes.Ldarg_0);
                il.Emit(OpCodes.Ldfld, field);
                il.Emit(OpCodes.Ret);

                il.MarkLabel(afterSealedCheck);
                il.Emit(OpCodes.Ldarg_0);
                il.Emit(OpCodes.Ldfld, field);
                il.Emit(OpCodes.Brfalse_S, lazyResolve);
                il.Emit(OpCodes.Ldarg_0);
                il.Emit(OpCodes.Ldfld, field);
                il.Emit(OpCodes.Ret);

                // A collection property uses CreateCollection closed over its first generic
                // argument, such as an element contract IAddress. Any other interface uses Create
                // closed over the property type.
                var createMethod = isCollectionType
                                       ? DataContractReflection.CreateCollectionMethod
                                       : DataContractReflection.CreateMethod;
                createMethod = createMethod!.MakeGenericMethod(isCollectionType
                                                                   ? propertyType.GetGenericArguments()[0]
                                                                   : propertyType);

                il.MarkLabel(lazyResolve);
                // this is pushed before the create call so Stfld has its target afterwards. [this,
                // created] → Dup → Stloc_0 → Stfld empties the stack, and Ldloc_0 reloads the
                // value to return.
                il.Emit(OpCodes.Ldarg_0);
                il.EmitCall(OpCodes.Call, createMethod, null);
                il.Emit(OpCodes.Dup);
                il.Emit(OpCodes.Stloc_0);
                il.Emit(OpCodes.Stfld, field);
                il.Emit(OpCodes.Ldloc_0);
            }
            else
            {
                il.Emit(OpCodes.Ldarg_0);
                il.Emit(OpCodes.Ldfld, field);
            }

            il.Emit(OpCodes.Ret);
            // Binds this method to the interface getter. The property defined in
            // ImplementInterface points at the same method.
            builder.DefineMethodOverride(generator, getter);
            return generator;
        }

        /// <summary>
        /// Builds a setter that throws InvalidOperationException once the instance is sealed. For
        /// interface-typed values it also throws when the IsValid method from
        /// DataContractReflection returns false. Otherwise it stores the argument in the field.
        /// </summary>
        private MethodBuilder ImplementSetter(TypeBuilder builder, PropertyInfo prop, FieldInfo field)
        {
            var setter = prop.GetSetMethod();
            var innerType = prop.PropertyType;
            var generator = builder.DefineMethod(setter.Name, MethodAttributes.Family | MethodAttributes.HideBySig | MethodAttributes.Virtual | MethodAttributes.VtableLayoutMask | MethodAttributes.Final | MethodAttributes.FamANDAssem | MethodAttributes.SpecialName, TypeCache.Void, new[] { innerType });
            var il = generator.GetILGenerator();
            var @continue = il.DefineLabel();
            il.Emit(OpCodes.Ldarg_0);
            il.Emit(OpCodes.Ldfld, _sealedField);
            il.Emit(OpCodes.Brfalse_S, @continue);
            il.Emit(OpCodes.Ldstr, Resources.DataContractGenerator_CanNotModifySealedType);
            il.Emit(OpCodes.Newobj, InvalidOperationExceptionReflection.StringConstructor!);
            il.Emit(OpCodes.Throw);
            il.MarkLabel(@continue);

            if(innerType.IsInterface)
            {
                var validTypeLabel = il.DefineLabel();
                il.Emit(OpCodes.Ldarg_1);
                il.EmitCall(OpCodes.Call, DataContractReflection.IsValidMethod!, null);
                il.Emit(OpCodes.Brtrue_S, validTypeLabel);
                // The message is formatted during generation with the setter's name, so each
                // setter carries its own constant text.
                var errorText = string.Format(CultureInfo.InvariantCulture, Resources.DataContractGenerator_Invalid_property_value_type_in_assignment, setter.Name, "setter", "getter");
                il.Emit(OpCodes.Ldstr, errorText);
                il.Emit(OpCodes.Newobj, InvalidOperationExceptionReflection.StringConstructor!);

                il.Emit(OpCodes.Throw);

                il.MarkLabel(validTypeLabel);
            }

            // Non-interface values are stored with no check beyond the sealed test.
            il.Emit(OpCodes.Ldarg_0);
            il.Emit(OpCodes.Ldarg_1);
            il.Emit(OpCodes.Stfld, field);
            il.Emit(OpCodes.Ret);
            builder.DefineMethodOverride(generator, setter);
            return generator;
        }
        #endregion
    }
}
