<?xml version="1.0" encoding="utf-8"?>
<!-- (IndustryTradeClient.FAManage.BusinessManage.JZSYConfigForm / JZSYConfigAction; opened by its own page) -->
<Form>
  <CMXWGrid Name="atypeList">
    <SelectorColumn Name="selectorColumn1" />
    <SelectorColumn Name="selectorColumn2" />
  </CMXWGrid>
</Form>
