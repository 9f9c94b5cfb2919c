namespace CommonClient.PushService
{
    public class PushServiceClient
    {
    }

    public class PhoneMessageReceivedEventArgs : System.EventArgs
    {
    }

    public class TimCallReceivedEventArgs : System.EventArgs
    {
    }
}
