// Stand-in for SqlSugar (not served by NuGet here), with only the members the Dao calls. It works
// against MariaDB through MySqlConnector and Dapper: raw WHERE fragments go into the SQL with their
// @parameters; lambda conditions, ordering and grouping are applied to the loaded rows in call order.
// Tables come from [Table] or the class name, columns from the properties, keys from [Key].
using Dapper;
using MySqlConnector;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading.Tasks;

namespace SqlSugar
{
    public enum DbType { MySql }

    public enum InitKeyType { Attribute }

    public enum OrderByType { Asc, Desc }

    /// <summary>
    /// DbType, IsAutoCloseConnection and InitKeyType are stored but never read: every command here
    /// opens and disposes its own MySqlConnection. SqlSugar, by contrast, keeps one connection open
    /// when IsAutoCloseConnection is false.
    /// </summary>
    public class ConnectionConfig
    {
        public string ConnectionString { get; set; }
        public DbType DbType { get; set; }
        public bool IsAutoCloseConnection { get; set; }
        public InitKeyType InitKeyType { get; set; }
    }

    public class SqlSugarClient
    {
        private readonly ConnectionConfig _config;

        public SqlSugarClient(ConnectionConfig config) { _config = config; }

        internal MySqlConnection Open()
        {
            var connection = new MySqlConnection(_config.ConnectionString);
            connection.Open();
            return connection;
        }

        public SugarQueryable<T> Queryable<T>() => new SugarQueryable<T>(this);
        public SugarDeleteable<T> Deleteable<T>() where T : class, new() => new SugarDeleteable<T>(this);
        public SugarInsertable<T> Insertable<T>(T entity) where T : class, new() => new SugarInsertable<T>(this, new List<T> { entity });
        public SugarInsertable<T> Insertable<T>(List<T> entities) where T : class, new() => new SugarInsertable<T>(this, entities);
        public SugarUpdateable<T> Updateable<T>(T entity) where T : class, new() => new SugarUpdateable<T>(this, new List<T> { entity });
        public SugarUpdateable<T> Updateable<T>(List<T> entities) where T : class, new() => new SugarUpdateable<T>(this, entities);
    }

    internal static class EntityMap
    {
        public static string Table(Type type) => "`" + (type.GetCustomAttribute<TableAttribute>()?.Name ?? type.Name) + "`";

        public static PropertyInfo Key(Type type) =>
            type.GetProperties().FirstOrDefault(p => p.GetCustomAttribute<KeyAttribute>() != null)
            ?? throw new InvalidOperationException(type.Name + " has no [Key]");

        public static IEnumerable<PropertyInfo> Columns(Type type) =>
            type.GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0 && IsScalar(p.PropertyType));

