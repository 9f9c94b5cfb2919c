<?xml version="1.0" encoding="utf-8"?>
<!-- 选择用户组 (IndustryTradeClient.PlugIn.SelectGroupForm / SelectGroupAction; opened by its own page; the service gives dataSource) -->
<Form>
  <HiddenField Name="selectValue" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
  <Button Name="__button1" />
  <Button Name="__button2" />
</Form>
