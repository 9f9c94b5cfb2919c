<?xml version="1.0" encoding="utf-8"?>
<!-- 计时工资周期设置 (IndustryTradeClient.WAManage.BusinessManage.Setting.GZPeriodTaxRateGroupSetForm / GZPeriodTaxRateGroupSetAction; opened by its own page) -->
<Form>
  <CMXWGrid Name="grid" />
  <Button Name="btnModify" />
</Form>
