/*
 * Window for browsing and editing timing groups stored through DBTimingLibOperation.
 * ParamUpdateFilesProperties holds the in-memory groups and is reloaded from the database on load.
 * Choosing a tree node loads that group's full record into the single UCTimingGroup editor and
 * fills each stage's wave list from the matching wave library. Save validates the editor's data
 * and writes it back. Add and Delete change both the database and the collection, then reselect a
 * node through SelectItems. The selectedItem field, assigned only in
 * TvWaveLib_SelectedItemChanged, is the shared state every button handler reads.
 */
using SimDb_Timing;
using SqlDB_Wave;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Util;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Designer;

namespace SimUI
{
    /// <summary>
    /// WindowTimingWaveConfig.xaml 的交互逻辑
    /// </summary>
    public partial class WindowTimingWaveConfig : Window, IUiOperation<string>
    {
        /// <summary>
        ///     依赖属性
        /// </summary>
        public static readonly DependencyProperty ParamUpdateFilesPropertiesProperty =
            DependencyProperty.Register("ParamUpdateFilesProperties", typeof (ObservableCollection<ParamBaseWaveData>),
                typeof (WindowTimingWaveConfig),
                new PropertyMetadata(new ObservableCollection<ParamBaseWaveData>()));

        /// <summary>
        /// Tags placed at the front of the progress and result log messages for each operation.
        /// </summary>
        private const string ADD = "[新增]";
        private const string DELETE = "[删除]";
        private const string SAVE = "[保存]";

        /// <summary>
        /// The only editor control. ControlUIState inserts it into gridParam, and SetUcVisible
        /// shows or hides it by its Name.
        /// </summary>
        private readonly UCTimingGroup ucTimingGroup = new UCTimingGroup();
        /// <summary>
        /// Current tree selection; it stays null until a node is selected. Only ParamTimingGroup
        /// instances get loaded into the editor.
        /// </summary>
        private ParamBaseWaveData selectedItem;

        /// <summary>
        /// 窗体初始化
        /// </summary>
        public WindowTimingWaveConfig()
        {
            InitializeComponent();
            // Must follow InitializeComponent, because gridParam exists only after the XAML is
            // built.
            ControlUIState();
            InitialEvent();
            // Bindings resolve against this window, including ParamUpdateFilesProperties.
            this.DataContext = this;
        }

        public ObservableCollection<ParamBaseWaveData> ParamUpdateFilesProperties
        {
            get { return (ObservableCollection<ParamBaseWaveData>) GetValue(ParamUpdateFilesPropertiesProperty); }
            // InitialTimingGroups assigns a new collection on every reload, so a reference to the
            // old collection stops reflecting later adds and removes.
            set { SetValue(ParamUpdateFilesPropertiesProperty, value); }
        }

        public object WaveLibOperation { get; private set; }

        #region UI

