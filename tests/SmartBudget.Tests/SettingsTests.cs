using System.IO;
using System.Reflection;
using VALSANO.Web.SmartBudget.PelneNo;
using Xunit;

namespace SmartBudget.Tests
{
    [Collection("session")]
    public class SettingsTests
    {
        private readonly Session m_session;

        public SettingsTests(Session session)
        {
            m_session = session;
        }

        [Fact]
        public void SavedSettingsAreReadBackFromTheUserConfig()
        {
            SmartClientSettings.Load();
            Assert.Equal(m_session.Url, SmartClientSettings.AppServer);
            Assert.Equal("ivanov", SmartClientSettings.UserName);
            try
            {
                SmartClientSettings.ServiceTimeout = 4321;
                SmartClientSettings.Lan = true;
                SmartClientSettings.UserName = "petrova";
                // Save writes once per process (it guards against repeated calls); a run of the
                // program saves once, so the flag is cleared as a new process would have it.
                typeof(SmartClientSettings).GetField("m_configSaved", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
                SmartClientSettings.Save(true);

                // The connection strings are stored encrypted with the program's own provider.
                string text = File.ReadAllText(m_session.UserConfig);
                Assert.DoesNotContain("petrova", text);

                SmartClientSettings.ServiceTimeout = 1;
                SmartClientSettings.UserName = "";
                SmartClientSettings.Load();
                Assert.Equal(4321, SmartClientSettings.ServiceTimeout);
                Assert.True(SmartClientSettings.Lan);
                Assert.Equal("petrova", SmartClientSettings.UserName);
                Assert.True(SmartClientSettings.HasConnectionString("petrova", "12345", "127.0.0.1", "BUDGET"));
            }
            finally
            {
                m_session.WriteUserConfig();
            }
        }
    }
}
