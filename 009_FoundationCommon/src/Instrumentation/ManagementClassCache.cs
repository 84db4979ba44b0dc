/*
 * Reflects over TClass once to get the WMI class name and a map from WMI property names to the
 * public properties that searchers and watchers use. The name comes from WmiClassAttribute only
 * when that name was set explicitly, otherwise from the type name.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;

namespace Foundation.Common.Instrumentation;

[SuppressMessage("ReSharper", "StaticMemberInGenericType", Justification = "intended per-generic-param")]
internal sealed class ManagementClassCache<TClass>
{
    private readonly string _className;
    private readonly IReadOnlyDictionary<string, PropertyInfo> _properties;

    public ManagementClassCache()
    {
        Type classType = typeof(TClass);

        _className = classType.Name;
        var classAttribute = classType.GetCustomAttribute<WmiClassAttribute>();
        if (classAttribute is not null)
        {
            _className = classAttribute.IsNameSetExplicitly ? classAttribute.Name : classType.Name;
        }

        // GetProperties with no arguments returns public properties, both instance and static.
        PropertyInfo[] propertyInfos = classType.GetProperties();
        var properties = new Dictionary<string, PropertyInfo>();
        foreach (PropertyInfo propertyInfo in propertyInfos)
        {
            if (propertyInfo.GetCustomAttribute<IgnoreWmiMemberAttribute>() is not null)
            {
                continue;
            }

            string key = propertyInfo.Name;
            var propertyAttribute = propertyInfo.GetCustomAttribute<WmiPropertyAttribute>();
            // A property with no WmiPropertyAttribute, or one with no explicit name, is keyed by
            // its own member name.
            if (propertyAttribute is {IsNameSetExplicitly: true})
            {
                key = propertyAttribute.Name;
            }

            // The indexer is used instead of Add, so two properties that map to the same key keep
            // the later one and do not throw.
            properties[key] = propertyInfo;
        }

        _properties = properties;
    }

    public string ClassName => _className;
    public IReadOnlyDictionary<string, PropertyInfo> Properties => _properties;
}