        private void gridMain_Loaded(object sender, RoutedEventArgs e)
        {
            // Reloads from the database. If any group exists, it selects the first one; setting
            // IsSelected inside SelectItems raises the TreeView's SelectedItemChanged event, which
            // fills the editor.
            InitialTimingGroups();
            //数据库中有数据
            if (ParamUpdateFilesProperties.Count != 0)
            {
                //默认显示第一项
                SelectItems(TvWaveLib, ParamUpdateFilesProperties[0], ParamUpdateFilesProperties[0]);
                SetUcVisible(ucTimingGroup.Name);
                btnSave.Visibility = Visibility.Visible;
            }
            else
            {
                //数据库中没有数据
                SetUcVisible(" ");
                btnSave.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        ///     设置可视控件为该Name所属控件
        /// </summary>
        /// <param name="userName"></param>
        private void SetUcVisible(string userName)
        {
            // Only direct children that are UserControls are touched. Hidden keeps their layout
            // space, unlike Collapsed.
            foreach (var item in gridParam.Children)
            {
                if (item is UserControl)
                {
                    if (((UserControl) item).Name == userName)
                    {
                        ((UserControl) item).Visibility = Visibility.Visible;
                    }
                    else
                    {
                        ((UserControl) item).Visibility = Visibility.Hidden;
                    }
                }
            }
        }

        /// <summary>
        ///     控件状态
        /// </summary>
        public void ControlUIState()
        {
            // The Name is set before the control is added, so SetUcVisible can find it by that
            // name.
            ucTimingGroup.Name = "ucTimingGroup";
            gridParam.Children.Add(ucTimingGroup);
            ucTimingGroup.HorizontalAlignment = HorizontalAlignment.Stretch;
            ucTimingGroup.VerticalAlignment = VerticalAlignment.Stretch;
        }

        public string GetDataFromUI()
        {
            return null;
        }

        public void SetDataToUI(string paramSet)
        {
        }

        #endregion

        #region 打开、保存

        public void InitialEvent()
        {
        }

        public void LoadParam(string filePath)
        {
        }

        public void SaveParam(string filePath)
        {
        }

        /// <summary>
        /// Checks run in a fixed order and stop at the first failure, which shows a message: name
        /// uniqueness, per-stage fields for the active search mode, overlap between neighbouring
        /// stages, then the editor's own Valideted. Example: stages [0,10] and [8,20] fail because
        /// 8 &lt; 10. Stages [0,10] and [10,20] pass, because the overlap test is a strict
        /// less-than.
        /// </summary>
        public bool Valideted()
        {
            var pass = true;
            // The name may match the selected group's own name but no other group in memory.
            if (!IsOKTimingGroupName(ucTimingGroup.ParamUpdateProperties.DesName, selectedItem.ID))
            {
                LoggingService.LogToShow("已存在该训练方案名称，请重新输入。", InformationType.Error,
                    InformationDisplayMode.OnlyMsg);
                return false;
            }

            // TvWaveLib_SelectedItemChanged points the selected group's PTimingDataList at the
            // editor's list, so these are the values being edited.
            var PTimingDataList = (selectedItem as ParamTimingGroup).PTimingDataList;
            // Any mode other than EnumTimeMode is validated with the range fields instead of the
            // time fields.
            if (ucTimingGroup.ParamUpdateProperties.ESearchMode == EnumSearchMode.EnumTimeMode)
            {
                for (var i = 0; i < PTimingDataList.Count; i++)
                {
                    if (string.IsNullOrEmpty(PTimingDataList[i].TimeStart) ||
                        string.IsNullOrEmpty(PTimingDataList[i].TimeStop) ||
                        string.IsNullOrEmpty(PTimingDataList[i].AttenMax))
                    {
                        LoggingService.LogToShow(string.Format("阶段{0}包含空值，请重新输入。", i + 1),
                            InformationType.Error, InformationDisplayMode.OnlyMsg);
                        return false;
                    }
                    // Convert.ToSingle throws FormatException on non-numeric text; btnSave_Click
                    // catches it and shows ex.Message.
                    if (Convert.ToSingle(PTimingDataList[i].TimeStart) < 0 ||
                        Convert.ToSingle(PTimingDataList[i].TimeStop) < 0)
                    {
                        LoggingService.LogToShow(string.Format("阶段{0}时间不能为负值，请重新输入。", i + 1),
                            InformationType.Error, InformationDisplayMode.OnlyMsg);
                        return false;
                    }
                    // Equal start and stop values are rejected, so each stage must have a positive
                    // length.
                    if (Convert.ToSingle(PTimingDataList[i].TimeStart) >= Convert.ToSingle(PTimingDataList[i].TimeStop))
                    {
                        LoggingService.LogToShow(string.Format("阶段{0}起始时间应小于结束时间，请重新输入。", i + 1),
                            InformationType.Error, InformationDisplayMode.OnlyMsg);
                        return false;
                    }
                }
                if (PTimingDataList.Count > 1)
                {
                    // Only neighbours in list order are compared, so stages must be entered in
                    // ascending order. For example, [10,20] followed by [0,5] is flagged because 0
                    // < 20.
                    for (var i = 0; i < PTimingDataList.Count - 1; i++)
                    {
                        if (Convert.ToSingle(PTimingDataList[i + 1].TimeStart) <
                            Convert.ToSingle(PTimingDataList[i].TimeStop))
                        {
                            LoggingService.LogToShow(
                                string.Format("阶段{0}结束时间与阶段{1}起始时间重叠，请重新输入。", i + 1, i + 2),
                                InformationType.Error, InformationDisplayMode.OnlyMsg);
                            return false;
                        }
                    }
                }
            }
            else
            {
                // Mirrors the time-mode checks, using RangeStart and RangeStop.
                for (var i = 0; i < PTimingDataList.Count; i++)
                {
                    if (string.IsNullOrEmpty(PTimingDataList[i].RangeStart) ||
                        string.IsNullOrEmpty(PTimingDataList[i].RangeStop) ||
                        string.IsNullOrEmpty(PTimingDataList[i].AttenMax))
                    {
                        LoggingService.LogToShow(string.Format("阶段{0}包含空值，请重新输入。", i + 1),
                            InformationType.Error, InformationDisplayMode.OnlyMsg);
                        return false;
                    }
                    if (Convert.ToSingle(PTimingDataList[i].RangeStart) < 0 ||
                        Convert.ToSingle(PTimingDataList[i].RangeStop) < 0)
                    {
                        LoggingService.LogToShow(string.Format("阶段{0}距离不能为负值，请重新输入。", i + 1),
                            InformationType.Error, InformationDisplayMode.OnlyMsg);
                        return false;
                    }
                    if (Convert.ToSingle(PTimingDataList[i].RangeStart) >=
                        Convert.ToSingle(PTimingDataList[i].RangeStop))
                    {
                        LoggingService.LogToShow(string.Format("阶段{0}起始距离应小于结束距离，请重新输入。", i + 1),
                            InformationType.Error, InformationDisplayMode.OnlyMsg);
                        return false;
                    }
                }
                if (PTimingDataList.Count > 1)
                {
                    for (var i = 0; i < PTimingDataList.Count - 1; i++)
                    {
                        if (Convert.ToSingle(PTimingDataList[i + 1].RangeStart) <
                            Convert.ToSingle(PTimingDataList[i].RangeStop))
                        {
                            LoggingService.LogToShow(
                                string.Format("阶段{0}结束距离与阶段{1}起始距离重叠，请重新输入。", i + 1, i + 2),
                                InformationType.Error, InformationDisplayMode.OnlyMsg);
                            return false;
                        }
                    }
                }
            }

            // The editor's own checks run only after every per-stage check has passed.
            if (!ucTimingGroup.Valideted())
            {
                return false;
            }

            return pass;
        }

        #endregion

        #region Helper

        /// <summary>
        /// Reloads the groups like gridMain_Loaded does, but it selects nothing; it only hides the
        /// editor and Save when the list is empty.
        /// </summary>
        public void InitialUIData()
        {
            InitialTimingGroups();
            if (ParamUpdateFilesProperties.Count == 0)
            {
                SetUcVisible("");
                btnSave.Visibility = Visibility.Hidden;
            }
        }

        private void SetPrgValue(float value)
        {
        }

        #endregion

        #region Events

        private void TvWaveLib_OnTreeNodeExpanded(ParamBaseWaveData node)
        {
        }

        /// <summary>
        /// Wave Model的选择变更方法（选择选项的方法）
        /// </summary>
        private void TvWaveLib_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // The tree can hold other ParamBaseWaveData types. For those, the editor and Save
            // button keep their current state.
            selectedItem = (ParamBaseWaveData) TvWaveLib.SelectedItem;
            var gName = string.Empty;
            if (selectedItem is ParamTimingGroup)
            {
                SetUcVisible(ucTimingGroup.Name);
                btnSave.Visibility = Visibility.Visible;

                #region

                // Reads the full record from the database rather than the tree node, so the editor
                // shows stored values and unsaved edits from an earlier selection are dropped.
                var paramGroup = DBTimingLibOperation.Dbo.GetTimingGroupAllInfosById(this.selectedItem.ID);
                ucTimingGroup.ParamUpdateProperties = paramGroup;
                // ValidCount is set to the number of stages just loaded.
                ucTimingGroup.ParamUpdateProperties.ValidCount = paramGroup.PTimingDataList.Count;
                // All four libraries are queried on every selection, whichever types the stages
                // actually use.
                var paramHGroup = new ObservableCollection<ParamBaseWaveData>(DBDaoHangLibOperation.Dbo.GetAllWaveGroupsSimpleInfo());
                var paramRGroup = new ObservableCollection<ParamBaseWaveData>(DBWaveLibOperation.Dbo.GetAllWaveGroupsInfo());
                var paramTGroup = new ObservableCollection<ParamBaseWaveData>(DBTongXinLibOperation.Dbo.GetAllWaveGroupsSimpleInfo());
                var paramPGroup = new ObservableCollection<ParamBaseWaveData>(DBPulseFlowLibOperation.Dbo.GetAllWaveGroupsSimpleInfo());

                var PTimingDataList = ucTimingGroup.ParamUpdateProperties.PTimingDataList;
                // Each stage's PWaveList is replaced by the list for its WaveConfigType. Stages of
                // any other type keep their list unchanged.
                foreach (var item in PTimingDataList)
                {
                    switch (item.WaveConfigType)
                    {
                        case EnumWaveConfigType.导航数据库:
                            item.PWaveList.Clear();
                            foreach (var cell in paramHGroup)
                            {
                                item.PWaveList.Add(cell);
                            }
                            break;
                        case EnumWaveConfigType.雷达数据库:
                            item.PWaveList.Clear();
                            foreach (var cell in paramRGroup)
                            {
                                item.PWaveList.Add(cell);
                            }
                            break;
                        case EnumWaveConfigType.通信数据库:
                            item.PWaveList.Clear();
                            foreach (var cell in paramTGroup)
                            {
                                item.PWaveList.Add(cell);
                            }
                            break;
                        case EnumWaveConfigType.脉冲流数据库:
                            item.PWaveList.Clear();
                            foreach (var cell in paramPGroup)
                            {
                                item.PWaveList.Add(cell);
                            }
                            break;
                        default:
                            break;
                    }
                }

                (selectedItem as ParamTimingGroup).PTimingDataList = ucTimingGroup.ParamUpdateProperties.PTimingDataList;

                #endregion
            }
        }

        /// <summary>
        /// 更新数据到波形库 Method
        /// </summary>
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Validation runs before the confirmation dialog, so invalid data never reaches
                // the prompt.
                if (!Valideted())
                {
                    return;
                }
                if (MessageBoxResult.Yes == MessageBox.Show("确认保存当前数据？", "提示", MessageBoxButton.YesNo, MessageBoxImage.Question))
                {
                    LoggingService.LogToShow(string.Format("{0}：正在执行", SAVE), InformationType.Info, InformationDisplayMode.Detail);
                    // Errors thrown by the database update or by validation conversions are caught
                    // below and shown as a message instead of ending the handler.
                    UpdateWaveLib();
                    LoggingService.LogToShow(string.Format("{0}：执行成功，{1}_已保存", SAVE, this.selectedItem.DesName), InformationType.Success, InformationDisplayMode.Detail);
                }
            }
            catch (Exception ex)
            {
                LoggingService.LogToShow(ex.Message, InformationType.Error, InformationDisplayMode.Detail);
            }
        }

