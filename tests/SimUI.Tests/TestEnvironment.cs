/*
 * Sets up the static state the tests share, in the order the program starts: the test config file,
 * global parameters, a new temporary database directory, then events. The static constructor runs
 * once, and the empty Init only triggers it.
 */
using System;
using System.IO;
using SimEntity;
using SimUI;
using SqlDB_Wave;
using Xunit;

//全局参数、数据库目录与事件为静态状态：测试依次执行
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SimUI.Tests
{
    /// <summary>
    /// 按程序启动的顺序初始化：测试自己的配置文件、临时数据库目录
    /// </summary>
    internal static class TestEnvironment
    {
        static TestEnvironment()
        {
            // Set before the other steps, so the initialisation that follows runs against the test
            // assembly's own config file.
            AppDomain.CurrentDomain.SetData("APP_CONFIG_FILE", Path.Combine(AppContext.BaseDirectory, "SimUI.Tests.dll.config"));
            InitializationOperation.InitialGlobalVariable();
            // A fresh temporary folder on each run keeps the tests from working on an existing
            // database directory.
            ParamGlobal.WaveDbDirectory = Directory.CreateTempSubdirectory("SimUI").FullName;
            SqliteHelper.DbDirectory = ParamGlobal.WaveDbDirectory;
            InitializationOperation.InitialEvent();
        }

        /// <summary>
        /// Calling this no-op forces the static constructor to run before a test first touches the
        /// database classes.
        /// </summary>
        public static void Init()
        {
        }
    }
}
