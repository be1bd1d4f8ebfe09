/*
 * Runs the database layer end to end against the temporary directory from TestEnvironment. One
 * test takes a timing plan through add, read, update and delete. Another reads the waves the
 * libraries ship with (radar, communication, navigation, pulse flow) in simple and detailed form.
 * It also checks that a zero-byte database file is rebuilt. Both tests share the static directory
 * setting, so they depend on the tests running one at a time.
 */
using System;
using System.IO;
using System.Linq;
using SimDb_Timing;
using SqlDB_Wave;
using Xunit;

namespace SimUI.Tests
{
    public class WaveAndTimingDbTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test passes through Init before it
        /// uses any database.
        /// </summary>
        public WaveAndTimingDbTests()
        {
            TestEnvironment.Init();
        }

        [Fact]
        public void PlanEditorAddsReadsUpdatesAndDeletesAPlan()
        {
            //新增：与“新增”按钮相同，一个默认雷达波形的阶段
            ParamWaveGroup radar = DBWaveLibOperation.Dbo.GetAllWaveGroupsInfo()[0];
            ParamTimingGroup plan = new ParamTimingGroup { DesName = "训练方案1" };
            // plan.ID is already set right after construction, so the stage can point at its plan
            // before the plan is saved.
            plan.PTimingDataList.Add(new ParamTimingDataItem { TimingGroupId = plan.ID, WaveId = radar.ID, WaveConfigType = EnumWaveConfigType.雷达数据库 });
            DBTimingLibOperation.Dbo.AddTimingGroupInfo(plan);

            ParamTimingGroup read = DBTimingLibOperation.Dbo.GetTimingGroupAllInfosById(plan.ID);
            Assert.Equal("训练方案1", read.DesName);
            // Assert.Single fails unless exactly one stage was stored, and it returns that stage
            // so its WaveId can be compared.
            Assert.Equal(radar.ID, Assert.Single(read.PTimingDataList).WaveId);
            // ValidCount follows the number of stored stages: 1 here, and 2 after the update adds
            // a second stage.
            Assert.Equal(1, read.ValidCount);
            Assert.Contains(DBTimingLibOperation.Dbo.GetAllTimingGroupsInfo(), g => g.ID == plan.ID && g.DesName == "训练方案1");

            //编辑：名称、创建人、时间、搜索模式，新阶段插在最前
            ParamTongXinWave tongXin = DBTongXinLibOperation.Dbo.GetAllWaveGroupsSimpleInfo()[1];
            read.DesName = "训练方案A";
            read.Creator = "张三";
            read.CreateTime = new DateTime(2026, 1, 2, 3, 4, 5);
            read.ESearchMode = EnumSearchMode.OneWay;
            read.PTimingDataList[0].RangeStart = "100";
            read.PTimingDataList[0].RangeStop = "200";
            // The stage goes in at index 0, ahead of the radar stage that was saved first, so the
            // expected order below shows that the update stores list order. TimingGroupId is left
            // unset on this stage.
            read.PTimingDataList.Insert(0, new ParamTimingDataItem { WaveConfigType = EnumWaveConfigType.通信数据库, WaveId = tongXin.ID, RangeStart = "0", RangeStop = "100", AttenMax = "5" });
            DBTimingLibOperation.Dbo.UpdateTimingGroupInfo(read);

            ParamTimingGroup updated = DBTimingLibOperation.Dbo.GetTimingGroupAllInfosById(plan.ID);
            Assert.Equal("训练方案A", updated.DesName);
            Assert.Equal("张三", updated.Creator);
            Assert.Equal(new DateTime(2026, 1, 2, 3, 4, 5), updated.CreateTime);
            Assert.Equal(EnumSearchMode.OneWay, updated.ESearchMode);
            Assert.Equal(new[] { EnumWaveConfigType.通信数据库, EnumWaveConfigType.雷达数据库 }, updated.PTimingDataList.Select(s => s.WaveConfigType));
            Assert.Equal(new[] { "0", "100" }, updated.PTimingDataList.Select(s => s.RangeStart));
            // The radar stage never set AttenMax, so it reads back as null, not as an empty
            // string.
            Assert.Equal(new[] { "5", null }, updated.PTimingDataList.Select(s => s.AttenMax));
            Assert.Equal(tongXin.ID, updated.PTimingDataList[0].WaveId);
            Assert.Equal(2, updated.ValidCount);

            //删除：方案与阶段都不在了，按ID查询得到无阶段的方案
            DBTimingLibOperation.Dbo.DeleteTimingGroupInfo(plan.ID);
            Assert.DoesNotContain(DBTimingLibOperation.Dbo.GetAllTimingGroupsInfo(), g => g.ID == plan.ID);
            // Looking up a deleted ID still returns a plan object, with no stages and a null name.
            // Wave lookup returns null in the same case.
            ParamTimingGroup unknown = DBTimingLibOperation.Dbo.GetTimingGroupAllInfosById(plan.ID);
            Assert.Empty(unknown.PTimingDataList);
            Assert.Null(unknown.DesName);
        }

