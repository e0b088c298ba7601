/*
 * Keeps one ODBC connection per object, with the DSN name chosen at construction, and runs SQL
 * text through it to get tables, data sets or scalars, or to run statements with no result. Every
 * query method goes through OpenConnection, so the first call opens the connection and later calls
 * reuse it while it stays open. Adapters and commands are disposed after each call, but the
 * connection stays in a field for the next call.
 */
using System;
using System.Data;
using System.Data.Odbc;

namespace ClassLibrary
{
    /// <summary>
    /// Tenging við MySQL gagnagrunn (MariaDB) í gegnum ODBC gagnalind (DSN).
    /// () aðalgrunnurinn domabaekur, (true) vefgrunnurinn domabaekurII,
    /// (true, true) innri og (true, true, true) ytri skráningargrunnurinn.
    /// </summary>
    public class cTengingMySQL
    {
        private string m_strGagnalind;
        private OdbcConnection m_odbcTenging;

        public cTengingMySQL() : this(false, false, false)
        {
        }

        public cTengingMySQL(bool bVefur) : this(bVefur, false, false)
        {
        }

        public cTengingMySQL(bool bVefur, bool bSkraning) : this(bVefur, bSkraning, false)
        {
        }

        public cTengingMySQL(bool bVefur, bool bSkraning, bool bYtra)
        {
            // bYtra wins over bSkraning, which wins over bVefur: (true, true) gives skraningInnra,
            // and (false, false, true) gives skraningYtra.
            if (bYtra)
                m_strGagnalind = "skraningYtra";
            else if (bSkraning)
                m_strGagnalind = "skraningInnra";
            else if (bVefur)
                m_strGagnalind = "domabaekurII";
            else
                m_strGagnalind = "domabaekur";
        }

        // Ein tenging á hlut, ný opnuð ef hún er ekki opin
        public OdbcConnection OpenConnection()
        {
            // A closed or broken connection is replaced by a new object rather than reopened.
            if (m_odbcTenging == null || m_odbcTenging.State != ConnectionState.Open)
            {
                m_odbcTenging = new OdbcConnection("DSN=" + m_strGagnalind);
                m_odbcTenging.Open();
            }
            return m_odbcTenging;
        }

        /// <summary>
        /// Adds a typed parameter to the command's collection and sets its value. ODBC binds
        /// parameters in the order they are added, not by name.
        /// </summary>
        public OdbcParameter CreateParameter(OdbcCommand odbcSkipun, string strHeiti, object oGildi, OdbcType odbcTegund)
        {
            OdbcParameter odbcBreyta = odbcSkipun.Parameters.Add(strHeiti, odbcTegund);
            odbcBreyta.Value = oGildi;
            return odbcBreyta;
        }

        public DataTable LoadDataTable(string strSQL, string strHeiti)
        {
            DataTable dtbTafla = new DataTable(strHeiti);
            // The adapter gets a connection that is already open, so Fill leaves it open
            // afterwards.
            using (OdbcDataAdapter odbcMillistykki = new OdbcDataAdapter(strSQL, OpenConnection()))
            {
                odbcMillistykki.Fill(dtbTafla);
            }
            return dtbTafla;
        }

        public DataSet LoadData(string strSQL)
        {
            DataSet dsGögn = new DataSet();
            using (OdbcDataAdapter odbcMillistykki = new OdbcDataAdapter(strSQL, OpenConnection()))
            {
                // Each result set becomes its own table, named Table, Table1 and so on.
                odbcMillistykki.Fill(dsGögn);
            }
            return dsGögn;
        }

        // Fyrsta gildið sem heiltala, 0 ef engin lína eða NULL
        public int LoadInt(string strSQL)
        {
            object oGildi = sækjaGildi(strSQL);
            // Convert.ToInt32 throws if the value is text that is not a number, or if it is out of
            // int range, such as 3000000000.
            return (oGildi == null || Convert.IsDBNull(oGildi)) ? 0 : Convert.ToInt32(oGildi);
        }

        // Fyrsta gildið sem texti, "" ef engin lína eða NULL
        public string LoadString(string strSQL)
        {
            object oGildi = sækjaGildi(strSQL);
            return (oGildi == null || Convert.IsDBNull(oGildi)) ? "" : Convert.ToString(oGildi);
        }

        public void ExecuteSQL(string strSQL)
        {
            using (OdbcCommand odbcSkipun = new OdbcCommand(strSQL, OpenConnection()))
            {
                // The affected row count is discarded.
                odbcSkipun.ExecuteNonQuery();
            }
        }

        private object sækjaGildi(string strSQL)
        {
            using (OdbcCommand odbcSkipun = new OdbcCommand(strSQL, OpenConnection()))
            {
                // Only the first column of the first row is returned; other rows and columns are
                // ignored.
                return odbcSkipun.ExecuteScalar();
            }
        }
    }
}
