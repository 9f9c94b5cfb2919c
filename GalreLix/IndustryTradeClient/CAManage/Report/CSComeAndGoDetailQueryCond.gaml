<?xml version="1.0" encoding="utf-8"?>
<!-- 收付款日报条件窗体 (IndustryTradeClient.CAManage.Report.CSComeAndGoDetailQueryCondForm / CSComeAndGoDetailQueryCondAction; opened by its own page) -->
<Form>
  <VPanel Name="vControlParent" />
  <DropDownEdit Name="__dropDownEdit1" />
  <HPanel Name="DateSpacePanel" />
  <CMDateEdit Name="edtBeginDate" />
  <CMDateEdit Name="edtEndDate" />
  <CheckBox Name="chkPre" />
  <CheckBox Name="chkARAP" />
  <CheckBox Name="chkCash" />
  <CheckBox Name="chkSaveDate" />
  <Button Name="btnOK" />
  <Button Name="btnCancel" />
</Form>
