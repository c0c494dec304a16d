using System.Runtime.CompilerServices;

// The tests set the internal Settings (service addresses) at run time.
[assembly: InternalsVisibleTo("Tests")]
