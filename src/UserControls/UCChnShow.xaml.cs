/*
 * Shows one channel's timing sequence in a WPF control. SetTotalDataShow stores a ParamTimingGroup
 * in ParamUpdateProperties, fills each item's display names and draws the first item's waveform.
 * Later ShowStatus calls, fed with real-time updates, mark items as running or completed and
 * redraw the waveform panel when the reported index moves. Two child views share gridWaveShow, a
 * radar table and a table for the other database types, and SetWaveDataShow shows one and hides
 * the other before handing it a freshly built row list. Text box ranges come from an XML
 * validation file loaded in the constructor, and the control binds to itself.
 */
using Designer;
using Service.IOUtil;
using SimEntity;
using SimDb_Timing;
using SqlDB_Wave;
using Util;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using Microsoft.Win32;
using System.Collections.ObjectModel;
using System.Xml.Serialization;

namespace SimUI
{
    /// <summary>
    /// UCChnShow.xaml 的交互逻辑
    /// </summary>
    public partial class UCChnShow : UserControl, IUiOperation<ParamTimingGroup>
    {
        /// <summary>
        /// Filled once in the constructor; ControlUIState then looks up each text box by its name
        /// in it.
        /// </summary>
        DataValidator dataValidator = new DataValidator();
        /// <summary>
        /// Resolved one level above the base directory, into ConfigFiles\DataValidateFiles; the
        /// constructor appends the XML file name.
        /// </summary>
        string validateFolder = AppDomain.CurrentDomain.BaseDirectory + "\\..\\ConfigFiles\\DataValidateFiles\\";
        ParamTimingGroup param = new ParamTimingGroup();

        /// <summary>
        /// Set by the constructor; ShowStatus reads channel 1 data only when this is Channle1, and
        /// channel 2 data for any other value.
        /// </summary>
        private EnumChannelID _chnId = EnumChannelID.None;
        private Guid radarId = Guid.Empty;
        /// <summary>
        /// Becomes true once ShowStatus sees the last item's index, so a later report of index 0
        /// counts as a new pass and clears the items after the first; SetDefaultShowStatus resets
        /// it.
        /// </summary>
        private bool isCycleShow = false;

        /// <summary>
        /// Both views are created with the control and placed in gridWaveShow by InitialUI.
        /// </summary>
        UCRadarWaveShow ucRadarWaveShow = new UCRadarWaveShow();
        UCOtherWaveShow ucOtherWaveShow = new UCOtherWaveShow();

        /// <summary>
        /// Index most recently reported by ShowStatus for this channel.
        /// </summary>
        public int CurIndexShowWaveData = 0; 
        /// <summary>
        /// Index whose waveform was last drawn; it moves only when a redraw happens, so a new index
        /// that is not yet running is retried on the next update.
        /// </summary>
        public int LastIndexShowWaveData = 0; 

        /// <summary>
        /// 存储当时更新属性，即下发的属性
        /// </summary>
        public ParamTimingGroup ParamUpdateProperties
        {
            set { SetValue(ParamUpdatePropertiesProperty, value); }
            get { return (ParamTimingGroup)GetValue(ParamUpdatePropertiesProperty); }
        }

        /// <summary>
        /// Registered as a dependency property, so XAML bindings that go through DataContext = this
        /// are notified when SetTotalDataShow replaces the group.
        /// </summary>
        public static readonly DependencyProperty ParamUpdatePropertiesProperty = DependencyProperty.Register(
            "ParamUpdateProperties", typeof(ParamTimingGroup), typeof(UCChnShow),
            new PropertyMetadata(new ParamTimingGroup()));

        /// <summary>
        /// Exposed for XAML binding; the code here neither reads nor writes it.
        /// </summary>
        public static readonly DependencyProperty ParamSelectedPropertyProperty = DependencyProperty.Register(
                "ParamSelectedProperty", typeof(ParamTimingDataItem), typeof(UCChnShow),
                new PropertyMetadata(new ParamTimingDataItem()));

        public ParamTimingDataItem ParamSelectedProperty
        {
            set { SetValue(ParamSelectedPropertyProperty, value); }
            get { return (ParamTimingDataItem)GetValue(ParamSelectedPropertyProperty); }
        }

