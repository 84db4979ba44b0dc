using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using Foundation.Common.Reflection;

using Foundation.Common.Extensions;

namespace Foundation.Common.Data.Fusion
{
    internal static class ContractFusion
    {
        #region constants and fields

        /// <summary>
        /// A constant indicating the attribute for a regular method.
        /// </summary>
        public const MethodAttributes RegularMethodAttributes = (MethodAttributes.Final | MethodAttributes.Virtual | MethodAttributes.HideBySig | MethodAttributes.VtableLayoutMask);

        /// <summary>
        /// A constant indicating the attribute for a private method.
        /// </summary>
        public const MethodAttributes PrivateMethodAttributes = (MethodAttributes.Private | MethodAttributes.Final | MethodAttributes.Virtual | MethodAttributes.HideBySig | MethodAttributes.VtableLayoutMask);

        /// <summary>
        /// A constant indicating the attribute for a public method.
        /// </summary>
        public const MethodAttributes PublicMethodAttributes = (MethodAttributes.FamANDAssem | MethodAttributes.Family | MethodAttributes.Final | MethodAttributes.Virtual | MethodAttributes.HideBySig | MethodAttributes.VtableLayoutMask);

        /// <summary>
        /// A constant indicating the attribute for a property method.
        /// </summary>
        public const MethodAttributes PropertyMethodAttributes = (MethodAttributes.FamANDAssem | MethodAttributes.Family | MethodAttributes.Final | MethodAttributes.Virtual | MethodAttributes.HideBySig | MethodAttributes.VtableLayoutMask | MethodAttributes.SpecialName);

        /// <summary>
        /// A shared module builder that is used in the process of building new types.
        /// </summary>
        public static readonly ModuleBuilder ModuleBuilder;

        /// <summary>
        /// An array to test whether a type is a cloneable generic type.
        /// </summary>
        private static readonly Type[] GenericKnownInterfaces = new[] { TypeCache.ICloneableGeneric };

        /// <summary>
        /// An array with types that a contract interface actually can inherit.
        /// </summary>
        private static readonly Type[] KnownInterfaces = new[] { TypeCache.ISerializable, TypeCache.ISealable };

        /// <summary>
        /// The name of the assembly where dynamic types are created
        /// </summary>
        private static readonly AssemblyName DynamicAssemblyName = new AssemblyName(string.Format(CultureInfo.InvariantCulture, "Dynamic_{0}", typeof(ContractFusion).Namespace));

        /// <summary>
        /// The assembly builder that is used to build the module builder.
        /// </summary>
        private static readonly AssemblyBuilder DynamicAssemblyBuilder;

        /// <summary>
        /// A gate object to protect the set of created types from being accessed in parallel.
        /// </summary>
        private static readonly object BinderGate = new object();

        /// <summary>
        /// The set of types that already have been processed.
        /// </summary>
        private static readonly HashSet<Type> Binders = new HashSet<Type>();

        #endregion

        #region static ctor

        static ContractFusion()
        {
            // define a dynamic module
            DynamicAssemblyBuilder = AssemblyBuilder.DefineDynamicAssembly(DynamicAssemblyName, AssemblyBuilderAccess.Run);
            // AssemblyBuilderAccess.Run keeps the assembly in memory only, and its types are never
            // unloaded for the life of the process.
            ModuleBuilder = DynamicAssemblyBuilder.DefineDynamicModule("Module");
        }

        #endregion

        #region public static methods

        /// <summary>
        /// Gets an instance factory from a specific contract interface.
        /// </summary>
        /// <typeparam name="TContract">Type of contract.</typeparam>
        /// <returns>A delegate that creates the instance.</returns>
        public static Func<TContract> GetOrCreateInstanceFactory<TContract>()
            where TContract : class
        {
            // The volatile read lets later calls skip the lock. The field is read again under the
            // gate because another thread may have built the factory in the meantime.
            if (FactoryCache<TContract>.InstanceFactory == null)
            {
                // This stays null unless this call built the factory, so each built binder type is
                // registered only once.
                Type binderType = null;
                lock (FactoryCache<TContract>.Gate)
                {
                    if (FactoryCache<TContract>.InstanceFactory == null)
                    {
                        binderType = BinderType.For<TContract>();
                        FactoryCache<TContract>.InstanceFactory = TypeServices.CreateFactory<TContract>(binderType);
                    }
                }

                if (binderType != null)
                {
                    // This lock is taken after the factory gate is released, so the two gates are
                    // never held together. Until this step runs, IsBinder can return false for a
                    // type whose factory is already visible.
                    lock (BinderGate)
                    {
                        Binders.Add(binderType);
                    }
                }
            }

            return FactoryCache<TContract>.InstanceFactory;
        }

