<?xml version="1.0" encoding="utf-8"?>
<!-- 系统账套的建立与升级 (CommonClient.SystemAccount.UpdateSystemAccountForm / UpdateSystemAccountAction) -->
<Form>
  <Label Name="lblHint" />
  <ProgressBar Name="progressBar" />
  <Label Name="lblPercent" />
</Form>
