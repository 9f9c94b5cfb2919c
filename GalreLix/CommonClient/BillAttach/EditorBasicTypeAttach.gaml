<?xml version="1.0" encoding="utf-8"?>
<!-- CommonClient.BillAttach.EditorBasicTypeAttachForm / EditorBasicTypeAttachAction -->
<Form>
  <SelectorEdit Name="lbeFileName" />
  <MemoEdit Name="lbeComment" />
  <Button Name="btnOK" />
  <CancelButton Name="btnCancel" />
</Form>