        /// <summary>
        /// Gets a collection factory from a specific contract interface.
        /// </summary>
        /// <typeparam name="TContract">Type of contract.</typeparam>
        /// <returns>A delegate that creates the collection.</returns>
        public static Func<IContractCollection<TContract>> GetOrCreateCollectionFactory<TContract>()
            where TContract : class
        {
            if (FactoryCache<TContract>.CollectionFactory == null)
            {
                lock (FactoryCache<TContract>.Gate)
                {
                    if (FactoryCache<TContract>.CollectionFactory == null)
                    {
                        // Collection binder types are not added to Binders, so IsBinder never
                        // reports them.
                        FactoryCache<TContract>.CollectionFactory = TypeServices.CreateFactory<IContractCollection<TContract>>(BinderType.ForCollectionOf<TContract>());
                    }
                }
            }

            return FactoryCache<TContract>.CollectionFactory;
        }

        /// <summary>
        /// Determines wether a type is either Serializable, ISealable or ICloneable where T equals the interface's type.
        /// </summary>
        /// <param name="type">Type to verify.</param>
        /// <returns>Returns true, if the type is explicitly known, otherwise false.</returns>
        public static bool IsKnownInterface(Type type)
        {
            if (type.IsGenericType)
            {
                // Only the generic definition is compared, so ICloneable<X> matches for any X.
                return GenericKnownInterfaces.Any(x => x == type.GetGenericTypeDefinition());
            }

            return KnownInterfaces.Any(x => x == type);
        }

        /// <summary>
        /// Determines whether a type ia a binder.
        /// </summary>
        /// <param name="type">Type to test.</param>
        /// <returns>Returns true, if the type is a binder, otherwise false.</returns>
        public static bool IsBinder(Type type)
        {
            lock (BinderGate)
            {
                return Binders.Contains(type);
            }
        }

        /// <summary>
        /// Gets a boolean value indicating whether the supplied type is a contract collection.
        /// </summary>
        /// <param name="type">Type to test.</param>
        /// <returns>true, if the type is a contract collection, otherwise false.</returns>
        public static bool IsContractCollection(Type type)
        {
            if (!type.IsInterface)
                return false;

            if (!type.IsGenericType)
                return false;

            // Indexing [0] is enough because IContractCollection<> has one type argument.
            return type.GetGenericTypeDefinition() == typeof(IContractCollection<>) && type.GetGenericArguments()[0].IsInterface;
        }

        /// <summary>
        /// Validates the contract interface for all requirements.
        /// </summary>
        /// <param name="contract">Contract to verify.</param>
        /// <param name="allowCollection">Determines whether contract collections are allowed or not.</param>
        /// <param name="allowEmpty">Determines whether an empty contract is allowed or not.</param>
        /// <param name="throwIfError">Determines whether an exception is thrown if the contract is invalid or not.</param>
        /// <returns>Returns true if the contract is valid, otherwise false.</returns>
        public static bool ValidateContractInterface(Type contract, bool allowCollection, bool allowEmpty, bool throwIfError)
        {
            // unwrap, if it is a collection
            if (allowCollection && contract.IsGenericType && contract.GetGenericTypeDefinition() == typeof(IContractCollection<>))
            {
                // The element type is validated with collections disallowed, so a collection of
                // collections fails.
                return ValidateContractInterface(contract.GetGenericArguments()[0], false, true, throwIfError);
            }

            // test if the implemented interfaces match our special interface ICloneable, ISealable or ISerializable
            if (contract.GetInterfaces().Where(IsUnknownInterface).All(x => ValidateContractInterface(x, false, true, throwIfError)) == false)
            {
                return false;
            }

            // test if all properties are supported now
            var properties = GetAllMembers(contract).OfType<PropertyInfo>().ToArray();
            if (allowEmpty == false && properties.IsEmpty())
            {
                if (throwIfError == false)
                {
                    return false;
                }
                else
                {
                    throw Error.ContractMustHaveProperties(contract);
                }
            }

            // test if there are any methods defined
            if (contract.GetMembers().Where(x => x.MemberType == MemberTypes.Method).Cast<MethodInfo>().Where(x => !x.IsSpecialName).Any())
            {
                if (throwIfError == false)
                {
                    return false;
                }
                else
                {
                    throw Error.ContractMustNotHaveMethods(contract);
                }
            }

            return properties.All(x => ValidateProperty(x, throwIfError));
        }

