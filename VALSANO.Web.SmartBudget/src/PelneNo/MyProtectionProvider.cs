using System;
using System.Configuration;
using System.Security.Cryptography;
using System.Text;
using System.Xml;

namespace VALSANO.Web.SmartBudget.PelneNo
{
    /// <summary>
    /// Провайдер защиты секций конфигурации "MyProtectionProvider" (SmartClientSettings шифрует им
    /// строки подключения). Секция шифруется для текущего пользователя средствами защиты данных
    /// (ProtectedData), результат хранится в EncryptedData/CipherData/CipherValue.
    /// </summary>
    public class MyProtectionProvider : ProtectedConfigurationProvider
    {
        public override XmlNode Encrypt(XmlNode node)
        {
            byte[] data = ProtectedData.Protect(Encoding.UTF8.GetBytes(node.OuterXml), null, DataProtectionScope.CurrentUser);
            var doc = new XmlDocument();
            doc.LoadXml(string.Format("<EncryptedData><CipherData><CipherValue>{0}</CipherValue></CipherData></EncryptedData>",
                                      Convert.ToBase64String(data)));
            return doc.DocumentElement;
        }

        /// <summary>
        /// Принимает узел EncryptedData или содержащий его узел секции.
        /// </summary>
        public override XmlNode Decrypt(XmlNode encryptedNode)
        {
            XmlNode cipherValue = encryptedNode.SelectSingleNode(".//CipherValue");
            if (cipherValue == null)
                throw new ConfigurationErrorsException("Секция не содержит зашифрованных данных.");
            byte[] data = ProtectedData.Unprotect(Convert.FromBase64String(cipherValue.InnerText), null, DataProtectionScope.CurrentUser);
            var doc = new XmlDocument { PreserveWhitespace = true };
            doc.LoadXml(Encoding.UTF8.GetString(data));
            return doc.DocumentElement;
        }
    }
}
