// Representation of the results from WebService / DB connecting process


namespace VALSANO.Web.SmartBudget.PelneNo
{
    /// <summary>
    /// Plain holder with no checks, filled by the code that performs the login. The fields do not
    /// constrain one another, for example AllowOffline can be true whatever the connection results
    /// are.
    /// </summary>
    public sealed class LoginResult
    {
        #region Private fields
        private bool m_webServiceAccessible;
        private string m_webServiceAccessErrorMessage;
        private SqlConnectResult m_sqlConnectResult;
        private string m_SqlConnectErrorMessage;
        private bool m_AllowOffline;
        #endregion

        #region Public properties
        /// <summary>
        /// Is the Web Service accessible?
        /// </summary>
        public bool WebServiceAccessible
        {
            get
            {
                return m_webServiceAccessible;
            }
            set
            {
                m_webServiceAccessible = value;
            }
        }
        /// <summary>
        /// If the Web Service is not accessible, here is the error message
        /// </summary>
        public string WebServiceAccessErrorMessage
        {
            get
            {
                return m_webServiceAccessErrorMessage;
            }
            set
            {
                m_webServiceAccessErrorMessage = value;
            }
        }
        /// <summary>
        /// Did the User manage to connect WebService with named username - password pair
        /// </summary>
        public SqlConnectResult SqlConnectResult
        {
            get
            {
                return m_sqlConnectResult;
            }
            set
            {
                m_sqlConnectResult = value;
            }
        }
        /// <summary>
        /// If password - name pair is incorrect, SqlConnectErrorMessage reflects that
        /// </summary>
        public string SqlConnectErrorMessage
        {
            get
            {
                return m_SqlConnectErrorMessage;
            }
            set
            {
                m_SqlConnectErrorMessage = value;
            }
        }

        public bool AllowOffline
        {
            get
            {
                return m_AllowOffline;
            }
            set
            {
                m_AllowOffline = value;
            }
        }
        #endregion
    }
}
