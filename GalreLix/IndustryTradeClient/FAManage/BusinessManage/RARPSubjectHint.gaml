<?xml version="1.0" encoding="utf-8"?>
<!-- 科目提示 (IndustryTradeClient.FAManage.BusinessManage.RARPSubjectHintForm / RARPSubjectHintAction; opened by its own page) -->
<Form>
  <Label Name="lblHint" />
  <CheckBox Name="chkNotShow" />
  <OkButton Name="__okButton1" />
</Form>
