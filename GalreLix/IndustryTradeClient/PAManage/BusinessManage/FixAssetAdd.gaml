<?xml version="1.0" encoding="utf-8"?>
<!-- 固定资产详细资料 (IndustryTradeClient.PAManage.BusinessManage.FixAssetAddForm / FixAssetAddAction) -->
<Form>
  <CMTitleLable Name="title" />
  <CheckBox Name="chkIsDec" />
  <CMQRCodeImageButton Name="btnQRCode" />
  <TextEdit Name="FixUserCode" />
  <TextEdit Name="FixName" />
  <SelectorEdit Name="FixClass" />
  <TextEdit Name="FixStandard" />
  <SelectorEdit Name="FixEmployee" />
  <SelectorEdit Name="FixDepartment" />
  <SelectorEdit Name="FixMoreOrLessMode" />
  <SelectorEdit Name="FixUserStatus" />
  <NumberEdit Name="FixOriTotal" />
  <NumberEdit Name="FixHisdep" />
  <NumberEdit Name="FixLess" />
  <NumberEdit Name="FixNetValue" />
  <TextEdit Name="FixStockPlace" />
  <DateEdit Name="InDate" />
  <NumberEdit Name="FixPValRate" />
  <NumberEdit Name="FixPValue" />
  <DropDownEdit Name="BeOldWay" />
  <NumberEdit Name="FixPMonth" />
  <NumberEdit Name="FixAMonth" />
  <TextEdit Name="FixGUnite" />
  <TextEdit Name="ZW" />
  <NumberEdit Name="FixMonthRate" />
  <NumberEdit Name="FixMontnDep" />
  <SelectorEdit Name="FixAtype" />
  <NumberEdit Name="InputTax" />
  <CMTextEdit Name="FixDepartmentRec" />
  <CMXWGrid Name="grid">
    <TextColumn Name="textColumn1" />
    <XWNumberColumn Name="xWNumberColumn1" />
    <XWNumberColumn Name="xWNumberColumn2" />
    <DateColumn Name="dateColumn1" />
  </CMXWGrid>
  <XWPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <Button Name="Save" />
  <Button Name="ViewBill" />
  <Button Name="AddOk" />
  <Button Name="BtnCancel" />
</Form>
