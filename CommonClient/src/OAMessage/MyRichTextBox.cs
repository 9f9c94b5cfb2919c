/*
 * A RichTextBox whose Ctrl+C copies plain text that it builds itself, so text held in TextBlocks
 * inside paragraphs is copied along with ordinary run text. OnKeyDown intercepts the shortcut, and
 * GetCopyText walks the selection, calling ParagraphText for each paragraph it meets.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace CommonClient.OAMessage {

    public class MyRichTextBox : RichTextBox {
        protected override void OnKeyDown(System.Windows.Input.KeyEventArgs e) {
            // Only Ctrl on its own matches, so Ctrl+Shift+C still reaches the base handler. A
            // matching press is not passed on, which replaces the default copy.
            if (Keyboard.Modifiers == ModifierKeys.Control && e.Key == Key.C)
                Clipboard.SetText(GetCopyText());
            else
                base.OnKeyDown(e);
        }

        private string GetCopyText() {
            TextPointer begin = Selection.Start;
            TextPointer end = Selection.End;

            // When both ends share a parent, a Run's selection is copied as it is, and a paragraph
            // yields the text of its first TextBlock, falling back to the selection text.
            if (begin.Parent == end.Parent) {
                if (begin.Parent is Run) return Selection.Text;
                else {
                    Paragraph para = begin.Parent as Paragraph;
                    InlineUIContainer ui = (para != null && para.Inlines.Count > 0) ? para.Inlines[0] as InlineUIContainer : null;
                    TextBlock tb = ui != null ? ui.Child as TextBlock : null;
                    return tb != null ? tb.Text : Selection.Text;
                }
            } else {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                TextPointer pos = begin.GetNextInsertionPosition(LogicalDirection.Forward);
                DependencyObject obj = begin.Parent;

                // index counts the forward steps that stay inside the current Run. On leaving a
                // run, that many characters are taken from its end, and from the last run they are
                // taken from its start. For example, a selection starting at offset 2 of "Hello"
                // steps to offsets 3, 4 and 5, so index is 3 and "llo" is appended.
                int index = 0;
                while (pos != null && pos.CompareTo(end) <= 0) {
                    if (pos.Parent == obj) {
                        if (obj is Run) index++;
                    } else {
                        if (obj is Paragraph) sb.AppendLine(ParagraphText((Paragraph)obj));
                        else {
                            string t = ((Run)obj).Text;
                            sb.AppendLine(t.Substring(t.Length - index));
                        }
                        index = 0;
                    }
                    obj = pos.Parent;
                    pos = pos.GetNextInsertionPosition(LogicalDirection.Forward);
                }
                if (obj is Run) {
                    string t = ((Run)obj).Text;
                    sb.Append(t.Substring(0, index));
                } else
                    sb.Append(ParagraphText((Paragraph)obj));
                return sb.ToString();
            }
        }

        /// <summary>
        /// The text of the TextBlock that the paragraph's first element holds; empty when it holds none.
        /// </summary>
        private static string ParagraphText(Paragraph para) {
            InlineUIContainer ui = para.Inlines.Count > 0 ? para.Inlines[0] as InlineUIContainer : null;
            TextBlock tb = ui != null ? ui.Child as TextBlock : null;
            return tb != null ? tb.Text : string.Empty;
        }
    }
}
