/*
 * Checks login details by asking the database whether any user row matches both name and password.
 */
using System;
using System.Linq;
using LANVAFEN.Service.Common;
using LANVAFEN.Service.Common.ReadXML;
using LANVAFEN.Service.Model.Dao;

namespace LANVAFEN.Service.Dao
{
    public class UserDataManager : DataManagerImp
    {
        public UserDataManager(ReadConfigUtil config)
        {
            InitData(config);
        }

        public bool CheckLogin(string userName, string passWord)
        {
            // True only when a single row matches both values.
            return Db.Queryable<User>().Any(item=>item.UserName.Equals(userName)&&item.PassWord.Equals(passWord));
        }
    }
}
