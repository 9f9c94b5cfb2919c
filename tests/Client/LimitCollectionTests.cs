using System.Linq;
using Galbenia.Windows.Framework.Models;
using Xunit;

namespace Tests.Client
{
	public class LimitCollectionTests
	{
		private static Limit L(string name, string after)
		{
			return new Limit { Name = name, After = after };
		}

		[Fact]
		public void SortPlacesEachLimitAfterTheOneItNames()
		{
			LimitCollection limits = new LimitCollection();

			limits.Add(L("Stock", "Sale"));
			limits.Add(L("Sale", null));
			limits.Add(L("Report", "Missing"));
			limits.Add(L("Buy", null));
			limits.Add(L("Return", "Sale"));
			limits.Add(L("Detail", "Return"));

			LimitCollection sorted = limits.Sort();

			// Roots first, each one followed by the chain placed after it; a limit whose After
			// names nothing goes last.
			Assert.Equal(new[] { "Buy", "Sale", "Return", "Detail", "Stock", "Report" }, sorted.Select(l => l.Name).ToArray());

			Assert.Equal(limits.Count, sorted.Count);
		}
	}
}
