/*
 * Places items that name another item to follow. SortByAfter moves source items into target in
 * repeated passes. Each pass places every item with no After, and every item whose After name is
 * already in target. Passes stop once one places nothing, and any leftovers are appended in source
 * order. InsertIndex finds the slot behind the anchor and its followers, using IsPlacedAfter and
 * the case-insensitive IndexOf. SortByAfterComparer is a separate flat ordering that does not
 * follow chains.
 */
using System;
using System.Collections.Generic;

namespace Carpa.Common
{
	/// <summary>
	/// 可按“排在某项之后”排序的项
	/// </summary>
	public interface ISortByAfter
	{
		string Name { get; }

		/// <summary>
		/// 要排在其后的项的名称，空表示不指定
		/// </summary>
		string After { get; }
	}

	public static class ListUtils
	{
		private static readonly IComparer<ISortByAfter> sortByAfterComparer = new SortByAfterComparerImpl();

		/// <summary>
		/// 未指定 After 的项排在前面，其余按 After、Name 排序
		/// </summary>
		public static IComparer<ISortByAfter> SortByAfterComparer
		{
			get { return sortByAfterComparer; }
		}

		/// <summary>
		/// 把 source 的项按顺序放入 target：未指定 After 的项依次追加；指定了 After 的项放在该项以及
		/// 已排在该项之后的项的后面；After 所指的项不存在时，追加在最后
		/// </summary>
		public static void SortByAfter<T>(IList<T> source, IList<T> target) where T : ISortByAfter
		{
			// Items already in target are kept and also serve as anchors. Example with an empty
			// target and source B (After A), A, C (After A): pass one skips B, appends A and
			// inserts C at 1. Pass two puts B after C, because C follows A, which gives A, C, B.
			List<T> pending = new List<T>(source);

			bool placed = true;

			while (pending.Count > 0 && placed)
			{
				placed = false;

				for (int i = 0; i < pending.Count; i++)
				{
					T item = pending[i];

					int index = string.IsNullOrEmpty(item.After) ? target.Count : InsertIndex(target, item.After);

					if (index < 0) continue;

					target.Insert(index, item);

					// Stepping i back keeps the loop on the item that has just moved into this
					// slot.
					pending.RemoveAt(i--);

					placed = true;
				}
			}

			foreach (T item in pending)
			{
				target.Add(item);
			}
		}

		private static int InsertIndex<T>(IList<T> target, string after) where T : ISortByAfter
		{
			int index = IndexOf(target, after);

			if (index < 0) return -1;

			index++;

			// Skips each following item whose After chain leads back to the anchor, so later
			// followers go behind earlier ones.
			while (index < target.Count && IsPlacedAfter(target, target[index], after))
			{
				index++;
			}

			return index;
		}

		private static bool IsPlacedAfter<T>(IList<T> target, T item, string name) where T : ISortByAfter
		{
			// 沿 After 向前找，避免循环引用时死循环
			for (int depth = 0; depth < target.Count && string.IsNullOrEmpty(item.After) == false; depth++)
			{
				if (string.Equals(item.After, name, StringComparison.OrdinalIgnoreCase)) return true;

				int index = IndexOf(target, item.After);

				if (index < 0) return false;

				item = target[index];
			}

			return false;
		}

		private static int IndexOf<T>(IList<T> list, string name) where T : ISortByAfter
		{
			for (int i = 0; i < list.Count; i++)
			{
				if (string.Equals(list[i].Name, name, StringComparison.OrdinalIgnoreCase)) return i;
			}

			return -1;
		}

		private sealed class SortByAfterComparerImpl : IComparer<ISortByAfter>
		{
			public int Compare(ISortByAfter x, ISortByAfter y)
			{
				bool xHasAfter = string.IsNullOrEmpty(x.After) == false;

				bool yHasAfter = string.IsNullOrEmpty(y.After) == false;

				if (xHasAfter != yHasAfter) return xHasAfter ? 1 : -1;

				int result = string.Compare(x.After, y.After, StringComparison.OrdinalIgnoreCase);

				return result != 0 ? result : string.Compare(x.Name, y.Name, StringComparison.OrdinalIgnoreCase);
			}
		}
	}
}
