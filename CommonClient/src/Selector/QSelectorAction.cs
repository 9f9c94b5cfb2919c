/*
 * Configures the shared selector base for the "Q" directory: the QTypeInfo.gaml editor path, hash
 * key "Q", the typeid_tsonnum and typeid_tfullname fields and permission function 1565. No add
 * handler is defined here, only the settings and the form loaded from Selector/QSelector.gaml.
 */
using CommonClient.BaseTypeInfo;
using Galbenia.Windows.Common;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using CommonServer.Selector.Proxy;

namespace CommonClient.Selector
{
    /// <summary>
    /// C端客户类别
    /// </summary>
    public class QSelectorAction : BaseSelectorAction<QSelectorForm, QSelectorServiceProxy>
    {
        public override void Initialize()
        {
            editorUrl = string.Format("{0}/BaseTypeInfo/{1}", "Common", "QTypeInfo.gaml");
            hashKey = "Q";
            sonNumField = "typeid_tsonnum";
            fullNameField = "typeid_tfullname";
            TypeInfoFunction = 1565;
            // The settings are assigned before base.Initialize, so they are in place while it
            // runs.
            base.Initialize();
        }

        protected override string GetBaseHashKey()
        {
            return "Q";
        }

        public QSelectorAction(QSelectorForm form)
            : base(form)
        {

        }

        public QSelectorAction()
        {

        }

        protected override QSelectorForm CreateForm()
        {
            return GamlReader.LoadForm<QSelectorForm>("Selector/QSelector.gaml");
        }
    }
}
