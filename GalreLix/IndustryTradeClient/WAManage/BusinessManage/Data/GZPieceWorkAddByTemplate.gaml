<?xml version="1.0" encoding="utf-8"?>
<!-- (IndustryTradeClient.WAManage.BusinessManage.Data.GZPieceWorkAddByTemplateForm / GZPieceWorkAddByTemplateAction; opened by its own page) -->
<Form>
  <DateEdit Name="dtDateTime" />
  <CMXWGrid Name="gridTemplate" />
  <CMXWGrid Name="gridDetail">
    <XWNumberColumn Name="xWNumberColumn1" />
    <XWNumberColumn Name="xWNumberColumn2" />
  </CMXWGrid>
  <Button Name="__button1" />
</Form>
