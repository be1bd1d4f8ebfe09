/*
 * Model types for the wave libraries (radar, communication, navigation and pulse-stream waves),
 * plus the base class shared with training plans. ParamBaseWaveData supplies an ID, a name, child
 * items and PropertyChanged. Radar groups hold a list of items split into pulse, carrier and
 * repetition parts, while the other wave kinds hold frequency and attenuation pairs. Each
 * description array lists one label per enum member in declaration order, so the enum's int value
 * is the index.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace SqlDB_Wave
{
    #region 枚举

    /// <summary>
    /// 波形库类型
    /// </summary>
    public enum EnumWaveConfigType
    {
        /// <summary>
        /// Stored as an int in TimingDataItem and sent as an int in the start command. It also
        /// indexes ParamTimingDataItem.NameWaveConfigType.
        /// </summary>
        雷达数据库 = 0,
        通信数据库 = 1,
        导航数据库 = 2,
        脉冲流数据库 = 3
    }

    public enum EnumPulseType
    {
        /// <summary>
        /// No explicit values, so members count from 0 and match PulseTypeDes positions; the last
        /// member is 8.
        /// </summary>
        CW, LFM, NLFM, FSK, PhaseCode, CommonPhaseCode, Noise, Complex, NULL
    }

    public enum EnumCarrerFreqType
    {
        Fix, Jitter, Step, Gradient, RandomJitter, RandomChangeStep, RandomChangeGradient,
        Sin, VarSin, Table, RandomTable, SequenceTable, RandomTableNoRepeat
    }

    public enum EnumRepeatFreqType
    {
        Fix, MSequence, MCode, CsCode, JitterChangeCycle, StepChangeCycle, GradientChangeCycle,
        RandomJitterChangeCycle, RandomGradientChangeCycle
    }

    /// <summary>
    /// 通信信号类型：模拟调制、数字调制
    /// </summary>
    public enum EnumTxSignalType
    {
        AMD, DGZ
    }

    /// <summary>
    /// 导航信号类型
    /// </summary>
    public enum EDaoHangType
    {
        Tacan, TacanInquiry
    }

    #endregion

    #region 波形基础信息

    /// <summary>
    /// 波形（及训练方案）的基础信息
    /// </summary>
    public class ParamBaseWaveData : INotifyPropertyChanged
    {
        private string _desName;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Each new instance gets a fresh GUID, so a stored ID has to be assigned over it when
        /// reading.
        /// </summary>
        public Guid ID { get; set; } = Guid.NewGuid();

        public string DesName
        {
            get { return _desName; }
            set { _desName = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// The training-plan database code does not touch this collection.
        /// </summary>
        public ObservableCollection<ParamBaseWaveData> ChildDatas { get; set; } = new ObservableCollection<ParamBaseWaveData>();

        /// <summary>
        /// CallerMemberName fills in the name, so derived setters call this with no argument.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    #endregion

    #region 雷达波形

    public class ParamWaveGroup : ParamBaseWaveData
    {
        public ObservableCollection<ParamWaveDataItem> PWaveDataList { get; set; } = new ObservableCollection<ParamWaveDataItem>();
    }

    /// <summary>
    /// Not derived from ParamBaseWaveData, so items have no ID or name of their own.
    /// </summary>
    public class ParamWaveDataItem
    {
        public ParamPulseInfo PPulseInfo { get; set; } = new ParamPulseInfo();
        public ParamCarrierFreqInfo PCarrierInfo { get; set; } = new ParamCarrierFreqInfo();
        public ParamRepeatFreqInfo PRepeatInfo { get; set; } = new ParamRepeatFreqInfo();
    }

    /// <summary>
    /// 变化范围（最小值、最大值）
    /// </summary>
    public class ParamChangeData
    {
        /// <summary>
        /// Kept as text, like FixFreq, with no parsing or min-max check here.
        /// </summary>
        public string MinData { get; set; }
        public string MaxData { get; set; }
    }

    /// <summary>
    /// 脉内调制
    /// </summary>
    public class ParamPulseInfo
    {
        /// <summary>
        /// Nine labels for the nine EnumPulseType members.
        /// </summary>
        public static readonly string[] PulseTypeDes = { "常规脉冲", "线性调频", "非线性调频", "频率编码", "相位编码", "通用相位编码", "噪声调制", "复合调制", "无" };

        public EnumPulseType EPulseType { get; set; }
        public float BandWidth { get; set; }
        public float PulseWidth { get; set; }
    }

    /// <summary>
    /// 载频
    /// </summary>
    public class ParamCarrierFreqInfo
    {
        /// <summary>
        /// Thirteen labels, one per EnumCarrerFreqType member.
        /// </summary>
        public static readonly string[] CarrierFreqTypeDes = { "固定", "捷变", "步进", "渐变", "随机捷变", "随机步进", "随机渐变", "正弦", "变周期正弦", "频率表", "随机频率表", "顺序频率表", "随机不重复频率表" };

        public EnumCarrerFreqType ECarrierFreqType { get; set; }
        public string FixFreq { get; set; }
        public ParamChangeData PChangeFreq { get; set; } = new ParamChangeData();
        public ParamChangeData PSinData { get; set; } = new ParamChangeData();
        public List<float> PFreqList { get; set; } = new List<float>();
    }

    /// <summary>
    /// 重频
    /// </summary>
    public class ParamRepeatFreqInfo
    {
        /// <summary>
        /// Nine labels, one per EnumRepeatFreqType member.
        /// </summary>
        public static readonly string[] RepeatFreqTypeDes = { "固定", "M序列", "M码", "CS码", "抖动", "参差", "滑变", "随机抖动", "随机滑变" };

        public EnumRepeatFreqType ERepeatFreqType { get; set; }
        public string FixFreq { get; set; }
        public List<float> PFreqList { get; set; } = new List<float>();
        public ParamChangeData PChangeFreq { get; set; } = new ParamChangeData();
    }

    #endregion

    #region 通信、导航、脉冲流波形

    /// <summary>
    /// 频率、衰减
    /// </summary>
    public class ParamFreqAtten
    {
        public float Freq { get; set; }
        public float Atten { get; set; }
    }

    public class ParamTongXinWave : ParamBaseWaveData
    {
        public EnumTxSignalType ESignalType { get; set; }
        /// <summary>
        /// Two frequency-and-attenuation pairs. ESignalType is a separate field, and nothing here
        /// links it to the pair that holds data.
        /// </summary>
        public ParamFreqAtten PAM { get; set; } = new ParamFreqAtten();
        public ParamFreqAtten PDM { get; set; } = new ParamFreqAtten();
    }

    public class ParamDaoHangWave : ParamBaseWaveData
    {
        public EDaoHangType ESignalType { get; set; }
        public ParamFreqAtten PLink16 { get; set; } = new ParamFreqAtten();
        public ParamFreqAtten PTaCan { get; set; } = new ParamFreqAtten();
    }

    /// <summary>
    /// Adds nothing to the base fields.
    /// </summary>
    public class ParamPulseFlowWave : ParamBaseWaveData
    {
    }

    #endregion
}
