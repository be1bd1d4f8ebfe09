/*
 * Simulation settings for the two channels, edited in the UI, saved to and loaded from XML, and
 * sent with the start command. Each setter raises PropertyChanged with the property's own name,
 * even when the value is unchanged. Only the selected plan's TimingGroupId is saved. QueuePerform
 * reads that plan's stages again from the database when it builds the start command, so the stages
 * sent are those stored at that moment.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;
using SimDb_Timing;

namespace SimEntity
{
    /// <summary>
    /// 两个通道的模拟参数（保存到 ucCommunicationRadar.xml）
    /// </summary>
    public class ParamSimRadar
    {
        /// <summary>
        /// Channel 1 goes first in the start command, then channel 2. Both are always sent, whether
        /// selected or not.
        /// </summary>
        public ParamSimRadarItem PCh1SimRadar { get; set; } = new ParamSimRadarItem();
        public ParamSimRadarItem PCh2SimRadar { get; set; } = new ParamSimRadarItem();
    }

    /// <summary>
    /// 单通道模拟参数
    /// </summary>
    public class ParamSimRadarItem : INotifyPropertyChanged
    {
        private bool _isChnSelected;
        private Guid _timingGroupId;
        private EnumRefer _eRefer;
        private bool _isCycle;
        private float _powerOutput;
        private float _rangeStart;
        private float _speed;
        /// <summary>
        /// XmlIgnore on PTimingDatas keeps this list out of the saved file, so after a load it is
        /// empty until something fills it again.
        /// </summary>
        private ObservableCollection<ParamTimingGroup> _pTimingDatas = new ObservableCollection<ParamTimingGroup>();

        public event PropertyChangedEventHandler PropertyChanged;

        public bool IsChnSelected
        {
            get { return _isChnSelected; }
            set { _isChnSelected = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Guid.Empty by default. An ID with no stored plan sends search mode 0 and no stages.
        /// </summary>
        public Guid TimingGroupId
        {
            get { return _timingGroupId; }
            set { _timingGroupId = value; OnPropertyChanged(); }
        }

        public EnumRefer ERefer
        {
            get { return _eRefer; }
            set { _eRefer = value; OnPropertyChanged(); }
        }

        public bool IsCycle
        {
            get { return _isCycle; }
            set { _isCycle = value; OnPropertyChanged(); }
        }

        public float PowerOutput
        {
            get { return _powerOutput; }
            set { _powerOutput = value; OnPropertyChanged(); }
        }

        public float RangeStart
        {
            get { return _rangeStart; }
            set { _rangeStart = value; OnPropertyChanged(); }
        }

        public float Speed
        {
            get { return _speed; }
            set { _speed = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// 可选训练方案（从数据库加载，不保存）
        /// </summary>
        [XmlIgnore]
        public ObservableCollection<ParamTimingGroup> PTimingDatas
        {
            get { return _pTimingDatas; }
            set { _pTimingDatas = value; OnPropertyChanged(); }
        }

        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    /// <summary>
    /// 界面下发的操作参数
    /// </summary>
    public class ParamUIData
    {
        public EnumModeType modeID;
        /// <summary>
        /// QueuePerform casts this to ParamSimRadar for a start command. Any other type here
        /// becomes a failed operation carrying the cast's message.
        /// </summary>
        public object paramMode;
    }
}