        public UCChnShow(EnumChannelID chnId)
        {

            // Must run first, since InitialUI and ControlUIState use gridWaveShow and gridMain
            // from the XAML.
            InitializeComponent();
            // The validator has to be filled before ControlUIState, which queries it for every
            // text box.
            dataValidator.InitialArray(new List<string> { validateFolder + "训练方案参数.xml" });

            InitialUI();
            ControlUIState();
            InitialEvent();
            _chnId = chnId;
            // Binding to the control itself lets XAML paths name ParamUpdateProperties and its
            // item list directly.
            this.DataContext = this;
        }

        #region UI 及事件相关

        /// <summary>
        /// 初始化UI
        /// </summary>
        private void InitialUI()
        {
            // Both views sit in the same grid cell and stretch to fill it; only their visibility
            // decides which one is seen.
            this.gridWaveShow.Children.Add(ucRadarWaveShow);
            ucRadarWaveShow.HorizontalAlignment = HorizontalAlignment.Stretch;
            ucRadarWaveShow.VerticalAlignment = VerticalAlignment.Stretch;

            this.gridWaveShow.Children.Add(ucOtherWaveShow);
            ucOtherWaveShow.HorizontalAlignment = HorizontalAlignment.Stretch;
            ucOtherWaveShow.VerticalAlignment = VerticalAlignment.Stretch;
            // The radar view starts visible and this one hidden; SetWaveDataShow swaps them by
            // database type.
            ucOtherWaveShow.Visibility = Visibility.Collapsed;

        }

        private void dgConfigList_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // Row headers count from 1, so the first row shows 1 while GetIndex returns 0.
            e.Row.Header = e.Row.GetIndex() + 1;
        }

        private void Grid_Loaded(object sender, RoutedEventArgs e)
        {

        }       

        /// <summary>
        /// 控制界面状态
        /// </summary>
        public void ControlUIState()
        {
            //根据配置文件设置控件的范围
            foreach (var childUI in this.gridMain.Children)
            {
                // Only direct children of gridMain are checked, so text boxes nested in other
                // panels get no tooltip here.
                if (childUI is TextBox)
                {
                    // The first matching element sets the range, and a box with no match keeps its
                    // tooltip as it was.
                    List<DataValidateElement> resultArray = dataValidator.SearchElement(((TextBox)childUI).Name, 0);
                    ParamValid pParamValid = new ParamValid();
                    if (resultArray.Count > 0)
                    {
                        // An exclusive bound is pulled in by one step: with Min 0, Max 10, Step
                        // 0.5, IncludeMin false and IncludeMax true, the tooltip reads range
                        // [0.5,10] with step 0.5.
                        pParamValid.Maximum = (decimal)(resultArray[0].IncludeMax ? resultArray[0].Max : resultArray[0].Max - resultArray[0].Step);
                        pParamValid.Minimum = (decimal)(resultArray[0].IncludeMin ? resultArray[0].Min : resultArray[0].Min + resultArray[0].Step);
                        pParamValid.Increment = (decimal)resultArray[0].Step;
                        pParamValid.DecimalPlaces = dataValidator.GetDecimalPlaces(resultArray[0].Step);
                        ((TextBox)childUI).ToolTip = string.Format("范围:[{0},{1}] 步进:{2}", pParamValid.Minimum, pParamValid.Maximum, pParamValid.Increment);
                    }
                }
            }

        }

        /// <summary>
        /// 事件
        /// </summary>
        public void InitialEvent()
        {
        }
        #endregion UI 及事件相关

        #region "训练设置相关"



        /// <summary>
        /// 获取界面参数
        /// </summary>
        /// <returns></returns>
        public ParamTimingGroup GetDataFromUI()
        {
            // Returns the group last stored by SetTotalDataShow, or the registered default group
            // if none has been set.
            return ParamUpdateProperties;
        }

        /// <summary>
        /// 将参数信息绑定界面
        /// </summary>
        /// <param name="paramSet"></param>
        public void SetDataToUI(ParamTimingGroup paramSet)
        {
        }

        /// <summary>
        /// 加载参数文件
        /// </summary>
        /// <param name="filePath"></param>
        public void LoadParam(string filePath)
        {
        }

        /// <summary>
        /// 保存参数文件
        /// </summary>
        /// <param name="filePath"></param>
        public void SaveParam(string filePath)
        {      

        }

