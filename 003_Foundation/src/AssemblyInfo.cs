using System.Reflection;

// Version information
[assembly: AssemblyVersion("3.9.0.21983")]
