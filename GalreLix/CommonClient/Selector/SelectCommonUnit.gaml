<?xml version="1.0" encoding="utf-8"?>
<!-- 常用单位的选择器的后台服务 (CommonClient.Selector.SelectCommonUnitForm / SelectCommonUnitAction; opened by its own page; the service gives dataSource) -->
<Form>
  <CMTitleLable Name="lbTitle" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
  <Button Name="btnDeleted" />
  <Button Name="btnSelected" />
</Form>
