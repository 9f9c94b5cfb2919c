/*
 * Declares a message-sending delegate taking a topic, a message and a Qos that defaults to 2.
 */
namespace CommonServer.Common
{
    public delegate void SendMessageDel(string ATopic, string AMessage, byte AQos = 2);
}
