<?xml version="1.0" encoding="utf-8"?>
<!-- 往来账目类新增 (CommonClient.BaseTypeInfo.AtypeInfoForm / AtypeInfoAction; opened by its own page; the service gives id) -->
<Form>
  <HiddenField Name="code" />
  <HiddenField Name="ParId" />
  <HiddenField Name="TypeId" />
  <HiddenField Name="typeidList" />
  <HiddenField Name="id" Value="${id}" />
  <CMTitleLable Name="lbltitle" />
  <VPanel Name="pnlMain" />
  <TextEdit Name="edtUserCode" />
  <TextEdit Name="edtFullName" />
  <TextEdit Name="edtNamePy" />
  <DropDownEdit Name="dpDirection" />
  <CheckBox Name="ckbfengc" />
  <CheckBox Name="chkDType" />
  <CheckBox Name="chkQType" />
  <TextEdit Name="txtqty" />
  <CheckBox Name="chkEType" />
  <CheckBox Name="chkMType" />
  <XWSelectorEdit Name="txtProjectName" />
  <CheckBox Name="chkCType" />
  <CheckBox Name="chkWaibi" />
  <XWSelectorEdit Name="txtForeignCurrency" />
  <CheckBox Name="chkBType" />
  <CheckBox Name="chkCashType" />
  <CheckBox Name="chkJType" />
  <VPanel Name="pnlRemark" />
  <MemoEdit Name="memRemark" />
  <HPanel Name="hpNext" />
  <CMImageButton Name="btnFirst" />
  <CMImageButton Name="btnPrior" />
  <CMImageButton Name="btnNext" />
  <CMImageButton Name="btnLast" />
  <Button Name="btnOK" />
  <Button Name="btnCancel" />
</Form>
