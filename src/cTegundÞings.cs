/*
 * Reads and writes rows of tegundir_thinga, each with id, heiti, lysing and athugasemdir, through
 * a cTengingMySQL object shared by the class. The constructor that takes an id loads the whole row
 * through sækjaTegundÞings, which resets the fields when no row matches. Vista updates when id is
 * above 0 and inserts otherwise. The two listing methods run the same query.
 */
using System;
using System.Data;

namespace ClassLibrary
{
    public class cTegundÞings
    {
        private static cTengingMySQL m_tenging = new cTengingMySQL();

        public int id;
        public string heiti;
        public string lýsing;
        public string athugasemdir;

        public cTegundÞings()
        {
            hreinsaHlut();
        }

        /// <summary>
        /// A missing id leaves the object as hreinsaHlut sets it: id 0 and empty strings.
        /// </summary>
        public cTegundÞings(int iTegundÞingsID)
        {
            sækjaTegundÞings(iTegundÞingsID);
        }

        private static string hreinsaTexta(string strTexti)
        {
            if (strTexti == null)
                return null;
            return strTexti.Replace("\\", "\\\\").Replace("'", "''");
        }

        public void hreinsaHlut()
        {
            id = 0;
            heiti = "";
            lýsing = "";
            athugasemdir = "";
        }

        public void sækjaTegundÞings(int iTegundÞingsID)
        {
            string strSQL = string.Format("SELECT * FROM tegundir_thinga WHERE id={0}", iTegundÞingsID);

            DataTable dtbTegundÞings = m_tenging.LoadDataTable(strSQL, "Tegundir Þinga");

            if (dtbTegundÞings.Rows.Count > 0)
            {
                id = Convert.ToInt32(dtbTegundÞings.Rows[0]["id"]);
                heiti = Convert.ToString(dtbTegundÞings.Rows[0]["heiti"]);
                // The column is lysing, spelled without the accent used in the field name.
                lýsing = Convert.ToString(dtbTegundÞings.Rows[0]["lysing"]);
                athugasemdir = Convert.ToString(dtbTegundÞings.Rows[0]["athugasemdir"]);
            }
            else
                hreinsaHlut();
        }

        /// <summary>
        /// Escapes and quotes the name, then matches heiti exactly.
        /// </summary>
        public static int sækjaID(string strHeiti)
        {
            string strSQL = string.Format("SELECT id FROM tegundir_thinga WHERE heiti='{0}'", hreinsaTexta(strHeiti));
            return m_tenging.LoadInt(strSQL);
        }

        public static string sækjaHeiti(int iTegundÞingsID)
        {
            string strSQL = string.Format("SELECT heiti FROM tegundir_thinga WHERE id={0}", iTegundÞingsID);
            return m_tenging.LoadString(strSQL);
        }

        public static DataTable sækjaAllaTegundirÞinghaldStaða()
        {
            string strSQL = "SELECT * From tegundir_thinga ORDER BY heiti";
            DataTable dtbTegundTh = m_tenging.LoadDataTable(strSQL, "Tegundir");
            return dtbTegundTh;
        }

        /// <summary>
        /// Both branches escape all three text fields, and the UPDATE touches at most one row.
        /// </summary>
        public void Vista()
        {
            if (id > 0)
            {
                //UPDATE
                string strSQL = string.Format("UPDATE tegundir_thinga SET heiti='{0}', lysing='{1}', athugasemdir='{2}' WHERE id={3} LIMIT 1", hreinsaTexta(heiti), hreinsaTexta(lýsing), hreinsaTexta(athugasemdir), id);
                m_tenging.ExecuteSQL(strSQL);
            }
            else
            {
                //INSERT INTO
                string strSQL = string.Format("INSERT INTO tegundir_thinga (id, heiti, lysing, athugasemdir) VALUES ({0},'{1}','{2}','{3}')", id, hreinsaTexta(heiti), hreinsaTexta(lýsing), hreinsaTexta(athugasemdir));
                // In this branch id is 0 or less, and that value is passed into the id column
                // before LAST_INSERT_ID is read back into id.
                m_tenging.ExecuteSQL(strSQL);
                id = m_tenging.LoadInt("SELECT LAST_INSERT_ID()");
            }
        }

        /// <summary>
        /// Runs the same query as sækjaAllaTegundirÞinghaldStaða.
        /// </summary>
        public static DataTable sækjaAllarTegundirÞinga()
        {
            string strSQL = "SELECT * From tegundir_thinga ORDER BY heiti";
            DataTable dtbTegundirÞinga = m_tenging.LoadDataTable(strSQL, "Tegundir Þinga");
            return dtbTegundirÞinga;
        }
    }
}
