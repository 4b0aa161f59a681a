// Stand-in for the program's application server (SyroNix): schemas, document lists, documents.
// Answers from objects/<CODE>.xml and docs/<CODE>.xml; SaveDocument parses the generated
// CREATE/INSERT script (SaveScript) into the object's tables and keeps them in the work folder.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using PelneNo.Services;
using VALSANO.Web.SmartBudget.KSPrimary;

namespace SyroNixServer
{
    public sealed class DocumentOps : Ops
    {
        public DocumentOps(Store store) : base(store) { }

        public ServerQueryResult GetSchema(string cS, string objCode)
        {
            DataRow user = Store.Login(cS);
            DataSet obj = Store.Object(objCode);
            ObjectSchema s = Schema(obj, new ObjectSchema());
            // a new document starts from one header row, into which its fields are entered
            ServerFields(obj, s.DocumentValues.Tables[MainAlias(obj)].Rows.Add(), user, null);
            return Packed(s);
        }

        /// <summary>The older schema call: the same DataSets as SchemaTransferObject (both generations cache it in one file).</summary>
        public ServerQueryResult GetDocumentSchema(string cS, string objCode)
        {
            DataRow user = Store.Login(cS);
            DataSet obj = Store.Object(objCode);
            ObjectSchema s = Schema(obj, new SchemaTransferObject());
            ServerFields(obj, s.DocumentValues.Tables[MainAlias(obj)].Rows.Add(), user, null);
            return Packed(s);
        }

        /// <summary>The server's fields of a document (of class DOCUMENT), whatever the row holds: a new one (stored null) is
        /// under the user's current default personal account, in the initial state; a saved one keeps the stored ones (a
        /// mode sets the state).</summary>
        private static void ServerFields(DataSet obj, DataRow header, DataRow user, DataRow stored)
        {
            if (Store.Property(obj, "CLASS") != "DOCUMENT")
                return;
            foreach (var field in new Dictionary<string, object> { { "ACCOUNT", user["ACCOUNT"] }, { "STATE", 0 } })
                if (header.Table.Columns.Contains(field.Key))
                    header[field.Key] = stored == null ? field.Value : stored[field.Key];
        }

        private static ObjectSchema Schema(DataSet obj, ObjectSchema s)
        {
            s.ObjectFields = Set("ObjectFields", obj.Tables["list"], obj.Tables["form"], obj.Tables["property"]);
            s.ObjectProperties = Set("ObjectProperties", obj.Tables["object"]);
            DataTable alias = obj.Tables["relations"].Copy();
            alias.TableName = "alias";
            s.ObjectAliases = Set("ObjectAliases", alias);
            s.DocumentValues = Store.Template(obj);
            s.SchemaTables = new DataSet("SchemaTables");
            foreach (DataTable values in s.DocumentValues.Tables)
            {
                DataTable t = s.SchemaTables.Tables.Add(values.TableName);
                t.Columns.Add("ColumnName", typeof(string));
                t.Columns.Add("ProviderType", typeof(int));
                t.Columns.Add("ColumnSize", typeof(int));
                foreach (DataRow c in obj.Tables["columns"].Select(string.Format("ALIAS = '{0}'", values.TableName)))
                    t.Rows.Add(c["ColumnName"], c["ProviderType"], c["ColumnSize"]);
            }
            return s;
        }

        private static DataSet Set(string name, params DataTable[] tables)
        {
            var ds = new DataSet(name);
            foreach (DataTable t in tables)
                ds.Tables.Add(t.Copy());
            return ds;
        }

        /// <summary>The documents of the navigator node's object: its list fields and the key (CLOSE_CODE).</summary>
        public ServerQueryResult GetDocumentsList(string cS, string navigatorLink)
        {
            Store.Login(cS);
            DataRow node = Store.Table("navigator").Rows.Cast<DataRow>().FirstOrDefault(r => r["LINK"].ToString() == navigatorLink);
            if (node == null)
                throw new Refusal(string.Format("Узел навигатора {0} не найден.", navigatorLink));
            DataSet obj = Store.Object(node["OBJ_CODE"].ToString());
            DataTable main = Store.Docs(obj).Tables[MainAlias(obj)];
            var columns = new List<string> { Store.Property(obj, "CLOSE_CODE") };
            columns.AddRange(obj.Tables["list"].Rows.Cast<DataRow>().Select(r => r["FIELD_DATA"].ToString())
                .Where(f => main.Columns.Contains(f) && !columns.Contains(f, StringComparer.OrdinalIgnoreCase)));
            return Packed(new DataView(main).ToTable(main.TableName, false, columns.ToArray()));
        }

        /// <summary>One table per alias with the rows of the document (isInitial: of the given documents).
        /// An object with the property SOURCE_OBJECT (the initial document) shows that object's documents:
        /// their rows fill its tables of the same names, column by column.</summary>
        public ServerQueryResult GetDocumentValues(string cS, string objCode, string link, bool isInitial, string[] links)
        {
            Store.Login(cS);
            DataSet obj = Store.Object(objCode);
            string source = Store.Property(obj, "SOURCE_OBJECT");
            return Packed(Values(source.Length == 0 ? obj : Store.Object(source), isInitial ? links ?? new string[0] : new[] { link }, Store.Template(obj)));
        }

