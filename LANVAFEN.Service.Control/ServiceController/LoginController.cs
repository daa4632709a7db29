/*
 * Checks a user name and password through UserDataManager and wraps the outcome in a ResponseData:
 * code 200 with a success message when CheckLogin returns true, otherwise code 404 with a message
 * that names the user.
 */
using LANVAFEN.Service.Common.ReadXML;
using LANVAFEN.Service.Dao;
using LANVAFEN.Service.Model.Control;

namespace LANVAFEN.Service.Control.ServiceController
{
    public class LoginController
    {
        private readonly UserDataManager _dataManager;
        public LoginController(ReadConfigUtil config)
        {
            _dataManager = new UserDataManager(config);
        }
        public ResponseData UserLogin(string userName, string passWord)
        {
            bool res = _dataManager.CheckLogin(userName, passWord);
            var content = new ResponseData();
            if (res)
            {
                content.Code = 200;
                content.Message = "登录成功！";
            }
            else
            {
                // Any false result from CheckLogin, whatever its cause, is reported as 404.
                content.Code = 404;
                content.Message = $@"用户【{userName}】登录错误，请检查用户名或密码是否正确！";
            }

            return content;
        }
    }
}