        [Fact]
        public void ShippedWavesOfEachKindReadInSimpleAndDetailedForms()
        {
            //雷达：脉内、载频、重频
            Assert.Equal(3, DBWaveLibOperation.Dbo.GetAllWaveGroupsInfo().Count);
            ParamWaveGroup radar = DBWaveLibOperation.Dbo.GetWaveGroupsInfoByWavegroupId(DBWaveLibOperation.Dbo.GetAllWaveGroupsInfo()[1].ID);
            Assert.Equal("线性调频捷变雷达", radar.DesName);
            Assert.Equal(2, radar.PWaveDataList.Count);
            ParamWaveDataItem first = radar.PWaveDataList[0];
            Assert.Equal(EnumPulseType.LFM, first.PPulseInfo.EPulseType);
            Assert.Equal(10, first.PPulseInfo.BandWidth);
            Assert.Equal(EnumCarrerFreqType.Jitter, first.PCarrierInfo.ECarrierFreqType);
            // Frequency bounds are stored as strings. Comparing them as tuples checks min and max
            // in a single assertion.
            Assert.Equal(("9000", "9600"), (first.PCarrierInfo.PChangeFreq.MinData, first.PCarrierInfo.PChangeFreq.MaxData));
            Assert.Equal(EnumRepeatFreqType.JitterChangeCycle, first.PRepeatInfo.ERepeatFreqType);
            Assert.Equal(("800", "1200"), (first.PRepeatInfo.PChangeFreq.MinData, first.PRepeatInfo.PChangeFreq.MaxData));
            Assert.Equal(EnumCarrerFreqType.Sin, radar.PWaveDataList[1].PCarrierInfo.ECarrierFreqType);
            // The third radar group's first item uses explicit frequency lists instead of min/max
            // bounds.
            ParamWaveDataItem table = DBWaveLibOperation.Dbo.GetWaveGroupsInfoByWavegroupId(DBWaveLibOperation.Dbo.GetAllWaveGroupsInfo()[2].ID).PWaveDataList[0];
            Assert.Equal(new[] { 9100f, 9300f, 9250f, 9500f }, table.PCarrierInfo.PFreqList);
            Assert.Equal(new[] { 900f, 1100f, 1000f }, table.PRepeatInfo.PFreqList);

            //通信：模拟调制、数字调制
            var tongXin = DBTongXinLibOperation.Dbo.GetAllWaveGroupsSimpleInfo().Select(w => DBTongXinLibOperation.Dbo.GetWaveGroupDetailedInfoByWavegroupId(w.ID)).ToList();
            Assert.Equal((EnumTxSignalType.AMD, 251.5f), (tongXin[0].ESignalType, tongXin[0].PAM.Freq));
            Assert.Equal((EnumTxSignalType.DGZ, 969f, 15f), (tongXin[1].ESignalType, tongXin[1].PDM.Freq, tongXin[1].PDM.Atten));

            //导航：塔康信标、塔康询问
            var daoHang = DBDaoHangLibOperation.Dbo.GetAllWaveGroupsSimpleInfo().Select(w => DBDaoHangLibOperation.Dbo.GetWaveGroupDetailedInfoByWavegroupId(w.ID)).ToList();
            Assert.Equal((EDaoHangType.Tacan, 1025f), (daoHang[0].ESignalType, daoHang[0].PTaCan.Freq));
            Assert.Equal((EDaoHangType.TacanInquiry, 1150f), (daoHang[1].ESignalType, daoHang[1].PLink16.Freq));

            //脉冲流
            ParamPulseFlowWave pulseFlow = Assert.Single(DBPulseFlowLibOperation.Dbo.GetAllWaveGroupsSimpleInfo());
            Assert.Equal("多雷达交错脉冲流", DBPulseFlowLibOperation.Dbo.GetWaveGroupDetailedInfoByWavegroupId(pulseFlow.ID).DesName);
            // An unknown wave ID returns null instead of an empty group.
            Assert.Null(DBWaveLibOperation.Dbo.GetWaveGroupsInfoByWavegroupId(Guid.NewGuid()));

            //上次建库失败留下的空文件：再次打开时建库
            string shippedDirectory = SqliteHelper.DbDirectory;
            SqliteHelper.DbDirectory = Directory.CreateTempSubdirectory("SimUI").FullName;
            try
            {
                // A zero-byte file with the database name stands for a file left behind by a
                // failed build. The read that follows must build the database again and find the 3
                // radar groups.
                File.WriteAllBytes(Path.Combine(SqliteHelper.DbDirectory, SqliteHelper.DbFileName), new byte[0]);
                Assert.Equal(3, DBWaveLibOperation.Dbo.GetAllWaveGroupsInfo().Count);
            }
            finally
            {
                SqliteHelper.DbDirectory = shippedDirectory;
            }
        }
    }
}
