namespace Designer
{
    /// <summary>
    /// 界面操作接口：所有参数界面统一实现
    /// </summary>
    /// <typeparam name="T">界面参数类型</typeparam>
    public interface IUiOperation<T>
    {
        /// <summary>
        /// 控制界面状态
        /// </summary>
        void ControlUIState();

        /// <summary>
        /// 获取界面参数
        /// </summary>
        T GetDataFromUI();

        /// <summary>
        /// 将参数信息绑定界面
        /// </summary>
        void SetDataToUI(T paramSet);

        /// <summary>
        /// 注册事件
        /// </summary>
        void InitialEvent();

        /// <summary>
        /// 加载参数
        /// </summary>
        void LoadParam(string filePath);

        /// <summary>
        /// 保存参数
        /// </summary>
        void SaveParam(string filePath);

        /// <summary>
        /// 参数校验
        /// </summary>
        bool Valideted();
    }
}
