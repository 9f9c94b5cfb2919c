// Part of the Silverlight stand-in (nothing is drawn): the element tree as Silverlight's
// VisualTreeHelper walks it, here the logical children the elements already keep.
using System.Collections.Generic;
using System.Linq;

namespace System.Windows.Media
{
	public static class VisualTreeHelper
	{
		public static int GetChildrenCount(DependencyObject reference)
		{
			return Children(reference).Count;
		}

		public static DependencyObject GetChild(DependencyObject reference, int childIndex)
		{
			return Children(reference)[childIndex];
		}

		public static DependencyObject GetParent(DependencyObject reference)
		{
			FrameworkElement element = reference as FrameworkElement;

			return element == null ? null : element.Parent;
		}

		private static IList<DependencyObject> Children(DependencyObject reference)
		{
			FrameworkElement element = reference as FrameworkElement;

			return element == null ? new List<DependencyObject>() : element.LogicalChildren.Where(c => c != null).ToList();
		}
	}
}
