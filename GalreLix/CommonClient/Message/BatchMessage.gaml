<?xml version="1.0" encoding="utf-8"?>
<!-- CommonClient.Message.BatchMessageForm / BatchMessageAction -->
<Form>
  <Image Name="imgIcon" />
  <MemoEdit Name="MsgMemo" />
  <Button Name="btnOk" />
  <Button Name="btnClose" />
</Form>
