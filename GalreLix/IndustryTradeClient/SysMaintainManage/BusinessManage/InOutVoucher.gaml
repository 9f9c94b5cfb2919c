<?xml version="1.0" encoding="utf-8"?>
<!-- 凭证导入 (IndustryTradeClient.SysMaintainManage.BusinessManage.InOutVoucherForm / InOutVoucherAction; opened by InOutVoucherMenu; the service gives PeriodStartDate, PeriodEndDate) -->
<Form>
  <HiddenField Name="PeriodStartDate" Value="${PeriodStartDate}" />
  <HiddenField Name="PeriodEndDate" Value="${PeriodEndDate}" />
  <VPanel Name="firstInPage" />
  <FileUpload Name="fileUpload" />
  <FileEdit Name="edit" />
  <HiddenField Name="hfUserId" />
  <VPanel Name="secoundInPage" />
  <RadioButton Name="rbUseParallelism" />
  <RadioButton Name="rbNotUseParallelism" />
  <CMXWGrid Name="grid">
    <TextColumn Name="textColumn1" />
    <XWSelectorColumn Name="xWSelectorColumn1" />
    <XWSelectorColumn Name="xWSelectorColumn2" />
    <TextColumn DataField="atypeid" />
    <TextColumn DataField="atypeid2" />
  </CMXWGrid>
  <VPanel Name="thirdInPage" />
  <Label Name="lbFileTitl" />
  <ProgressBar Name="proBar" />
  <RadioButton Name="rbGridVoucher" />
  <RadioButton Name="rbErrorList" />
  <CheckBox Name="cbModify" />
  <MemoEdit Name="edtErrorList" />
  <CMXWGrid Name="gridVoucher">
    <TextColumn Name="textColumn1" />
    <TextColumn Name="textColumn2" />
    <TextColumn Name="textColumn3" />
    <TextColumn Name="textColumn4" />
    <TextColumn Name="textColumn5" />
    <TextColumn Name="textColumn6" />
    <TextColumn Name="textColumn7" />
    <TextColumn Name="textColumn8" />
    <TextColumn Name="textColumn9" />
    <TextColumn Name="textColumn10" />
    <TextColumn Name="textColumn11" />
    <TextColumn Name="textColumn12" />
    <TextColumn Name="textColumn13" />
    <TextColumn Name="textColumn14" />
    <TextColumn Name="textColumn15" />
    <TextColumn Name="textColumn16" />
  </CMXWGrid>
  <Button Name="btnHelp" />
  <Button Name="checkData" />
  <HPanel Name="checkSpacer" />
  <Button Name="upButton" />
  <Button Name="nextButton" />
  <Button Name="startInVoucher" />
  <CloseButton Name="btnClose" />
  <PopupMenu Name="groupMenu">
    <MenuItem Name="addOneRecord" />
    <MenuItem Name="deleteOneRecord" />
    <MenuItem Name="deleteAllRecord" />
    <MenuItem Name="refreshRecord" />
  </PopupMenu>
</Form>