        private static bool IsScalar(Type t)
        {
            t = Nullable.GetUnderlyingType(t) ?? t;
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal) || t == typeof(DateTime);
        }

        public static object Value(PropertyInfo p, object entity)
        {
            var value = p.GetValue(entity);
            return value is Enum ? Convert.ToInt32(value) : value;
        }

        public static DynamicParameters Parameters(IEnumerable<PropertyInfo> columns, object entity)
        {
            var parameters = new DynamicParameters();
            foreach (var p in columns) parameters.Add(p.Name, Value(p, entity));
            return parameters;
        }
    }

    public class SugarQueryable<T>
    {
        private readonly SqlSugarClient _client;
        private readonly List<string> _conditions = new List<string>();
        private readonly DynamicParameters _parameters = new DynamicParameters();
        private readonly List<Func<IEnumerable<T>, IEnumerable<T>>> _steps = new List<Func<IEnumerable<T>, IEnumerable<T>>>();

        internal SugarQueryable(SqlSugarClient client) { _client = client; }

        public SugarQueryable<T> Where(Expression<Func<T, bool>> predicate)
        {
            var func = ((Expression<Func<T, bool>>)new NullSafe().Visit(predicate)).Compile();
            _steps.Add(rows => rows.Where(func));
            return this;
        }

        public SugarQueryable<T> Where(string sql, object parameters = null)
        {
            _conditions.Add("(" + sql + ")");
            if (parameters != null) _parameters.AddDynamicParams(parameters);
            return this;
        }

        public SugarQueryable<T> WhereIF(bool isWhere, Expression<Func<T, bool>> predicate) => isWhere ? Where(predicate) : this;

        public SugarQueryable<T> WhereIF(bool isWhere, string sql, object parameters = null) => isWhere ? Where(sql, parameters) : this;

        public SugarQueryable<T> OrderBy(Expression<Func<T, object>> key, OrderByType type = OrderByType.Asc)
        {
            var func = key.Compile();
            _steps.Add(rows => type == OrderByType.Desc ? rows.OrderByDescending(func) : rows.OrderBy(func));
            return this;
        }

        /// <summary>
        /// Keeps the first loaded row of each key, unlike SqlSugar, which sends GROUP BY to the
        /// database.
        /// </summary>
        public SugarQueryable<T> GroupBy(Expression<Func<T, object>> key)
        {
            var func = key.Compile();
            _steps.Add(rows => rows.GroupBy(func).Select(group => group.First()));
            return this;
        }

        /// <summary>
        /// Returns the same object, unlike SqlSugar, which returns an independent copy; conditions
        /// added to the clone also change the original.
        /// </summary>
        public SugarQueryable<T> Clone() => this;

        public List<T> ToList()
        {
            var sql = "SELECT * FROM " + EntityMap.Table(typeof(T)) + (_conditions.Any() ? " WHERE " + string.Join(" AND ", _conditions) : string.Empty);
            IEnumerable<T> rows;
            using (var connection = _client.Open())
            {
                rows = connection.Query<T>(sql, _parameters).ToList();
            }
            return _steps.Aggregate(rows, (current, step) => step(current)).ToList();
        }

        public T First() => ToList().FirstOrDefault();
        public T First(Expression<Func<T, bool>> predicate) => Where(predicate).First();
        public bool Any() => ToList().Any();
        public bool Any(Expression<Func<T, bool>> predicate) => Where(predicate).Any();
        /// <summary>
        /// Any and Count load every matching row instead of asking the database for a count as
        /// SqlSugar does, though the results match.
        /// </summary>
        public int Count() => ToList().Count;
    }

    /// <summary>
    /// A method called on a null column value gives its default, as NULL compares false in SQL.
    /// </summary>
    internal class NullSafe : ExpressionVisitor
    {
        protected override Expression VisitMethodCall(MethodCallExpression node)
        {
            var call = (MethodCallExpression)base.VisitMethodCall(node);
            if (call.Object == null || call.Object.Type.IsValueType) return call;
            return Expression.Condition(Expression.Equal(call.Object, Expression.Constant(null, call.Object.Type)), Expression.Default(call.Type), call);
        }
    }

    public class SugarDeleteable<T> where T : class, new()
    {
        private readonly SqlSugarClient _client;
        private readonly List<object> _keys = new List<object>();
        private readonly PropertyInfo _key = EntityMap.Key(typeof(T));

        internal SugarDeleteable(SqlSugarClient client) { _client = client; }

        public SugarDeleteable<T> Where(T entity) => Where(new List<T> { entity });

        public SugarDeleteable<T> Where(List<T> entities)
        {
            _keys.AddRange(entities.Where(e => e != null).Select(e => _key.GetValue(e)));
            return this;
        }

        /// <summary>
        /// Loads the matching rows and deletes them by key, unlike SqlSugar, which sends the
        /// condition in the DELETE itself.
        /// </summary>
        public SugarDeleteable<T> Where(Expression<Func<T, bool>> predicate) => Where(_client.Queryable<T>().Where(predicate).ToList());

        public SugarDeleteable<T> In(int id)
        {
            _keys.Add(id);
            return this;
        }

        public int ExecuteCommand()
        {
            if (!_keys.Any()) return 0;
            using (var connection = _client.Open())
            {
                return connection.Execute($"DELETE FROM {EntityMap.Table(typeof(T))} WHERE `{_key.Name}` IN @keys", new { keys = _keys });
            }
        }

        public Task<int> ExecuteCommandAsync() => Task.Run(() => ExecuteCommand());
    }

    public class SugarInsertable<T> where T : class, new()
    {
        private readonly SqlSugarClient _client;
        private readonly List<T> _entities;

        internal SugarInsertable(SqlSugarClient client, List<T> entities) { _client = client; _entities = entities; }

        public int ExecuteCommand()
        {
            var key = typeof(T).GetProperties().FirstOrDefault(p => p.GetCustomAttribute<KeyAttribute>() != null);
            int count = 0;
            using (var connection = _client.Open())
            {
                foreach (var entity in _entities)
                {
                    // A [Key] int of 0 is left to AUTO_INCREMENT.
                    var columns = EntityMap.Columns(typeof(T)).Where(p => !(p == key && p.PropertyType == typeof(int) && (int)p.GetValue(entity) == 0)).ToList();
                    var sql = $"INSERT INTO {EntityMap.Table(typeof(T))} ({string.Join(",", columns.Select(p => "`" + p.Name + "`"))}) VALUES ({string.Join(",", columns.Select(p => "@" + p.Name))})";
                    count += connection.Execute(sql, EntityMap.Parameters(columns, entity));
                }
            }
            return count;
        }

        public Task<int> ExecuteCommandAsync() => Task.Run(() => ExecuteCommand());
    }

    public class SugarUpdateable<T> where T : class, new()
    {
        private readonly SqlSugarClient _client;
        private readonly List<T> _entities;
        private string[] _only;
        private string[] _ignore = new string[0];

        internal SugarUpdateable(SqlSugarClient client, List<T> entities) { _client = client; _entities = entities; }

        public SugarUpdateable<T> UpdateColumns(string[] columns) { _only = columns; return this; }

        public SugarUpdateable<T> IgnoreColumns(string[] columns) { _ignore = columns; return this; }

        public int ExecuteCommand()
        {
            var key = EntityMap.Key(typeof(T));
            var columns = EntityMap.Columns(typeof(T))
                .Where(p => p != key && (_only == null || _only.Contains(p.Name)) && !_ignore.Contains(p.Name)).ToList();
            var sql = $"UPDATE {EntityMap.Table(typeof(T))} SET {string.Join(",", columns.Select(p => $"`{p.Name}`=@{p.Name}"))} WHERE `{key.Name}`=@{key.Name}";
            int count = 0;
            using (var connection = _client.Open())
            {
                foreach (var entity in _entities)
                    count += connection.Execute(sql, EntityMap.Parameters(columns.Concat(new[] { key }), entity));
            }
            return count;
        }

        public Task<int> ExecuteCommandAsync() => Task.Run(() => ExecuteCommand());
    }
}
