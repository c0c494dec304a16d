using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[assembly: AssemblyTitle("CalnoRix")]
[assembly: AssemblyDescription("Word and Outlook add-in of Elvera")]
[assembly: AssemblyVersion("2.23.0.0")]
// Public types stay visible to COM: Office creates Connect and the task pane's ElveraControl.
[assembly: Guid("0F3A6B27-51C4-4E8D-9B72-C81D4E6A93B5")]
// The tests drive the internal checker and settings.
[assembly: InternalsVisibleTo("Tests")]
