/*
 * Client proxy for the FormulaService endpoint that offers only callback-style calls. Each method
 * packs its parameters into a HashObject whose key array names each value at the same position,
 * then passes it with the method name to the inherited Invoke. SaveFormula and
 * SaveOtherVchtypeFormula send the same seven keys in different orders and return no typed result.
 * OtherFormulaExist hands a table to its callback, and VerifyFormula hands a string to its
 * callback.
 */
using Carpa.Net;
using Carpa.Collections;

namespace  IndustryTradeServer.SysMaintainManage.BusinessManage.Proxy
{
    public class FormulaServiceProxy : PageServiceProxy
    {
        public FormulaServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.SysMaintainManage.BusinessManage.FormulaService.ajax")
        {
            
        }
        public void SaveFormula(string vchtype, string ColumnName, string fieldname, int Columnno, int dataarea, string formulaText, bool aCalc, WebServiceSucceedEventHandler onSuccess)
        {
            // The non-generic Invoke gives the callback no typed result. The seven keys must stay
            // aligned with the seven values; for example, "Columnno" at index 3 pairs with
            // Columnno.
            Invoke("SaveFormula", new HashObject(new string[]{"vchtype","ColumnName","fieldname","Columnno","dataarea","formulaText","aCalc"},new object[]{vchtype,ColumnName,fieldname,Columnno,dataarea,formulaText,aCalc}),onSuccess);
        }
        public void OtherFormulaExist(string vchtype, string fieldname, string columnname, int dataarea, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            // Keys are sent exactly as written here, including the lowercase "columnname", and the
            // callback receives an IHashObject.
            Invoke<IHashObject>("OtherFormulaExist", new HashObject(new string[]{"vchtype","fieldname","columnname","dataarea"},new object[]{vchtype,fieldname,columnname,dataarea}),onSuccess);
        }
        public void SaveOtherVchtypeFormula(string vchtype, int dataarea, string fieldname, string ColumnName, int Columnno, string formulaText, bool aCalc, WebServiceSucceedEventHandler onSuccess)
        {
            // Uses the same keys as SaveFormula, but dataarea comes second. Reordering one array
            // without the other would pair a value with the wrong key.
            Invoke("SaveOtherVchtypeFormula", new HashObject(new string[]{"vchtype","dataarea","fieldname","ColumnName","Columnno","formulaText","aCalc"},new object[]{vchtype,dataarea,fieldname,ColumnName,Columnno,formulaText,aCalc}),onSuccess);
        }
        /// <summary>
        /// 验证公式是否合格
        /// </summary>
        /// <param name="vchtype">单据类别</param>
        /// <param name="dataarea">保存在那个区域</param>
        /// <param name="Columnno">自定义项编号</param>
        /// <param name="fieldname">自定义项字段名</param>
        /// <param name="formulaText">公式文本</param>
        /// <param name="aCalc">这种情况是删除公式时js判断的存在性</param>
        public void VerifyFormula(string vchtype, int dataarea, int Columnno, string fieldname, string formulaText, bool aCalc, bool showError, WebServiceSucceedEventHandler<string> onSuccess)
        {
            // showError travels as the last key, after aCalc, and the callback receives a string
            // result.
            Invoke<string>("VerifyFormula", new HashObject(new string[]{"vchtype","dataarea","Columnno","fieldname","formulaText","aCalc","showError"},new object[]{vchtype,dataarea,Columnno,fieldname,formulaText,aCalc,showError}),onSuccess);
        }
    }
}