        /// <summary>
        /// 校验所有点
        /// </summary>
        public bool Valideted()
        {
            // Reports valid without checking any field.
            return true;
        }
        #endregion"训练设置相关"
        /// <summary>
        /// Stores the group first so bindings pick it up, then gives every item its text labels,
        /// then draws the first item's waveform.
        /// </summary>
        public void SetTotalDataShow(ParamTimingGroup pCurTiming)
        {
            this.ParamUpdateProperties = pCurTiming;
            foreach (var pItem in ParamUpdateProperties.PTimingDataList)
            {
                // The label table is indexed by the enum's integer value, so its order must follow
                // EnumWaveConfigType.
                pItem.DesNameWaveConfigType = ParamTimingDataItem.NameWaveConfigType[Convert.ToInt32(pItem.WaveConfigType)];
                // The selected wave object is cast to the class that matches the item's database
                // type; ?. leaves DesNameRadar null when no wave is selected, and types with no
                // case keep their earlier DesNameRadar.
                switch (pItem.WaveConfigType)
                {
                    case EnumWaveConfigType.雷达数据库:
                        pItem.DesNameRadar = ((ParamWaveGroup)pItem._pCurSelectedWaveData)?.DesName;
                        break;
                    case EnumWaveConfigType.通信数据库:
                        pItem.DesNameRadar = ((ParamTongXinWave)pItem._pCurSelectedWaveData)?.DesName;
                        break;
                    case EnumWaveConfigType.导航数据库:
                        pItem.DesNameRadar = ((ParamDaoHangWave)pItem._pCurSelectedWaveData)?.DesName;
                        break;
                    case EnumWaveConfigType.脉冲流数据库:
                        pItem.DesNameRadar = ((ParamPulseFlowWave)pItem._pCurSelectedWaveData)?.DesName;
                        break;

                }
            }

            // With an empty list, or no wave on the first item, the panel keeps whatever it showed
            // before.
            if (ParamUpdateProperties.PTimingDataList.Count == 0) return;
            if(ParamUpdateProperties.PTimingDataList[0]._pCurSelectedWaveData == null)  return;

            SetWaveDataShow(pCurTiming.PTimingDataList[0]._pCurSelectedWaveData,ParamUpdateProperties.PTimingDataList[0].WaveConfigType);

        }

