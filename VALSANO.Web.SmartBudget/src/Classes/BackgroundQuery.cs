/*
 * Runs one SQL text through the service returned by ServiceWrapper.GetService and keeps the
 * unpacked DataSet in ResultDataSet while a modal wait form blocks the caller. GetData stores the
 * command, passes BwGetData_OnDoWork and BwGetData_RunWorkerCompleted to Utils.StartToWork, then
 * shows the form. The completion handler closes the form, so ShowDialog returns only after the
 * work has ended. The two handlers share m_sqlCommand and m_resultDataSet, and the caller reads
 * ResultDataSet once GetData returns.
 */
using VALSANO.Web.SmartBudget.PelneNo;
using VALSANO.Web.SmartBudget.Forms;
using PelneNo.Services;
using System;
using System.Data;
using System.ComponentModel;
using System.Windows.Forms;

namespace VALSANO.Web.SmartBudget.Classes
{
    public class BackgroundQuery
    {
        private string m_sqlCommand;

        private FormMessage m_formMessage = null;

        private DataSet m_resultDataSet;
        public DataSet ResultDataSet
        {
            get { return m_resultDataSet; }
        }

        public void GetData(string sqlCommand)
        {
            // An empty command is only logged. No work starts, and ResultDataSet keeps whatever
            // the previous call left in it.
            if (KSPrimary.Misc.IsStringEmpty(sqlCommand))
            {
                ClientLogger.Debug("Пустой текст sql для запроса.");
                return;
            }

            ClientLogger.Debug(String.Format("Получение выборки [{0}]", sqlCommand));
            m_sqlCommand = sqlCommand;

            Utils.StartToWork(new DoWorkEventHandler(BwGetData_OnDoWork), new RunWorkerCompletedEventHandler(BwGetData_RunWorkerCompleted), null);
            m_formMessage = new FormMessage("Пожалуйста подождите", "Получение данных..");

            m_formMessage.ShowDialog();
        }

        private void BwGetData_OnDoWork(object sender, DoWorkEventArgs e)
        {
            // Cleared first so that every failure path below leaves ResultDataSet null instead of
            // an older result.
            m_resultDataSet = null;
            try
            {
                ServerGetResult getServiceResult = ServiceWrapper.GetService(SmartClientSettings.ConnectionString);
                if (!getServiceResult.Success)
                {
                    e.Result = getServiceResult;
                    return;
                }

                ServerResult result = getServiceResult.Service.ExecutePackedDataSet(
                            SmartClientSettings.ConnectionString, m_sqlCommand);

                e.Result = result;

                if (!result.Success)
                {
                    ClientLogger.Error(String.Format("Ошибка на сервисе. Не удалось получить выборку [{0}]", m_sqlCommand));
                    return;
                }
                
                m_resultDataSet = Utils.UnPackData<DataSet>((result as ServerQueryResult).Data as byte[]);
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Exception при получении выборки с сервера.", ex);
                e.Result = ServiceWrapper.GetResultObject(null, ex);
            }
        }
        private void BwGetData_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if(m_formMessage != null)
            {
                m_formMessage.Close();
            }
            Utils.ShowErrMsg(e.Result as ServerResult, "Ошибка при получении выборки с сервера. ");
        }
    }
}
