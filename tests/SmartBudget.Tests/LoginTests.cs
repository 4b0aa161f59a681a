/*
 * Calls LoginManager.TestConnection four times, changing one static setting before each, to check
 * that web service reachability and the SQL result are reported separately: success, rejected
 * log-in, unknown database and unreachable service.
 */
using VALSANO.Web.SmartBudget.PelneNo;
using Xunit;

namespace SmartBudget.Tests
{
    /// <summary>The log-in check through the web service and its SQL test, against the stand-in server.</summary>
    [Collection("session")]
    public class LoginTests
    {
        /// <summary>
        /// Shared fixture of the "session" collection; xUnit runs tests in one collection one at a
        /// time, which matters because SmartClientSettings is static.
        /// </summary>
        private readonly Session m_session;

        public LoginTests(Session session)
        {
            m_session = session;
        }

        [Fact]
        public void LoginSucceedsOnlyWithTheRightUserPasswordAndDatabase()
        {
            // Starts from the session's config so settings changed by earlier tests don't carry
            // over.
            m_session.WriteUserConfig();
            try
            {
                LoginResult ok = LoginManager.TestConnection();
                Assert.True(ok.WebServiceAccessible);
                Assert.Equal(SqlConnectResult.Success, ok.SqlConnectResult);

                SmartClientSettings.Password = "wrong";
                LoginResult wrong = LoginManager.TestConnection();
                Assert.True(wrong.WebServiceAccessible);
                Assert.Equal(SqlConnectResult.LoginFailed, wrong.SqlConnectResult);
                // A rejected password must not allow offline work.
                Assert.False(wrong.AllowOffline);

                SmartClientSettings.Password = "12345";
                SmartClientSettings.DataBase = "NOSUCH";
                LoginResult failed = LoginManager.TestConnection();
                // An unknown database counts as Failed, not LoginFailed, and must carry an error
                // message.
                Assert.Equal(SqlConnectResult.Failed, failed.SqlConnectResult);
                Assert.False(string.IsNullOrEmpty(failed.SqlConnectErrorMessage));

                // no server at that address: the service is unreachable
                SmartClientSettings.DataBase = "BUDGET";
                SmartClientSettings.AppServer = "http://127.0.0.1:9/SyroNix.asmx";
                LoginResult down = LoginManager.TestConnection();
                Assert.False(down.WebServiceAccessible);
                // When the service can't be reached, SQL is reported Failed too.
                Assert.Equal(SqlConnectResult.Failed, down.SqlConnectResult);
            }
            finally
            {
                // Runs even if an assertion throws, so later tests in the collection get the
                // session's settings back.
                m_session.WriteUserConfig();
                // the unreachable server left the session disconnected; a later load would ask to go online
                VALSANO.Web.SmartBudget.Service.ObjectManager.State = VALSANO.Web.SmartBudget.Service.ManagerState.Online;
            }
        }
    }
}
