/*
 * Shows a list of hint results, handed in by whatever opened the page, in a grid and closes
 * through the form's OK action. Initialize binds the grid to the "HintResult" form parameter and
 * keeps a copy of the page parameters. CreateForm builds the form from its GAML layout.
 */
using System;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using Newtonsoft.Json;
using CommonClient.Common;
using Carpa.Collections;
using IndustryTradeServer.SysMaintainManage.BusinessManage.Proxy;
using Galbenia.Windows.Controls.Extensions;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Controls;
using CommonClient.CommonBox;

namespace IndustryTradeClient.SysMaintainManage.BusinessManage
{
    public class IniHintResultAction : PageAction<IniHintResultForm, IniHintResultServiceProxy>
    {
        public override void Initialize()
        {
            base.Initialize();
            // The value under "HintResult" must be an IList or null, since the cast throws for any
            // other type.
            Form.gridHintResult.DataSource = (IList)FormParams["HintResult"];
            queryParams = PageParams.Clone();
        }

        internal void BtnOkClick(object sender, EventArgs e)
        {
            Form.DoOk();
        }

        /// <summary>
        /// Holds an empty HashObject only until Initialize replaces it with a clone of PageParams.
        /// </summary>
        Carpa.Collections.IHashObject queryParams = new HashObject();

        public IniHintResultAction(IniHintResultForm form)
            : base(form)
        {
        }

        public IniHintResultAction()
        {
        }

        protected override IniHintResultForm CreateForm()
        {
            return Galbenia.Windows.Gaml.GamlReader.LoadForm<IniHintResultForm>("SysMaintainManage/BusinessManage/IniHintResult.gaml");
        }
    }
}