        /// <summary>The older call: the document's values after their "alias" table (the older classes
        /// read the relations from it and the header at Tables[1]).</summary>
        public ServerQueryResult GetDocumentValues(string cS, string objCode, string link)
        {
            Store.Login(cS);
            DataSet obj = Store.Object(objCode);
            var result = new DataSet("DocumentValues");
            DataTable alias = obj.Tables["relations"].Copy();
            alias.TableName = "alias";
            result.Tables.Add(alias);
            foreach (DataTable t in Store.Template(obj).Tables)
                result.Tables.Add(t.Clone());
            return Packed(Values(obj, new[] { link }, result));
        }

        /// <summary>The rows of the documents of src fill the tables of result of the same names, column by column.</summary>
        private DataSet Values(DataSet src, string[] links, DataSet result)
        {
            DataSet docs = Store.Docs(src);
            foreach (string l in links)
            {
                if (DocumentRows(src, docs, l).Count == 0)
                    throw new Refusal(string.Format("Документ {0} объекта {1} не найден.", l, Store.Code(src)));
                foreach (DataRow row in DocumentRows(src, docs, l).Where(r => result.Tables.Contains(r.Table.TableName)))
                {
                    DataTable t = result.Tables[row.Table.TableName];
                    t.Rows.Add(t.Columns.Cast<DataColumn>().Select(c => row.Table.Columns.Contains(c.ColumnName) ? row[c.ColumnName] : null).ToArray());
                }
            }
            return result;
        }

        /// <summary>New save: packed {script, secondScript}; the sys_values algorithm is not part of this data.</summary>
        public SaveDocumentResult SaveDocument(string cS, string link, string objCode, byte[] data, bool skipControl, bool newSaveAlg, string guid)
        {
            DataRow user = Store.Login(cS);
            string[] scripts = Misc.UnPackData<string[]>(data);
            if (newSaveAlg || (scripts.Length > 1 && !string.IsNullOrWhiteSpace(scripts[1])))
                throw new Refusal("Сохранение через sys_values заменителем сервера не выполняется.");
            return Save(Store.Object(objCode), link, scripts[0], skipControl, user);
        }

        /// <summary>Older save: the plain script; the link is the key value the script carries.</summary>
        public SaveDocumentResult SaveDocument(string cS, string objCode, string sqlScript, bool check)
        {
            return Save(Store.Object(objCode), "", sqlScript, false, Store.Login(cS));
        }

        private SaveDocumentResult Save(DataSet obj, string link, string script, bool skipControl, DataRow user)
        {
            DataSet incoming = SaveScript.Parse(script, Store.Template(obj), Store.Property(obj, "SAVE_OBJECT_METHOD_SQL"));
            string mainAlias = MainAlias(obj), key = Store.Property(obj, "CLOSE_CODE");
            DataTable main = incoming.Tables[mainAlias];
            if (main.Rows.Count != 1)
                throw new Refusal(string.Format("Сценарий сохранения должен содержать одну строку таблицы {0}.", mainAlias));
            if (!skipControl)
            {
                var missing = obj.Tables["form"].Rows.Cast<DataRow>()
                    .Where(f => f["ALLOWEMPTY"].ToString().Trim().StartsWith("1") && incoming.Tables.Contains(f["FIELD_ALIAS"].ToString()))
                    .Where(f => incoming.Tables[f["FIELD_ALIAS"].ToString()].Rows.Cast<DataRow>().Any(r => r[f["FIELD_DATA"].ToString()].IsStringEmpty()))
                    .Select(f => f["TITLE"].ToString()).ToArray();
                if (missing.Length > 0)
                    return new SaveDocumentResult { ER = "Не заполнены поля: " + string.Join(", ", missing), LN = "", CDR = new ControlDocumentResult { ST = 1 } };
            }

            DataSet docs = Store.Docs(obj);
            string old = string.IsNullOrEmpty(link) ? main.Rows[0][key].ToString() : link;
            List<DataRow> stored = DocumentRows(obj, docs, old);
            int newLink;
            if (!(int.TryParse(old, out newLink) && newLink > 0 && stored.Count > 0))
            {
                newLink = Store.NextLink();
                ServerFields(obj, main.Rows[0], user, null);
            }
            else
                ServerFields(obj, main.Rows[0], user, stored.First(r => r.Table.TableName == mainAlias));
            foreach (DataRow row in DocumentRows(obj, docs, newLink.ToString()))
                row.Delete();
            main.Rows[0][key] = newLink;
            foreach (DataRow rel in obj.Tables["relations"].Rows)
            {
                string[] r = Relation(rel);
                if (r != null && r[1] == mainAlias && string.Equals(r[2], key, StringComparison.OrdinalIgnoreCase))
                    foreach (DataRow child in incoming.Tables[rel["calias"].ToString()].Rows)
                        child[r[0]] = newLink;
            }
            foreach (DataTable t in incoming.Tables)
                foreach (DataRow row in t.Rows)
                    docs.Tables[t.TableName].Rows.Add(row.ItemArray);
            docs.AcceptChanges();
            Store.SaveDocs(obj);
            return new SaveDocumentResult
            {
                ER = "", LN = newLink.ToString(), CDR = new ControlDocumentResult { ST = 2 }, D = Misc.SerializeAndCompress(main)
            };
        }

