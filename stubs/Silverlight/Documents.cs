// Stand-in for the Silverlight host: rich text that holds its blocks (paragraphs of runs and embedded
// elements) and its selection; nothing is drawn. Insertion positions run through each paragraph: one
// before each character of a run and one after its last, and one at each embedded element.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;

namespace System.Windows.Documents
{
	public enum LogicalDirection { Backward, Forward }

	public abstract class TextElement : DependencyObject { }

	public abstract class Block : TextElement { }

	public abstract class Inline : TextElement { }

	public sealed class BlockCollection : Collection<Block> { }

	public sealed class InlineCollection : Collection<Inline> { }

	public sealed class Paragraph : Block
	{
		public Paragraph()
		{
			Inlines = new InlineCollection();
		}

		public InlineCollection Inlines { get; private set; }
	}

	public sealed class Run : Inline
	{
		public Run()
		{
			Text = string.Empty;
		}

		public string Text { get; set; }
	}

	public sealed class InlineUIContainer : Inline
	{
		public UIElement Child { get; set; }
	}

	/// <summary>
	/// A position among the document's insertion positions at the time it was taken.
	/// </summary>
	public sealed class TextPointer
	{
		private readonly IList<KeyValuePair<DependencyObject, int>> positions;

		private readonly int index;

		internal TextPointer(IList<KeyValuePair<DependencyObject, int>> positions, int index)
		{
			this.positions = positions;
			this.index = index;
		}

		/// <summary>
		/// The run the position is in, or the paragraph of an embedded element.
		/// </summary>
		public DependencyObject Parent
		{
			get { return positions.Count == 0 ? null : positions[index].Key; }
		}

		internal int Offset
		{
			get { return positions.Count == 0 ? 0 : positions[index].Value; }
		}

		internal int Index
		{
			get { return index; }
		}

		public TextPointer GetNextInsertionPosition(LogicalDirection direction)
		{
			int next = direction == LogicalDirection.Forward ? index + 1 : index - 1;

			return next < 0 || next >= positions.Count ? null : new TextPointer(positions, next);
		}

		public int CompareTo(TextPointer position)
		{
			return index.CompareTo(position.index);
		}
	}

	/// <summary>
	/// The selected part of a rich text box; the host's part (the user selecting) is Select.
	/// </summary>
	public sealed class TextSelection
	{
		private readonly System.Windows.Controls.RichTextBox owner;

		private int start;

		private int end;

		internal TextSelection(System.Windows.Controls.RichTextBox owner)
		{
			this.owner = owner;
		}

		public TextPointer Start
		{
			get { return owner.PointerAt(start); }
		}

		public TextPointer End
		{
			get { return owner.PointerAt(end); }
		}

		public void Select(TextPointer anchorPosition, TextPointer movingPosition)
		{
			start = Math.Min(anchorPosition.Index, movingPosition.Index);
			end = Math.Max(anchorPosition.Index, movingPosition.Index);
		}

		/// <summary>
		/// The characters of the runs between Start and End.
		/// </summary>
		public string Text
		{
			get
			{
				StringBuilder text = new StringBuilder();

				for (TextPointer pos = Start; pos != null && pos.CompareTo(End) < 0; pos = pos.GetNextInsertionPosition(LogicalDirection.Forward))
				{
					Run run = pos.Parent as Run;

					if (run != null && pos.Offset < run.Text.Length) text.Append(run.Text[pos.Offset]);
				}

				return text.ToString();
			}
		}
	}
}

namespace System.Windows.Controls
{
	using System.Windows.Documents;

	public class RichTextBox : Control
	{
		public RichTextBox()
		{
			Blocks = new BlockCollection();
			Selection = new TextSelection(this);
		}

		public BlockCollection Blocks { get; private set; }

		public TextSelection Selection { get; private set; }

		public bool IsReadOnly { get; set; }

		public TextPointer ContentStart
		{
			get { return PointerAt(0); }
		}

		public TextPointer ContentEnd
		{
			get { return PointerAt(int.MaxValue); }
		}

		internal TextPointer PointerAt(int index)
		{
			List<KeyValuePair<DependencyObject, int>> positions = new List<KeyValuePair<DependencyObject, int>>();

			foreach (Block block in Blocks)
			{
				Paragraph paragraph = block as Paragraph;

				if (paragraph == null) continue;

				foreach (Inline inline in paragraph.Inlines)
				{
					Run run = inline as Run;

					if (run == null)
					{
						positions.Add(new KeyValuePair<DependencyObject, int>(paragraph, paragraph.Inlines.IndexOf(inline)));

						continue;
					}

					for (int i = 0; i <= run.Text.Length; i++) positions.Add(new KeyValuePair<DependencyObject, int>(run, i));
				}
			}

			return new TextPointer(positions, Math.Max(0, Math.Min(index, positions.Count - 1)));
		}
	}
}
