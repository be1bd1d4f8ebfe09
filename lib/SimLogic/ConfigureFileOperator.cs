/*
 * Reads one appSettings value from the application's config file; a missing key gives null.
 */
using System.Configuration;

namespace SimLogic
{
    /// <summary>
    /// 读取程序配置文件（App.config 的 appSettings）
    /// </summary>
    public static class ConfigureFileOperator
    {
        public static string GetValueByKey(string key)
        {
            return ConfigurationManager.AppSettings[key];
        }
    }
}
