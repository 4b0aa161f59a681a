// Stand-in for System.Deployment.Application (ClickOnce deployment), which Mono does not have.
// Only what the program calls: it answers "not network deployed", as a program started from
// its own folder is.
using System;

namespace System.Deployment.Application
{
    public class InvalidDeploymentException : InvalidOperationException
    {
        public InvalidDeploymentException(string message) : base(message) { }
    }

    public class UpdateCheckInfo
    {
        public bool UpdateAvailable { get { return false; } }
    }

    public sealed class ApplicationDeployment
    {
        private ApplicationDeployment() { }

        public static bool IsNetworkDeployed { get { return false; } }

        public static ApplicationDeployment CurrentDeployment
        {
            get { throw new InvalidDeploymentException("Application is not network deployed."); }
        }

        public Uri UpdateLocation { get { return null; } }

        public string DataDirectory { get { return null; } }

        public UpdateCheckInfo CheckForDetailedUpdate() { return new UpdateCheckInfo(); }

        public bool Update() { return false; }
    }
}
