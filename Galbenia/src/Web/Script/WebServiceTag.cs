/*
 * Exposes a web service type on the page's client form. RegisterInitScript requires ID and
 * TypeName, registers the type's script include and this control, then assigns the type's static
 * instance to form.<ID>.
 */
using System;

namespace Galbenia.Web.Script
{
    using Galbenia.Web.Script.UI;
    public class WebServiceTag : ScriptControl
    {
        String typeName;

        protected override void InitScript()
        {
        }

        public override void RegisterInitScript(HtmlTextWriter writer)
        {
            String id = ID;
            if (String.IsNullOrEmpty(id)) throw new MissingAttributeException("ID");
            if (String.IsNullOrEmpty(typeName)) throw new MissingAttributeException("TypeName");
            Page.RegiserWebServiceScriptInclude(context.PageInfo.AssemblyName, typeName);
            Page.AddControl(id, this);
            // ID svc with TypeName Api.Orders yields form.svc = Api.Orders._staticInstance;
            Page.AddInitScript("form." + id + " = " + typeName + "._staticInstance;");
        }

        public String TypeName
        {
            get
            {
                return typeName;
            }
            set
            {
                typeName = value;
            }
        }
    }
}
