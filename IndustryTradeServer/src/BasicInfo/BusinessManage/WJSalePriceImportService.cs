/*
 * Reads stock item sale prices from an uploaded Excel sheet into records for a grid. OpenFile
 * first moves the upload into a working folder. It matches each header caption against item code,
 * full name, unit and the configured price column names to record each column's position. It then
 * loads and trims the body rows into instance fields. ExcelToGrid reads rowcount and the cell
 * arrays set by OpenFile, so it is only meaningful after OpenFile has filled them. The workbook is
 * released and the moved file deleted in finally, whether reading succeeds or fails.
 */
using System;
using System.IO;
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using Galbenia.Web.UI.Silverlight;

namespace IndustryTradeServer.BasicInfo.BusinessManage
{
    public class WJSalePriceImportService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
        }
        /// <summary>
        /// Lists every price column setting in ColumnOrder, with ShowName falling back to FieldName
        /// when it is empty.
        /// </summary>
        public DataTable GetPtypePriceColumn()
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                return db.ExecuteSQL("select ColumnOrder, FieldName, DataField, case ShowName WHEN '' THEN FieldName ELSE ShowName END AS ShowName, Visible, CanSet from T_JXC_PtypePriceColumn order by ColumnOrder ");
            }
        }
        [WebMethod]
        public IHashObjectList OpenFile(string openFileName)
        {
            MSExcel myMSExcel = new MSExcel();
            // The upload is moved before reading, so the finally block deletes the moved copy.
            openFileName = GetUpload(openFileName);
            try
            {
                myMSExcel.OpenExcelFile(openFileName);
                rowcount = myMSExcel.RowCount;
                colcount = myMSExcel.ColCount;
                // Code, full name and unit are inserted at positions 0 to 2, so the configured
                // price columns start at index 3. Both the header check and ExcelToGrid rely on
                // that split.
                IHashObjectList columnField = DbHelper.DataTableToObjectList(GetPtypePriceColumn());
                IHashObject tempobject = new HashObject();
                tempobject["fieldname"] = "存货编号";
                tempobject["datafield"] = "pusercode";
                columnField.Insert(0, tempobject);
                tempobject = new HashObject();
                tempobject["fieldname"] = "存货全名";
                tempobject["datafield"] = "pfullname";
                columnField.Insert(1, tempobject);
                tempobject = new HashObject();
                tempobject["fieldname"] = "计量单位";
                tempobject["datafield"] = "unitname";
                columnField.Insert(2, tempobject);

                arrayCaption = (object[,])myMSExcel.GetExcelValue2(1, 1, 1, colcount);
                bool bIsHeadCorrect = false;
                bool bIsBodyCorrect = false;
                for (int i = 0; i < columnField.Count; i++)
                {
                    tempobject = columnField[i];
                    // The first column whose trimmed caption equals the field name wins. A field
                    // with no matching caption gets no ColIndex and is skipped later.
                    for (int j = 1; j <= arrayCaption.Length; j++)
                    {
                        if (arrayCaption[1, j] != null && arrayCaption[1, j].ToString().Trim() == tempobject.GetValue<string>("fieldname", ""))
                        {
                            tempobject["ColIndex"] = j;
                            // The unit column at index 2 sets neither flag, so a sheet without it
                            // is still accepted.
                            if (i.In(0, 1)) bIsHeadCorrect = true; //存货编码、存货名称为必须存在的列
                            if (i >= 3) bIsBodyCorrect = true;     //售价至少需要模板中设置一项才行
                            break;
                        }
                    }
                }

                // For example, a sheet with a code caption and one price caption passes, while one
                // with only code and name captions is rejected.
                CommonFunc.CheckError(!bIsHeadCorrect || !bIsBodyCorrect, "存货售价设置模板格式不正确，不能正常读入，请检查。");
                // A row count of 1 means the sheet holds only the header row.
                CommonFunc.CheckError(myMSExcel.RowCount == 1, "模板为空，请检查。");

                // Body cells start at sheet row 2, so arrayItem row 1 is the first data row and
                // the loops run to rowcount - 1.
                arrayItem = (object[,])myMSExcel.GetExcelValue(2, 1, myMSExcel.RowCount, myMSExcel.ColCount);
                for (int i = 1; i <= rowcount - 1; i++)
                {
                    for (int j = 1; j <= colcount; j++)
                    {
                        // Empty cells become "" and the rest become trimmed strings before
                        // ExcelToGrid parses them.
                        arrayItem[i, j] = arrayItem[i, j] == null ? "" : arrayItem[i, j].ToString().Trim();
                    }
                }
                return ExcelToGrid(columnField);
            }
            catch (System.NullReferenceException)
            {
                throw new System.Exception("存货售价设置模板格式不正确，不能正常读入，请检查。");
            }
            catch (Exception ex)
            {
                throw new System.Exception(ex.Message);
            }
            finally
            {
                myMSExcel.ReleaseExcel();
                FileInfo info = new FileInfo(openFileName);
                if (info.Exists) info.Delete();
            }
        }

        /// <summary>
        /// A row whose mapped cells all concatenate to blank is skipped. In other rows the three
        /// fixed columns are copied as they stand. Price columns are parsed as double, with
        /// unparsable text becoming 0, then clamped to 0..100000000: "12.5" gives 12.5, "abc" gives
        /// 0, "-5" gives 0 and "2e9" gives 100000000. Record keys are the lower-cased datafield
        /// names.
        /// </summary>
        private IHashObjectList ExcelToGrid(IHashObjectList columnField)
        {
            int i = 1;
            IHashObjectList RecordSet = new HashObjectList();
            double tmp;
            string strTmp = string.Empty;
            while (i <= rowcount - 1)
            {
                IHashObject Record = new HashObject();
                strTmp = string.Empty;
                int ColIndex;
                foreach (IHashObject obj in columnField)
                {
                    ColIndex = obj.GetValue<int>("ColIndex", -1);
                    if (ColIndex > 0)
                    {
                        strTmp += arrayItem[i, ColIndex] == null ? "" : arrayItem[i, ColIndex].ToString();
                    }
                }

                if (strTmp.Trim().Equals(string.Empty))
                {
                    i++;
                }
                else
                {
                    for (int j = 0; j < columnField.Count; j++)
                    {
                        ColIndex = columnField[j].GetValue<int>("ColIndex", -1);
                        string datafield = columnField[j].GetValue<string>("datafield", "").ToLower();

                        if (ColIndex > 0)
                        {
                            tmp = !double.TryParse(Convert.ToString(arrayItem[i, ColIndex]), out tmp) ? 0 : tmp;
                            tmp = tmp > 100000000 ? 100000000 : tmp;
                            tmp = tmp < 0 ? 0 : tmp;
                            if (j > 2) Record[datafield] = tmp;
                            else Record[datafield] = arrayItem[i, ColIndex] == null ? "" : arrayItem[i, ColIndex];
                        }
                    }
                    RecordSet.Add(Record);
                    i++;
                }
            }
            return RecordSet;
        }

        /// <summary>
        /// Only the first received file is used. Its name is prefixed with a new GUID so that
        /// uploads with the same name do not collide, and the full destination path is returned.
        /// </summary>
        private String GetUpload(string filename)
        {
            string[] filenames = MultiFileReceiver.ReceivedFilenames;//获取上传临时文件
            string temPath = CommonFunc.GetSystemDirectory() + sFolderName;//文件上传地方
            string temfilename = sFolderName + "\\" + System.Guid.NewGuid().ToString() + Path.GetFileName(filename);
            if (!System.IO.Directory.Exists(CommonFunc.GetSystemDirectory() + sFolderName))
                System.IO.Directory.CreateDirectory(CommonFunc.GetSystemDirectory() + sFolderName);//创建文件夹
            string temname = CommonFunc.GetSystemDirectory() + temfilename;
            System.IO.File.Move(filenames[0], temname);//将文件移动
            return temname;
        }

        /// <summary>
        /// Working folder, under the system directory, that holds uploads while they are read.
        /// </summary>
        private string sFolderName = "存货售价Excel";
        int rowcount = 0;
        int colcount = 0;
        object[,] arrayCaption = null;
        object[,] arrayItem = null;
    }
}
