/*
 * Display and status holders for the UI. The show classes hold one row per emission as
 * preformatted strings in observable collections, with one list per channel for radar. The status
 * classes hold the fields reported by the lower machine for the whole run, for each channel and
 * for the scan targets. None of them converts or checks values.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace SimEntity
{
    #region 波形显示

    /// <summary>
    /// 雷达波形显示项
    /// </summary>
    public class ParamRadarWaveShow
    {
        public string RadiationIndex { get; set; }
        public string PulseType { get; set; }
        public string PulseWidth { get; set; }
        public string BandWidth { get; set; }
        public string FreqType { get; set; }
        public string FreqMin { get; set; }
        public string FreqMax { get; set; }
        public string RepeatFreqType { get; set; }
        public string MinPeriod_RepeatFreq { get; set; }
        public string MaxPeriod_RepeatFreq { get; set; }
    }

    public class ParamRadarWaveShowList
    {
        public ObservableCollection<ParamRadarWaveShow> RadiationCollection { get; set; } = new ObservableCollection<ParamRadarWaveShow>();

        /// <summary>
        /// Clears the rows but keeps the same collection object, so bindings to RadiationCollection
        /// keep working.
        /// </summary>
        public void SetDefaultValue()
        {
            RadiationCollection.Clear();
        }
    }

    /// <summary>
    /// 两个通道的雷达波形显示
    /// </summary>
    public class ParamRadiationShowChns
    {
        /// <summary>
        /// Both lists are created up front, so neither channel's list is null unless it is
        /// replaced.
        /// </summary>
        public ParamRadarWaveShowList PShowListCh1 { get; set; } = new ParamRadarWaveShowList();
        public ParamRadarWaveShowList PShowListCh2 { get; set; } = new ParamRadarWaveShowList();
    }

    /// <summary>
    /// 通信、导航、脉冲流波形显示项
    /// </summary>
    public class ParamOtherWaveShow
    {
        public string Index { get; set; }
        public string WaveType { get; set; }
        public string DesName { get; set; }
        public string Freq { get; set; }
        public string Atten { get; set; }
    }

    /// <summary>
    /// Same pattern as ParamRadarWaveShowList for the other wave kinds, but without a clearing
    /// method.
    /// </summary>
    public class ParamOtherWaveShowList
    {
        public ObservableCollection<ParamOtherWaveShow> RadiationCollection { get; set; } = new ObservableCollection<ParamOtherWaveShow>();
    }

    #endregion

    #region 实时状态

    /// <summary>
    /// 下位机上报的实时状态
    /// </summary>
    public class ParamRtUpdatedData
    {
        public float TotalRunningTime;
        public ParamChnRtStatus PCh1Rt = new ParamChnRtStatus();
        public ParamChnRtStatus PCh2Rt = new ParamChnRtStatus();
        public float ScanRadarAz;
        /// <summary>
        /// A separate count; nothing here keeps it equal to PScanTarUpdate.Count.
        /// </summary>
        public int ScanTarCount;
        public List<ParamScanTargetUpdate> PScanTarUpdate = new List<ParamScanTargetUpdate>();
    }

    /// <summary>
    /// 通道状态：板卡返回结果、当前阶段序号、阶段状态
    /// </summary>
    public class ParamChnRtStatus
    {
        public int IResult;
        /// <summary>
        /// The channel's current stage position, next to IResult, which holds the board's return
        /// code as an int.
        /// </summary>
        public int CurIndex;
        public EnumStageStatus EStageStatus;
    }

    public class ParamScanTargetUpdate
    {
        public float Range;
        public float Az;
    }

    #endregion
}
