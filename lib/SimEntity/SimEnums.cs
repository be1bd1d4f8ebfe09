namespace SimEntity
{
    /// <summary>
    /// 工作模式
    /// </summary>
    public enum EnumNetMode
    {
        自主模式,
        远控模式
    }

    public enum EnumChannelID
    {
        None = 0,
        Channle1 = 1,
        Channle2 = 2
    }

    /// <summary>
    /// 参考：0 内参考，1 外参考
    /// </summary>
    public enum EnumRefer
    {
        Inner = 0,
        Outer = 1
    }

    /// <summary>
    /// 阶段状态
    /// </summary>
    public enum EnumStageStatus
    {
        Stopping = 0,
        Running = 1,
        Stoped = 2
    }

    public enum EnumModeType
    {
        simMode
    }
}