        /// <summary>Deletes documents; removeSql must be the REMOVE_OBJECT_METHOD_SQL this server sent.</summary>
        public ServerQueryResult DeleteDocuments(string cS, string objectLink, string[] links, string removeSql)
        {
            Store.Login(cS);
            DataSet obj = Store.ObjectByLink(objectLink);
            if ((removeSql ?? "").Trim() != Store.Property(obj, "REMOVE_OBJECT_METHOD_SQL").Trim())
                throw new Refusal("Заменитель сервера приложений выполняет удаление только своим методом REMOVE_OBJECT_METHOD_SQL.");
            DataSet docs = Store.Docs(obj);
            int count = 0;
            foreach (string link in links ?? new string[0])
            {
                List<DataRow> rows = DocumentRows(obj, docs, link);
                rows.ForEach(r => r.Delete());
                count += rows.Count > 0 ? 1 : 0;
            }
            docs.AcceptChanges();
            Store.SaveDocs(obj);
            return Ok(count);
        }

        public ServerQueryResult DeleteDocument(string cS, string objectLink, string link, string removeSql)
        {
            return DeleteDocuments(cS, objectLink, new[] { link }, removeSql);
        }

        public ServerQueryResult GetObjectName(string cS, string objCode)
        {
            Store.Login(cS);
            return Packed(Store.Object(objCode).Tables["object"].Rows[0]["NAME"].ToString());
        }

        /// <summary>Flags of a document: the value of the object's FLAGS_FIELD (bit 1: no server modification).</summary>
        public ServerQueryResult GetObjectFlags(string cS, string objCode, string link)
        {
            Store.Login(cS);
            DataSet obj = Store.Object(objCode);
            string field = Store.Property(obj, "FLAGS_FIELD");
            DataRow main = DocumentRows(obj, Store.Docs(obj), link).FirstOrDefault(r => r.Table.TableName == MainAlias(obj));
            int flags = main == null || field.Length == 0 || main[field].IsStringEmpty() ? 0 : Convert.ToInt32(main[field]);
            ServerQueryResult result = Ok(flags.ToString());
            result.U = (flags & 1) != 0 ? Store.Property(obj, "FLAGS_REASON") : "";
            return result;
        }

        /// <summary>The alias without a parent relation.</summary>
        public static string MainAlias(DataSet obj)
        {
            return obj.Tables["relations"].Rows.Cast<DataRow>().First(r => r["relation"].ToString().Trim().Length == 0)["calias"].ToString();
        }

        /// <summary>"childField = PARENT.parentField" as {childField, PARENT, parentField}; null for the main alias.</summary>
        private static string[] Relation(DataRow rel)
        {
            string text = rel["relation"].ToString();
            if (text.Trim().Length == 0)
                return null;
            string[] parts = text.Split('='), right = parts[1].Trim().Split('.');
            return new[] { parts[0].Trim(), right[0].Trim(), right[1].Trim() };
        }

        /// <summary>The rows of one document in every alias: the main row by key, then children by relation
        /// (in a table related to itself, a tree: the node keyed by the link and the nodes below it).</summary>
        public static List<DataRow> DocumentRows(DataSet obj, DataSet docs, string link)
        {
            string main = MainAlias(obj), key = Store.Property(obj, "CLOSE_CODE");
            var rows = docs.Tables[main].Rows.Cast<DataRow>()
                .Where(r => r.RowState != DataRowState.Deleted && r[key].ToString() == link).ToList();
            foreach (DataRow rel in obj.Tables["relations"].Rows)
            {
                string[] r = Relation(rel);
                if (r == null)
                    continue;
                if (r[1] == rel["calias"].ToString())
                {
                    var tree = docs.Tables[r[1]].Rows.Cast<DataRow>()
                        .Where(c => c.RowState != DataRowState.Deleted && c[r[2]].ToString() == link).ToList();
                    for (int i = 0; i < tree.Count; i++)
                        tree.AddRange(docs.Tables[r[1]].Rows.Cast<DataRow>()
                            .Where(c => c.RowState != DataRowState.Deleted && c[r[0]].ToString() == tree[i][r[2]].ToString()));
                    rows.AddRange(tree);
                    continue;
                }
                var parentValues = new HashSet<string>(rows.Where(p => p.Table.TableName == r[1]).Select(p => p[r[2]].ToString()));
                rows.AddRange(docs.Tables[rel["calias"].ToString()].Rows.Cast<DataRow>()
                    .Where(c => c.RowState != DataRowState.Deleted && parentValues.Contains(c[r[0]].ToString())));
            }
            return rows;
        }
    }
}