        /// <summary>
        /// 增加波形数据 Method
        /// </summary>
        private void btnAdd_Click(object sender, RoutedEventArgs e)
        {
            // With an empty list, a null selection is allowed so the first group can be created.
            if (ParamUpdateFilesProperties.Count != 0 && selectedItem == null)
            {
                LoggingService.LogToShow("请选中训练方案", InformationType.Info, InformationDisplayMode.OnlyTip);
                return;
            }

            // A selected node that is not a timing group blocks the add.
            if (selectedItem != null && !(selectedItem is ParamTimingGroup))
            {
                LoggingService.LogToShow("请选中训练方案", InformationType.Info,
                    InformationDisplayMode.OnlyTip);
                return;
            }

            try
            {
                // The new group's first stage references the first radar wave group, so at least
                // one must exist; otherwise the thrown message is shown by the catch.
                var RadarNodeParamList = DBWaveLibOperation.Dbo.GetAllWaveGroupsInfo();
                if (RadarNodeParamList == null || RadarNodeParamList.Count == 0)
                {
                    throw new Exception("请在波形库中添加雷达结点！");
                }

                LoggingService.LogToShow(string.Format("{0}：正在执行", ADD), InformationType.Info, InformationDisplayMode.Detail);

                var indentifier = string.Empty;
                if (selectedItem == null || selectedItem is ParamTimingGroup)
                {
                    // Creates one group and gets its ID; GetTimingInfo then finds that same
                    // instance in the collection so the tree can select it.
                    var groupId = AddNewTimingGroupRecord(1, RadarNodeParamList[0].ID);
                    var pArgsTimingGroupSets = GetTimingInfo(groupId);
                    indentifier = pArgsTimingGroupSets.DesName;

                    //选中新建通用训练方案
                    SelectItems(this.TvWaveLib, pArgsTimingGroupSets, pArgsTimingGroupSets);
                }
                LoggingService.LogToShow(string.Format("{0}：执行成功，{1}_已增加！", ADD, indentifier), InformationType.Success, InformationDisplayMode.Detail);
            }
            catch (Exception ex)
            {
                LoggingService.LogToShow(ex.Message, InformationType.Error, InformationDisplayMode.OnlyMsg);
            }
        }

