// Stand-in for the project's runtime (anti-tamper) guards: every guard call does nothing.
using Protection;

public static class RuntimeGuard
{
	public static readonly GuardHook Instance = GuardHook.Shared, Default = GuardHook.Shared, Bootstrap = GuardHook.Shared;
	public static void Initialize() { }
}

public static class ModuleInitializer
{
	public static void Initialize() { }
	public static void Ensure() { }
}

public static class StartupServices
{
	public static void Initialize() { }
}

public static class ModuleGuard
{
	public static readonly GuardHook Instance = GuardHook.Shared;
}

public static class Bootstrap
{
	public static readonly GuardHook Current = GuardHook.Shared;
}

public static class ProtectionRuntime
{
	public static class Loader
	{
		public static void EnsureLoaded() { }
	}
}

namespace Protection
{
	/// <summary>The guard object behind Instance/Default/Bootstrap/Current: each check does nothing.</summary>
	public sealed class GuardHook
	{
		public static readonly GuardHook Shared = new GuardHook();
		public void Check() { }
		public void Initialize() { }
		public void EnsureInitialized() { }
	}
}

namespace RuntimeSupport
{
	public static class ModuleInitializer
	{
		public static void Initialize() { }
		public static void Ensure() { }
	}
}

// RuntimeInitializer sits in its two callers' namespaces (008 Runtime, VpnConfiguration), not global:
// a global one clashes with the file-level alias of that name in 018 AuthorizationStringReflection.cs.
namespace Runtime
{
	public static class RuntimeInitializer
	{
		public static readonly GuardHook Instance = GuardHook.Shared;
	}
}

namespace VpnConfiguration
{
	public static class RuntimeInitializer
	{
		public static readonly GuardHook Instance = Runtime.RuntimeInitializer.Instance;
	}
}

namespace Startup
{
	public static class Bootstrapper
	{
		public static void EnsureInitialized() { }
	}
}

namespace Foundation.Analytics.Runtime
{
	public static class RuntimeBootstrap
	{
		public static void EnsureInitialized() { }
	}
}

namespace GIKFNJHBAJEAMHFHOLFIENCBONEGMKKDOHGO
{
	public static class DCJGEECJNPHHHAMBFLFCJNJPDHPNEJNNKOCA
	{
		public static void ABCLEJICAJKFOFBHLPELEGGJEHLBFDNGDDHA() { }
		public static void LGKLJBGFDFCIJHLLMLDHJKFELAFEGLLDFLOC() { }
		public static void MBLBPLLPNJEHPNFNKIBMPEJGAEMNMEAKLJPG() { }
		public static void MLJDIEEJECEBCDFAIGDFANDONBFKKHHOLMLO() { }
	}
}

namespace KAMMKGDFPEKDGJOAIPMAODLCCDHFLNIJGEOJ
{
	public static class INCOHFKBFJJCCCJDAHALGLACNPNFBIDJCIDJ
	{
		public static void DAPGNLFKEPOAHOCCADGIEGBCMMFLLDMCCEAE() { }
		public static void PIBPBDFNLHFHEHFNFONKHFBFDAAOJBJFNABJ() { }
	}
}

namespace oQXNbdnJsfaWsEUWE6
{
	public static class M79oLcBwcEvupe3TNS
	{
		public static void MALDLELHJGPMIOGLICPDPIHLEKJDFFFJBBOC() { }
		public static void NNAIDKAPMMHMHLEOLFOMOJOLCLFBLDNOICEO() { }
	}
}

namespace AFADBNNFGIEMJAKJOKMJKAPFINHAKFPMJDMH
{
	public static class GILDHMPEPAMPHDJCMAAJNJHADJEFCPMEHEPD
	{
		public static void ODFOJMHLJIEFBDEDJCBIKDKEEAGFAJGJNKON() { }
	}
}
