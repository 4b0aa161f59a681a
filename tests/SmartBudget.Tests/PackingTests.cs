/*
 * Checks that SerializeAndCompress and UnPackData give back what was packed, and covers the small
 * helpers the jobs rely on: empty-value and case-blind name tests, coordinate copies, coordinate
 * collections, date parsing and splitting a plugin call string. Sample builds a fresh two-row
 * DataSet on each call, and the first test packs it both on its own and inside ObjectSchema.
 */
using System;
using System.Data;
using VALSANO.Web.SmartBudget.Classes;
using VALSANO.Web.SmartBudget.KSPrimary;
using VALSANO.Web.SmartBudget.PelneNo;
using Xunit;

namespace SmartBudget.Tests
{
    /// <summary>Packing of service data, coordinates and the plugin call string: rules the jobs rest on.</summary>
    public class PackingTests
    {
        /// <summary>
        /// Four typed columns and a second row that is null apart from LINK, so an unpacked copy
        /// must keep both the column types and the DBNull cells.
        /// </summary>
        private static DataSet Sample()
        {
            var ds = new DataSet("DOC");
            var t = ds.Tables.Add("PP");
            t.Columns.Add("LINK", typeof(int));
            t.Columns.Add("NAME", typeof(string));
            t.Columns.Add("SUMMA", typeof(decimal));
            t.Columns.Add("DATE", typeof(DateTime));
            t.Rows.Add(1, "Платёжное поручение", 12.50m, new DateTime(2026, 12, 1));
            t.Rows.Add(2, DBNull.Value, DBNull.Value, DBNull.Value);
            return ds;
        }

        [Fact]
        public void PackedDataSetAndSchemaUnpackAsTheyWere()
        {
            // The type argument of UnPackData decides what the packed bytes are read back as.
            DataSet back = Sample().SerializeAndCompress().UnPackData<DataSet>();
            DataTable t = back.Tables["PP"];
            // Checking the column type catches a decimal that comes back as some other type.
            Assert.Equal(typeof(decimal), t.Columns["SUMMA"].DataType);
            Assert.Equal("Платёжное поручение", t.Rows[0]["NAME"]);
            Assert.Equal(12.50m, t.Rows[0]["SUMMA"]);
            Assert.Equal(new DateTime(2026, 12, 1), t.Rows[0]["DATE"]);
            Assert.Equal(DBNull.Value, t.Rows[1]["NAME"]);

            // Each Sample call builds its own DataSet, so the two schema members share no tables.
            var schema = new ObjectSchema { DocumentValues = Sample(), ObjectFields = Sample() };
            ObjectSchema s = Misc.SerializeAndCompress(schema).UnPackData<ObjectSchema>();
            Assert.Equal(2, s.DocumentValues.Tables["PP"].Rows.Count);
            // the older name of the schema reads the same packed data
            Assert.Equal(1, s.SerializeAndCompress().UnPackData<SchemaTransferObject>().ObjectFields.Tables["PP"].Rows[0]["LINK"]);

            Assert.Equal(new[] { "a", "б" }, new[] { "a", "б" }.SerializeAndCompress().UnPackData<string[]>());
            // Unpacking under the wrong type throws InvalidOperationException; it does not yield
            // an empty object.
            Assert.Throws<InvalidOperationException>(() => Sample().SerializeAndCompress().UnPackData<ObjectSchema>());
        }

        [Fact]
        public void EmptyValuesAndCoordinateCopies()
        {
            // DBNull and null count as empty, but a lone space does not, so whitespace is not
            // trimmed.
            Assert.True(DBNull.Value.IsStringEmpty());
            Assert.True(((object)null).IsStringEmpty());
            Assert.False(" ".IsStringEmpty());
            Assert.True(Misc.IsStringsEqual("Link", "LINK"));

            // a copy into the same table keeps the row; another table is addressed at its first row
            var coord = new MultiRowCoord("PP_KBK", "SUMMA", 3);
            // Table names match regardless of case, so "pp_kbk" is the same table and row 3 is
            // kept.
            Assert.Equal(3, coord.SmartCopy("pp_kbk", "KBK").GetRowNum());
            Assert.Equal(0, coord.SmartCopy("PP", "SUMMA").GetRowNum());
            Assert.Equal("KBK", coord.SmartCopy("PP_KBK", "KBK").Field);

            var values = new CoordCollection<int>();
            values.SetValue("PP", "SUMMA", 1);
            // Keys ignore case, so this overwrites the first entry and the read gives 2.
            values.SetValue("pp", "summa", 2);
            Assert.Equal(2, values.GetValue("PP", "SUMMA"));

            // a date text whose parts make no day is refused, not thrown
            DateTime date;
            Assert.False(CommonUtils.TryParseDate("31.02.2025", out date));
        }

        [Fact]
        public void PluginCallStringSplitsIntoNameAndArguments()
        {
            string name;
            // The name is the text before the parenthesis. Arguments split on commas outside
            // quotes, the quotes are stripped and an escaped quote becomes plain, so the comma
            // inside the second argument stays.
            string[] args = Utils.ExtractPluginArguments("SmartBudget.ExecServiceMode('SEND', 'it\\'s, quoted')", out name);
            Assert.Equal("SmartBudget.ExecServiceMode", name);
            Assert.Equal(new[] { "SEND", "it's, quoted" }, args);

            // No parentheses gives null, while empty parentheses give an empty array, so callers
            // can tell the two cases apart.
            Assert.Null(Utils.ExtractPluginArguments("SmartBudget.SaveDocument", out name));
            Assert.Equal("SmartBudget.SaveDocument", name);
            Assert.Empty(Utils.ExtractPluginArguments("SmartBudget.CloseDocument()", out name));
            Assert.Equal("SmartBudget.CloseDocument", name);
        }
    }
}
