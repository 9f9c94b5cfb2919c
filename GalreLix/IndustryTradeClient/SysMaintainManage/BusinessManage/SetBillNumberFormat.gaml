<?xml version="1.0" encoding="utf-8"?>
<!-- 单据编号格式设置 (IndustryTradeClient.SysMaintainManage.BusinessManage.SetBillNumberFormatForm / SetBillNumberFormatAction; opened by BillNumberFormatMenu) -->
<Form>
  <CMTitleLable Name="lblBillName" />
  <PageControl Name="pgMain" />
  <TabPage Name="tpSetnumber" />
  <RadioButtonList Name="radioList1" />
  <RadioButtonList Name="radioList2" />
  <CheckBoxList Name="chckList1" />
  <TabPage Name="tpmode" />
  <DropDownEdit Name="dp1" />
  <DropDownEdit Name="dp3" />
  <DropDownEdit Name="dp5" />
  <DropDownEdit Name="dp7" />
  <DropDownEdit Name="dp9" />
  <DropDownEdit Name="dp2" />
  <DropDownEdit Name="dp4" />
  <DropDownEdit Name="dp6" />
  <DropDownEdit Name="dp8" />
  <DropDownEdit Name="dp10" />
  <Label Name="lblSimple" />
  <Button Name="btnClearBillNumber" />
  <Button Name="btnOtherBill1" />
  <Button Name="btnUseAllBill1" />
  <TabPage Name="tpusuallMode" />
  <RadioButtonList Name="ckblistMode" />
  <Button Name="btnOtherBill2" />
  <Button Name="btnUserAllBill" />
  <Button Name="btnOk" />
</Form>