        /// <summary>
        /// 删除波形数据 Method
        /// </summary>
        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            // Uses the same selection guards as btnAdd_Click.
            if (ParamUpdateFilesProperties.Count != 0 && selectedItem == null)
            {
                LoggingService.LogToShow("请选中训练方案", InformationType.Info, InformationDisplayMode.OnlyTip);
                return;
            }

            if (selectedItem != null && !(selectedItem is ParamTimingGroup))
            {
                LoggingService.LogToShow("请选中训练方案", InformationType.Info, InformationDisplayMode.OnlyTip);
                return;
            }

            try
            {
                var waveGroupName = string.Empty;
                if (selectedItem is ParamTimingGroup)
                {
                    waveGroupName = selectedItem.DesName;

                    if (MessageBoxResult.Yes == MessageBox.Show(string.Format("确认删除当前训练方案？确认后，{0}信息将删除。", selectedItem.DesName), "提示", MessageBoxButton.YesNo, MessageBoxImage.Question))
                    {
                        LoggingService.LogToShow(string.Format("{0}：正在执行", DELETE), InformationType.Info, InformationDisplayMode.Detail);
                        //记住当前id
                        var curId = selectedItem.ID;

                        // Removes the selected group from both the database and the collection.
                        DeleteTimingGroupRecord();

                        //选中最后一个对象
                        var Count = ParamUpdateFilesProperties.Count;
                        if (Count > 0)
                        {
                            // After deletion, the last remaining group is selected. Both
                            // GetTimingInfo calls return the same instance.
                            var lastGroupId = ParamUpdateFilesProperties[Count - 1].ID;
                            SelectItems(TvWaveLib, GetTimingInfo(lastGroupId), GetTimingInfo(lastGroupId));
                        }

                        LoggingService.LogToShow(string.Format("{0}：执行成功，{1}_已删除！", DELETE, waveGroupName), InformationType.Success, InformationDisplayMode.Detail);
                    }
                }
                // When no groups remain, the editor and Save button are hidden.
                if (ParamUpdateFilesProperties.Count == 0)
                {
                    SetUcVisible("");
                    btnSave.Visibility = Visibility.Hidden;
                }
            }
            catch (Exception ex)
            {
                LoggingService.LogToShow(ex.Message, InformationType.Error, InformationDisplayMode.Detail);
            }
        }

        #endregion

        #region 树形结构方法

        /// <summary>
        /// 在树中查找并选中指定节点。
        /// </summary>
        private bool SelectItems(ItemsControl itemsControl, ParamBaseWaveData headerItem, ParamBaseWaveData targetItem)
        {
            // ContainerFromItem returns null when no container has been generated for the item,
            // for example under a collapsed parent; the search then reports false.
            var tvItem = itemsControl.ItemContainerGenerator.ContainerFromItem(headerItem) as TreeViewItem;
            if (tvItem != null)
            {
                var hasChild = false;
                if (tvItem.ItemContainerGenerator.Status != GeneratorStatus.ContainersGenerated)
                {
                    // Forces the item's child containers to be generated so that the recursive
                    // lookups below can find them.
                    tvItem.UpdateLayout();
                }

                if ((tvItem.Header as ParamBaseWaveData).ChildDatas != null)
                {
                    // Depth-first search over children, from last to first. It stops at the first
                    // child subtree that contains the target.
                    for (var i = ((tvItem.Header as ParamBaseWaveData).ChildDatas.Count - 1); 0 <= i; i--)
                    {
                        if (SelectItems(tvItem, (tvItem.Header as ParamBaseWaveData).ChildDatas[i], targetItem))
                        {
                            hasChild = true;
                            break;
                        }
                    }
                }

                if (!hasChild)
                {
                    // A node is selected only when no descendant matched and its Header equals the
                    // target under ==.
                    if ((tvItem.Header as ParamBaseWaveData) == targetItem)
                    {
                        tvItem.IsSelected = true;
                        tvItem.BringIntoView();
                        tvItem.Focus();
                        return true;
                    }
                    return false;
                }
                else return true;
            }
            return false;
        }

        #endregion

        #region  Region 链路参数相关方法

        /// <summary>
        ///     增加通用的训练方案 Method
        /// </summary>
        private Guid AddNewTimingGroupRecord(int newWaveGroupCount, Guid radarId)
        {
            // Creates newWaveGroupCount groups but returns only the first one's ID; the result is
            // Guid.Empty when the count is 0.
            var recorderId = Guid.Empty;
            var groupName = string.Empty;
            var nodeCount = 0;

            for (var i = 0; i < newWaveGroupCount; i++)
            {
                nodeCount = ParamUpdateFilesProperties.Count;
                // Numbered from the current count. For example, with 3 groups the name is 训练方案4,
                // or 训练方案4New if 训练方案4 already exists.
                groupName = "训练方案" + (nodeCount + 1);
                if (IsExistedTimingGroupName(groupName))
                {
                    groupName = groupName + "New";
                }

                var pArgsTimingGroup = new ParamTimingGroup { DesName = groupName };
                //增加一条数据
                pArgsTimingGroup.PTimingDataList.Add(new ParamTimingDataItem { TimingGroupId = pArgsTimingGroup.ID, WaveId = radarId, WaveConfigType = EnumWaveConfigType.雷达数据库 });
                // The database insert happens before the in-memory add, so a throwing insert
                // leaves the collection unchanged.
                DBTimingLibOperation.Dbo.AddTimingGroupInfo(pArgsTimingGroup);
                if (i == 0)
                {
                    recorderId = pArgsTimingGroup.ID;
                }
                ParamUpdateFilesProperties.Add(pArgsTimingGroup);
            }
            return recorderId;
        }

        /// <summary>
        ///     删除通用的训练方案
        /// </summary>
        private void DeleteTimingGroupRecord()
        {
            if (selectedItem is ParamTimingGroup)
            {
                DBTimingLibOperation.Dbo.DeleteTimingGroupInfo(selectedItem.ID);
                // GetTimingInfo finds the instance by ID. If no match exists, Remove receives null
                // and removes nothing.
                ParamUpdateFilesProperties.Remove(GetTimingInfo(selectedItem.ID));
            }
        }

        private ParamTimingGroup GetTimingGroup(Guid timingGroupId)
        {
            return DBTimingLibOperation.Dbo.GetTimingGroupAllInfosById(timingGroupId);
        }

        private ParamTimingGroup GetTimingInfo(Guid timingGroupId)
        {
            // FirstOrDefault yields null when no ID matches. The cast throws InvalidCastException
            // if the match is not a ParamTimingGroup.
            var headerGroup =
                ParamUpdateFilesProperties.Where(d => d.ID == timingGroupId)
                    .FirstOrDefault();
            return (ParamTimingGroup) headerGroup;
        }

        private bool IsExistedTimingGroupName(string timingGroupName)
        {
            var headerGroup =
                ParamUpdateFilesProperties.Where(d => d.DesName == timingGroupName)
                    .FirstOrDefault();
            if (headerGroup == null)
            {
                return false;
            }
            return true;
        }

        private bool IsOKTimingGroupName(string timingGroupName, Guid id)
        {
            // Only the first group with this name is examined. The result is true when no group
            // has the name or when that first match has the given id.
            var headerGroup =
                ParamUpdateFilesProperties.Where(d => d.DesName == timingGroupName)
                    .FirstOrDefault();
            if (headerGroup == null)
            {
                return true;
            }

            if (headerGroup.ID == id)
            {
                return true;
            }
            return false;
        }

        #endregion

        #region 助手方法

        /// <summary>
        ///     初始化波形库
        /// </summary>
        private void InitialTimingGroups()
        {
            // Replaces the collection with a fresh one built from the database.
            var paramGroups = DBTimingLibOperation.Dbo.GetAllTimingGroupsInfo();
            ParamUpdateFilesProperties = new ObservableCollection<ParamBaseWaveData>(paramGroups);
        }

        #endregion

        #region 修改波形库

        /// <summary>
        ///     修改相应数据
        /// </summary>
        private void UpdateWaveLib()
        {
            // Logs an error and writes nothing when the selection is missing or is not a timing
            // group.
            if (selectedItem == null || !(selectedItem is ParamTimingGroup))
            {
                LoggingService.LogToShow("请确认选中参数。", InformationType.Error, InformationDisplayMode.Detail);
            }
            else
            {
                var ucWaveSet = ucTimingGroup.ParamUpdateProperties;
                DBTimingLibOperation.Dbo.UpdateTimingGroupInfo(ucWaveSet);
                // Copies the saved name onto the selected in-memory node so it matches the
                // database without a reload.
                selectedItem.DesName = ucWaveSet.DesName;
            }
        }

        #endregion

        #region 其他控制

        /// <summary>
        ///     关闭窗体
        /// </summary>
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            // Closes the window without saving; edits not yet saved are discarded.
            Close();
        }

        #endregion
    }
}
