using Galbenia.Windows.Controls;

namespace ClientCommonLibrary.Bills.Common
{
    /// <summary>
    /// Only stores the form passed to its constructor.
    /// </summary>
    public class ControlFactory
    {
        private Form form;

        public ControlFactory(Form form)
        {
            this.form = form;
        }
    }
}