        /// <summary>
        /// Picks the view for the database type, builds a new row list and assigns it, which
        /// replaces that view's rows; a null wave or a type with no case leaves the panel
        /// unchanged.
        /// </summary>
        private void SetWaveDataShow(ParamBaseWaveData pCurWaveData,  EnumWaveConfigType waveConfigType)
        {
            if (pCurWaveData == null) return;
            switch (waveConfigType)
            {
                case EnumWaveConfigType.雷达数据库:
                    //界面显示控制
                    if (ucRadarWaveShow.Visibility == Visibility.Collapsed)
                    {
                        ucRadarWaveShow.Visibility = Visibility.Visible;
                        ucOtherWaveShow.Visibility = Visibility.Collapsed;
                    }

                    #region "雷达波形显示"

                    // A fresh list on each call, so rows of an earlier wave never mix in.
                    ParamRadarWaveShowList radarWaveShowList = new ParamRadarWaveShowList();
                    radarWaveShowList.RadiationCollection.Clear();
                    // Each radar item becomes one row, numbered from 1 in RadiationIndex.
                    ObservableCollection<ParamWaveDataItem> PWaveDataList = ((ParamWaveGroup)pCurWaveData).PWaveDataList;
                    for (int i = 0; i < PWaveDataList.Count; i++)
                    {
                        var item = PWaveDataList[i];
                        ParamRadarWaveShow radarWaveShow = new ParamRadarWaveShow();

                        //参数计算
                        float fReceiver = 0;
                        // The placeholder "--" stays when no range is found, for example an empty
                        // frequency table or a type with no case below.
                        string freqMin = "--";
                        string freqMax = "--";
                        string fRepeatFreqMin = "--";
                        string fRepeatFreqMax = "--";

                        // Bandwidth is shown only for LFM, NLFM, FSK and the two phase code types;
                        // CW, Noise, NULL and any type not listed, such as Complex, show 0.
                        switch (item.PPulseInfo.EPulseType)
                        {
                            case EnumPulseType.CW:
                                {
                                    fReceiver = 0;
                                }
                                break;
                            case EnumPulseType.NLFM:
                            case EnumPulseType.LFM:
                            case EnumPulseType.FSK:
                                {
                                    fReceiver = Convert.ToSingle(item.PPulseInfo.BandWidth);
                                }
                                break;
                            case EnumPulseType.CommonPhaseCode:
                            case EnumPulseType.PhaseCode:
                                {
                                    fReceiver = Convert.ToSingle(item.PPulseInfo.BandWidth);
                                }
                                break;
                            case EnumPulseType.Noise:
                                {
                                    fReceiver = 0;
                                }
                                break;
                            case EnumPulseType.NULL:
                                {
                                    fReceiver = 0;
                                }
                                break;
                        }

                        #region "载频观测范围"
                        // A fixed carrier shows the same value as min and max, change and sine
                        // types copy their stored min and max, and table types scan their list.
                        switch (item.PCarrierInfo.ECarrierFreqType)
                        {
                            case EnumCarrerFreqType.Fix:
                                {
                                    freqMin = item.PCarrierInfo.FixFreq;
                                    freqMax = item.PCarrierInfo.FixFreq;
                                }
                                break;
                            case EnumCarrerFreqType.Jitter:
                            case EnumCarrerFreqType.Step:
                            case EnumCarrerFreqType.Gradient:
                            case EnumCarrerFreqType.RandomJitter:
                            case EnumCarrerFreqType.RandomChangeStep:
                            case EnumCarrerFreqType.RandomChangeGradient:
                                {
                                    freqMin = item.PCarrierInfo.PChangeFreq.MinData;
                                    freqMax = item.PCarrierInfo.PChangeFreq.MaxData;
                                }
                                break;
                            case EnumCarrerFreqType.Sin:
                            case EnumCarrerFreqType.VarSin:
                                {
                                    freqMin = item.PCarrierInfo.PSinData.MinData;
                                    freqMax = item.PCarrierInfo.PSinData.MaxData;
                                }
                                break;
                            case EnumCarrerFreqType.Table:
                            case EnumCarrerFreqType.RandomTable:
                            case EnumCarrerFreqType.SequenceTable:
                            case EnumCarrerFreqType.RandomTableNoRepeat:
                                {
                                    int iFreqListLenth = item.PCarrierInfo.PFreqList.Count;
                                    float fMinValue = 0;
                                    float fMaxValue = 0;
                                    // An empty table skips the scan and leaves both ends as "--".
                                    if (iFreqListLenth > 0)
                                    {
                                        fMinValue = item.PCarrierInfo.PFreqList[0];
                                        fMaxValue = item.PCarrierInfo.PFreqList[0];

                                        // The scan starts from the first entry: for {5, 2, 9} the
                                        // min goes 5 to 2 and the max 5 to 9, showing 2 and 9; a
                                        // new minimum can never also exceed the current maximum,
                                        // so else-if suffices.
                                        foreach (float fFreq in item.PCarrierInfo.PFreqList)
                                        {
                                            if (fMinValue > fFreq)
                                            {
                                                fMinValue = fFreq;
                                            }
                                            else if (fMaxValue < fFreq)
                                            {
                                                fMaxValue = fFreq;
                                            }
                                        }

                                        freqMax = Convert.ToString(fMaxValue);
                                        freqMin = Convert.ToString(fMinValue);
                                    }
                                }
                                break;
                        }
                        #endregion


                        #region "重频观测范围"
                        //修正脉内调频的时候，重频不可选择
                        EnumRepeatFreqType eRepeatFreqType = item.PRepeatInfo.ERepeatFreqType;
                        // A Complex pulse is shown with the Fix repetition type whatever type is
                        // stored, and that substituted type also picks the label further down.
                        if (item.PPulseInfo.EPulseType == EnumPulseType.Complex)
                        {
                            eRepeatFreqType = EnumRepeatFreqType.Fix;
                        }

                        // Fix and MSequence show FixFreq as both ends, MCode and CsCode scan their
                        // list like the carrier table, the change-cycle types copy PChangeFreq's
                        // min and max, and any other type keeps "--".
                        switch (eRepeatFreqType)
                        {
                            case EnumRepeatFreqType.Fix:
                            case EnumRepeatFreqType.MSequence:
                                {
                                    fRepeatFreqMin = item.PRepeatInfo.FixFreq;
                                    fRepeatFreqMax = item.PRepeatInfo.FixFreq;
                                }
                                break;
                            case EnumRepeatFreqType.MCode:
                            case EnumRepeatFreqType.CsCode:
                                {
                                    int iFreqListLenth = item.PRepeatInfo.PFreqList.Count;
                                    float fMinValue = 0;
                                    float fMaxValue = 0;
                                    // An empty list keeps "--" for both ends.
                                    if (iFreqListLenth > 0)
                                    {
                                        fMinValue = item.PRepeatInfo.PFreqList[0];
                                        fMaxValue = item.PRepeatInfo.PFreqList[0];

                                        foreach (float fFreq in item.PRepeatInfo.PFreqList)
                                        {
                                            if (fMinValue > fFreq)
                                            {
                                                fMinValue = fFreq;
                                            }
                                            else if (fMaxValue < fFreq)
                                            {
                                                fMaxValue = fFreq;
                                            }
                                        }

                                        fRepeatFreqMax = Convert.ToString(fMaxValue);
                                        fRepeatFreqMin = Convert.ToString(fMinValue);

                                    }
                                }
                                break;
                            case EnumRepeatFreqType.JitterChangeCycle:
                            case EnumRepeatFreqType.StepChangeCycle:
                            case EnumRepeatFreqType.GradientChangeCycle:
                            case EnumRepeatFreqType.RandomJitterChangeCycle:
                            case EnumRepeatFreqType.RandomGradientChangeCycle:
                                {
                                    fRepeatFreqMin = item.PRepeatInfo.PChangeFreq.MinData;
                                    fRepeatFreqMax = item.PRepeatInfo.PChangeFreq.MaxData;
                                }
                                break;
                        }
                        #endregion

                        //数据下发
                        radarWaveShow.BandWidth = Convert.ToString(fReceiver);
                        // Type labels come from description arrays indexed by the enum's integer
                        // value, so each array's order must match its enum.
                        radarWaveShow.FreqType = ParamCarrierFreqInfo.CarrierFreqTypeDes[Convert.ToInt32(item.PCarrierInfo.ECarrierFreqType)];
                        radarWaveShow.FreqMax = freqMax;
                        radarWaveShow.FreqMin = freqMin;
                        radarWaveShow.MinPeriod_RepeatFreq = fRepeatFreqMin;
                        radarWaveShow.MaxPeriod_RepeatFreq = fRepeatFreqMax;
                        radarWaveShow.PulseType = ParamPulseInfo.PulseTypeDes[Convert.ToInt32(item.PPulseInfo.EPulseType)];
                        radarWaveShow.PulseWidth = Convert.ToString(item.PPulseInfo.PulseWidth);
                        radarWaveShow.RadiationIndex = Convert.ToString(i + 1);
                        // Uses eRepeatFreqType rather than the stored type, so a Complex pulse is
                        // labelled as Fix.
                        radarWaveShow.RepeatFreqType = ParamRepeatFreqInfo.RepeatFreqTypeDes[Convert.ToInt32(eRepeatFreqType)];
                        radarWaveShowList.RadiationCollection.Add(radarWaveShow);
                    }

                    // The finished list is handed to the view in one assignment, replacing its
                    // previous rows.
                    ucRadarWaveShow.PRadiationShows = radarWaveShowList;
                    #endregion
                    break;
                // Communication waves fill a single row with index 1.
                case EnumWaveConfigType.通信数据库:
                    //界面显示控制
                    if (ucOtherWaveShow.Visibility == Visibility.Collapsed)
                    {
                        ucOtherWaveShow.Visibility = Visibility.Visible;
                        ucRadarWaveShow.Visibility = Visibility.Collapsed;
                    }

                    #region "其他波形显示"
                    ParamOtherWaveShowList otherWaveShowList = new ParamOtherWaveShowList();
                    otherWaveShowList.RadiationCollection.Clear();
                    ParamTongXinWave paramTongXinWave = (ParamTongXinWave)pCurWaveData;
                    ParamOtherWaveShow otherWaveShow = new ParamOtherWaveShow();
                    otherWaveShow.Index = "1";
                    // Only AMD and DGZ fill the name, frequency and attenuation, taken from PAM
                    // and PDM; any other signal type leaves those fields and WaveType as the new
                    // row object has them.
                    switch (paramTongXinWave.ESignalType)
                    {
                        case EnumTxSignalType.AMD:
                            otherWaveShow.WaveType = "模拟调制";
                            otherWaveShow.DesName = paramTongXinWave.DesName;
                            otherWaveShow.Freq = Convert.ToString(paramTongXinWave.PAM.Freq);
                            otherWaveShow.Atten = Convert.ToString(paramTongXinWave.PAM.Atten);
                            break;
                        case EnumTxSignalType.DGZ:
                            otherWaveShow.WaveType = "数字调制";
                            otherWaveShow.DesName = paramTongXinWave.DesName;
                            otherWaveShow.Freq = Convert.ToString(paramTongXinWave.PDM.Freq);
                            otherWaveShow.Atten = Convert.ToString(paramTongXinWave.PDM.Atten);
                            break;
                    }
                    otherWaveShowList.RadiationCollection.Add(otherWaveShow);

                    ucOtherWaveShow.PRadiationShows = otherWaveShowList;
                    #endregion
                    break;
                case EnumWaveConfigType.导航数据库:
                    //界面显示控制
                    if (ucOtherWaveShow.Visibility == Visibility.Collapsed)
                    {
                        ucOtherWaveShow.Visibility = Visibility.Visible;
                        ucRadarWaveShow.Visibility = Visibility.Collapsed;
                    }

                    #region "其他波形显示"
                    ParamOtherWaveShowList otherWaveShowList2 = new ParamOtherWaveShowList();
                    otherWaveShowList2.RadiationCollection.Clear();
                    ParamDaoHangWave paramDaoHangWave = (ParamDaoHangWave)pCurWaveData;
                    ParamOtherWaveShow otherWaveShow2 = new ParamOtherWaveShow();
                    // The WaveType here is the enum member's name as text, not an entry from a
                    // label table.
                    otherWaveShow2.WaveType = Convert.ToString(paramDaoHangWave.ESignalType);
                    otherWaveShow2.Index = "1";
                    switch (paramDaoHangWave.ESignalType)
                    {
                        // TacanInquiry takes frequency and attenuation from PLink16 and Tacan from
                        // PTaCan; every other navigation type shows "--" for both.
                        case EDaoHangType.TacanInquiry:
                            otherWaveShow2.DesName = paramDaoHangWave.DesName;
                            otherWaveShow2.Freq = Convert.ToString(paramDaoHangWave.PLink16.Freq);
                            otherWaveShow2.Atten = Convert.ToString(paramDaoHangWave.PLink16.Atten);
                            break;
                        case EDaoHangType.Tacan:
                            otherWaveShow2.DesName = paramDaoHangWave.DesName;
                            otherWaveShow2.Freq = Convert.ToString(paramDaoHangWave.PTaCan.Freq);
                            otherWaveShow2.Atten = Convert.ToString(paramDaoHangWave.PTaCan.Atten);
                            break;
                        default:
                            otherWaveShow2.DesName = paramDaoHangWave.DesName;
                            otherWaveShow2.Freq = "--";
                            otherWaveShow2.Atten = "--";
                            break;
                    }

                    otherWaveShowList2.RadiationCollection.Add(otherWaveShow2);
                    ucOtherWaveShow.PRadiationShows = otherWaveShowList2;
                    #endregion
                    break;
                case EnumWaveConfigType.脉冲流数据库:
                    //界面显示控制
                    if (ucOtherWaveShow.Visibility == Visibility.Collapsed)
                    {
                        ucOtherWaveShow.Visibility = Visibility.Visible;
                        ucRadarWaveShow.Visibility = Visibility.Collapsed;
                    }

                    #region "其他波形显示"
                    ParamOtherWaveShowList otherWaveShowList3 = new ParamOtherWaveShowList();
                    otherWaveShowList3.RadiationCollection.Clear();
                    ParamPulseFlowWave paramPulseFlowWave = (ParamPulseFlowWave)pCurWaveData;
                    ParamOtherWaveShow otherWaveShow3 = new ParamOtherWaveShow();
                    // Pulse flow rows take their type label from the same table used for the
                    // items' database names and carry no frequency or attenuation, so both show
                    // "--".
                    otherWaveShow3.WaveType = ParamTimingDataItem.NameWaveConfigType[Convert.ToInt32(EnumWaveConfigType.脉冲流数据库)];
                    otherWaveShow3.Index = "1";
                    otherWaveShow3.DesName = paramPulseFlowWave.DesName;
                    otherWaveShow3.Freq = "--";
                    otherWaveShow3.Atten = "--";
                    otherWaveShowList3.RadiationCollection.Add(otherWaveShow3);
                    ucOtherWaveShow.PRadiationShows = otherWaveShowList3;

                    #endregion
                    break;
            }

        }


