<?xml version="1.0" encoding="utf-8"?>
<!-- CommonClient.CommonBox.InputOpinionForm / InputOpinionAction -->
<Form>
  <MemoEdit Name="edtMemo" />
  <Button Name="__button1" />
  <Button Name="__button2" />
</Form>
