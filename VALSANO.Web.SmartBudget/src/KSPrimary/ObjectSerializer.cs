using System;
using System.Data;
using System.IO;
using System.Xml.Serialization;

namespace VALSANO.Web.SmartBudget.KSPrimary
{
    /// <summary>
    /// Writes objects as XML (cache files, packed service data) and reads them back.
    /// DataSets and DataTables are written by WriteXml with their schema, everything else by XmlSerializer.
    /// </summary>
    public static class ObjectSerializer
    {
        /// <summary>
        /// Writes the object as XML into the file, creating its folder.
        /// </summary>
        public static void Serialize(string path, object obj)
        {
            string dir = Path.GetDirectoryName(path);
            if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir))
                Directory.CreateDirectory(dir);
            using (FileStream stream = new FileStream(path, FileMode.Create, FileAccess.Write))
                Serialize(stream, obj);
        }

        /// <summary>
        /// Returns the XML form of the object.
        /// </summary>
        public static byte[] Serialize(object obj)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                Serialize(stream, obj);
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Reads an object of the given type from the file.
        /// </summary>
        public static object Deserialize(string path, Type type)
        {
            using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read))
                return Deserialize(stream, type);
        }

        /// <summary>
        /// Reads an object of the given type from its XML form.
        /// </summary>
        public static object Deserialize(byte[] data, Type type)
        {
            using (MemoryStream stream = new MemoryStream(data))
                return Deserialize(stream, type);
        }

        private static void Serialize(Stream stream, object obj)
        {
            if (obj is DataSet)
                ((DataSet)obj).WriteXml(stream, XmlWriteMode.WriteSchema);
            else if (obj is DataTable)
                ((DataTable)obj).WriteXml(stream, XmlWriteMode.WriteSchema);
            else
                new XmlSerializer(obj.GetType()).Serialize(stream, obj);
        }

        private static object Deserialize(Stream stream, Type type)
        {
            if (typeof(DataSet).IsAssignableFrom(type))
            {
                DataSet ds = (DataSet)Activator.CreateInstance(type);
                ds.ReadXml(stream);
                // Rows read back are loaded rows, as the server filled them; Added marks a local record.
                ds.AcceptChanges();
                return ds;
            }
            if (typeof(DataTable).IsAssignableFrom(type))
            {
                DataTable table = (DataTable)Activator.CreateInstance(type);
                table.ReadXml(stream);
                return table;
            }
            return new XmlSerializer(type).Deserialize(stream);
        }
    }
}