        /// <summary>
        /// 界面显示设置为原始状态
        /// </summary>
        public void SetDefaultShowStatus()
        {
            // Clears the running and completed flags on every item and restarts the cycle
            // tracking, so the next ShowStatus treats the sequence as a first pass.
            for (int k = 0; k < ParamUpdateProperties.PTimingDataList.Count; k++)
            {
                ParamUpdateProperties.PTimingDataList[k].IsRunning = false;
                ParamUpdateProperties.PTimingDataList[k].IsCompleted = false;
            }
            isCycleShow = false;
        }

        /// <summary>
        /// 设置状态
        /// </summary>
        /// <param name="pUpdatedData"></param>
        public void ShowStatus(ParamRtUpdatedData pUpdatedData)
        {
            // Applies one real-time update: marks the reported item by its stage, marks the item
            // before it completed, clears the later items when a new pass starts, and redraws the
            // waveform when the index has changed.
            int curIndex = 0;
            EnumStageStatus eStageStatus = EnumStageStatus.Stopping;
            // Any channel id other than Channle1, including None, reads PCh2Rt.
            if (_chnId == EnumChannelID.Channle1)
            {
                curIndex = pUpdatedData.PCh1Rt.CurIndex;
                eStageStatus = pUpdatedData.PCh1Rt.EStageStatus;
            }
            else
            {
                curIndex = pUpdatedData.PCh2Rt.CurIndex;
                eStageStatus = pUpdatedData.PCh2Rt.EStageStatus;
            }

            // Stored before the range check, so an index beyond the list still updates this field
            // while nothing else changes.
            CurIndexShowWaveData = curIndex;

            int count = ParamUpdateProperties.PTimingDataList.Count;
            if (ParamUpdateProperties.PTimingDataList.Count > curIndex)
            {
                // Running sets IsRunning, Stoped sets IsCompleted, and Stopping clears both; other
                // stage values leave the item's flags alone.
                switch (eStageStatus)
                {
                    case EnumStageStatus.Running:
                        ParamUpdateProperties.PTimingDataList[curIndex].IsRunning = true;
                        ParamUpdateProperties.PTimingDataList[curIndex].IsCompleted = false;
                        break;
                    case EnumStageStatus.Stoped:
                        ParamUpdateProperties.PTimingDataList[curIndex].IsRunning = false;
                        ParamUpdateProperties.PTimingDataList[curIndex].IsCompleted = true;
                        break;
                    case EnumStageStatus.Stopping:
                        ParamUpdateProperties.PTimingDataList[curIndex].IsRunning = false;
                        ParamUpdateProperties.PTimingDataList[curIndex].IsCompleted = false;
                        break;
                }

                // Reaching index n means item n-1 has finished, so it is marked completed even if
                // no Stoped report for it arrived.
                if (curIndex != 0)
                {
                    ParamUpdateProperties.PTimingDataList[curIndex - 1].IsRunning = false;
                    ParamUpdateProperties.PTimingDataList[curIndex - 1].IsCompleted = true;
                }

                // After the last index has been seen, index 0 means the sequence restarted, so
                // items 1 to count-1 are cleared; with 3 items, updates 0, 1 and 2 set isCycleShow
                // at 2, and the next update at 0 clears items 1 and 2.
                if (isCycleShow && curIndex == 0)
                {
                    if (count > 1)
                    {
                        for (int i = 1; i < count; i++)
                        {
                            ParamUpdateProperties.PTimingDataList[i].IsRunning = false;
                            ParamUpdateProperties.PTimingDataList[i].IsCompleted = false;
                        }
                    }
                }

                if (curIndex == count - 1)
                {
                    isCycleShow = true;
                }

                //显示时频图
                if (LastIndexShowWaveData != CurIndexShowWaveData)
                {
                    // A redraw happens only while the new item is running; otherwise
                    // LastIndexShowWaveData stays behind and the next update tries again.
                    if (ParamUpdateProperties.PTimingDataList[curIndex].IsRunning)
                    {
                        SetWaveDataShow(ParamUpdateProperties.PTimingDataList[curIndex]._pCurSelectedWaveData,
                            ParamUpdateProperties.PTimingDataList[curIndex].WaveConfigType);

                        LastIndexShowWaveData = CurIndexShowWaveData;
                    }
                }

            }
        }
        #region 界面响应事件


        private void btnTimeStatus_Click(object sender, RoutedEventArgs e)
        {

        }
        #endregion
    }
}
