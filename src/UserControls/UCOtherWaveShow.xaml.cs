/*
 * Shows the rows of a ParamOtherWaveShowList for the non-radar wave types by making that list its
 * DataContext. Setting PRadiationShows swaps in a new list through SetDataToUI, while ShowStatus
 * refills the current list's collection in place. Both run their UI work through the Dispatcher,
 * so they can be called from any thread.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using System.Xml.Serialization;
using SimEntity;
using Designer;

namespace SimUI
{
    /// <summary>
    /// UCOtherWaveShow.xaml 的交互逻辑
    /// </summary>
    public partial class UCOtherWaveShow : UserControl, IUiOperation<ParamOtherWaveShowList>
    {
        private int index = 0;
        private ParamOtherWaveShowList param = new ParamOtherWaveShowList();
        /// <summary>
        /// UCChnShow assigns a freshly built list here, and the setter rebinds the view to it.
        /// </summary>
        public ParamOtherWaveShowList PRadiationShows
        {
            set
            {
                param = value;
                SetDataToUI(param);
            }
            get
            {
                return param;
            }
        }
        public UCOtherWaveShow()
        {
            InitializeComponent();
            InitialEvent();
            ControlUI();
            SetDataToUI(param);
        }

        private void ControlUI()
        {
        }

        /// <summary>
        /// 设置状态
        /// </summary>
        /// <param name="paramStatus"></param>
        public void ShowStatus(ParamOtherWaveShowList paramStatus)
        {
            // Copies the rows into the existing collection instead of replacing the list, so
            // anything bound to RadiationCollection keeps the same collection object.
            Action updatedUI = () =>
            {
                param.RadiationCollection.Clear();
                foreach (var pItem in paramStatus.RadiationCollection)
                {
                    param.RadiationCollection.Add(pItem);
                }
            };

            // Dispatcher.Invoke blocks the caller until the update has run on the UI thread.
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke(updatedUI);
            }
            else
            {
                updatedUI.Invoke();
            }
        }

        public void SaveParam(string filePath)
        {
        }

        public void LoadParam(string filePath)
        {
        }

        /// <summary>
        /// 获取界面参数
        /// </summary>
        /// <returns></returns>
        public ParamOtherWaveShowList GetDataFromUI()
        {
            return param;
        }

        /// <summary>
        /// 将参数信息绑定界面
        /// </summary>
        /// <param name="paramSet"></param>
        public void SetDataToUI(ParamOtherWaveShowList paramSet)
        {
            // The field is set on the calling thread before the dispatch, so GetDataFromUI returns
            // the new list straight away.
            param = paramSet;
            Action updatedUI = () =>
            {
                this.DataContext = param;

            };

            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke(updatedUI);
            }
            else
            {
                updatedUI.Invoke();
            }

        }

        public void ControlUIState()
        {

        }

        public void InitialEvent()
        {
        }

        public bool Valideted()
        {
            return true;

        }
    }
}
