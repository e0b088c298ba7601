/*
 * Helpers shared by the test classes. They hold the database connections and make unique names.
 * They insert rows directly and return the new id, and build one-column id tables like the ones
 * the screens send.
 */
using System;
using System.Data;
using System.Linq;
using ClassLibrary;

namespace ClassLibrary.Tests
{
    // Hjálparföll prófanna: skrá línur beint í grunn og búa til id-töflur eins og viðmótið sendir
    internal static class Gögn
    {
        /// <summary>
        /// Every direct insert, delete and lookup in the tests goes through this connection.
        /// </summary>
        public static readonly cTengingMySQL Aðal = new cTengingMySQL();
        public static readonly cTengingMySQL Vefur = new cTengingMySQL(true);

        public static string Nýtt(string strForskeyti)
        {
            // The "N" format gives 32 hex digits with no hyphens; 12 of them are kept, so "B2"
            // becomes "B2 " followed by 12 hex digits.
            return strForskeyti + " " + Guid.NewGuid().ToString("N").Substring(0, 12);
        }

        // Keyrir INSERT og skilar nýja id töflunnar
        public static int Skrá(cTengingMySQL tenging, string strTafla, string strDálkar, string strGildi)
        {
            tenging.ExecuteSQL(string.Format("INSERT INTO {0} ({1}) VALUES ({2})", strTafla, strDálkar, strGildi));
            // The new id is taken as the table's largest id. This holds only when no other insert
            // lands between the two statements, which is one reason parallel test runs are
            // switched off.
            return tenging.LoadInt("SELECT MAX(id) FROM " + strTafla);
        }

        public static int NýSýsla(string strHeiti)
        {
            return Skrá(Aðal, "syslulisti", "heiti", "'" + strHeiti + "'");
        }

        public static int[] IdListi(DataTable dtbTafla)
        {
            // Each row must have an integer "id" column.
            return dtbTafla.Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r["id"])).ToArray();
        }

        public static int NýBók()
        {
            cDómabók bok = new cDómabók { heiti = Nýtt("Dómabók"), auðkenni = Nýtt("AUÐ") };
            bok.Vista("prófari", "prófsett");
            return bok.id;
        }

        /// <summary>
        /// Called with no ids, this gives an empty table that still has the "id" column.
        /// ListarTests passes such tables to mean "no filter" for that level.
        /// </summary>
        public static DataTable Idtafla(params int[] aId)
        {
            DataTable dtbTafla = new DataTable();
            dtbTafla.Columns.Add("id", typeof(int));
            foreach (int iId in aId)
                dtbTafla.Rows.Add(iId);
            return dtbTafla;
        }
    }
}
