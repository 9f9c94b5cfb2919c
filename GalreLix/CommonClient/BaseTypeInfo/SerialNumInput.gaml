<?xml version="1.0" encoding="utf-8"?>
<!-- CommonClient.BaseTypeInfo.SerialNumInputForm / SerialNumInputAction -->
<Form>
  <HiddenField Name="hdnPTypeId" />
  <VPanel Name="vpanel" />
  <DropDownEdit Name="ddeRules" />
  <Button Name="btnClear" />
  <Button Name="btnBatchGenerate" />
  <PageControl Name="pcMain" />
  <CMXWGrid Name="MainGrid1" />
  <CMXWGrid Name="OtherGrid1" />
  <CMXWGrid Name="MainGrid2" />
  <CMXWGrid Name="OtherGrid2" />
  <Button Name="btnOK" />
  <CancelButton Name="btnCancel" />
</Form>
