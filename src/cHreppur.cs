/*
 * Reads rows of the hreppalisti table through a cTengingMySQL object shared by the class. An
 * instance holds one row's id, heiti and sysla. sækjaHrepp fills these fields, and hreinsaHlut
 * empties them when no row matches. The static methods return a single id, a single name or whole
 * DataTables, and each builds its SQL as text before passing it to the connection object.
 */
using System;
using System.Data;
using System.Data.Odbc;

namespace ClassLibrary
{
    public class cHreppur
    {
        /// <summary>
        /// Created once for the class and shared by every instance and every static call.
        /// </summary>
        private static cTengingMySQL m_tenging = new cTengingMySQL();

        public int id;
        public string heiti;
        /// <summary>
        /// Holds the sysla column; it is 0 for a reset object and for a row whose sysla is null.
        /// </summary>
        public int sýslaID;

        public cHreppur()
        {
            hreinsaHlut();
        }

        public cHreppur(int iHrepparID)
        {
            sækjaHrepp(iHrepparID);
        }

        /// <summary>
        /// Doubles each backslash and each single quote before the text goes between single quotes
        /// in SQL, so a'b\c becomes a''b\\c. A null input is returned as null.
        /// </summary>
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
            sýslaID = 0;
        }

        public void sækjaHrepp(int iHrepparID)
        {
            string strSQL = string.Format("SELECT * FROM hreppalisti WHERE id={0}", iHrepparID);

            DataTable dtbHreppur = m_tenging.LoadDataTable(strSQL, "Hreppur");

            // Only the first row is copied. With no row, the fields are reset to 0 and the empty
            // string.
            if (dtbHreppur.Rows.Count > 0)
            {
                id = Convert.ToInt32(dtbHreppur.Rows[0]["id"]);
                heiti = Convert.ToString(dtbHreppur.Rows[0]["heiti"]);
                // A null sysla is tested before converting, because Convert.ToInt32 throws on
                // DBNull.
                sýslaID = dtbHreppur.Rows[0]["sysla"] is System.DBNull ? 0 : Convert.ToInt32(dtbHreppur.Rows[0]["sysla"]);               
            }               
            else
                hreinsaHlut();
        }

        /// <summary>
        /// The escaped name must match heiti and the sysla id must match together for a row to be
        /// found.
        /// </summary>
        public static int sækjaID(string strHeiti,int iSýsla)
        {
            string strSQL = string.Format("SELECT id FROM hreppalisti WHERE heiti= '{0}' AND sysla= {1}", hreinsaTexta(strHeiti),iSýsla);
            return m_tenging.LoadInt(strSQL);
        }

        public static string sækjaHeiti(int iHrepparID)
        {
            string strSQL = string.Format("SELECT heiti FROM hreppalisti WHERE id={0}", iHrepparID);
            return m_tenging.LoadString(strSQL);
        }

        /// <summary>
        /// Returns every column of every row, ordered by heiti.
        /// </summary>
        public static DataTable SækjaAllaHreppi()
        {
            string strSQL = "SELECT * FROM hreppalisti ORDER BY heiti";
            DataTable dtbHreppalisti = m_tenging.LoadDataTable(strSQL, "Hreppalisti");
            return dtbHreppalisti;
        }

        /// <summary>
        /// Adds one condition for each row of the given table, using its id column, then also
        /// admits rows with sysla 0 or null. For ids 2 and 5 the text becomes WHERE sysla=2 OR
        /// sysla=5 OR sysla=0 OR sysla is null ORDER BY heiti. An empty table returns every row,
        /// ordered by heiti.
        /// </summary>
        public static DataTable SækjaHreppi(DataTable dtbSýslulisti)
        {
            string strSQL = "SELECT * FROM hreppalisti";

            if(dtbSýslulisti.Rows.Count > 0)
            {
                strSQL += " WHERE";
                foreach (DataRow row in dtbSýslulisti.Rows)
                {
                    // IndexOf gives the row's position, so OR is placed before every condition
                    // except the first.
                    if (dtbSýslulisti.Rows.IndexOf(row) > 0)
                        strSQL += " OR";
                    strSQL += " sysla=" + row["id"];
                }
                strSQL += " OR sysla=0 OR sysla is null";
            }
            strSQL += " ORDER BY heiti";

            DataTable dtbHreppalisti = m_tenging.LoadDataTable(strSQL, "Hreppalisti");
            return dtbHreppalisti;
        }

        /// <summary>
        /// Unlike the DataTable overload, this matches one sysla only and leaves out rows whose
        /// sysla is 0 or null.
        /// </summary>
        public static DataTable SækjaHreppi(int iSysluID)
        {
            string strSQL = string.Format("SELECT id, heiti, sysla FROM hreppalisti where sysla = {0} ORDER BY heiti", iSysluID);
            DataTable dtbHreppalisti = m_tenging.LoadDataTable(strSQL, "Hreppalisti");
            return dtbHreppalisti;
        }
    }
}
