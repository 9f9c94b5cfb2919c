using System.Runtime.CompilerServices;

// The tests reach the expression engines, which are internal.
[assembly: InternalsVisibleTo("Tests")]
