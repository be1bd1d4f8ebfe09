/*
 * Shows a ParamRadarWaveShowList by making it the control's DataContext. The IUiOperation save,
 * load, state and event methods have empty bodies, so data arrives only through the
 * PRadiationShows setter or SetDataToUI.
 */
using Designer;
using SimEntity;
using System;
using System.Windows;
using System.Windows.Controls;
namespace SimUI
{
    /// <summary>
    /// UCRadarWaveShow.xaml 的交互逻辑
    /// </summary>
    public partial class UCRadarWaveShow : UserControl, IUiOperation<ParamRadarWaveShowList>
    {
        public ParamRadarWaveShowList PRadiationShows
        {
            get { return param; }
            // Assigning the property rebinds the display immediately.
            set { param = value; SetDataToUI(param); }
        }
        int index = 0;
        ParamRadarWaveShowList param = new ParamRadarWaveShowList();
        public UCRadarWaveShow()
        {
            InitializeComponent();
            InitialEvent();
            ControlUI();
            SetDataToUI(param);
        }
        private void ControlUI()
        {

        }

        #region IUiOperation 成员

        public void SaveParam(string filePath)
        {
        }

        public void LoadParam(string filePath)
        {
        }

        public ParamRadarWaveShowList GetDataFromUI()
        {
            return param;
        }

        public void SetDataToUI(ParamRadarWaveShowList paramSet)
        {
            param = paramSet;
            Action Act = () => {
                
                this.DataContext = param;
            };
            // Callers may run off the UI thread, and DataContext may only be set on the control's
            // own thread. Dispatcher.Invoke therefore runs the assignment there synchronously
            // before returning.
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(Act);
            }
            else
                Act();
        }
        private float GetFreqToShow(ParamRadarWaveShow radiation,float centerFreq)
        {
            return 0;
        }


        public void ControlUIState()
        {


        }

        public void InitialEvent()
        {
        }

        /// <summary>
        /// Always reports the data as valid.
        /// </summary>
        public bool Valideted()
        {
            return true;
        }
        #endregion
    }
}
