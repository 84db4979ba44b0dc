using System.Runtime.CompilerServices;

// The backend stand-in (stubs/Backend) answers with the API's own message classes, and the tests call
// the API client's internal members.
[assembly: InternalsVisibleTo("Backend")]
[assembly: InternalsVisibleTo("Velbelor.Tests")]
