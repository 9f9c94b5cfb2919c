<?xml version="1.0" encoding="utf-8"?>
<!-- CommonClient.PtypeBatchPrint.PtypeBatchPrintSettingForm / PtypeBatchPrintSettingAction -->
<Form>
  <CMTitleLable Name="lblTitle" />
  <CMXWGrid Name="grid" />
  <Button Name="btnOK" />
  <Button Name="btnCancel" />
</Form>