        private static bool ValidateProperty(PropertyInfo property, bool throwIfError)
        {
            Type propertyType = property.PropertyType;
            switch (propertyType.GetTypeCode())
            {
                case TypeCode.Empty:
                case TypeCode.DBNull:
                    {
                        if (!throwIfError)
                        {
                            return false;
                        }
                        else
                        {
                            throw Error.PropertyTypeIsNotSupported(property);
                        }
                    }

                case TypeCode.Object:
                    {
                        // An interface-typed property needs only a getter. An empty contract is
                        // allowed only when the property is writable.
                        if (propertyType.IsInterface)
                            return ValidateContractInterface(propertyType, true, property.CanWrite, throwIfError) && property.CanRead;

                        // DynamicBag, well-known system types and properties written through a
                        // codec ([ToString], ...) are accepted, then fall through to the read and
                        // write check.
                        if (propertyType != TypeCache.DynamicBag && !propertyType.IsWellKnownSystemType() && !property.IsDefined(typeof(Declarative.CodecAttribute), true))
                        {
                            if (!throwIfError)
                            {
                                return false;
                            }
                            else
                            {
                                throw Error.PropertyTypeIsNotSupported(property);
                            }
                        }

                        break;
                    }
            }

            // Primitive type codes and accepted object types both end here.
            if (property.CanRead && property.CanWrite)
            {
                return true;
            }
            else
            {
                if (!throwIfError)
                {
                    return false;
                }
                else
                {
                    throw Error.PropertyMustSupportReadAndWrite(property);
                }
            }
        }

        internal static bool IsUnknownInterface(Type x)
        {
            // An interface with no members never counts as unknown, so it needs no validation.
            return x.GetMembers().Any() && IsKnownInterface(x) == false;
        }

        internal static IEnumerable<MemberInfo> GetAllMembers(Type type)
        {
            // On an interface, GetMembers returns only the declared members, so inherited
            // interfaces are walked as well. GetInterfaces already lists every ancestor, so a
            // grandparent's members can appear more than once. Callers here only test Any or All,
            // so the repeats do not change the result.
            foreach (var member in type.GetInterfaces()
                .Where(x => x != typeof(ISealable))
                .SelectMany(GetAllMembers)
                .Concat(type.GetMembers()))
            {
                yield return member;
            }
        }

        #endregion

        /// <summary>
        /// Each contract type T gets its own generic static class, so factories of different
        /// contracts never share a gate or a slot.
        /// </summary>
        private static class FactoryCache<T>
            where T : class
        {
            public static readonly object Gate = new object();

            /// <summary>
            /// Volatile means a thread that sees a non-null delegate without taking Gate sees a
            /// fully built one.
            /// </summary>
            public static volatile Func<T> InstanceFactory = null;

            public static volatile Func<IContractCollection<T>> CollectionFactory = null;
        }
    }

    internal sealed partial class DeepCloneSealableContractCollection<TPrototype> : ContractCollectionBase<TPrototype>, IContractCollection<TPrototype>, ICloneable<IContractCollection<TPrototype>>, ISealable
        where TPrototype : class, ISealable, ICloneable<TPrototype>
    {
        private bool isSealed;

        public DeepCloneSealableContractCollection()
        {
        }

        public bool CanSeal => TrueForAll(x => x.CanSeal);

        public bool IsSealed => isSealed;

        public IContractCollection<TPrototype> Clone()
        {
            return new DeepCloneSealableContractCollection<TPrototype>(ConvertAll(item => item == null ? null : item.Clone()));
        }

        public void Seal()
        {
            // Sealing twice does nothing.
            if (IsSealed)
                return;

            ForEach(x => x.Seal());
            // The flag is set only after every item has sealed, so if an item throws, the
            // collection is still reported as unsealed.
            isSealed = true;
        }
    }
}
