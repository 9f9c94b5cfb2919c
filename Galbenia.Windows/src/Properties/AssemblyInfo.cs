using System.Runtime.CompilerServices;

// The tests and the host's start example read the plug-ins that BootLoaderApplication loaded.
[assembly: InternalsVisibleTo("Tests")]
[assembly: InternalsVisibleTo("SilverlightHost")]
