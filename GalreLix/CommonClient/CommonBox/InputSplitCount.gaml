<?xml version="1.0" encoding="utf-8"?>
<!-- 拆分行数 (CommonClient.CommonBox.InputSplitCountForm / InputSplitCountAction; opened by a bill's split-row menu, BillParentAction.DoSplitRow) -->
<Form Title="拆分行">
  <NumberEdit Name="edtCount" Label="行数" />
  <Button Name="btnOK" Text="确定" />
  <CancelButton Name="btnCancel" Text="取消" />
</Form>
