[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Velbelor.Tests")]
