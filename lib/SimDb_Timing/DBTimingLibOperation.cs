/*
 * Stores training plans in SQLite, with one TimingGroup row per plan and TimingDataItem rows for
 * its ordered stages, all reached through the shared Dbo instance. Reads return groups in row
 * order. A lookup by ID also loads the plan's stages, sorted by their stored position. Every write
 * runs inside Write, so adding, rewriting or deleting a plan commits the group row and its stages
 * together or not at all.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Microsoft.Data.Sqlite;
using SqlDB_Wave;

namespace SimDb_Timing
{
    /// <summary>
    /// 训练方案库（与波形库同一数据库文件）
    /// </summary>
    public class DBTimingLibOperation
    {
        public static DBTimingLibOperation Dbo { get; } = new DBTimingLibOperation();

        /// <summary>
        /// ReadGroup reads Creator, CreateTime and SearchMode by positions 2 to 4, so this column
        /// order must stay as it is.
        /// </summary>
        private const string SelectGroup = "SELECT ID, DesName, Creator, CreateTime, SearchMode FROM TimingGroup";

        public List<ParamTimingGroup> GetAllTimingGroupsInfo()
        {
            // Groups come back without their stages: PTimingDataList stays empty and ValidCount
            // stays 0.
            return SqliteHelper.Query(SelectGroup + " ORDER BY rowid", ReadGroup);
        }

        /// <summary>
        /// 训练方案及其按序的阶段；未知ID返回无阶段的方案
        /// </summary>
        public ParamTimingGroup GetTimingGroupAllInfosById(Guid id)
        {
            // An unknown ID yields a fresh ParamTimingGroup with a new random ID, no stages and
            // search mode 0. For a channel whose ID matches nothing, QueuePerform therefore sends
            // mode 0 and zero stages.
            ParamTimingGroup group = SqliteHelper.Query(SelectGroup + " WHERE ID = @p0", ReadGroup, id).FirstOrDefault();
            if (group == null)
            {
                return new ParamTimingGroup();
            }

            const string sql = "SELECT ID, WaveConfigType, WaveID, TimeStart, TimeStop, RangeStart, RangeStop, AttenMax " +
                               "FROM TimingDataItem WHERE TimingGroupID = @p0 ORDER BY ItemIndex";
            // TimingGroupId comes from the argument, not from a column. The GUID columns are
            // parsed with Guid.Parse, so a malformed stored ID throws.
            group.PTimingDataList = new ObservableCollection<ParamTimingDataItem>(SqliteHelper.Query(sql, reader => new ParamTimingDataItem
            {
                ID = Guid.Parse(reader.GetString(0)),
                TimingGroupId = id,
                WaveConfigType = (EnumWaveConfigType)reader.GetInt32(1),
                WaveId = Guid.Parse(reader.GetString(2)),
                TimeStart = SqliteHelper.GetText(reader, 3),
                TimeStop = SqliteHelper.GetText(reader, 4),
                RangeStart = SqliteHelper.GetText(reader, 5),
                RangeStop = SqliteHelper.GetText(reader, 6),
                AttenMax = SqliteHelper.GetText(reader, 7)
            }, id));
            // ValidCount is set only here; later edits to the list do not change it.
            group.ValidCount = group.PTimingDataList.Count;
            return group;
        }

        public void AddTimingGroupInfo(ParamTimingGroup group)
        {
            Write(conn =>
            {
                // Values bind in order, so @p0 takes the first value. The group row goes in before
                // its stages, in the same transaction.
                SqliteHelper.Execute(conn, "INSERT INTO TimingGroup (ID, DesName, Creator, CreateTime, SearchMode) VALUES (@p0, @p1, @p2, @p3, @p4)",
                    group.ID, group.DesName, group.Creator, group.CreateTime, (int)group.ESearchMode);
                InsertStages(conn, group);
            });
        }

        /// <summary>
        /// 更新方案信息，阶段按编辑后的顺序重写
        /// </summary>
        public void UpdateTimingGroupInfo(ParamTimingGroup group)
        {
            Write(conn =>
            {
                SqliteHelper.Execute(conn, "UPDATE TimingGroup SET DesName = @p1, Creator = @p2, CreateTime = @p3, SearchMode = @p4 WHERE ID = @p0",
                    group.ID, group.DesName, group.Creator, group.CreateTime, (int)group.ESearchMode);
                // All old stages are removed and the current list is reinserted. Stages deleted in
                // the editor disappear, and the rest are renumbered from 0 in their new order.
                SqliteHelper.Execute(conn, "DELETE FROM TimingDataItem WHERE TimingGroupID = @p0", group.ID);
                InsertStages(conn, group);
            });
        }

        public void DeleteTimingGroupInfo(Guid id)
        {
            Write(conn =>
            {
                // Stages are deleted before the group, in one transaction. An unknown ID deletes
                // nothing.
                SqliteHelper.Execute(conn, "DELETE FROM TimingDataItem WHERE TimingGroupID = @p0", id);
                SqliteHelper.Execute(conn, "DELETE FROM TimingGroup WHERE ID = @p0", id);
            });
        }

        private static ParamTimingGroup ReadGroup(SqliteDataReader reader)
        {
            ParamTimingGroup group = SqliteHelper.ReadBase<ParamTimingGroup>(reader);
            group.Creator = SqliteHelper.GetText(reader, 2);
            // A NULL creation time stays null instead of making GetDateTime throw.
            group.CreateTime = reader.IsDBNull(3) ? (DateTime?)null : reader.GetDateTime(3);
            group.ESearchMode = (EnumSearchMode)reader.GetInt32(4);
            return group;
        }

        private static void InsertStages(SqliteConnection conn, ParamTimingGroup group)
        {
            for (int i = 0; i < group.PTimingDataList.Count; i++)
            {
                ParamTimingDataItem item = group.PTimingDataList[i];
                // There is no column list, so the ten values must match the table's column order.
                // The position i is written with each stage, which keeps the edited order.
                SqliteHelper.Execute(conn, "INSERT INTO TimingDataItem VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9)",
                    item.ID, group.ID, i, (int)item.WaveConfigType, item.WaveId,
                    item.TimeStart, item.TimeStop, item.RangeStart, item.RangeStop, item.AttenMax);
            }
        }

        /// <summary>
        /// 在一个事务中写入
        /// </summary>
        private static void Write(Action<SqliteConnection> action)
        {
            using (SqliteConnection conn = SqliteHelper.OpenConnection())
            using (SqliteTransaction transaction = conn.BeginTransaction())
            {
                // If action throws, Commit is skipped, and disposing the transaction rolls back
                // everything the action wrote.
                action(conn);
                transaction.Commit();
            }
        }
    }
}
