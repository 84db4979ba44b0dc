/*
 * Marks a property that ManagementClassCache leaves out of its WMI property map.
 */
using System;

namespace Foundation.Common.Instrumentation;

[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, Inherited = false)]
public sealed class IgnoreWmiMemberAttribute : Attribute;
