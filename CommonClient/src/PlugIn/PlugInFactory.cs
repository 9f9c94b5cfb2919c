namespace CommonClient.PlugIn
{
    /// <summary>
    /// 插件公有注册成功
    /// </summary>
    /// <param name="result">返回数据</param>
    public delegate void PlugInPubRegSuccessed(PlugInRegRet result);

    /// <summary>
    /// 插件在线公有注册成功回掉
    /// </summary>
    /// <param name="result">返回数据</param>
    public delegate void PlugInOnlinePubRegSuccessed(int result);
}
