<?xml version="1.0" encoding="utf-8"?>
<!-- 调汇记录表 (IndustryTradeClient.FAManage.BusinessManage.AdjustmentReportQueryForm / AdjustmentReportQueryAction; opened by AdjustmengReportMenu) -->
<Form>
  <XWSelectorEdit Name="edtAtypeBegin" />
  <XWSelectorEdit Name="edtAtypeEnd" />
  <DropDownEdit Name="cmbBeginPeriod" />
  <DropDownEdit Name="cmbEndPeriod" />
  <CMXWSelectorEdit Name="edtForeign" />
  <Button Name="btnOk" />
  <Button Name="btnClose" />
</Form>
