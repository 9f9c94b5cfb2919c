<?xml version="1.0" encoding="utf-8"?>
<!-- 期初应付账款 (IndustryTradeClient.CAManage.IniData.IniArApForm / IniArApAction; opened by StypeIniArApMenu, CtypeIniArApMenu; the service gives dataSource) -->
<Form>
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}">
    <TextColumn DataField="artotal00" />
    <TextColumn DataField="preartotal00" />
    <TextColumn DataField="aptotal00" />
    <TextColumn DataField="preaptotal00" />
  </CMXWGrid>
  <CMToolButton Name="btnPreLevel" />
  <Label Name="lblCondition" />
  <DropDownEdit Name="ddlselection" />
</Form>
