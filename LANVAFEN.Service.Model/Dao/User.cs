/*
 * A user's key, name and password, with no table or key attributes.
 */
namespace LANVAFEN.Service.Model.Dao
{
    /// <summary>
    /// 用户权限管理系统
    /// </summary>
    public class User
    {
        public int SerialKey { get; set; }
        public string UserName { get; set; }
        public string PassWord { get; set; }
    }
}
