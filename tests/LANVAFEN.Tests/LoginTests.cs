/*
 * Checks that LoginController answers a correct user and password from the reset user table with
 * Code 200. A wrong password gets 404 and a message naming the user.
 */
using LANVAFEN.Service.Control.ServiceController;
using Xunit;

namespace LANVAFEN.Tests
{
    public class LoginTests
    {
        [Fact]
        public void UserLogin_AnswersByTheUserTable()
        {
            var controller = new LoginController(TestDatabase.Reset());

            Assert.Equal(200, controller.UserLogin("admin", "123456").Code);
            var wrong = controller.UserLogin("admin", "bad");
            Assert.Equal(404, wrong.Code);
            Assert.Equal("用户【admin】登录错误，请检查用户名或密码是否正确！", wrong.Message);
        }
    }
}
