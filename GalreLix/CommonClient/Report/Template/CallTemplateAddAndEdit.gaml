<?xml version="1.0" encoding="utf-8"?>
<!-- CommonClient.Report.Template.CallTemplateAddAndEditForm / CallTemplateAddAndEditAction -->
<Form>
  <HiddenField Name="retRecords" />
  <HiddenField Name="queryParams" />
  <Button Name="btnPreLevel" />
  <TextEdit Name="userCode" />
  <TextEdit Name="fullName" />
  <TextEdit Name="comment" />
  <CMXWGrid Name="grid">
    <SelectorColumn Name="__卍grid卍selectorColumn1" />
    <SelectorColumn Name="__卍grid卍selectorColumn2" />
    <XWNumberColumn Name="__卍grid卍xWNumberColumn1" />
  </CMXWGrid>
  <Button Name="save" />
  <Button Name="saveAs" />
  <XWPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <Button Name="btnClose" />
</Form>
