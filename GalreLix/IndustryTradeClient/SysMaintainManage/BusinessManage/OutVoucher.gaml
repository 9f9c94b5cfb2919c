<?xml version="1.0" encoding="utf-8"?>
<!-- 凭证导出 (IndustryTradeClient.SysMaintainManage.BusinessManage.OutVoucherForm / OutVoucherAction; opened by OutVoucherMenu, VoucherAction) -->
<Form>
  <VPanel Name="firstOutPage" />
  <DateEdit Name="beginDate" />
  <DateEdit Name="endDate" />
  <VPanel Name="secoundInPage" />
  <CheckBox Name="cBtype" />
  <CheckBox Name="cEtype" />
  <CheckBox Name="cDtype" />
  <CheckBox Name="cMtype" />
  <CheckBox Name="cJtype" />
  <RadioButtonList Name="rdoNumber" />
  <RadioButton Name="rbUseParallelism" />
  <RadioButton Name="rbNotUseParallelism" />
  <CMXWGrid Name="grid">
    <XWSelectorColumn Name="xWSelectorColumn1" />
    <XWSelectorColumn Name="xWSelectorColumn2" />
    <TextColumn Name="textColumn1" />
    <XWSelectorColumn DataField="ausercode" />
    <XWSelectorColumn DataField="afullname" />
  </CMXWGrid>
  <VPanel Name="thirdInPage" />
  <Label Name="lNumber" />
  <CMXWGrid Name="gridVoucher">
    <TextColumn DataField="dfullname" />
    <TextColumn DataField="efullname" />
    <TextColumn DataField="bvbfullname" />
    <TextColumn DataField="bcbfullname" />
    <TextColumn DataField="mfullname" />
    <TextColumn DataField="jfullname" />
  </CMXWGrid>
  <Button Name="btnHelp" />
  <Button Name="checkData" />
  <HPanel Name="checkSpacer" />
  <Button Name="upButton" />
  <Button Name="nextButton" />
  <Button Name="export" />
  <CloseButton Name="btnClose" />
  <PopupMenu Name="groupMenu">
    <MenuItem Name="addOneRecord" />
    <MenuItem Name="deleteOneRecord" />
    <MenuItem Name="deleteAllRecord" />
    <MenuItem Name="refreshRecord" />
  </PopupMenu>
</Form>
