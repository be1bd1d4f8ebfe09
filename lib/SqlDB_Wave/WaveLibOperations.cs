/*
 * Reads the radar, communication, navigation and pulse-flow wave libraries from SQLite through
 * SqliteHelper, each class through a shared Dbo instance. Every list query reads only the ID and
 * DesName columns in rowid order and maps them with SqliteHelper.ReadBase. The radar lookup by ID
 * reads the group row and then, in a second query, its items in ItemIndex order, mapping each
 * column by position. The communication and navigation lookups go through
 * SqliteHelper.QuerySignalWave with a callback that sets the signal type and puts the frequency or
 * attenuation value into one of two fields.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Microsoft.Data.Sqlite;

namespace SqlDB_Wave
{
    /// <summary>
    /// 雷达波形库
    /// </summary>
    public class DBWaveLibOperation
    {
        /// <summary>
        /// Shared instance; the class holds no fields, so every call depends only on its arguments
        /// and the database.
        /// </summary>
        public static DBWaveLibOperation Dbo { get; } = new DBWaveLibOperation();

        public List<ParamWaveGroup> GetAllWaveGroupsInfo()
        {
            // Only the ID and name are read, so no wave items are loaded here; use
            // GetWaveGroupsInfoByWavegroupId to get them.
            return SqliteHelper.Query("SELECT ID, DesName FROM RadarWaveGroup ORDER BY rowid", SqliteHelper.ReadBase<ParamWaveGroup>);
        }

        public ParamWaveGroup GetWaveGroupsInfoByWavegroupId(Guid id)
        {
            // The id is bound to @p0, and FirstOrDefault gives null when no row has that ID.
            ParamWaveGroup group = SqliteHelper.Query("SELECT ID, DesName FROM RadarWaveGroup WHERE ID = @p0", SqliteHelper.ReadBase<ParamWaveGroup>, id).FirstOrDefault();
            // An unknown id returns null and skips the item query, so callers must check for null.
            if (group != null)
            {
                // The column order must match the ordinals 0 to 12 read in ReadWaveDataItem;
                // reordering the columns here would put values into the wrong fields.
                const string sql = "SELECT PulseType, BandWidth, PulseWidth, CarrierType, CarrierFix, CarrierMin, CarrierMax, CarrierList, " +
                                   "RepeatType, RepeatFix, RepeatMin, RepeatMax, RepeatList FROM RadarWaveItem WHERE GroupID = @p0 ORDER BY ItemIndex";
                foreach (ParamWaveDataItem item in SqliteHelper.Query(sql, ReadWaveDataItem, id))
                {
                    group.PWaveDataList.Add(item);
                }
            }
            return group;
        }

        /// <summary>
        /// Maps one RadarWaveItem row by column position; it assumes a new ParamWaveDataItem
        /// already holds non-null PPulseInfo, PCarrierInfo and PRepeatInfo objects.
        /// </summary>
        private static ParamWaveDataItem ReadWaveDataItem(SqliteDataReader reader)
        {
            ParamWaveDataItem item = new ParamWaveDataItem();
            // An integer with no matching enum member is cast without an exception.
            item.PPulseInfo.EPulseType = (EnumPulseType)reader.GetInt32(0);
            item.PPulseInfo.BandWidth = reader.GetFloat(1);
            item.PPulseInfo.PulseWidth = reader.GetFloat(2);

            //载频：变化范围与正弦范围共用最小、最大值两列
            item.PCarrierInfo.ECarrierFreqType = (EnumCarrerFreqType)reader.GetInt32(3);
            item.PCarrierInfo.FixFreq = SqliteHelper.GetText(reader, 4);
            item.PCarrierInfo.PChangeFreq = new ParamChangeData { MinData = SqliteHelper.GetText(reader, 5), MaxData = SqliteHelper.GetText(reader, 6) };
            // The sine range is assigned from the change range, so both are read from columns 5
            // and 6.
            item.PCarrierInfo.PSinData = item.PCarrierInfo.PChangeFreq;
            // The frequency list is stored in one text column as comma-separated numbers.
            item.PCarrierInfo.PFreqList = ToFreqList(SqliteHelper.GetText(reader, 7));

            item.PRepeatInfo.ERepeatFreqType = (EnumRepeatFreqType)reader.GetInt32(8);
            item.PRepeatInfo.FixFreq = SqliteHelper.GetText(reader, 9);
            item.PRepeatInfo.PChangeFreq = new ParamChangeData { MinData = SqliteHelper.GetText(reader, 10), MaxData = SqliteHelper.GetText(reader, 11) };
            // Unlike the carrier, no sine range is set for the repeat frequency.
            item.PRepeatInfo.PFreqList = ToFreqList(SqliteHelper.GetText(reader, 12));
            return item;
        }

        /// <summary>
        /// 频率表以逗号分隔保存
        /// </summary>
        private static List<float> ToFreqList(string text)
        {
            // Null or "" gives an empty list. Otherwise each comma-separated part is parsed with
            // the invariant culture, so "1.5,2.25" gives [1.5, 2.25] in any locale; an empty part,
            // as in "1,,2", makes float.Parse throw FormatException.
            return string.IsNullOrEmpty(text) ? new List<float>() : text.Split(',').Select(f => float.Parse(f, CultureInfo.InvariantCulture)).ToList();
        }
    }

    /// <summary>
    /// 通信波形库
    /// </summary>
    public class DBTongXinLibOperation
    {
        public static DBTongXinLibOperation Dbo { get; } = new DBTongXinLibOperation();

        public List<ParamTongXinWave> GetAllWaveGroupsSimpleInfo()
        {
            return SqliteHelper.Query("SELECT ID, DesName FROM TongXinWave ORDER BY rowid", SqliteHelper.ReadBase<ParamTongXinWave>);
        }

        public ParamTongXinWave GetWaveGroupDetailedInfoByWavegroupId(Guid id)
        {
            return SqliteHelper.QuerySignalWave<ParamTongXinWave>("TongXinWave", id, (wave, signalType, freqAtten) =>
            {
                wave.ESignalType = (EnumTxSignalType)signalType;
                // Only AMD stores the value in PAM; every other signal type stores it in PDM.
                if (wave.ESignalType == EnumTxSignalType.AMD) wave.PAM = freqAtten;
                else wave.PDM = freqAtten;
            });
        }
    }

    /// <summary>
    /// 导航波形库
    /// </summary>
    public class DBDaoHangLibOperation
    {
        public static DBDaoHangLibOperation Dbo { get; } = new DBDaoHangLibOperation();

        public List<ParamDaoHangWave> GetAllWaveGroupsSimpleInfo()
        {
            return SqliteHelper.Query("SELECT ID, DesName FROM DaoHangWave ORDER BY rowid", SqliteHelper.ReadBase<ParamDaoHangWave>);
        }

        public ParamDaoHangWave GetWaveGroupDetailedInfoByWavegroupId(Guid id)
        {
            return SqliteHelper.QuerySignalWave<ParamDaoHangWave>("DaoHangWave", id, (wave, signalType, freqAtten) =>
            {
                wave.ESignalType = (EDaoHangType)signalType;
                // Only Tacan stores the value in PTaCan; every other navigation type stores it in
                // PLink16.
                if (wave.ESignalType == EDaoHangType.Tacan) wave.PTaCan = freqAtten;
                else wave.PLink16 = freqAtten;
            });
        }
    }

    /// <summary>
    /// 脉冲流波形库
    /// </summary>
    public class DBPulseFlowLibOperation
    {
        public static DBPulseFlowLibOperation Dbo { get; } = new DBPulseFlowLibOperation();

        public List<ParamPulseFlowWave> GetAllWaveGroupsSimpleInfo()
        {
            return SqliteHelper.Query("SELECT ID, DesName FROM PulseFlowWave ORDER BY rowid", SqliteHelper.ReadBase<ParamPulseFlowWave>);
        }

        public ParamPulseFlowWave GetWaveGroupDetailedInfoByWavegroupId(Guid id)
        {
            // Only ID and DesName are read, so the result holds no more than a list entry, or null
            // for an unknown id.
            return SqliteHelper.Query("SELECT ID, DesName FROM PulseFlowWave WHERE ID = @p0", SqliteHelper.ReadBase<ParamPulseFlowWave>, id).FirstOrDefault();
        }
    }
}
