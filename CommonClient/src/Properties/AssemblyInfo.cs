using System.Runtime.CompilerServices;

// IndustryTradeClient's list and report actions override the base actions' internal virtual members and subscribe their internal handlers.
[assembly: InternalsVisibleTo("IndustryTradeClient")]
