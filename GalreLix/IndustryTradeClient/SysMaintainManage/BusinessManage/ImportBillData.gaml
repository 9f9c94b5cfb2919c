<?xml version="1.0" encoding="utf-8"?>
<!-- 业务单据导入 (IndustryTradeClient.SysMaintainManage.BusinessManage.ImportBillDataForm / ImportBillDataAction; opened by ImportBillDataMenu) -->
<Form>
  <CMToolButton Name="__cMToolButton1" />
  <CMToolButton Name="__cMToolButton2" />
  <CMToolButton Name="__cMToolButton3" />
  <CMToolButton Name="__cMToolButton4" />
  <Label Name="labState" />
  <ProgressBar Name="progressBar" />
  <CMXWGrid Name="grid" />
</Form>
