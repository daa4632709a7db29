/*
 * Wraps one SqlSugar client set up for MySQL and offers generic query, delete, insert and update
 * helpers for any entity type. Each helper returns the affected row count, or a task that yields
 * it. A subclass passes a ReadConfigUtil to InitData, which stores it and builds Db from its
 * connection string. Every helper reads Db, so InitData must run before any of them, or Db is
 * still null. The client auto-closes its connection, so each call opens and releases its own
 * connection.
 */
using LANVAFEN.Service.Common.ReadXML;
using SqlSugar;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace LANVAFEN.Service.Dao
{
    /// <summary>
    ///     数据库管理实现类
    /// </summary>
    public class DataManagerImp
    {
        /// <summary>
        /// Shared with subclasses, which run their own queries on it; only GetSqlSugarClient
        /// assigns it.
        /// </summary>
        protected SqlSugarClient Db;
        private ReadConfigUtil _config;

        /// <summary>
        /// A subclass constructor must call this once. The config is stored first because
        /// GetSqlSugarClient reads its ConnStr.
        /// </summary>
        protected void InitData(ReadConfigUtil config)
        {
            _config = config;
            GetSqlSugarClient();
        }

        private void GetSqlSugarClient()
        {
            // InitKeyType.Attribute takes primary keys from the entity attributes. The
            // delete-by-entity, delete-by-id and update helpers rely on those keys to find rows.
            Db = new SqlSugarClient(new ConnectionConfig
            {
                ConnectionString = _config.ConnStr,
                DbType = DbType.MySql,
                IsAutoCloseConnection = true,
                InitKeyType = InitKeyType.Attribute
            });
        }

        #region 查询

        /// <summary>
        ///     查询
        /// </summary>
        /// <returns></returns>
        public IEnumerable<T> Query<T>() where T : class
        {
            // Loads the whole table into memory, with no filter or ordering.
            return Db.Queryable<T>().ToList();
        }

        #endregion

        #region 删除

        /// <summary>
        /// The delegate is invoked once, here, to produce the entity whose key selects the row to
        /// delete.
        /// </summary>
        public int Delete<T>(Func<T> func) where T : class, new()
        {
            return Db.Deleteable<T>().Where(func()).ExecuteCommand();
        }

        public int Delete<T>(T t) where T : class, new()
        {
            return Db.Deleteable<T>().Where(t).ExecuteCommand();
        }

        public int Delete<T>(List<T> lists) where T : class, new()
        {
            return Db.Deleteable<T>().Where(lists).ExecuteCommand();
        }

        /// <summary>
        /// In matches id against the entity's primary key, so the count is 0 when no row has that
        /// key.
        /// </summary>
        public int Delete<T>(int id) where T : class, new()
        {
            return Db.Deleteable<T>().In(id).ExecuteCommand();
        }

        #endregion

        #region 异步删除

        public Task<int> DeleteAsync<T>(Func<T> func) where T : class, new()
        {
            return Db.Deleteable<T>().Where(func()).ExecuteCommandAsync();
        }

        public Task<int> DeleteAsync<T>(T t) where T : class, new()
        {
            return Db.Deleteable<T>().Where(t).ExecuteCommandAsync();
        }

        public Task<int> DeleteAsync<T>(List<T> lists) where T : class, new()
        {
            return Db.Deleteable<T>().Where(lists).ExecuteCommandAsync();
        }

        public Task<int> DeleteAsync<T>(int id) where T : class, new()
        {
            return Db.Deleteable<T>().In(id).ExecuteCommandAsync();
        }

        #endregion

        #region 插入

        public int Insert<T>(T t) where T : class, new()
        {
            return Db.Insertable(t).ExecuteCommand();
        }

        public int Insert<T>(List<T> t) where T : class, new()
        {
            return Db.Insertable(t).ExecuteCommand();
        }

        #endregion

        #region 异步插入

        public Task<int> InsertAsync<T>(T t) where T : class, new()
        {
            return Db.Insertable(t).ExecuteCommandAsync();
        }

        #endregion

        #region 更新

        public int Update<T>(T t) where T : class, new()
        {
            return Db.Updateable(t).ExecuteCommand();
        }

        public int Update<T>(List<T> lists) where T : class, new()
        {
            return Db.Updateable(lists).ExecuteCommand();
        }

        /// <summary>
        /// When isUpdateParams is true, only the named columns are written; when false, every
        /// column except them is written. For example, columns {"Status"} with false updates all
        /// columns but Status.
        /// </summary>
        public int Update<T>(T t, bool isUpdateParams, params string[] columns) where T : class, new()
        {
            return isUpdateParams
                ? Db.Updateable(t).UpdateColumns(columns).ExecuteCommand()
                : Db.Updateable(t).IgnoreColumns(columns).ExecuteCommand();
        }

        public Task<int> UpdateAsycn<T>(T t) where T : class, new()
        {
            return Db.Updateable(t).ExecuteCommandAsync();
        }

        public Task<int> UpdateAsycn<T>(List<T> lists) where T : class, new()
        {
            return Db.Updateable(lists).ExecuteCommandAsync();
        }

        /// <summary>
        /// Chooses columns the same way as the synchronous overload, but returns a task that yields
        /// the affected row count.
        /// </summary>
        public Task<int> UpdateAsycn<T>(T t, bool isUpdateParams, params string[] columns) where T : class, new()
        {
            return isUpdateParams
                ? Db.Updateable(t).UpdateColumns(columns).ExecuteCommandAsync()
                : Db.Updateable(t).IgnoreColumns(columns).ExecuteCommandAsync();
        }

        #endregion
    }
}
