/*
 * Runs the settings probe as a separate mono process against the session's APPDATA and checks the
 * user config it loads and saves. The order matters: a fresh config is written and loaded, then
 * saved with a new timeout and user, read as text to check encryption, and loaded again. Next it
 * is edited so no connection is named default, then saved and loaded once more. Finally the config
 * is rewritten for the other tests.
 */
using System.Diagnostics;
using System.IO;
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

        private string RunProbe(string args)
        {
            var start = new ProcessStartInfo("mono", Path.Combine(Session.Bin, "SettingsProbe.exe") + " " + args)
                            { UseShellExecute = false, RedirectStandardOutput = true };
            // APPDATA points the probe at the session folder, so it reads and writes the session's
            // user config.
            start.EnvironmentVariables["APPDATA"] = m_session.AppData;
            using (Process process = Process.Start(start))
            {
                // read while it runs, so a full pipe cannot hold the probe up
                var output = process.StandardOutput.ReadToEndAsync();
                // Waits at most a minute; a probe that has not ended is killed before the
                // assertion fails.
                bool ended = process.WaitForExit(60000);
                if (!ended)
                    process.Kill();
                Assert.True(ended, "SettingsProbe did not end");
                Assert.Equal(0, process.ExitCode);
                // The probe prints a space-separated answer, which is compared after trimming the
                // trailing newline.
                return output.Result.Trim();
            }
        }

        [Fact]
        public void SavedSettingsAreReadBackFromTheUserConfig()
        {
            m_session.WriteUserConfig();
            try
            {
                Assert.Equal("30000 ivanov False True", RunProbe("load"));
                RunProbe("save 4321 petrova");

                // the connection strings are stored encrypted with the program's own provider
                string text = File.ReadAllText(m_session.UserConfig);
                Assert.Contains("ServiceTimeout=\"4321\"", text);
                Assert.Contains("configProtectionProvider=\"MyProtectionProvider\"", text);
                // The user value written by the save must not appear in plain text in the file.
                Assert.DoesNotContain("petrova", text);

                Assert.Equal("4321 petrova True True", RunProbe("load"));

                // a user config with no connection named default gets one on the next full save
                m_session.WriteUserConfig();
                File.WriteAllText(m_session.UserConfig, File.ReadAllText(m_session.UserConfig).Replace("name=\"default\"", "name=\"old\""));
                RunProbe("save 4321 petrova");
                Assert.Equal("4321 petrova True False", RunProbe("load"));
            }
            finally
            {
                m_session.WriteUserConfig();
            }
        }
    }
}
