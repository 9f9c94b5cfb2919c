// Stand-in for the Silverlight host: rich text that holds its blocks; nothing is drawn.
namespace System.Windows.Documents
{
	public class RichTextBox : System.Windows.Controls.Control
	{
	}
}
