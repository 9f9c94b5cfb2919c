// Proxy Source File Of DateIntervalFormulaService.ajax

namespace IndustryTradeServer.SysMaintainManage.BusinessManage.Proxy {
    using Carpa.Collections;
    using Carpa.Net;

    /// <summary>
    /// Every method names its call with a string and sends its arguments as a HashObject whose name
    /// array and value array line up by index.
    /// </summary>
    public class DateIntervalFormulaServiceProxy : PageServiceProxy {

        public DateIntervalFormulaServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.SysMaintainManage.BusinessManage.DateIntervalFormulaService.ajax") {
        }

        /// <summary>
        /// vchtype, columnno and dataarea are sent as three int entries in that order, and the
        /// formula list reaches onSuccess.
        /// </summary>
        public void GetFormula(
                int vchtype,
                int columnno,
                int dataarea,
                WebServiceSucceedEventHandler<System.Collections.IList> onSuccess) {
            base.Invoke<System.Collections.IList>(
                    "GetFormula",
                    new HashObject(new string[] { "vchtype", "columnno", "dataarea" },
                        new object[] { vchtype, columnno, dataarea }),
                    onSuccess, null);
        }

        /// <summary>
        /// Builds the same three-entry HashObject as the handler overload, but returns the IList
        /// directly.
        /// </summary>
        public System.Collections.IList GetFormula(
                int vchtype,
                int columnno,
                int dataarea) {
            return base.Invoke<System.Collections.IList>(
                    "GetFormula",
                    new HashObject(new string[] { "vchtype", "columnno", "dataarea" },
                        new object[] { vchtype, columnno, dataarea }));
        }

        /// <summary>
        /// Sends seven entries whose keys keep the mixed case of the parameters: ColumnName,
        /// FormulaContent and DetailXML sit beside fieldname and formula. DetailXML travels as a
        /// plain string. The non-generic handler reports completion only.
        /// </summary>
        public void SaveFormula(
                int vchtype,
                string ColumnName,
                string fieldname,
                string FormulaContent,
                string formula,
                int dataarea,
                string DetailXML,
                WebServiceSucceedEventHandler onSuccess) {
            base.Invoke(
                    "SaveFormula",
                    new HashObject(new string[] { "vchtype", "ColumnName", "fieldname", "FormulaContent", "formula", "dataarea", "DetailXML" },
                        new object[] { vchtype, ColumnName, fieldname, FormulaContent, formula, dataarea, DetailXML }),
                    onSuccess, null);
        }

        /// <summary>
        /// Like SaveFormula but without fieldname and dataarea, so five entries are sent;
        /// completion comes without a result value.
        /// </summary>
        public void SaveOtherFormula(
                int vchtype,
                string ColumnName,
                string FormulaContent,
                string formula,
                string DetailXML,
                WebServiceSucceedEventHandler onSuccess) {
            base.Invoke(
                    "SaveOtherFormula",
                    new HashObject(new string[] { "vchtype", "ColumnName", "FormulaContent", "formula", "DetailXML" },
                        new object[] { vchtype, ColumnName, FormulaContent, formula, DetailXML }),
                    onSuccess, null);
        }

        /// <summary>
        /// Also drops vchtype and sends four entries: ColumnName, FormulaContent, formula and
        /// DetailXML.
        /// </summary>
        public void SaveAllVchtypeFormula(
                string ColumnName,
                string FormulaContent,
                string formula,
                string DetailXML,
                WebServiceSucceedEventHandler onSuccess) {
            base.Invoke(
                    "SaveAllVchtypeFormula",
                    new HashObject(new string[] { "ColumnName", "FormulaContent", "formula", "DetailXML" },
                        new object[] { ColumnName, FormulaContent, formula, DetailXML }),
                    onSuccess, null);
        }

        /// <summary>
        /// Unlike GetFormula, vchtype here is a string parameter, so the entry's value is a string
        /// rather than an int. The IList result goes to onSuccess.
        /// </summary>
        public void OtherFormulaExist(
                string vchtype,
                string columnname,
                int dataarea,
                WebServiceSucceedEventHandler<System.Collections.IList> onSuccess) {
            base.Invoke<System.Collections.IList>(
                    "OtherFormulaExist",
                    new HashObject(new string[] { "vchtype", "columnname", "dataarea" },
                        new object[] { vchtype, columnname, dataarea }),
                    onSuccess, null);
        }

    }
}
