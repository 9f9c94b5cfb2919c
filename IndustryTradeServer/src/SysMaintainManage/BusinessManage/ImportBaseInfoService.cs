/*
 * Exports base-information lists to a workbook and imports them back into the database. Export
 * writes a title in row 1, captions in row 2 and data from row 3. Import takes two calls. OpenFile
 * moves the uploaded workbook into the excelPath folder, loads its caption and data cells into
 * instance fields, runs the shared and type-specific checks (which also rewrite cells), and
 * returns grid rows. ImportToDataBase later sets the type's save fields through SetSaveParam,
 * resolves each row's parent, generates type IDs, builds an XML document and passes it to the
 * type's import procedure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Collections;
using Galbenia.Web.Script;
using Galbenia.Web.Ajax;
using System.IO;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using Galbenia.XiWa.Script;
using System.Security.AccessControl;
using System.Security.Principal;
using Galbenia.Web.UI.Silverlight;
namespace IndustryTradeServer.SysMaintainManage.BusinessManage
{
    /// <summary>
    /// Per-call state lives in instance fields. OpenFile fills the sheet fields that every Check
    /// method reads. ImportToDataBase fills the save fields through SetSaveParam and FCompanyFlag
    /// before the parent-assignment and ID helpers read them.
    /// </summary>
    public class ImportBaseInfoService : PageService
    {
        #region 成员变量

        /// <summary>
        /// Parent ID given to top-level rows. CheckParID accepts it without a depth check, and
        /// CreateTypeID does not prefix its children with it, so a first child is "00001" rather
        /// than "0000000001".
        /// </summary>
        const string RootID = "00000";
        /// <summary>
        /// Sheet row count from OpenFile, which includes the title row and the caption row. Data
        /// rows are therefore indexed 1 to rowcount - 2 in arrayItem, and every message reports a
        /// sheet row as index + 2.
        /// </summary>
        int rowcount = 0;
        /// <summary>
        /// Number of columns that are checked and returned: the smaller of the sheet's used columns
        /// and the visible grid columns. Extra sheet columns are still read into arrayItem but are
        /// never checked or returned.
        /// </summary>
        int colcount = 0;

        /// <summary>
        /// Caption row (sheet row 2) as read from the sheet, indexed [1, column] with 1-based
        /// columns, the way GetCaption and CheckMaxLength read it.
        /// </summary>
        object[,] arrayCaption = null;
        /// <summary>
        /// Data cells from sheet row 3 onward, indexed [row, column] from 1. Validators write
        /// defaults and normalized numbers back into it, and ExcelToGrid returns those rewritten
        /// values, so any default or rounding applied during checking is what the client receives.
        /// </summary>
        object[,] arrayItem = null;

        /// <summary>
        /// basemode, basename, basecaption, procName and assignedProcName are set together by
        /// SetSaveParam from the type tag. An unknown tag leaves whatever values they already held.
        /// </summary>
        string basemode = "";
        string basename = "";
        string basecaption = "";
        string procName = "";
        string assignedProcName = "";
        /// <summary>
        /// Read from the CompanyFlag system value at the start of ImportToDataBase. It controls the
        /// "a" prefix on first-level IDs in CreateCompanyTypeID and which parent IDs
        /// AssignParentInGrid accepts. Initialize only puts the flag into the page context and does
        /// not set this field.
        /// </summary>
        bool FCompanyFlag = false;
        /// <summary>
        /// Folder under the system directory that holds both exported and uploaded files. OpenFile
        /// deletes its own uploaded file when it finishes.
        /// </summary>
        static string excelPath = "Excel模板";
        #endregion

        /// <summary>
        /// 基本信息类型
        /// </summary>
        private enum ImportBaseInfo
        {
            /// <summary>
            /// These numbers are the typetag and cMode integers that callers send. Every switch
            /// casts the members to int and compares, so renumbering a member changes which checks,
            /// procedures and XML layout a caller's value selects.
            /// </summary>
            ibiPtype = 0,
            ibiSBtype = 1,
            ibiCBtype = 2,
            ibiDtype = 3,
            ibiEtype = 4,
            ibiArea = 5,
            ibiKtype = 6,
            ibiBrand = 7,
            ibiGXtype = 8,
            ibiPStype = 9,
            ibiWtype = 10,
        }

        #region 基类方法
        /// <summary>
        /// Publishes the title, StateVisible = false, and whether the CompanyFlag system value
        /// equals "1" into the page context.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            Context["Title"] = "基本信息";
            Context["StateVisible"] = false;
            Context["FCompanyFlag"] = CommonFunc.GetSysValue("CompanyFlag") == "1";
        }

        #endregion

        /// <summary>
        /// 导出基本信息
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public DataTable GetBaseInfoForExport(HashObject param)
        {
            // Passes the module code, the parent type ID and the current user ID to the export
            // procedure and returns its table unchanged. The helper is disposed when the using
            // block ends.
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                helper.AddParameter("@Type", param.GetValue<string>("cMode"));
                helper.AddParameter("@Parid", param.GetValue<string>("TypeID"));             
                helper.AddParameter("@szOperator", CurrentUser.GetCurrentUserId());            
                DataTable result = helper.ExecuteProcedure("P_XIWA_GetBaseInfoForExport");
                return result;
            }
        }

        /// <summary>
        /// 获取客户自定义项的Visible
        /// </summary>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public List<bool> GetCustomVisible()
        {
            // Returns four flags, for Custom01 to Custom04 in that order. Each query yields 1 or 0
            // and is compared with "1", so a flag is true only when a CustomConfig row with that
            // name has Visible = 1.
            List<bool> lstVisible = new List<bool>();
            string sql = " IF EXISTS(SELECT 1 FROM CustomConfig WHERE CustomName = '{0}' AND Visible = 1) SELECT 1 ELSE SELECT 0 ";

            lstVisible.Add(CommonFunc.GetStrValueFromSQL(string.Format(sql, "Custom01")) == "1");
            lstVisible.Add(CommonFunc.GetStrValueFromSQL(string.Format(sql, "Custom02")) == "1");
            lstVisible.Add(CommonFunc.GetStrValueFromSQL(string.Format(sql, "Custom03")) == "1");
            lstVisible.Add(CommonFunc.GetStrValueFromSQL(string.Format(sql, "Custom04")) == "1");
            return lstVisible;
        }


        private int GetColumnPoint(List<HashObject> baseInfoColumns, string ColumnName)
        {
            // Maps a caption to its 1-based position, the numbering that sheet columns and
            // arrayItem use; a caption at list index 4 gives column 5. Single demands exactly one
            // column with that caption.
            var item = baseInfoColumns.Single(s => s.GetValue<string>("caption") == ColumnName);
            if (item == null) return -1;
            return baseInfoColumns.IndexOf(item) + 1;


        }
        /// <summary>
        /// 将当前列表的基本信息数据保存到首先保存到Excel
        /// </summary>
        /// <param name="list">基本信息数据</param>
        /// <param name="baseInfoColumns">基本信息列</param>
        /// <param name="saveFileName">保存的文件名称</param>
        /// <param name="gridcolcount">可见列的数量</param>
        /// <param name="cMode">功能模块</param>
        /// <returns></returns>
        [WebMethod]
        public string ExportBaseInfo(IList list, IList baseInfoColumns, string saveFileName, int gridcolcount, int cMode)
        {
            // The MSExcel instance is released in finally, so it is freed after both a successful
            // save and a failure.
            MSExcel msExcel = new MSExcel();

            try
            {
                List<HashObject> columns = baseInfoColumns.Cast<HashObject>().ToList();
                msExcel.CreateExceFile();

                string tableCaption = "基本信息导出模板--" + saveFileName;
                // The title spans columns 1 to gridcolcount of row 1. The last argument is passed
                // to MSExcel as given.
                msExcel.setValue(1, 1, 1, gridcolcount, tableCaption, 5);
                msExcel.SetSheetName(saveFileName);

                // Data cells get the text format before any values are written. With an empty list
                // the text format still covers rows 3 to 1000 of the blank template. Otherwise it
                // covers exactly rows 3 to list.Count + 2.
                if (list.Count == 0)
                    msExcel.NumberFormat(3, 1, 1000, gridcolcount, "@");
                else
                {
                    msExcel.NumberFormat(3, 1, list.Count + 2, gridcolcount, "@");
                    // For module 0, some of the text format is overridden. Everything from the
                    // 参考零售价 column through the 十五级批发价 column, plus cost and safety-stock quantity,
                    // gets four decimals, and safety-stock days gets whole numbers. Every column
                    // lying between the two price positions is included in that range.
                    if (cMode == 0)
                    {
                        msExcel.NumberFormat(3, GetColumnPoint(columns, "参考零售价"), list.Count + 2, GetColumnPoint(columns, "十五级批发价"), "0.0000");
                        msExcel.NumberFormat(3, GetColumnPoint(columns, "参考成本"), list.Count + 2, GetColumnPoint(columns, "参考成本"), "0.0000");
                        msExcel.NumberFormat(3, GetColumnPoint(columns, "安全库存数量"), list.Count + 2, GetColumnPoint(columns, "安全库存数量"), "0.0000");
                        int c = GetColumnPoint(columns, "安全库存天数");
                        msExcel.NumberFormat(3, c, list.Count + 2,c, "0");
                    }
                    else if (cMode == 4)
                    {
                        // For module 4, columns 6 and 7 get a date format. These are fixed
                        // positions, not looked up by caption, so reordering that module's columns
                        // changes which cells get the date format.
                        msExcel.NumberFormat(3, 6, list.Count + 2, 7, "yyyy-mm-dd;@");
                    }

                }
                //设置标题行
                int colindex = 0;
                // Captions go into row 2 from the first gridcolcount entries of baseInfoColumns.
                // OpenFile later checks them against the same list through CheckDemoRight, so the
                // exported order is the order an import expects.
                for (; colindex < gridcolcount; colindex++)
                {
                    msExcel.setValue(2, colindex + 1, (baseInfoColumns[colindex] as HashObject).GetValue<string>("caption"));
                }

                //设置数据
                string[,] objectArray = new string[list.Count, gridcolcount];
                // Builds a rows-by-columns string array by reading each row's value under each
                // column's fieldName. All data then goes to the sheet in the single Formula call
                // below.
                for (int rowindex = 0; rowindex < list.Count; rowindex++)
                {
                    IHashObject item = (IHashObject)list[rowindex];
                    colindex = 0;
                    for (; colindex < gridcolcount; colindex++)
                    {
                        objectArray[rowindex, colindex] = item.GetValue<string>((baseInfoColumns[colindex] as HashObject).GetValue<string>("fieldName"));
                    }
                }
                // Writes the array into the block from row 3, column 1 to row list.Count + 2,
                // column gridcolcount, matching the text-formatted area.
                msExcel.Formula(3, 1, list.Count + 2, gridcolcount, objectArray);
                msExcel.SetCaption(saveFileName);

                // The folder is created on demand. The name is the system directory, the folder, a
                // GUID, a space and the base name, e.g. "<guid> Stock.xlsx"; Path.GetFileName
                // drops any directory part of saveFileName.
                if (!Directory.Exists(CommonFunc.GetSystemDirectory() + excelPath))
                    Directory.CreateDirectory(CommonFunc.GetSystemDirectory() + excelPath);
                string filename = CommonFunc.GetSystemDirectory() + excelPath + "\\" + Guid.NewGuid().ToString() + " " + Path.GetFileName(saveFileName) + ".xlsx";

                msExcel.SaveAs(filename);
                // Returns the full server path of the saved workbook.
                return filename;
            }
            catch (Exception ex)
            {
                // Only the message text is carried into the exception the caller receives.
                throw new Exception(ex.Message);
            }
            finally
            {
                msExcel.ReleaseExcel();
            }
        }
        #region 导入基本信息
        /// <summary>
        /// 打开文件
        /// </summary>
        /// <param name="openFileName"></param>
        /// <param name="typetag">基本信息的类型0存货1供应商2客户3部门4职员</param>
        /// <param name="gridcolcount">显示字段的列数</param>
        /// <returns></returns>
        [WebMethod]
        public IHashObjectList OpenFile(string openFileName, IList baseInfoColumns, int typetag, int gridcolcount)
        {
            // GetUpload moves the received file into the excelPath folder and returns its server
            // path. openFileName is replaced by that path, which the finally block deletes.
            MSExcel msExcel = new MSExcel();
            openFileName = GetUpload(openFileName);
            try
            {
                msExcel.OpenExcelFile(openFileName);
                // rowcount includes the title and caption rows. colcount caps the checked columns
                // at the visible grid width.
                rowcount = msExcel.RowCount;
                colcount = Math.Min(msExcel.ColCount, gridcolcount);
                // Reads sheet row 2 across every used column. CheckDemoRight then compares only
                // the first colcount captions with baseInfoColumns, so a reordered or renamed
                // template is flagged before any data is read.
                arrayCaption = (object[,])msExcel.GetExcelValue2(2, 1, 2, msExcel.ColCount); 
                CommonFunc.CheckError(arrayCaption == null, "模板为空，请检查。");
                CheckDemoRight(arrayCaption, baseInfoColumns, colcount);
                // A sheet with exactly two rows holds only the title and captions and is reported
                // as an empty template.
                CommonFunc.CheckError(msExcel.RowCount == 2, "模板为空，请检查。");

                // Employee imports (typetag 4) read the data block through GetExcelValue2, as the
                // caption row is read. Every other type uses GetExcelValue.
                if (typetag == 4)
                    arrayItem = (object[,])msExcel.GetExcelValue2(3, 1, msExcel.RowCount, msExcel.ColCount);
                else
                    arrayItem = (object[,])msExcel.GetExcelValue(3, 1, msExcel.RowCount, msExcel.ColCount);
                // Null cells become empty strings across every used column, not just colcount.
                // This lets later code call ToString on any data cell, which the 是否倒冲领料 and 近效期先出库
                // checks in CheckPType do.
                for (int i = 1; i <= rowcount - 2; i++)
                {
                    for (int j = 1; j <= msExcel.ColCount; j++)
                    {
                        // Rows 1 to rowcount - 2 of the data block correspond to sheet rows 3 to
                        // rowcount.
                        arrayItem[i, j] = arrayItem[i, j] == null ? "" : arrayItem[i, j];
                    }
                }
                // Validation can rewrite cells with defaults and normalized numbers, so it must
                // run before ExcelToGrid copies the cells out.
                CheckDataRight(typetag,baseInfoColumns);
                return ExcelToGrid(baseInfoColumns, colcount);
            }
            catch (Exception ex)
            {
                throw new Exception( ex.Message);
            }
            finally
            {
                msExcel.ReleaseExcel();
                // Deletes this import's uploaded file. It runs whether or not the import succeeded.
                FileInfo di = new FileInfo(openFileName);
                if (di.Exists)
                    di.Delete();
                    

            }
        }

        /// <summary>
        /// 服务端文件上传,后台接收文件,重命名为Excel模板目录下的一个guid文件
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public string GetUpload(string filename)
        {
            // Uses only the first file the receiver recorded. The filename argument contributes
            // just its name part to the new name. File.Move removes the file from its received
            // path, and at least one received file is required.
            string[] temp = MultiFileReceiver.ReceivedFilenames;
            string directory = CommonFunc.GetSystemDirectory() + excelPath;

            // The GUID is followed directly by the original file name, e.g. "<guid>book.xlsx",
            // with no space as in ExportBaseInfo.
            string serverfile = excelPath + "\\" + Guid.NewGuid().ToString() + Path.GetFileName(filename);
            if (!Directory.Exists(CommonFunc.GetSystemDirectory() + excelPath))
                Directory.CreateDirectory(CommonFunc.GetSystemDirectory() + excelPath);
            
            
            string serverfullfile = CommonFunc.GetSystemDirectory() + serverfile;


            File.Move(temp[0], serverfullfile);
            return serverfullfile;
        }
        /// <summary>
        /// Turns each non-empty data row into a hash keyed by fieldName, with values trimmed and
        /// leveal preset to 0. Empty rows are dropped, so list positions stop matching sheet rows
        /// after a blank row. For example, if sheet rows 3 and 5 hold data and row 4 is blank, the
        /// second item comes from sheet row 5.
        /// </summary>
        public IHashObjectList ExcelToGrid(IList baseInfoColumns, int gridcolcount)
        {
            int k = 1;
            IHashObjectList list = new HashObjectList();
            for (; k <= rowcount - 2; )
            {
                if (CheckRowEmpty(k))
                {
                    k++;
                    continue;
                }
                else
                {
                    IHashObject hashObj = new HashObject();
                    // leveal 0 marks a row whose parent is not yet resolved. AssignParentInDB
                    // resets it during saving and both assignment passes set it to the tree depth.
                    hashObj["leveal"] = 0;
                    for (int j = 1; j <= gridcolcount; j++)
                    {
                        // Only the first gridcolcount columns are copied, keyed by the fieldName
                        // at the same position; cells past that width are not returned.
                        hashObj[(baseInfoColumns[j - 1] as HashObject).GetValue<string>("fieldName")] = arrayItem[k, j] == null ? "" : arrayItem[k, j].ToString().Trim();
                    }
                    list.Add(hashObj);
                    k++;
                }
            }
            return list;
        }
        /// <summary>
        /// Splits the comma-separated list and returns true as soon as any piece occurs in
        /// customName. The list must not contain an empty piece, such as ",," or a trailing comma,
        /// because every string contains the empty string and the result would always be true.
        /// </summary>
        public static bool CheckSpecialChar(string specialList, string customName)
        {
            string[] sArray = specialList.Split(',');
            string a;
            for (int i = 0; i < sArray.Length; i++)
            {
                a = sArray[i];
                if (customName.Contains(a))
                    return true;
            }
            return false;
        }
       /// <summary>
       /// A row is empty when every checked column (1 to colcount) is empty after trimming.
       /// Whitespace-only cells count as empty, and columns past colcount are ignored.
       /// </summary>
       private  bool CheckRowEmpty(int rowIndex)
        {
            for (int j = 1; j <= colcount; j++)
            {

                if (!string.IsNullOrEmpty(GetItem(rowIndex, j, true).Trim()))
                    return false;
            }
            return true;
        }
        /// <summary>
        /// Returns the cell as text, trimmed when isTrim is set, or String.Empty for a null cell.
        /// Every call in this class passes true.
        /// </summary>
        private string GetItem(int i, int j, bool isTrim = true)
        {

            if (arrayItem[i, j] == null)
                return String.Empty;
            else
                if (isTrim)
                    return arrayItem[i, j].ToString().Trim();
                else
                    return arrayItem[i, j].ToString();

        }
        /// <summary>
        /// arrayCaption has only row 1, and every caller passes 1 for i. Returns the trimmed sheet
        /// caption, or String.Empty for a null cell.
        /// </summary>
        private string GetCaption(int i, int j)
        {
            if (arrayCaption[i, j] == null)
                return String.Empty;
            else
                return arrayCaption[i, j].ToString().Trim();
        }
        /// <summary>
        /// 对解析的Excel进行验证
        /// </summary>
        /// <param name="typetag"></param>
        private void CheckDataRight(int typetag,IList baseInfoColumns)
        {
            // Code and full name may not contain ( % ) & ` ; ' or the double quote for most types.
            // Stock items (typetag 0) are only barred from & and the double quote.
            string cInfoSpecial = "(,%,),&,`,;,',\"";
            if (typetag == 0)
                cInfoSpecial = "&,\"";
            // i < rowcount - 1 covers the same data rows 1 to rowcount - 2 as the type-specific
            // loops. Every non-empty row needs a full name, and the message names sheet row i + 2
            // and that column's sheet caption.
            for (int i = 1; i < rowcount - 1; i++)
            {
                if (CheckRowEmpty(i))
                    continue;
                CommonFunc.CheckError(string.IsNullOrEmpty(GetItem(i, FindExcelIndexByFieldName("fullname", baseInfoColumns), true).Trim()), string.Format("模板第{0}行{1}为空，请检查。", i + 2, GetCaption(1,FindExcelIndexByFieldName("fullname", baseInfoColumns))));
                // usercode and fullname are found by fieldName, so every type's column list must
                // contain both. A missing field gives index -1, which is not a valid arrayItem
                // column.
                IncludeSpecialChar(GetItem(i, FindExcelIndexByFieldName("usercode", baseInfoColumns), true), i, FindExcelIndexByFieldName("usercode", baseInfoColumns), cInfoSpecial);
                IncludeSpecialChar(GetItem(i, FindExcelIndexByFieldName("fullname", baseInfoColumns), true), i, FindExcelIndexByFieldName("fullname", baseInfoColumns), cInfoSpecial);
            }
            //以下是其他验证根据不同类型的基本信息验证
            switch (typetag)
            {
                // Type-specific checks run after the shared ones. Suppliers and customers share
                // CheckBType, and the seven simple tree types share CheckOtherType. A typetag
                // outside the enum gets only the shared checks.
                case (int)ImportBaseInfo.ibiPtype:
                    CheckPType(baseInfoColumns.Cast<HashObject>().ToList());
                    break;
                case (int)ImportBaseInfo.ibiSBtype:
                case (int)ImportBaseInfo.ibiCBtype:
                    CheckBType(typetag, baseInfoColumns.Cast<HashObject>().ToList());
                    break;
                case (int)ImportBaseInfo.ibiEtype:
                    CheckEType();
                    break;
                case (int)ImportBaseInfo.ibiDtype:
                case (int)ImportBaseInfo.ibiArea:
                case (int)ImportBaseInfo.ibiKtype:
                case (int)ImportBaseInfo.ibiBrand:
                case (int)ImportBaseInfo.ibiGXtype:
                case (int)ImportBaseInfo.ibiPStype:
                case (int)ImportBaseInfo.ibiWtype:
                    CheckOtherType(typetag,baseInfoColumns.Cast<HashObject>().ToList());
                    break;
            }
        }
        /// <summary>
        /// 部门，地区，仓库，品牌，工序类型，货位，车间共同部分检查
        /// </summary>
        /// <param name="typetag"></param>
        /// <param name="baseInfoColumns"></param>
        private void CheckOtherType( int typetag,List<HashObject> baseInfoColumns)
        {
            // Each caption looked up here must exist in baseInfoColumns for the type being
            // checked, because FindExcelIndexByCaption returns -1 otherwise. All lengths are
            // measured after trimming.
            for (int i = 1; i <= rowcount - 2; i++)
            {
                if (CheckRowEmpty(i))
                {
                    continue;
                }
                //部门，地区，仓库，品牌，工序类型，货位，车间共同部分检查
                switch (typetag)
                {
                    case (int)ImportBaseInfo.ibiDtype:
                    case (int)ImportBaseInfo.ibiArea:
                    case (int)ImportBaseInfo.ibiBrand:
                        // Department, area and brand limits: parent code and code 26 characters,
                        // mnemonic 50, remark 256. Full name is 50 for departments and 66 for
                        // areas and brands.
                        CheckMaxLength(GetItem(i, FindExcelIndexByCaption("父项编号", baseInfoColumns), true), 26, i + 2, FindExcelIndexByCaption("父项编号", baseInfoColumns));
                        CheckMaxLength(GetItem(i, FindExcelIndexByFieldName("usercode", baseInfoColumns), true), 26, i + 2, FindExcelIndexByFieldName("usercode", baseInfoColumns));
                        if (typetag == (int)ImportBaseInfo.ibiDtype)
                            CheckMaxLength(GetItem(i, FindExcelIndexByFieldName("fullname", baseInfoColumns), true), 50, i + 2, FindExcelIndexByFieldName("fullname", baseInfoColumns));
                        else
                            CheckMaxLength(GetItem(i, FindExcelIndexByFieldName("fullname", baseInfoColumns), true), 66, i + 2, FindExcelIndexByFieldName("fullname", baseInfoColumns));
                        CheckMaxLength(GetItem(i, FindExcelIndexByCaption("助记码", baseInfoColumns), true), 50, i + 2, FindExcelIndexByCaption("助记码", baseInfoColumns));
                        CheckMaxLength(GetItem(i, FindExcelIndexByCaption("备注", baseInfoColumns), true), 256, i + 2, FindExcelIndexByCaption("备注", baseInfoColumns));
                        break;
                    // Stock and position share limits: parent code and code 26 characters, full
                    // name and mnemonic 66, remark 256.
                    case (int)ImportBaseInfo.ibiKtype:
                    case (int)ImportBaseInfo.ibiPStype:
                        CheckMaxLength(GetItem(i, FindExcelIndexByCaption("父项编号", baseInfoColumns), true), 26, i + 2, FindExcelIndexByCaption("父项编号", baseInfoColumns));
                        CheckMaxLength(GetItem(i, FindExcelIndexByFieldName("usercode", baseInfoColumns), true), 26, i + 2, FindExcelIndexByFieldName("usercode", baseInfoColumns));
                        CheckMaxLength(GetItem(i, FindExcelIndexByFieldName("fullname", baseInfoColumns), true), 66, i + 2, FindExcelIndexByFieldName("fullname", baseInfoColumns));
                        CheckMaxLength(GetItem(i, FindExcelIndexByCaption("助记码", baseInfoColumns), true), 66, i + 2, FindExcelIndexByCaption("助记码", baseInfoColumns));
                        CheckMaxLength(GetItem(i, FindExcelIndexByCaption("备注", baseInfoColumns), true), 256, i + 2, FindExcelIndexByCaption("备注", baseInfoColumns));
                        // Only stock (typetag 6, ibiKtype) bars "~" from the code.
                        CommonFunc.CheckError(GetItem(i, FindExcelIndexByFieldName("usercode", baseInfoColumns), true).Contains("~") && typetag == 6, string.Format("模板第{0}行仓库编号不能包含\"~\"字符。", i + 2));
                        // A blank short name is filled from at most the first 15 characters of the
                        // full name; a 20-character name gives its first 15, and a 9-character
                        // name gives all 9. A short name that is given may hold up to 30.
                        if (string.IsNullOrEmpty(GetItem(i, FindExcelIndexByCaption("简名", baseInfoColumns), true)))
                            arrayItem[i, FindExcelIndexByCaption("简名", baseInfoColumns)] = GetItem(i, FindExcelIndexByFieldName("fullname", baseInfoColumns), true).Substring(0, GetItem(i, FindExcelIndexByFieldName("fullname", baseInfoColumns), true).Length > 15 ? 15 : GetItem(i, FindExcelIndexByFieldName("fullname", baseInfoColumns), true).Length);
                        else
                            CheckMaxLength(GetItem(i, FindExcelIndexByCaption("简名", baseInfoColumns), true), 30, i + 2, FindExcelIndexByCaption("简名", baseInfoColumns));

                        // Stock only: a blank 启用货位管理 becomes 否, any other value must be 是 or 否,
                        // and the trimmed value is written back.
                        if (typetag == (int)ImportBaseInfo.ibiKtype)
                        {
                            if (string.IsNullOrEmpty(GetItem(i, FindExcelIndexByCaption("启用货位管理", baseInfoColumns), true)))
                                arrayItem[i, FindExcelIndexByCaption("启用货位管理", baseInfoColumns)] = "否";
                            else
                                CommonFunc.CheckError(!GetItem(i, FindExcelIndexByCaption("启用货位管理", baseInfoColumns), true).Trim().Equals("是") && !GetItem(i, FindExcelIndexByCaption("启用货位管理", baseInfoColumns), true).Trim().Equals("否"), string.Format("模板第{0}行启用货位管理只能为“是”或“否”，请检查。", i + 2));

                            arrayItem[i, FindExcelIndexByCaption("启用货位管理", baseInfoColumns)] = GetItem(i, FindExcelIndexByCaption("启用货位管理", baseInfoColumns), true).Trim();
                        }
                        break;
                    // Process type limits: parent code, process code and work-group code 26
                    // characters, full name 66, and remark 1000 (checked at the end).
                    case (int)ImportBaseInfo.ibiGXtype:
                        CheckMaxLength(GetItem(i, FindExcelIndexByCaption("父项编号", baseInfoColumns), true), 26, i + 2, FindExcelIndexByCaption("父项编号", baseInfoColumns));
                        CheckMaxLength(GetItem(i, FindExcelIndexByCaption("工序编号", baseInfoColumns), true), 26, i + 2, FindExcelIndexByCaption("工序编号", baseInfoColumns));
                        CheckMaxLength(GetItem(i, FindExcelIndexByCaption("工序全名", baseInfoColumns), true), 66, i + 2, FindExcelIndexByCaption("工序全名", baseInfoColumns));
                        CheckMaxLength(GetItem(i, FindExcelIndexByCaption("工作组编号", baseInfoColumns), true), 26, i + 2, FindExcelIndexByCaption("工作组编号", baseInfoColumns));

                        #region 检查工时
                        string str = string.Empty;
                        // Each hour field defaults to 0 when blank. It must parse as a number no
                        // larger than 100000000 and not negative, and is stored rounded to 2
                        // decimals, e.g. 1.236 becomes 1.24. The blank cell is rewritten before
                        // IsRightDigits reads it back through GetItem, so a blank is checked as
                        // "0".
                        str = GetItem(i, FindExcelIndexByCaption("准备工时", baseInfoColumns), true);
                        if (string.IsNullOrEmpty(str))
                            arrayItem[i, FindExcelIndexByCaption("准备工时", baseInfoColumns)] = 0;

                        int ret = IsRightDigits(GetItem(i, FindExcelIndexByCaption("准备工时", baseInfoColumns), true), 2);
                        CommonFunc.CheckError(ret == -1, string.Format("模板第{0}行准备工时应为数字，请检查。", i + 2));
                        CommonFunc.CheckError(ret == -2, string.Format("模板第{0}行准备工时不能大于最大值100000000，请检查。", i + 2));
                        CommonFunc.CheckError(ret == -3, string.Format("模板第{0}行准备工时不能小于0，请检查。", i + 2));
                        // StrToFormatDouble stores a double, and ToXML later writes it with f2.
                        arrayItem[i, FindExcelIndexByCaption("准备工时", baseInfoColumns)] = StrToFormatDouble("N2", arrayItem[i, FindExcelIndexByCaption("准备工时", baseInfoColumns)]);   

                        str = GetItem(i, FindExcelIndexByCaption("标准工时", baseInfoColumns), true);
                        if (string.IsNullOrEmpty(str))
                            arrayItem[i, FindExcelIndexByCaption("标准工时", baseInfoColumns)] = 0;

                        ret = IsRightDigits(GetItem(i, FindExcelIndexByCaption("标准工时", baseInfoColumns), true), 2);
                        CommonFunc.CheckError(ret == -1, string.Format("模板第{0}行标准工时应为数字，请检查。", i + 2));
                        CommonFunc.CheckError(ret == -2, string.Format("模板第{0}行标准工时不能大于最大值100000000，请检查。", i + 2));
                        CommonFunc.CheckError(ret == -3, string.Format("模板第{0}行标准工时不能小于0，请检查。", i + 2));
                        arrayItem[i, FindExcelIndexByCaption("标准工时", baseInfoColumns)] = StrToFormatDouble("N2", arrayItem[i, FindExcelIndexByCaption("标准工时", baseInfoColumns)]);   
                        
                        str = GetItem(i, FindExcelIndexByCaption("单位工资", baseInfoColumns), true);
                        if (string.IsNullOrEmpty(str))
                            arrayItem[i, FindExcelIndexByCaption("单位工资", baseInfoColumns)] = 0;

                        // Unit wage is checked with the 4-decimal rule and stored rounded to 4
                        // decimals, e.g. 12.34567 becomes 12.3457; ToXML writes it with f4.
                        ret = IsRightDigits(GetItem(i, FindExcelIndexByCaption("单位工资", baseInfoColumns), true), 4);
                        CommonFunc.CheckError(ret == -1, string.Format("模板第{0}行单位工资应为数字，请检查。", i + 2));
                        CommonFunc.CheckError(ret == -2, string.Format("模板第{0}行单位工资不能大于最大值100000000，请检查。", i + 2));
                        CommonFunc.CheckError(ret == -3, string.Format("模板第{0}行单位工资不能小于0，请检查。", i + 2));
                        arrayItem[i, FindExcelIndexByCaption("单位工资", baseInfoColumns)] = StrToFormatDouble("N4", arrayItem[i, FindExcelIndexByCaption("单位工资", baseInfoColumns)]);  
                        #endregion
                        CheckMaxLength(GetItem(i, FindExcelIndexByCaption("备注", baseInfoColumns), true), 1000, i + 2, FindExcelIndexByCaption("备注", baseInfoColumns));
                        break;
                }
            }
        }
        /// <summary>
        /// 职员类型独立检查部分
        /// </summary>
        private void CheckEType()
        {
            // Employee columns are identified by each column's sheet caption rather than by
            // baseInfoColumns. CheckDemoRight has already made the two agree for the first
            // colcount columns.
            for (int i = 1; i <= rowcount - 2; i++)
            {
                if (CheckRowEmpty(i))
                {
                    continue;
                }
                //职员类型独立检查部分
                for (int j = 1; j <= colcount; j++)
                {
                    // value is the trimmed cell. Branches that rewrite the cell read it again
                    // through GetItem, so they see their own replacement.
                    string value = arrayItem[i, j] == null ? "" : GetItem(i, j, true).Trim();
                    string caption = GetCaption(1, j);
                    // Length limits by caption: 26 for the two code captions; 66 for 职员全名, 住址,
                    // 银行账号, 所在部门 and 助记码; 20 for 电话 and 学历; 256 for 备注; 30 for 身份证; 100 for 籍贯.
                    // Captions not listed are not checked.
                    if (caption.Equals("父项编号") || caption.Equals("职员编号"))
                    {
                        CheckMaxLength(value, 26, i + 2, j);
                    }
                    else if (caption.Equals("职员全名") || caption.Equals("住址") || caption.Equals("银行账号") || caption.Equals("所在部门"))
                    {
                        CheckMaxLength(value, 66, i + 2, j);
                    }
                    else if (caption.Equals("助记码"))
                    {
                        CheckMaxLength(GetItem(i, j, true), 66, i + 2, j);
                    }
                    else if (caption.Equals("性别"))
                    {
                        // A blank gender becomes 男, otherwise only 男 or 女 pass. The trimmed value
                        // is written back in both cases.
                        if (string.IsNullOrEmpty(value))
                            arrayItem[i, j] = "男";
                        else
                            CommonFunc.CheckError((value != "男" && value != "女"), string.Format("模板第{0}行职员性别只能为“男”或“女”，请检查。", i + 2));
                        arrayItem[i, j] = GetItem(i, j, true).Trim();
                    }
                    else if (caption.Equals("电话"))
                    {
                        CheckMaxLength(value, 20, i + 2, j);
                    }
                    else if (caption.Equals("出生日期") || caption.Equals("入职日期"))
                    {
                        // A blank date becomes 2000-01-01. An integer cell is taken as a day
                        // serial and converted through GetDateStr. Serials below 60 get 1 added
                        // first, 60 itself is rejected, and serials above 2958465 are rejected. So
                        // 59 gives 1900-02-28 and 61 gives 1900-03-01, two consecutive days.
                        int L;
                        int L1 = 2958465;
                        if (string.IsNullOrEmpty(value))
                            arrayItem[i, j] = "2000-01-01";
                        else
                        {
                            if (IsInteger(GetItem(i, j, true)))
                            {
                                L = AppUtils.ToInt32(arrayItem[i, j]);
                                if (L == 60)
                                    CommonFunc.CheckError(true, string.Format("模板第{0}行职员{1}不是有效日期，请检查。", i + 2, GetCaption(1, j)));
                                if (L < 60)
                                    arrayItem[i, j] = GetDateStr(L + 1);
                                else
                                {
                                    CommonFunc.CheckError(L > L1, string.Format("模板第{0}行职员{1}格式不正确，应为YYYY-MM-DD。请检查。", i + 2, GetCaption(1, j)));
                                    arrayItem[i, j] = GetDateStr(L);
                                }
                            }
                            // The cell must now be a 10-character date without "." or "/" (see
                            // IsDate) and not earlier than 1900-01-01. It is then rewritten as
                            // yyyy-MM-dd, the same form a converted serial already has.
                            CommonFunc.CheckError(!IsDate(GetItem(i, j, true)), string.Format("模板第{0}行职员{1}格式不正确，应为YYYY-MM-DD。请检查。", i + 2, GetCaption(1, j)));
                            CommonFunc.CheckError(Convert.ToDateTime(GetItem(i, j, true)) < Convert.ToDateTime("1900-01-01"), string.Format("模板第{0}行职员{1}不能小于1900年1月1日。", i + 2, GetCaption(1, j)));
                            arrayItem[i, j] = DateTime.Parse(GetItem(i, j, true)).ToString("yyyy-MM-dd");
                        }
                    }
                    else if (caption.Equals("备注"))
                    {
                        CheckMaxLength(value, 256, i + 2, j);
                    }
                    else if (caption.Equals("学历"))
                    {
                        CheckMaxLength(value, 20, i + 2, j);
                    }
                    else if (caption.Equals("身份证"))
                    {
                        CheckMaxLength(value, 30, i + 2, j);
                    }
                    else if (caption.Equals("籍贯"))
                    {
                        CheckMaxLength(value, 100, i + 2, j);
                    }
                }
            }

        }
        /// <summary>
        /// int.Parse under the current culture. Decimals, exponent text and values outside the
        /// Int32 range return false, so such a cell goes straight to the IsDate test.
        /// </summary>
        private bool IsInteger(string value)
        {
            try
            {
                int.Parse(value);
                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Requires exactly 10 characters with no "." or "/", then a successful Convert.ToDateTime.
        /// So "2023-01-05" passes, while "2023-1-5" and "2023/01/05" fail.
        /// </summary>
        private bool IsDate(string value)
        { 
            try
            {
                if(value.Length!=10||value.Contains(".")||value.Contains("/"))
                    return false;
                Convert.ToDateTime(value);
                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// 检查是否包含特殊字符
        /// </summary>
        /// <param name="value">值</param>
        /// <param name="rowIndex">行位置</param>
        /// <param name="colIndex">列位置</param>
        /// <param name="cInfoSpecial">特殊字符</param>
        private void IncludeSpecialChar(string value, int rowIndex, int colIndex, string cInfoSpecial)
        {
            // The message gets three format arguments: the sheet row (rowIndex + 2), the column's
            // sheet caption, and the whole banned-character list.
            CommonFunc.CheckError(CheckSpecialChar(cInfoSpecial, value), "模板第{0}行{1}不能包含{2}字符。", rowIndex + 2, GetCaption(1, colIndex), cInfoSpecial);
        }
        /// <summary>
        /// 检查供应商或客户类型数据
        /// </summary>
        /// <param name="typetag"></param>
        /// <param name="baseInfoColumns"></param>
        private void CheckBType(int typetag, List<HashObject> baseInfoColumns)
        {
            // Supplier and customer columns are identified by baseInfoColumns captions in grid
            // order. Each branch caps a length, fills a default, or validates and normalizes a
            // number.
            for (int i = 1; i <= rowcount - 2; i++)
            {
                if (CheckRowEmpty(i))
                {
                    continue;
                }
                for (int j = 1; j <= colcount; j++)
                {
                    // The cell was already turned into an empty string by OpenFile when blank;
                    // GetItem trims it.
                    string value = arrayItem[i, j] == null ? "" : GetItem(i, j, true);

                    string caption = baseInfoColumns[j - 1].GetValue<string>("caption");
                    // IndexOf > 0 matches captions that contain 备用 after their first character,
                    // and those fields may hold 255 characters. A caption that starts with 备用 does
                    // not match here and falls through to the branches below.
                    if (caption.IndexOf("备用") > 0)
                    {
                        CheckMaxLength(value, 255, i + 2, j);
                    }
                    else if (caption.Equals("父项编号") || caption.Equals("单位编号"))
                    {
                        CheckMaxLength(value, 26, i + 2, j);
                    }
                    else if (caption.Equals("单位全名") || caption.Equals("地区") || caption.Equals("缺省职员") || caption.Equals("结算单位"))
                    {
                        CheckMaxLength(value, 66, i + 2, j);
                    }
                    else if (caption.Equals("简名"))
                    {
                        // A blank short name takes at most the first 15 characters of the 单位全名
                        // column. A short name that is given may be up to 30.
                        if (string.IsNullOrEmpty(value))
                            arrayItem[i, j] = GetItem(i, FindExcelIndexByCaption("单位全名", baseInfoColumns), true).Substring(0, GetItem(i, FindExcelIndexByCaption("单位全名", baseInfoColumns), true).Length > 15 ? 15 : GetItem(i, FindExcelIndexByCaption("单位全名", baseInfoColumns), true).Length);
                        else
                            CheckMaxLength(GetItem(i, j, true), 30, i + 2, j);
                    }
                    else if (caption.Equals("助记码"))
                    {
                        CheckMaxLength(GetItem(i, j, true), 66, i + 2, j);
                    }
                    else if (caption.Equals("地址"))
                    {
                        CheckMaxLength(value, 66, i + 2, j);
                    }
                    else if (caption.Equals("电话"))
                    {
                        CheckMaxLength(value, 49, i + 2, j);
                    }
                    else if (caption.Equals("手机"))
                    {
                        CheckMaxLength(value, 60, i + 2, j);
                    }
                    else if (caption.Equals("传真") || caption.Equals("邮编") || caption.Equals("联系人") || caption.Equals("税号") || caption.Equals("开户银行") || caption.Equals("电子信箱"))
                    {
                        CheckMaxLength(value, 50, i + 2, j);
                    }
                    else if (caption.Equals("开户行账号") || caption.Equals("证件号") || caption.Equals("税务登记号"))
                    {
                        CheckMaxLength(value, 100, i + 2, j);
                    }
                    else if (caption.Equals("付款期限-天") || caption.Equals("收款期限-天"))
                    {
                        // Day terms: a blank becomes 0, then the value must be a plain integer up
                        // to 100000000. "1.5" and "1e-2" fail as non-integers and "1e5" as too
                        // large, while a negative value becomes 0 through ret == -3.
                        if (string.IsNullOrEmpty(value))
                            arrayItem[i, j] = 0;
                        int ret = IsRightDigits(arrayItem[i, j], -1);
                        CommonFunc.CheckError(ret == -1, string.Format("模板第{0}行{1}应为整数，请检查。", i + 2, GetCaption(1, j)));
                        CommonFunc.CheckError(ret == -2, string.Format("模板第{0}行{1}应为不大于100000000的整数，请检查。", i + 2, GetCaption(1, j)));
                        arrayItem[i, j] = ret == -3 ? 0 : arrayItem[i, j];
                    }
                    else if (caption.Equals("付款期限-月") || caption.Equals("收款期限-月"))
                    {
                        // Month terms allow up to 999 and the month-end day (below) up to 31. A
                        // negative value becomes 0 both through the explicit check and through ret
                        // == -3.
                        if (string.IsNullOrEmpty(value))
                            arrayItem[i, j] = 0;
                        int ret = IsRightDigits(arrayItem[i, j], -1, 999);
                        CommonFunc.CheckError(ret == -1, string.Format("模板第{0}行{1}应为整数，请检查。", i + 2, GetCaption(1, j)));
                        CommonFunc.CheckError(ret == -2, string.Format("模板第{0}行{1}应为不大于999的整数，请检查。", i + 2, GetCaption(1, j)));
                        if (AppUtils.ToDouble(CheckScientificNotation(GetItem(i, j, true))) < 0)
                            arrayItem[i, j] = 0;
                        arrayItem[i, j] = ret == -3 ? 0 : arrayItem[i, j];
                    }
                    else if (caption.Equals("月结日期"))
                    {
                        if (string.IsNullOrEmpty(value))
                            arrayItem[i, j] = 0;
                        int ret = IsRightDigits(arrayItem[i, j], -1, 31);
                        CommonFunc.CheckError(ret == -1, string.Format("模板第{0}行{1}应为整数，请检查。", i + 2, GetCaption(1, j)));
                        CommonFunc.CheckError(ret == -2, string.Format("模板第{0}行{1}应为不大于31的整数，请检查。", i + 2, GetCaption(1, j)));
                        if (AppUtils.ToDouble(CheckScientificNotation(GetItem(i, j, true))) < 0)
                            arrayItem[i, j] = 0;
                        arrayItem[i, j] = ret == -3 ? 0 : arrayItem[i, j];
                    }
                    else if (caption.Equals("预设采购价") || caption.Equals("预设售价"))
                    {
                        // A blank purchase mode becomes 最新采购价 and a blank sale mode becomes
                        // 本客户最新售价. Non-blank values are trimmed and must exactly match one of the
                        // names listed in the check.
                        value = value.Trim();
                        if (GetCaption(1, j) == "预设采购价")
                        {
                            if (string.IsNullOrEmpty(value))
                                arrayItem[i, j] = "最新采购价";
                            else
                                CommonFunc.CheckError(value != "最新采购价" && value != "本供应商上次采购价" && value != "不使用预设采购价"&&value !="询价表价格", string.Format("模板第{0}行{1}只能为“最新采购价”、“本供应商上次采购价”或“不使用预设采购价”，请检查。", i + 2, GetCaption(1, j)));
                        }
                        else
                        {
                            if (string.IsNullOrEmpty(value))
                                arrayItem[i, j] = "本客户最新售价";
                            else
                                CommonFunc.CheckError(!(value.In("最新售价", "本客户最新售价", "客户协议价", "参考零售价", "一级批发价", "二级批发价", "三级批发价", "四级批发价", "五级批发价", "六级批发价", "七级批发价", "八级批发价", "九级批发价", "十级批发价", "十一级批发价", "十二级批发价", "十三级批发价", "十四级批发价", "十五级批发价", "不使用预设售价")), string.Format("模板第{0}行{1}只能为“最新售价”、“本客户最新售价”、“客户协议价”、\r\n“参考零售价”、“一至十五级批发价”或“不使用预设售价”，请检查。", i + 2, GetCaption(1, j)));
                        }
                    }
                    else if (caption.Equals("信用额度"))
                    {
                        // The credit limit is checked only for customers; supplier sheets leave
                        // the cell as it is. "1.5E" is first completed to "1.5E0". The value must
                        // then be a number up to 100000000; a negative value becomes 0 and any
                        // other value is rounded to 2 decimals.
                        if (typetag == (int)ImportBaseInfo.ibiCBtype)
                        {
                            if (string.IsNullOrEmpty(value))
                                arrayItem[i, j] = 0;
                            arrayItem[i, j] = CheckScientificNotation(GetItem(i, j, true));
                            int ret = IsRightDigits(GetItem(i, j, true), 2);
                            CommonFunc.CheckError(ret == -1, string.Format("模板第{0}行{1}应为数字，请检查。", i + 2, GetCaption(1, j)));
                            CommonFunc.CheckError(ret == -2, string.Format("模板第{0}行{1}应为不大于100000000的数字，请检查。", i + 2, GetCaption(1, j)));
                            arrayItem[i, j] = ret == -3 ? 0 : StrToFormatDouble("N2", arrayItem[i, j]);
                        }
                    }
                    else if (caption.Equals("需要质检"))
                    {
                        // 需要质检 becomes 否 when blank and otherwise must be 是 or 否.
                        if (string.IsNullOrEmpty(value))
                            arrayItem[i, j] = "否";
                        else
                            CommonFunc.CheckError(!value.Trim().Equals("是") && !value.Trim().Equals("否"), string.Format("模板第{0}行{1}只能为“是”或“否”，请检查。", i + 2, caption));
                    }
                }
            }
        }
        /// <summary>
        /// 通过列标题查找索引
        /// </summary>
        /// <param name="caption"></param>
        /// <param name="baseInfoColumns"></param>
        /// <returns></returns>
        private int FindExcelIndexByCaption(string caption, IList baseInfoColumns)
        {
            // Returns the 1-based position of the first column whose caption matches exactly, or
            // -1 when none does. A column with no caption reads as "" and so never matches a
            // non-empty name.
            int index = 0;
            foreach (HashObject hashObj in baseInfoColumns)
            {
                index++;
                if (hashObj.GetValue<string>("caption", "").Equals(caption))
                {
                    return index;
                }
            }
            return -1;
        }
        /// <summary>
        /// 通过字段名称查找索引
        /// </summary>
        /// <param name="fieldName"></param>
        /// <param name="baseInfoColumns"></param>
        /// <returns></returns>
        private int FindExcelIndexByFieldName(string fieldName, IList baseInfoColumns)
        {
            // Same as FindExcelIndexByCaption but matches fieldName. The first match wins if names
            // repeat, and -1 means the field is absent.
            int index = 0;
            foreach (HashObject hashObj in baseInfoColumns)
            {
                index++;
                if (hashObj.GetValue<string>("fieldName", "").Equals(fieldName))
                {
                    return index;
                }
            }
            return -1;
        }

        /// <summary>
        /// 存货类型独立检查部分
        /// </summary>
        private void CheckPType(List<HashObject> baseInfoColumns)
        {
            // Stock items: each column is dispatched on its baseInfoColumns caption. Several cases
            // read or rewrite other cells of the same row, so a cell rewritten while an earlier
            // column was handled is seen in its rewritten form when its own column is reached.
            for (int i = 1; i <= rowcount - 2; i++)
            {
                if (CheckRowEmpty(i))
                {
                    continue;
                }
                //存货类型独立检查部分
                for (int j = 1; j <= colcount; j++)
                {
                    string value = GetItem(i, j, true);
                    string caption = baseInfoColumns[j - 1].GetValue<string>("caption");
                    switch (caption)
                    {
                        case "父项编号":
                        case "存货编号":
                            CheckMaxLength(value, 50, i + 2, j);
                            break;
                        case "条码":
                            CheckMaxLength(value, 50, i + 2, j);
                            // Barcodes are up to 50 characters and are checked through
                            // CheckExists2 against the double quote, single quote and ~.
                            if (caption.Equals("条码"))
                            {
                                CommonFunc.CheckError(AppUtils.CheckExists2(value, "\",',~"), string.Format("模板第{0}行存货条码不能包含\" ' ~字符。", i + 2));
                            }
                            break;
                        case "存货全名":
                        case "缺省供应商":
                        case "缺省仓库":
                        case "品牌":
                            CheckMaxLength(value, 66, i + 2, j);
                            break;
                        case "简名":
                            // A blank short name is filled from at most the first 15 characters of
                            // 存货全名; one that is given may be up to 30.
                            if (string.IsNullOrEmpty(value))
                                arrayItem[i, j] = GetItem(i, FindExcelIndexByCaption("存货全名", baseInfoColumns), true).Substring(0, GetItem(i, FindExcelIndexByCaption("存货全名", baseInfoColumns), true).Length > 15 ? 15 : GetItem(i, FindExcelIndexByCaption("存货全名", baseInfoColumns), true).Length);
                            else
                                CheckMaxLength(GetItem(i, j, true), 30, i + 2, j);
                            break;
                        case "助记码":
                            CheckMaxLength(GetItem(i, j, true), 66, i + 2, j);
                            break;
                        case "规格":
                            CheckMaxLength(value, 120, i + 2, j);
                            break;
                        case "型号":
                            CheckMaxLength(value, 20, i + 2, j);
                            break;
                        case "产地":
                            CheckMaxLength(value, 30, i + 2, j);
                            break;
                        // Both 基本单位 and 辅助单位1 run this block, so the 单位关系1 checks run twice per
                        // row. The ratio becomes 1 when blank or 0 and must be numeric. A ratio
                        // other than 1 needs both units, and a filled 辅助单位1 needs 基本单位. The
                        // current unit cell may hold up to 8 characters, and the unit names are
                        // checked against quotes through CheckExists2.
                        case "基本单位":
                        case "辅助单位1":
                            bool hasRatio1 = arrayItem[i, FindExcelIndexByCaption("单位关系1", baseInfoColumns)] == null ? false : !string.IsNullOrEmpty(GetItem(i, FindExcelIndexByCaption("单位关系1", baseInfoColumns), true));
                            if (!hasRatio1)
                                arrayItem[i, FindExcelIndexByCaption("单位关系1", baseInfoColumns)] = "1";
                            arrayItem[i, FindExcelIndexByCaption("单位关系1", baseInfoColumns)] = CheckScientificNotation(GetItem(i, FindExcelIndexByCaption("单位关系1", baseInfoColumns), true));
                            int ret = IsRightDigits(arrayItem[i, FindExcelIndexByCaption("单位关系1", baseInfoColumns)], 8);
                            CommonFunc.CheckError(ret == -1, string.Format("模板第{0}行{1}应为数字，请检查。", i + 2, GetCaption(1, FindExcelIndexByCaption("单位关系1", baseInfoColumns))));
                            if (AppUtils.ToDouble(CheckScientificNotation(GetItem(i, FindExcelIndexByCaption("单位关系1", baseInfoColumns), true))) == 0)
                                arrayItem[i, FindExcelIndexByCaption("单位关系1", baseInfoColumns)] = "1";
                            CommonFunc.CheckError(!string.IsNullOrEmpty(GetItem(i, FindExcelIndexByCaption("辅助单位1", baseInfoColumns), true)) && string.IsNullOrEmpty(GetItem(i, FindExcelIndexByCaption("基本单位", baseInfoColumns), true)), "模板第{0}行辅助单位1不为空，必须录入基本单位。", i + 2);
                            CommonFunc.CheckError(AppUtils.CheckExists2(GetItem(i, FindExcelIndexByCaption("基本单位", baseInfoColumns), true), "\",'"), "模板第{0}行基本单位不能包含\",'字符。", i + 2);
                            CommonFunc.CheckError(AppUtils.CheckExists2(GetItem(i, FindExcelIndexByCaption("辅助单位1", baseInfoColumns), true), "\",'"), "模板第{0}行辅助单位1不能包含\",'字符。", i + 2);
                            // IsRightDigits returns -3 for any ratio below 0.00000001, so a zero
                            // or negative ratio is stored as 1. Any other ratio is round-tripped
                            // through N8, e.g. 0.123456789 becomes 0.12345679.
                            arrayItem[i, FindExcelIndexByCaption("单位关系1", baseInfoColumns)] = ret == -3 ? 1 : Convert.ToDouble(string.Format("{0:N8}", arrayItem[i, FindExcelIndexByCaption("单位关系1", baseInfoColumns)]));
                            CommonFunc.CheckError(Convert.ToDouble(String.Format("{0:N8}", arrayItem[i, FindExcelIndexByCaption("单位关系1", baseInfoColumns)])) != 1 && (string.IsNullOrEmpty(GetItem(i, FindExcelIndexByCaption("基本单位", baseInfoColumns), true)) || string.IsNullOrEmpty(GetItem(i, FindExcelIndexByCaption("辅助单位1", baseInfoColumns), true))), String.Format("模板第{0}行单位关系1不为1，必须录入基本单位和辅助单位1。", i + 2));
                            CheckMaxLength(value, 8, i + 2, j);
                            break;
                        // 辅助单位2 applies the same ratio rules to 单位关系2 and needs 基本单位 when it is
                        // filled.
                        case "辅助单位2":
                            bool hasRatio2 = arrayItem[i, FindExcelIndexByCaption("单位关系2", baseInfoColumns)] == null ? false : !string.IsNullOrEmpty(GetItem(i, FindExcelIndexByCaption("单位关系2", baseInfoColumns), true));
                            if (!hasRatio2)
                                arrayItem[i, FindExcelIndexByCaption("单位关系2", baseInfoColumns)] = "1";
                            arrayItem[i, FindExcelIndexByCaption("单位关系2", baseInfoColumns)] = CheckScientificNotation(GetItem(i, FindExcelIndexByCaption("单位关系2", baseInfoColumns), true));
                            int ret1 = IsRightDigits(arrayItem[i, FindExcelIndexByCaption("单位关系2", baseInfoColumns)], 8);
                            CommonFunc.CheckError(ret1 == -1, string.Format("模板第{0}行{1}应为数字，请检查。", i + 2, GetCaption(1, FindExcelIndexByCaption("单位关系2", baseInfoColumns))));
                            if (AppUtils.ToDouble(CheckScientificNotation(GetItem(i, FindExcelIndexByCaption("单位关系2", baseInfoColumns), true))) == 0)
                                arrayItem[i, FindExcelIndexByCaption("单位关系2", baseInfoColumns)] = "1";
                            CommonFunc.CheckError(!string.IsNullOrEmpty(GetItem(i, FindExcelIndexByCaption("辅助单位2", baseInfoColumns), true)) && string.IsNullOrEmpty(GetItem(i, FindExcelIndexByCaption("基本单位", baseInfoColumns), true)), "模板第{0}行辅助单位2不为空，必须录入基本单位。", i + 2);
                            CommonFunc.CheckError(AppUtils.CheckExists2(GetItem(i, FindExcelIndexByCaption("辅助单位2", baseInfoColumns), true), "\",'"), "模板第{0}行辅助单位2不能包含\",'字符。", i + 2);
                            arrayItem[i, FindExcelIndexByCaption("单位关系2", baseInfoColumns)] = ret1 == -3 ? 1 : Convert.ToDouble(string.Format("{0:N8}", arrayItem[i, FindExcelIndexByCaption("单位关系2", baseInfoColumns)]));
                            CommonFunc.CheckError(Convert.ToDouble(String.Format("{0:N8}", arrayItem[i, FindExcelIndexByCaption("单位关系2", baseInfoColumns)])) != 1 && (string.IsNullOrEmpty(GetItem(i, FindExcelIndexByCaption("基本单位", baseInfoColumns), true)) || string.IsNullOrEmpty(GetItem(i, FindExcelIndexByCaption("辅助单位2", baseInfoColumns), true))), String.Format("模板第{0}行单位关系2不为1，必须录入基本单位和辅助单位2。", i + 2));
                            CheckMaxLength(value, 8, i + 2, j);
                            break;
                        // When the ratio columns themselves are reached they are normalized again.
                        // Over 100000000 is flagged, and a blank, zero or negative value becomes
                        // 1.
                        case "单位关系1":
                        case "单位关系2":
                            arrayItem[i, j] = CheckScientificNotation(value);
                            int ret6 = IsRightDigits(arrayItem[i, j], 8);
                            CommonFunc.CheckError(ret6 == -2, string.Format("模板第{0}行{1}应为不大于100000000的正数，请检查。", i + 2, GetCaption(1, j)));
                            arrayItem[i, j] = ret6 == -3 ? 1 : Convert.ToDouble(string.Format("{0:N8}", arrayItem[i, j]));
                            if (string.IsNullOrEmpty(value) || AppUtils.ToDouble(value) == 0 || Convert.ToDouble(string.Format("{0:N8}", value)) < 0)
                                arrayItem[i, j] = 1;
                            break;
                        case "一级批发价":
                        case "二级批发价":
                        case "三级批发价":
                        case "四级批发价":
                        case "五级批发价":
                        case "六级批发价":
                        case "七级批发价":
                        case "八级批发价":
                        case "九级批发价":
                        case "十级批发价":
                        case "十一级批发价":
                        case "十二级批发价":
                        case "十三级批发价":
                        case "十四级批发价":
                        case "十五级批发价":
                        case "参考零售价":
                        case "最低售价":
                        case "参考成本":
                            // 参考成本 may stay blank. When it is not blank it is parsed after the
                            // exponent fix: unparsable text becomes 0 and the remaining steps for
                            // that cell are skipped, and a negative cost becomes 0. For every
                            // other price column a blank or negative value becomes 0. All then
                            // must be numbers up to 100000000 and are stored rounded to 4
                            // decimals.
                            if (caption == "参考成本"&&string.IsNullOrEmpty(value))//参考成本可为空
                                arrayItem[i, j] = "";
                            else 
                            {
                                if (caption == "参考成本")
                                {
                                    double cost;
                                    if (!double.TryParse(CheckScientificNotation(value), out cost))
                                    {
                                        arrayItem[i, j] = 0;
                                        break;
                                    }
                                    if (cost < 0)
                                        cost = 0;
                                    arrayItem[i, j] = cost.ToString();
                                }
                                else if (string.IsNullOrEmpty(value) || AppUtils.ToDouble(CheckScientificNotation(value)) < 0)
                                    arrayItem[i, j] = 0;
                                // Reads the cell back, so a 0 or cost just written above is what
                                // gets validated.
                                arrayItem[i, j] = CheckScientificNotation(GetItem(i, j, true));
                                int ret7 = IsRightDigits(arrayItem[i, j], 4);
                                CommonFunc.CheckError(ret7 == -1, string.Format("模板第{0}行{1}应为数字，请检查。", i + 2, GetCaption(1, j)));
                                CommonFunc.CheckError(ret7 == -2, string.Format("模板第{0}行{1}应为不大于100000000的正数或0，请检查。", i + 2, GetCaption(1, j)));
                                arrayItem[i, j] = StrToFormatDouble("N4", arrayItem[i, j]);
                            }                            
                            break;
                        // Safety-stock days: a blank becomes 0, the value must be an integer up to
                        // 100000000, a negative becomes 0, and the stored value is an int.
                        case "安全库存天数":
                            if (string.IsNullOrEmpty(value))
                                arrayItem[i, j] = 0;
                            int ret2 = IsRightDigits(arrayItem[i, j], -1, 100000000);
                            CommonFunc.CheckError(ret2 == -1, string.Format("模板第{0}行{1}应为整数，请检查。", i + 2, GetCaption(1, j)));
                            CommonFunc.CheckError(ret2 == -2, string.Format("模板第{0}行{1}应为不大于100000000的整数，请检查。", i + 2, GetCaption(1, j)));
                            arrayItem[i, j] = ret2 == -3 ? 0 : Convert.ToInt32(arrayItem[i, j]);
                            break;
                        case "备注":
                            CheckMaxLength(value, 256, i + 2, j);
                            break;
                        case "副单位":
                            CheckMaxLength(value, 8, i + 2, j);
                            break;
                        case "成本计价":
                            // The cost method becomes 移动平均法 when blank; any other value must be
                            // one of the four listed names.
                            if (string.IsNullOrEmpty(value))
                                arrayItem[i, j] = "移动平均法";
                            else
                                CommonFunc.CheckError(!value.Equals("移动平均法") && !value.Equals("先进先出法") && !value.Equals("个别计价法") && !value.Equals("全月平均法"), String.Format("模板第{0}行存货成本计价只能为“移动平均法”、“先进先出法”、“个别计价法”或“全月平均法”，请检查。", i + 2));
                            break;
                        // Batch management is forced to 是 when the row's 成本计价 cell reads 个别计价法,
                        // whatever was entered. Otherwise a blank becomes 否 and the value must be
                        // 是 or 否. 成本计价 is found through GetColumnPoint, so exactly one column must
                        // carry that caption.
                        case "管理批号":
                            if (GetItem(i, GetColumnPoint(baseInfoColumns, "成本计价"), true) == "个别计价法")
                                arrayItem[i, j] = "是";
                            else
                            {
                                if (string.IsNullOrEmpty(value))
                                    arrayItem[i, j] = "否";
                                else
                                    CommonFunc.CheckError(!value.Trim().Equals("是") && !value.Trim().Equals("否"), string.Format("模板第{0}行是否管理批号只能为“是”或“否”，请检查。", i + 2));
                            }
                            break;
                        case "启用序列号管理":
                            if (string.IsNullOrEmpty(value))
                                arrayItem[i, j] = "否";
                            else
                                CommonFunc.CheckError(!value.Trim().Equals("是") && !value.Trim().Equals("否"), string.Format("模板第{0}行启用序列号管理只能为“是”或“否”，请检查。", i + 2));
                            break;
                        case "是否外购":
                        case "是否自制":
                        case "是否委外":
                        case "管理自定义项1":
                        case "管理自定义项2":
                        case "管理自定义项3":
                        case "管理自定义项4":
                            if (string.IsNullOrEmpty(value))
                                arrayItem[i, j] = "否";
                            else
                                CommonFunc.CheckError(!value.Trim().Equals("是") && !value.Trim().Equals("否"), string.Format("模板第{0}行{1}只能为“是”或“否”，请检查。", i + 2, caption));
                            break;
                        // Scans columns from 管理批号 up to, but not including, column colcount. If
                        // any batch, serial-number or custom-management flag there reads 是, this
                        // cell is set to 否. The entered value is still validated as 是 or 否, and a
                        // blank becomes 否.
                        case "是否倒冲领料":
                            int managePoint = GetColumnPoint(baseInfoColumns, "管理批号");
                            while (managePoint < colcount)
                            {
                                string bkindName = baseInfoColumns[managePoint - 1].GetValue<string>("caption");
                                switch (bkindName)
                                {
                                    case "管理批号":
                                        if (arrayItem[i, managePoint].ToString() == "是")
                                            arrayItem[i, j] = "否";
                                        break;
                                    case "启用序列号管理":
                                        if (arrayItem[i, managePoint].ToString() == "是")
                                            arrayItem[i, j] = "否";
                                        break;
                                    case "管理自定义项1":
                                        if (arrayItem[i, managePoint].ToString() == "是")
                                            arrayItem[i, j] = "否";
                                        break;
                                    case "管理自定义项2":
                                        if (arrayItem[i, managePoint].ToString() == "是")
                                            arrayItem[i, j] = "否";
                                        break;
                                    case "管理自定义项3":
                                        if (arrayItem[i, managePoint].ToString() == "是")
                                            arrayItem[i, j] = "否";
                                        break;
                                    case "管理自定义项4":
                                        if (arrayItem[i, managePoint].ToString() == "是")
                                            arrayItem[i, j] = "否";
                                        break;
                                    default:
                                        break;
                                }
                                managePoint++;
                            }
                            if (string.IsNullOrEmpty(value))
                                arrayItem[i, j] = "否";
                            else
                                CommonFunc.CheckError(!value.Trim().Equals("是") && !value.Trim().Equals("否"), string.Format("模板第{0}行{1}只能为“是”或“否”，请检查。", i + 2, caption));
                            break;
                        // Tax rate: a blank or negative value becomes 0 and the value must be
                        // numeric. After rounding to 2 decimals it must stay below 100, so 99.999
                        // rounds to 100.00 and is flagged.
                        case "存货税率(%)":
                            bool isTaxRateValid = string.IsNullOrEmpty(value) ? false : !(AppUtils.ToDouble(CheckScientificNotation(GetItem(i, j, true))) < 0);
                            if (!isTaxRateValid)
                                arrayItem[i, j] = 0;
                            arrayItem[i, j] = CheckScientificNotation(GetItem(i, j, true));
                            int ret3 = IsRightDigits(arrayItem[i, j], 2);
                            CommonFunc.CheckError(ret3 == -1, string.Format("模板第{0}行{1}应为数字，请检查。", i + 2, GetCaption(1, j)));
                            CommonFunc.CheckError(StrToFormatDouble("N2", arrayItem[i, j]) >= 100, string.Format("模板第{0}行{1}应为不大于等于100的数字或小于0，请检查。", i + 2, GetCaption(1, j)));
                            arrayItem[i, j] = StrToFormatDouble("N2", arrayItem[i, j]);
                            break;
                        // Shelf life: a blank or negative value becomes 0, the value must be an
                        // integer, and more than 9999 is flagged. The stored value is an int.
                        case "保质期":
                            bool isShelfLifeValid = string.IsNullOrEmpty(value) ? false : AppUtils.ToInt32(value) >= 0;
                            if (!isShelfLifeValid)
                                arrayItem[i, j] = 0;
                            int ret4 = IsRightDigits(GetItem(i, j, true), -1);
                            CommonFunc.CheckError(ret4 == -1, string.Format("模板第{0}行{1}应为整数，请检查。", i + 2, GetCaption(1, j)));
                            CommonFunc.CheckError(Convert.ToInt32(arrayItem[i, j]) > 9999, string.Format("模板第{0}行{1}应为不大于9999的整数或0，请检查。", i + 2, GetCaption(1, j)));
                            arrayItem[i, j] = ret4 == -3 ? 0 : Convert.ToInt32(arrayItem[i, j]);
                            break;
                        // 近效期先出库 becomes 否 when blank and must be 是 or 否. It is then forced to 否
                        // when the row's 管理批号 cell is 否 or empty.
                        case "近效期先出库":
                            if (string.IsNullOrEmpty(value))
                                arrayItem[i, j] = "否";
                            else
                                CommonFunc.CheckError(!value.Trim().Equals("是") && !value.Trim().Equals("否"), string.Format("模板第{0}行近效期先出库只能为“是”或“否”，请检查。", i + 2));
                            if (arrayItem[i, GetColumnPoint(baseInfoColumns, "管理批号")].ToString().Trim().Equals("否") || string.IsNullOrEmpty(arrayItem[i, GetColumnPoint(baseInfoColumns, "管理批号")].ToString()))
                                arrayItem[i, j] = "否";
                            break;
                        case "核算方法":
                            CheckMaxLength(value, 60, i + 2, j);
                            break;
                        case "存货备用1":
                        case "存货备用2":
                        case "存货备用3":
                        case "存货备用4":
                        case "存货备用5":
                        case "存货备用6":
                        case "存货备用7":
                        case "存货备用8":
                            CheckMaxLength(value, 255, i + 2, j);
                            break;
                        // Safety-stock quantity: a blank becomes 0 and a trailing exponent marker
                        // is completed. The value must be numeric up to 100000000 and is stored
                        // rounded to 4 decimals.
                        case "安全库存数量":
                            if (string.IsNullOrEmpty(value))
                                arrayItem[i, j] = 0;
                            arrayItem[i, j] = CheckScientificNotation(GetItem(i, j, true));
                            int ret5 = IsRightDigits(arrayItem[i, j], 4);
                            CommonFunc.CheckError(ret5 == -1, string.Format("模板第{0}行{1}应为数字，请检查。", i + 2, GetCaption(1, j)));
                            CommonFunc.CheckError(ret5 == -2, string.Format("模板第{0}行{1}应为不大于100000000的正数，请检查。", i + 2, GetCaption(1, j)));
                            arrayItem[i, j] = StrToFormatDouble("N4", arrayItem[i, j]);   
                            break;
                        default:
                            break;
                    }
                }
            }
        }
        /// <summary>
        /// Rounds by formatting and parsing back. "1234.567" formatted with N2 gives "1,234.57",
        /// which parses to 1234.57 because double parsing accepts group separators. Both
        /// conversions use the current culture.
        /// </summary>
        private double StrToFormatDouble(string format, object arg0)
        {

            return Convert.ToDouble(Convert.ToDouble(arg0).ToString(format));
        }
        /// <summary>
        /// Counts strValue - 2 days from 1900-01-01 and formats the result as yyyy-MM-dd. So 2
        /// gives 1900-01-01 and 32 gives 1900-01-31.
        /// </summary>
        private static string GetDateStr(int strValue)
        {
            return Convert.ToDateTime("1900-1-1").AddDays(strValue - 2).ToString("yyyy-MM-dd");
        }
        /// <summary>
        /// Completes a trailing exponent marker so the text parses: "1.5E" becomes "1.5E0", and a
        /// lone "." becomes "0". Null, empty and every other string come back unchanged.
        /// </summary>
        private string CheckScientificNotation(string value)
        {
            if (string.IsNullOrEmpty(value))
                return value;
            else if (value == ".")
                return "0";
            else if (value.ToUpper().Contains("E"))
            {
                if (value.ToUpper()[value.Length - 1] == 'E')
                    return value + "0";
                else
                    return value;
            }
            else
            {
                return value;
            }


        }

        /// <summary>
        /// 检查是否是整数的空值
        /// </summary>
        /// <param name="value"></param>
        /// <param name="digits">0不超过4位数的整数</param>
        /// <returns>正确返回0，非数字返回-1，小于0返回-3，大于maxValue返回-2</returns>
        private int IsRightDigits(object value, int digits, int maxValue = 100000000)
        {
            // digits selects the rule. Modes -1 and 0 demand a whole number: text with "." or "e-"
            // returns -1, any other "e" returns -2, and the Int64 value returns -2 above maxValue
            // and -3 below 0. With maxValue 31, "15" gives 0, "32" gives -2 and "-1" gives -3.
            // Modes 1, 3 and any unknown value return 0 without checks.
            switch (digits)
            {
                case -1://不大于8位数的整数
                    try
                    {
                        if (value.ToString().Contains("."))
                            return -1;
                        if (value.ToString().ToLower().Contains("e-"))
                            return -1;
                        if (value.ToString().ToLower().Contains("e"))
                            return -2;
                        long i = Convert.ToInt64(value);
                        if (i > maxValue)
                            return -2;
                        if (i < 0)
                            return -3;
                    }
                    catch
                    {
                        return -1;
                    }
                    break;
                case 0://不超过4位数的整数
                    try
                    {
                        if (value.ToString().Contains("."))
                            return -1;
                        if (value.ToString().ToLower().Contains("e-"))
                            return -1;
                        if (value.ToString().ToLower().Contains("e"))
                            return -2;
                        long i = Convert.ToInt64(value);
                        if (i > maxValue)
                            return -2;
                        if (i < 0)
                            return -3;
                    }
                    catch
                    {
                        return -1;
                    }
                    break;
                // Mode 2 formats with F before parsing; a string argument comes through unchanged
                // because strings ignore format specifiers. A magnitude above maxValue returns -2,
                // so -200000000 reports -2 rather than -3.
                case 2://小数点后2位数的小数
                    try
                    {
                        double d = Convert.ToDouble(string.Format("{0:F}", value));
                        if (Math.Abs(d) > maxValue)
                            return -2;
                        if (d < 0)
                            return -3;
                    }
                    catch
                    {
                        return -1;
                    }
                    break;
                // Mode 4 only tests parsing and the upper limit. It never returns -3, so a
                // negative value passes as 0.
                case 4://支持小数点后4位数的小数
                    try
                    {
                        double d = Convert.ToDouble(string.Format("{0:N4}", value));
                        if (d > maxValue)
                            return -2;
                    }
                    catch
                    {
                        return -1;
                    }
                    break;
                // Mode 8 returns -3 for anything below 0.00000001, which covers zero and every
                // negative; the unit-ratio callers store -3 as 1.
                case 8://支持小数点后8位数的小数
                    try
                    {
                        double d = Convert.ToDouble(string.Format("{0:N8}", value));
                        if (d > maxValue)
                            return -2;
                        if (d< 0.00000001)
                            return -3;
                    }
                    catch
                    {
                        return -1;
                    }
                    break;
                case 1:
                    break;
                case 3:
                    break;

            }
            return 0;
        }
        /// <summary>
        /// Compares the character count with MaxLength. RowNo is already the sheet row, and the
        /// column is named by its sheet caption from arrayCaption. Callers pass GetItem results,
        /// which are String.Empty for null cells.
        /// </summary>
        private void CheckMaxLength(string content, int MaxLength, int RowNo, int ColID)
        {
            CommonFunc.CheckError(content.Length > MaxLength, string.Format("模板第{0}行{1}列数据超过最大长度，请检查。", RowNo, arrayCaption[1, ColID]));
        }
        /// <summary>
        /// Each of the first gridcolcount sheet captions must equal the caption at the same
        /// position in baseInfoColumns, and one mismatch flags the whole template. Captions come
        /// from the arrayCaption field through GetCaption.
        /// </summary>
        private void CheckDemoRight(object[,] arrayItem, IList baseInfoColumns, int gridcolcount)
        {
            string error = "基本信息模板与选定的基本信息不匹配或者已被改动，不能正常读入，请检查。";
            for (int i = 0; i < gridcolcount; i++)
            {
                CommonFunc.CheckError(GetCaption(1, i + 1) != (baseInfoColumns[i] as HashObject).GetValue<string>("caption"), error);
            }
        }
        #endregion

        /// <summary>
        /// 获取父项的编号个数
        /// </summary>
        /// <param name="parid"></param>
        /// <returns>编号数量Count≥1，异常返回0</returns>
        [WebMethod, NeedSyncProxy]
        public int GetSonCount(string parid)
        {
            // Asks P_BAS_CreateId for the current child count under parid in the table named by
            // basename, so SetSaveParam must have run first. Only the @nCount output is used, and
            // a zero or negative count comes back as 0.
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                helper.AddParameter("@parid", parid);
                helper.AddParameter("@dbname", basename);
                helper.AddOutputParameter("@CreateId", "");
                helper.AddOutputParameter("@nSon", 0);
                helper.AddOutputParameter("@nCount", 0);
                helper.AddOutputParameter("@nParRec", 0);
                IHashObject output;
                helper.ExecuteOutputParameterProcedureAndReturnValue("P_BAS_CreateId", out output);
                int nCount = output.GetValue<int>("@nCount", 0);
                if (nCount <= 0)
                    return 0;
                else
                    return nCount;
            }
        }

        /// <summary>
        /// 检查导入数据上一级/上下级是否正确
        /// </summary>
        /// <param name="param"></param>
        /// <param name="errMsg"></param>
        /// <returns></returns>
        private bool CheckParID(IHashObject hash, int basetypetag, out IHashObjectList errMsg)
        {
            // Adds one error per row whose parent was not resolved (leveal 0 or -1, or an empty
            // parid) and one per row whose parent ID is too deep. Returns true only when no error
            // was added.
            int leveal = 0;
            string parid = string.Empty;
            // The rows are read from hash again and are expected to carry the parid and leveal
            // values that AssignParent wrote.
            IList list = hash.GetValue<IList>("list");
            errMsg = new HashObjectList();
            IHashObject obj;
            foreach (IHashObject item in list)
            {
                obj = new HashObject();
                leveal = item.GetValue<int>("leveal", 0);
                parid = item.GetValue<string>("parid", "").Trim();
                if (leveal <= 0 || string.IsNullOrEmpty(parid))
                {
                    obj["id"] = item.GetValue<int>("RowNo", 0);
                    obj["errmsg"] = string.Format("第{0}行基础资料没有对应的父项信息。", item.GetValue<int>("RowNo", 0));
                    errMsg.Add(obj);
                    continue;
                }
                // Rows under RootID are first level and skip the depth check.
                if (parid.Equals(RootID))
                {
                    continue;
                }
                // IDs grow by 5 characters per level in CreateTypeID. A stock parid of 50 or more
                // characters therefore means ten levels, and 25 or more means five levels for
                // other types; e.g. "0000100002" (10 characters) passes both.
                if (basetypetag == (int)ImportBaseInfo.ibiPtype)//存货
                {
                    if (parid.Length >= 50)
                    {
                        obj["id"] = item.GetValue<int>("RowNo", 0);
                        obj["errmsg"] = string.Format("第{0}行存货分类不能超过10级。", item.GetValue<int>("RowNo", 0));
                        errMsg.Add(obj);
                    }
                }
                else
                {
                    if (parid.Length >= 25)
                    {
                        obj["id"] = item.GetValue<int>("RowNo", 0);
                        obj["errmsg"] = string.Format("第{0}行{1}分类不能超过5级。", item.GetValue<int>("RowNo", 0), basecaption);
                        errMsg.Add(obj);
                    }
                }
            }
            return errMsg.Count == 0;

        }
        /// <summary>
        /// Both lookups pass basename, so they depend on SetSaveParam having run for the current
        /// type.
        /// </summary>
        private bool BaseIsDeleted(string typeId)
        {
            return BaseInfoProc.P_Bas_BaseIsDeleted(typeId, basename, 0) != 0;
        }
        private bool CheckInfoUsed(string parid)
        {
            return BaseInfoProc.P_BS_Bas_BaseInfoUsed(parid, basename, 0, "");
        }
        /// <summary>
        /// Maps a type tag to the module code, table name, caption used in messages, import
        /// procedure and parent-matching procedure. Suppliers and customers share the btype table
        /// and parent procedure but use different import procedures.
        /// </summary>
        public void SetSaveParam(int basetypetag)
        {
            switch (basetypetag)
            {
                case (int)ImportBaseInfo.ibiPtype://存货
                    basemode = "P";
                    basename = "ptype";
                    basecaption = "存货";
                    procName = "P_BAS_ImportPtype";
                    assignedProcName = "P_BAS_Import_AssignedPtypeParID";
                    break;
                case (int)ImportBaseInfo.ibiSBtype://供应商
                    basemode = "SB";
                    basename = "btype";
                    basecaption = "供应商";
                    procName = "P_BAS_ImportSBtype";
                    assignedProcName = "P_BAS_Import_AssignedBtypeParID";
                    break;
                case (int)ImportBaseInfo.ibiCBtype://客户
                    basemode = "CB";
                    basename = "btype";
                    basecaption = "客户";
                    procName = "P_BAS_ImportBtype";
                    assignedProcName = "P_BAS_Import_AssignedBtypeParID";
                    break;
                case (int)ImportBaseInfo.ibiDtype://部门
                    basemode = "D";
                    basename = "department";
                    basecaption = "部门";
                    procName = "P_BAS_ImportDepartment";
                    assignedProcName = "P_BAS_Import_AssignedDtypeParID";
                    break;
                case (int)ImportBaseInfo.ibiEtype://职员
                    basemode = "E";
                    basename = "employee";
                    basecaption = "职员";
                    procName = "P_BAS_ImportEType";
                    assignedProcName = "P_BAS_Import_AssignedEtypeParID";
                    break;
                case (int)ImportBaseInfo.ibiArea://地区
                    basemode = "Z";
                    basename = "areatype";
                    basecaption = "地区";
                    procName = "P_BAS_ImportAreaType";
                    assignedProcName = "P_BAS_Import_AssignedAreaParID";
                    break;
                case (int)ImportBaseInfo.ibiKtype://仓库
                    basemode = "K";
                    basename = "stock";
                    basecaption = "仓库";
                    procName = "P_BAS_ImportKtype";
                    assignedProcName = "P_BAS_Import_AssignedKtypeParID";
                    break;
                case (int)ImportBaseInfo.ibiBrand://品牌
                    basemode = "Q";
                    basename = "brandtype";
                    basecaption = "品牌";
                    procName = "P_BAS_ImportBrand";
                    assignedProcName = "P_BAS_Import_AssignedBrandParID";
                    break;
                case (int)ImportBaseInfo.ibiGXtype://工序
                    basemode = "GX";
                    basename = "workprocess";
                    basecaption = "工序";
                    procName = "P_BAS_ImportGXType";
                    assignedProcName = "P_BAS_Import_AssignedGXtypeParID";
                    break;
                case (int)ImportBaseInfo.ibiPStype://货位
                    basemode = "PS";
                    basename = "position";
                    basecaption = "货位";
                    procName = "P_BAS_ImportPosition";
                    assignedProcName = "P_BAS_Import_AssignedPStypeParID";
                    break;
                case (int)ImportBaseInfo.ibiWtype://车间
                    basemode = "W";
                    basename = "workshop";
                    basecaption = "车间";
                    procName = "P_BAS_ImportWtype";
                    assignedProcName = "P_BAS_Import_AssignedWtypeParID";
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 特殊符号替换，导入Data时报错
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private string SpacialReplace(string value)
        {
            // Escapes &, <, ' and " for XML attribute values. & is replaced first so the entities
            // added afterwards are not escaped again, e.g. A&"B" becomes A&amp;&quot;B&quot;. Null
            // becomes an empty string.
            if(value==null)
                return "";
            value = value.Replace("&", "&amp;");
            value = value.Replace("<", "&lt;");
            value = value.Replace("'", "&apos;");
            value = value.Replace("\"", "&quot;");
            return value;
        }
        /// <summary>
        /// 获取结算方式枚举
        /// </summary>
        /// <param name="rdate">应收付款期限，天</param>
        /// <param name="rdate3">应收付款期限，月</param>
        /// <param name="mdate">月结日</param>
        /// <returns></returns>
        private int GetSettleMode(string RDate, string RDate3, string MDate)
        {
            // Picks a settlement mode from the three terms. Days 0 with months above 0 gives 3;
            // days and months 0 with a month-end day above 0 gives 2; anything else gives 1. So
            // ("0","2","10") gives 3, ("0","0","25") gives 2 and ("30","0","0") gives 1. Each
            // argument must parse as a float.
            if (float.Parse(RDate) == 0 && float.Parse(RDate3) > 0)
            {
                return 3;
            }
            else if (float.Parse(RDate) == 0 && float.Parse(RDate3) == 0 && float.Parse(MDate) > 0)
            {
                return 2;
            }
            else
            {
                return 1;
            }
        }

        /// <summary>
        /// 将当前列表的数据拼接成存储过程接受的XML
        /// </summary>
        /// <param name="param"></param>
        /// <param name="baseInfoColumns"></param>
        /// <returns></returns>
        private string ToXML(IHashObject param, IList baseInfoColumns)
        {
            // Builds one Record element per row, holding its RowNo, parindb, parid, typeid and
            // leveal attributes followed by one attribute per column, all wrapped in Root.
            // SetSaveParam is called again from cMode, so the save fields match the type in this
            // request.
            StringBuilder nodeString = new StringBuilder();
            nodeString.Append("<Root>");
            IList list = param.GetValue<IList>("list");
            int cMode = param.GetValue<int>("cMode");
            SetSaveParam(cMode);
            int gridcolcount = param.GetValue<int>("gridcolcount");

            for (int i = 0; i < list.Count; i++)
            {
                nodeString.Append("<Record ");
                HashObject hash = list[i] as HashObject;
                nodeString.Append("RowNo=\"" + hash.GetValue<int>("RowNo", 0) + "\" ");
                nodeString.Append("parindb=\"" + hash.GetValue<int>("parindb", 0) + "\" ");
                nodeString.Append("parid=\"" + hash.GetValue<string>("parid", "") + "\" ");
                nodeString.Append("typeid=\"" + hash.GetValue<string>("typeid", "") + "\" ");
                nodeString.Append("leveal=\"" + hash.GetValue<int>("leveal", 0) + "\" ");
                string columnName = string.Empty;
                switch (cMode)
                {
                    case (int)ImportBaseInfo.ibiPtype:
                        // Stock items use fixed column positions. Indexes 0 to 13 are written as
                        // text, then five named unit attributes, 19 to 35 as numbers, and 36 to
                        // gridcolcount - 1 as text, so the stock column list needs at least 36
                        // entries. Indexes 14 to 18 are not read by position.
                        for (int col = 0; col <= 13; col++)
                        {
                            columnName = (baseInfoColumns[col] as HashObject).GetValue<string>("fieldName", string.Empty);
                            nodeString.Append(columnName + "=\"" + SpacialReplace(hash.GetValue<string>(columnName)) + "\" ");
                        }
                        // Unit ratios go through decimal with f8, so a ratio of 1 is written as
                        // "1.00000000" in fixed-point form.
                        nodeString.Append("unitrate1=\"" + ((decimal)hash.GetValue<double>("unitrate1")).ToString("f8") + "\" ");
                        nodeString.Append("unit3=\"" + SpacialReplace(hash.GetValue<string>("unit3")) + "\" ");
                        nodeString.Append("unitrate2=\"" + ((decimal)hash.GetValue<double>("unitrate2")).ToString("f8") + "\" ");
                        nodeString.Append("definunit=\"" + SpacialReplace(hash.GetValue<string>("definunit")) + "\" ");
                        nodeString.Append("defoutunit=\"" + SpacialReplace(hash.GetValue<string>("defoutunit")) + "\" ");
                        for (int col = 19; col <= 35; col++)
                        {
                            columnName = (baseInfoColumns[col] as HashObject).GetValue<string>("fieldName", string.Empty);
                            nodeString.Append(columnName + "=\"" + hash.GetValue<double>(columnName, 0) + "\" ");
                        }
                        for (int col = 36; col <= gridcolcount - 1; col++)
                        {
                            columnName = (baseInfoColumns[col] as HashObject).GetValue<string>("fieldName", string.Empty);
                            nodeString.Append(columnName + "=\"" + SpacialReplace(hash.GetValue<string>(columnName, string.Empty)) + "\" ");
                        }
                        // goodsprop2 comes from the request itself and is the same on every
                        // record.
                        nodeString.Append("goodsprop2=\"" + param.GetValue<string>("goodsprop") + "\" ");
                        break;
                    case (int)ImportBaseInfo.ibiCBtype:
                        for (int col = 0; col < gridcolcount; col++)
                        {
                            columnName = (baseInfoColumns[col] as HashObject).GetValue<string>("fieldName", string.Empty);
                            string appendStr;
                            // Customers write rdate and arlimit as numbers and every other column
                            // as escaped text, then append settlemode from GetSettleMode.
                            if (columnName == "rdate" || columnName == "arlimit")
                                appendStr = string.Format("{0}=\"{1}\" ", columnName, hash.GetValue<double>(columnName, 0));
                            else
                                appendStr = string.Format("{0}=\"{1}\" ", columnName, SpacialReplace(hash.GetValue<string>(columnName, string.Empty)));
                            nodeString.Append(appendStr);
                        }
                        nodeString.Append(string.Format("settlemode=\"{0}\" ",
                              GetSettleMode(hash.GetValue<string>("rdate"),
                              hash.GetValue<string>("rdate3"),
                              hash.GetValue<string>("mdate"))));
                        break;
                    // Suppliers write every column as escaped text plus settlemode. Each row must
                    // therefore carry rdate, rdate3 and mdate as text that parses as a float.
                    case (int)ImportBaseInfo.ibiSBtype:
                        for (int col = 0; col < gridcolcount; col++)
                        {
                            columnName = (baseInfoColumns[col] as HashObject).GetValue<string>("fieldName", string.Empty);
                            nodeString.Append(columnName + "=\"" + SpacialReplace(hash.GetValue<string>(columnName)) + "\" ");
                        }
                        nodeString.Append(string.Format("settlemode=\"{0}\" ",
                              GetSettleMode(hash.GetValue<string>("rdate"),
                              hash.GetValue<string>("rdate3"),
                              hash.GetValue<string>("mdate"))));
                        break;
                    case (int)ImportBaseInfo.ibiGXtype:
                        for (int col = 0; col < gridcolcount; col++)
                        {
                            columnName = (baseInfoColumns[col] as HashObject).GetValue<string>("fieldName", string.Empty);
                            // Process hours are written with 2 decimals and unit wage with 4,
                            // matching the rounding applied in CheckOtherType.
                            if (columnName.Equals("preparehour") || columnName.Equals("standardhour"))
                                nodeString.Append(columnName + "=\"" + ((decimal)hash.GetValue<double>(columnName)).ToString("f2") + "\" ");
                            else if (columnName.Equals("unitsalary"))
                                nodeString.Append(columnName + "=\"" + ((decimal)hash.GetValue<double>(columnName)).ToString("f4") + "\" ");
                            else
                                nodeString.Append(columnName + "=\"" + SpacialReplace(hash.GetValue<string>(columnName)) + "\" ");
                        }
                        break;
                    default:
                        // All other types write every visible column as escaped text.
                        for (int col = 0; col < gridcolcount; col++)
                        {
                            columnName = (baseInfoColumns[col] as HashObject).GetValue<string>("fieldName", string.Empty);
                            nodeString.Append(columnName + "=\"" + SpacialReplace(hash.GetValue<string>(columnName)) + "\" ");
                        }
                        break;
                }
                nodeString.Append("/>");
            }
            nodeString.Append("</Root>");
            return nodeString.ToString();
        }

        /// <summary>
        /// 匹配数据的父项供应商
        /// </summary>
        /// <param name="importData"></param>
        private void AssignParent(ref IList importData, bool IsCoverImport)
        {
            // Both passes share the child counter, so IDs generated under one parent keep counting
            // up across the passes. The database pass runs first because the grid pass only looks
            // for parents among rows that already have a level.
            Dictionary<string, int> dicSonCounter = new Dictionary<string, int>();
            AssignParentInDB(ref importData, ref dicSonCounter, IsCoverImport);
            AssignParentInGrid(ref importData, ref dicSonCounter, IsCoverImport);
        }
        /// <summary>
        /// 匹配数据的父项供应商
        /// </summary>
        /// <param name="importData"></param>
        private void AssignParentInDB(ref IList importData, ref Dictionary<string, int> dicSonCounter, bool IsCoverImport)
        {
            // lang counts the rows that need a database lookup; when it is 0 the procedure is not
            // called.
            int lang = 0;
            int rowIndex = -1;
            string parID = string.Empty;
            StringBuilder xmlNode = new StringBuilder();
            xmlNode.Append("<Root>");
            IHashObject hashObj;
            foreach (object item in importData)
            {
                // Every row is reset first, so parent, level and ID values sent by the client are
                // discarded.
                hashObj = (IHashObject)item;
                hashObj["parid"] = "";
                hashObj["leveal"] = 0;
                hashObj["typeid"] = "";

                rowIndex++;//解绑独立出来，否则数据库匹配之后匹配到库里也会跳过，导致rowIndex位号导致模板的位号错误
                hashObj["parindb"] = 0;
                string str = hashObj.GetValue<string>("parusercode", "");
                // A row with a blank parent code goes under RootID at level 1 and gets its ID at
                // once; it is not sent to the database.
                if (string.IsNullOrWhiteSpace(str))
                {
                    parID = RootID;

                    hashObj["parid"] = parID;
                    hashObj["leveal"] = 1;

                    string TypeID = string.Empty;
                    // For a stock cover import, the row first tries to reuse the ID of an existing
                    // stock item with the same code and full name. A new ID is generated only when
                    // none is found or the found one does not start with a digit.
                    if (basemode.Equals("P") && IsCoverImport)
                    {
                        TypeID = GetExistBaseTypeID(hashObj.GetValue<string>("usercode", ""), hashObj.GetValue<string>("fullname", ""));
                        hashObj["newtypeid"] = false;
                    }
                    if (string.IsNullOrEmpty(TypeID))
                    {
                        TypeID = CreateTypeID(parID, ref dicSonCounter);
                        hashObj["newtypeid"] = true;
                    }

                    hashObj["typeid"] = TypeID;
                    continue;
                }
                str = str.Trim();
                lang++;

                // RowIndex is the row's position in importData, which lets each returned row be
                // matched back to its hash.
                xmlNode.Append("<Record ");
                xmlNode.Append("RowIndex=\"" + rowIndex.ToString() + "\" ");
                xmlNode.Append("UserCode=\"" + SpacialReplace(str) + "\" />");
            }
            xmlNode.Append("</Root>");

            if (lang == 0)
                return;
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                helper.AddParameter("@XML", xmlNode.ToString());
                // Supplier imports pass @IsClient 0 and customer imports pass 1; other types pass
                // no such parameter.
                if (basemode.Equals("SB"))
                    helper.AddParameter("@IsClient", 0);
                else if (basemode.Equals("CB"))
                    helper.AddParameter("@IsClient", 1);
                // Each returned row names a rowindex, a parid and a level. A parid that does not
                // start with a digit is replaced by RootID, and the row gets level 1 and parindb
                // 0. Otherwise parindb is 1 and the level is the returned level plus 1. Rows the
                // procedure does not return keep leveal 0 for the grid pass.
                DataRow[] dicInfoTable = helper.ExecuteProcedure(assignedProcName).Select();
                foreach (DataRow dicRecord in dicInfoTable)
                {
                    if (dicRecord == null)
                        continue;
                    parID = dicRecord["parid"].ToString();
                    hashObj = importData[AppUtils.ToInt32(dicRecord["rowindex"])] as HashObject;

                    if (!CheckTypeIDIsNumber(parID))
                    {
                        parID = RootID;
                        hashObj["parindb"] = 0;
                        hashObj["parid"] = parID;
                        hashObj["leveal"] = 1;
                    }
                    else
                    {
                        hashObj["parindb"] = 1;
                        hashObj["parid"] = parID;
                        hashObj["leveal"] = AppUtils.ToInt32(dicRecord["leveal"]) + 1;
                    }
                    string TypeID = string.Empty;
                    if (basemode.Equals("P") && IsCoverImport)
                    {
                        TypeID = GetExistBaseTypeID(hashObj.GetValue<string>("usercode", ""), hashObj.GetValue<string>("fullname", ""));
                        hashObj["newtypeid"] = false;
                    }
                    if (string.IsNullOrEmpty(TypeID))
                    {
                        TypeID = CreateTypeID(parID, ref dicSonCounter);
                        hashObj["newtypeid"] = true;
                    }
                    hashObj["typeid"] = TypeID;
                }
            }
        }
        private void AssignParentInGrid(ref IList importData, ref Dictionary<string, int> dicSonCounter, bool IsCoverImport)
        {
            // Makes a single forward pass over the rows. dicRowIndex maps a user code to the first
            // row with that code that already has a level, so a parent row must appear above its
            // children. A row whose parent code is not registered gets leveal -1, and one whose
            // parent ID fails the digit test keeps leveal 0; CheckParID later reports both.
            Dictionary<string, int> dicRowIndex = new Dictionary<string, int>();
            string usercode = string.Empty;
            string parusercode = string.Empty;
            string parid = string.Empty;
            int rowindex = -1;
            IHashObject hashobj;
            string TypeID;            
            foreach (IHashObject item in importData)
            {
                rowindex++;
                usercode = item.GetValue<string>("usercode", "").Trim();
                //已经确定上级的记录只登记位置，不再处理
                if (item.GetValue<int>("leveal", 0) > 0)
                {
                    if (!dicRowIndex.ContainsKey(usercode))
                        dicRowIndex.Add(usercode, rowindex);
                    continue;
                }
                parusercode = item.GetValue<string>("parusercode", "").Trim();                
                if (!dicRowIndex.ContainsKey(parusercode))
                {
                    item["leveal"] = -1;
                    continue;
                }
                hashobj = importData[dicRowIndex[parusercode]] as HashObject;
                parid = hashobj.GetValue<string>("typeid", "");

                // With FCompanyFlag set, a parent whose ID was generated in this import is
                // accepted even when it starts with "a", while an existing parent still needs a
                // leading digit. For example, a parent row with new ID "a0001" gives its child
                // parid "a0001" and, if GetSonCount reports 0, the ID "a000100001".
                if (FCompanyFlag)
                {
                    if (!hashobj.GetValue<bool>("newtypeid") && !CheckTypeIDIsNumber(parid))//如果是导入模板的父项或者大类，根据规则不为数字，则带入的时候可以不去掉大类
                    {
                        continue;
                    }
                }
                else {
                    if (!CheckTypeIDIsNumber(parid))//如果是导入模板的父项或者大类，根据规则不为数字，则带入的时候可以不去掉大类
                    {
                        continue;
                    }
                }
                item["parid"] = parid;
                // The child sits one level below its parent.
                item["leveal"] = hashobj.GetValue<int>("leveal", 0) + 1;
                TypeID = string.Empty;
                if (basemode.Equals("P") && IsCoverImport)
                {
                    TypeID = GetExistBaseTypeID(item.GetValue<string>("usercode", ""), item.GetValue<string>("fullname", ""));
                    item["newtypeid"] = false;
                }
                if (string.IsNullOrEmpty(TypeID))
                {
                    TypeID = CreateTypeID(parid, ref dicSonCounter);

                    item["newtypeid"] = true;
                }

                item["typeid"] = TypeID;
                if (!dicRowIndex.ContainsKey(usercode))//存货编号存在但是存货名称不存在，加入到里面，则后面引用父项编码的时候就能统一了，否则库里存在，但是模板第一次出现的时候没有加入到这边
                    dicRowIndex.Add(usercode, rowindex);
            }
        }
        /// <summary>
        /// 检查Typeid是否为数字
        /// </summary>
        /// <param name="typeid"></param>
        /// <returns></returns>
        private bool CheckTypeIDIsNumber(string typeid)
        {
            // True only when the first character parses as an integer. So "00012" passes, while
            // "a0001" and an empty or blank string fail.
            if (string.IsNullOrEmpty(typeid.Trim()))
                return false;
            string str = typeid.Substring(0, 1);
            int ret = -1;
            return Int32.TryParse(str, out ret);
        }
        /// <summary>
        /// 生成编码
        /// </summary>
        /// <param name="parID">父项</param>
        /// <param name="dicSonCounter">孩子初始值</param>
        /// <returns>"CreateId"</returns>
        private string CreateTypeID(string parID, ref Dictionary<string, int> dicSonCounter)
        {
            // An ID is the parent ID followed by the next child number in five digits. The first
            // request for a parent asks the database through GetSonCount, and later requests count
            // on from the dictionary. Parent "00003" with 4 existing children yields "0000300005",
            // then "0000300006". Under RootID the number stands alone, "00005", and passes through
            // CreateCompanyTypeID. A count of 99999 or more is flagged.
            int nCount = 0;
            string TypeID = string.Empty;
            if (dicSonCounter.ContainsKey(parID))
                nCount = dicSonCounter[parID];
            else
            {
                nCount = GetSonCount(parID);
                dicSonCounter.Add(parID, nCount);
            }
            CommonFunc.CheckError(nCount >= 99999, "导入后将造成基本信息超过系统上限，导入失败。");
            TypeID = (nCount + 1).ToString("D5");
            if (parID != RootID)
                TypeID = parID + TypeID;
            else
                TypeID = CreateCompanyTypeID(TypeID);
            nCount = nCount + 1;
            dicSonCounter[parID] = nCount;
            return TypeID;
        }
        /// <summary>
        /// 启用统一编码时生成以“a”起始的一级编号
        /// </summary>
        /// <param name="TypeID"></param>
        /// <returns></returns>
        private string CreateCompanyTypeID(string TypeID)
        {
            // With the company flag on, first-level IDs of stock, supplier, customer and brand
            // types replace their leading digit with "a", so "00005" becomes "a0005". Other types,
            // or the flag off, keep the number.
            if (FCompanyFlag)
            {
                if (basemode.In("P", "SB", "CB", "Q"))
                {
                    return "a" + TypeID.Remove(0, 1);
                }
            }
            return TypeID;
        }
        /// <summary>
        /// 获取已经存在的记录的编号
        /// </summary>
        /// <param name="UserCode"></param>
        /// <param name="FullName"></param>
        /// <returns></returns>
        private string GetExistBaseTypeID(string UserCode, string FullName)
        {
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                string TypeID = string.Empty;
                helper.AddParameter("@usercode", UserCode);
                helper.AddParameter("@fullname", FullName);
                // Looks up an existing stock ID by exact code and full name, taking the first
                // returned row. An ID that does not start with a digit is discarded, so the caller
                // generates a new one.
                DataTable dt = helper.ExecuteSQL("SELECT typeid from ptype where usercode = @usercode and FullName = @fullname");
                if (dt.Rows.Count > 0)
                    TypeID = dt.Rows[0][0].ToString();
                if (!CheckTypeIDIsNumber(TypeID))
                    TypeID = string.Empty;
                return TypeID;

            }
        }
        /// <summary>
        /// 将EXCEL的基本信息信息插入到数据库
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        [WebMethod]
        public IHashObject ImportToDataBase(IHashObject param, IList baseInfoColumns, bool IsCoverImport)
        {
            // Save sequence: read the company flag, set the type fields, assign parents and IDs,
            // check levels, then send the XML to the type's import procedure. nRet 0 means
            // success; -1 with ErrList means parent errors found here. A negative value from the
            // procedure is returned together with the procedure's error list.
            FCompanyFlag = CommonFunc.GetSysValue("CompanyFlag") == "1";
            IHashObject ret = new HashObject();
            ret["nRet"] = 0;
            int basetypetag = param.GetValue<int>("cMode");
            SetSaveParam(basetypetag);
            IList list= param.GetValue<IList>("list");
            AssignParent(ref list, IsCoverImport);
            IHashObjectList ErrList;
            // Parent errors stop the save before anything is sent to the database.
            if (!CheckParID(param,basetypetag, out ErrList))
            {
                ret["nRet"] = -1;
                ret["ErrList"] = ErrList;
                return ret;
            }
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                helper.AddParameter("@DetailData", ToXML(param, baseInfoColumns));
                // Only the stock and supplier/customer procedures receive the operator name. Only
                // stock receives the cover-import flag and the result of
                // CommonFunc.GetDetailLimit(1023, 3), both converted to ints.
                if (basename.In("ptype", "btype"))
                {
                    helper.AddParameter("@OperatorName", CurrentUser.GetCurrentUserName());
                }
                if (basename.In("ptype"))
                {
                    helper.AddParameter("@IsCoverImport", IsCoverImport.ToInt());
                    helper.AddParameter("@IsNewRight", CommonFunc.GetDetailLimit(1023, 3).ToInt());
                }
                int nRet;
                ret["ErrList"] = helper.ExecuteProcedureAndReturnValue(procName, out nRet);
                ret["nRet"] = nRet;
                // Returns before the caches are cleared when the procedure reports a negative
                // result.
                if (nRet < 0) //报错后不往下运行直接返回
                    return ret;
            }
            // Clears cached base-info lists for the imported type. Process types use the "gxtype"
            // key, supplier and customer imports clear three keys, and every other type uses its
            // table name.
            if (basename == "workprocess")
                XWProfileCache.Current.InvalidateBaseInfoCache("gxtype");
            else if (basename == "btype")
            {
                XWProfileCache.Current.InvalidateBaseInfoCache("bctype");
                XWProfileCache.Current.InvalidateBaseInfoCache("bvtype");
                XWProfileCache.Current.InvalidateBaseInfoCache("btype");
            }
            else
                XWProfileCache.Current.InvalidateBaseInfoCache(basename);

            return ret;
        }
        #region  功能权限


        /// <summary>
        /// 检测指定权限是否需要用户验证(明细权限验证)“编辑”、“新增”按钮验证
        /// </summary>
        /// <param name="functionNo">权限号</param>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public bool GetDetailLimit(int functionNo)
        {
            // Returns the negation of CommonFunc.GetDetailLimit with mode 3, so true means that
            // check returned false.
            return !CommonFunc.GetDetailLimit(functionNo, 3);
        }

        /// <summary>
        /// 检测指定权限是否需要用户验证（查看是否还有编辑权限）
        /// </summary>
        /// <param name="functionNo">权限号</param>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public bool CheckEditLimit(int functionNo)
        {
            // Same as GetDetailLimit above but with mode 4.
            return !CommonFunc.GetDetailLimit(functionNo, 4);
        }
        #endregion
    }
}
