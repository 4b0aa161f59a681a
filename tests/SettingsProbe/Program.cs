/*
 * Loads the client settings, then either overwrites the timeout, user name and Lan flag and saves
 * them, or prints the loaded values and whether a connection string exists for that user and
 * password on a fixed host and database.
 */
using System;
using VALSANO.Web.SmartBudget.PelneNo;

// "save <timeout> <user>": Load, change, Save(true); "load": Load and print what was read.
static class Program
{
    static void Main(string[] args)
    {
        // Loading first keeps every setting this run leaves unchanged at its stored value when
        // Save writes them all back.
        SmartClientSettings.Load();
        if (args[0] == "save")
        {
            SmartClientSettings.ServiceTimeout = int.Parse(args[1]);
            SmartClientSettings.UserName = args[2];
            SmartClientSettings.Lan = true;
            SmartClientSettings.Save(true);
            return;
        }
        Console.WriteLine("{0} {1} {2} {3}", SmartClientSettings.ServiceTimeout, SmartClientSettings.UserName, SmartClientSettings.Lan,
                          SmartClientSettings.HasConnectionString(SmartClientSettings.UserName, SmartClientSettings.Password, "127.0.0.1", "BUDGET"));
    }
}
