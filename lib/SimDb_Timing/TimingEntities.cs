/*
 * Model types for a training plan and its stages, bound to the UI through the change notifications
 * of ParamBaseWaveData. DBTimingLibOperation fills and saves them, and QueuePerform turns a plan
 * into the start command. Only some properties raise PropertyChanged. The stage limits, the wave
 * type and the collections are plain auto-properties.
 */
using System;
using System.Collections.ObjectModel;
using SqlDB_Wave;

namespace SimDb_Timing
{
    /// <summary>
    /// 搜索模式：按时间、按距离（单向）
    /// </summary>
    public enum EnumSearchMode
    {
        /// <summary>
        /// Stored as an int in the SearchMode column and written as an int into the start command,
        /// so the numeric values matter.
        /// </summary>
        EnumTimeMode = 0,
        OneWay = 1
    }

    /// <summary>
    /// 训练方案
    /// </summary>
    public class ParamTimingGroup : ParamBaseWaveData
    {
        private string _creator;
        private DateTime? _createTime;
        private EnumSearchMode _eSearchMode;

        public string Creator
        {
            get { return _creator; }
            set { _creator = value; OnPropertyChanged(); }
        }

        public DateTime? CreateTime
        {
            get { return _createTime; }
            set { _createTime = value; OnPropertyChanged(); }
        }

        public EnumSearchMode ESearchMode
        {
            get { return _eSearchMode; }
            set { _eSearchMode = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Set from the stage count when a plan is read by ID. It is not kept in step with later
        /// changes to PTimingDataList.
        /// </summary>
        public int ValidCount { get; set; }

        public ObservableCollection<ParamTimingDataItem> PTimingDataList { get; set; } = new ObservableCollection<ParamTimingDataItem>();
    }

    /// <summary>
    /// 训练方案的一个阶段
    /// </summary>
    public class ParamTimingDataItem : ParamBaseWaveData
    {
        /// <summary>
        /// One name per EnumWaveConfigType member, in value order 0 to 3, so (int)WaveConfigType
        /// indexes it.
        /// </summary>
        public static readonly string[] NameWaveConfigType = { "雷达", "通信", "导航", "脉冲流" };

        /// <summary>
        /// 当前选中的波形详细信息（按 WaveConfigType 为对应波形库的类型）
        /// </summary>
        public ParamBaseWaveData _pCurSelectedWaveData;

        private Guid _waveId;
        private string _desNameWaveConfigType;
        private string _desNameRadar;
        private bool _isRunning;
        private bool _isCompleted;

        /// <summary>
        /// Filled from the lookup argument on read. Inserts use the owning group's ID instead of
        /// this value.
        /// </summary>
        public Guid TimingGroupId { get; set; }

        public Guid WaveId
        {
            get { return _waveId; }
            set { _waveId = value; OnPropertyChanged(); }
        }

        public EnumWaveConfigType WaveConfigType { get; set; }

        public ObservableCollection<ParamBaseWaveData> PWaveList { get; set; } = new ObservableCollection<ParamBaseWaveData>();

        /// <summary>
        /// Kept as text. The start command converts each value with Convert.ToSingle and sends 0
        /// for null or empty.
        /// </summary>
        public string TimeStart { get; set; }
        public string TimeStop { get; set; }
        public string RangeStart { get; set; }
        public string RangeStop { get; set; }
        public string AttenMax { get; set; }

        public string DesNameWaveConfigType
        {
            get { return _desNameWaveConfigType; }
            set { _desNameWaveConfigType = value; OnPropertyChanged(); }
        }

        public string DesNameRadar
        {
            get { return _desNameRadar; }
            set { _desNameRadar = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Runtime display state that the database code neither reads nor writes.
        /// </summary>
        public bool IsRunning
        {
            get { return _isRunning; }
            set { _isRunning = value; OnPropertyChanged(); }
        }

        public bool IsCompleted
        {
            get { return _isCompleted; }
            set { _isCompleted = value; OnPropertyChanged(); }
        }
    }
}
