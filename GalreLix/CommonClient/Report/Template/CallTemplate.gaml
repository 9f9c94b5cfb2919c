<?xml version="1.0" encoding="utf-8"?>
<!-- CommonClient.Report.Template.CallTemplateForm / CallTemplateAction -->
<Form>
  <HiddenField Name="queryParams" />
  <CMToolButton Name="__cMToolButton1" />
  <CMToolButton Name="__cMToolButton2" />
  <CMToolButton Name="__cMToolButton3" />
  <CMToolButton Name="__cMToolButton4" />
  <CMToolButton Name="__cMToolButton5" />
  <CMToolButton Name="btnClose" />
  <Label Name="lblCondition" />
  <CMXWGrid Name="grid" />
</Form>
