/*
 * Passes messages to the user interface through a static event. LogToShow raises LogShowed with
 * the text, type and display mode, and the subscribed main window shows the message.
 */
namespace Util
{
    /// <summary>
    /// 信息类型
    /// </summary>
    public enum InformationType
    {
        Info,
        Warning,
        Error,
        Success
    }

    /// <summary>
    /// 信息显示方式：日志列表、提示、消息框
    /// </summary>
    public enum InformationDisplayMode
    {
        Detail,
        OnlyTip,
        OnlyMsg,
        MessageBox
    }

    public delegate void LogToShowEventHandler(string msg, InformationType type, InformationDisplayMode mode);

    /// <summary>
    /// 信息显示服务：由主界面订阅并显示
    /// </summary>
    public static class LoggingService
    {
        public static event LogToShowEventHandler LogShowed;

        public static void LogToShow(string msg, InformationType type, InformationDisplayMode mode = InformationDisplayMode.Detail)
        {
            // With no subscriber the message is dropped; handlers run synchronously on the calling
            // thread.
            LogShowed?.Invoke(msg, type, mode);
        }
    }
}
