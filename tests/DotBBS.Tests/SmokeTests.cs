using DotBBS.API;
using Xunit;

namespace DotBBS.Tests
{
    [Collection("db")]
    public class SmokeTests
    {
        [Fact]
        public void RegisterThenLogin()
        {
            var ctx = StandIn.Request();
            Assert.True(DotAuthen.Register("smoke1", "pw1", "s@x.org"));
            Assert.True(DotAuthen.UserExists("UserID", "smoke1"));
            Assert.True(DotAuthen.Login("smoke1", "pw1"));
            Assert.False(DotAuthen.Login("smoke1", "bad"));
        }
    }
}
