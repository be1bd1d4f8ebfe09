/*
 * Starts the program by filling global parameters, pointing SqliteHelper at the wave database
 * directory and wiring events, and then creating the main window, connecting to the lower machine
 * and showing the window.
 */
using System.Windows;
using SimEntity;
using SqlDB_Wave;

namespace SimUI
{
    /// <summary>
    /// 程序启动：初始化全局参数、数据库目录、事件，连接下位机并显示主界面
    /// </summary>
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            InitializationOperation.InitialGlobalVariable();
            // This must come before any wave-library query, because SqliteHelper reads DbDirectory
            // to find the database.
            SqliteHelper.DbDirectory = ParamGlobal.WaveDbDirectory;
            InitializationOperation.InitialEvent();

            //主界面先订阅信息显示，再连接下位机
            MainWindow window = new MainWindow();
            InitializationOperation.InitialConnectLowerMachine();
            window.Show();
        }
    }
}
