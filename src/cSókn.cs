/*
 * Reads the soknalisti table, and the baejalisti rows linked to a sókn, through a cTengingMySQL
 * object shared by the class. An instance holds only an id and a name. The constructor that takes
 * an id fetches the name first and keeps the id only when a non-empty name came back.
 */
using System;
using System.Data;
using System.Data.Odbc;

namespace ClassLibrary
{
    public class cSókn
    {
        private static cTengingMySQL m_tenging = new cTengingMySQL();

        public int id;
        public string heiti;

        public cSókn()
        {
            hreinsaHlut();
        }

        /// <summary>
        /// id stays 0 from hreinsaHlut unless the fetched heiti differs from the empty string, so a
        /// caller can test id to detect a miss.
        /// </summary>
        public cSókn(int iSóknarID)
        {
            hreinsaHlut();
            heiti = sækjaHeiti(iSóknarID);
            if (heiti != "")
                id = iSóknarID;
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
        }

        /// <summary>
        /// The name is escaped and quoted; the match is on heiti alone.
        /// </summary>
        public static int sækjaID(string strHeiti)
        {
            string strSQL = string.Format("SELECT id FROM soknalisti WHERE heiti='{0}'", hreinsaTexta(strHeiti));
            return m_tenging.LoadInt(strSQL);
        }

        public static string sækjaHeiti(int iSóknarID)
        {
            string strSQL = string.Format("SELECT heiti FROM soknalisti WHERE id={0}", iSóknarID);
            return m_tenging.LoadString(strSQL);
        }

        /// <summary>
        /// Returns every baejalisti column for rows whose sokn equals the given id, ordered by
        /// heiti.
        /// </summary>
        public static DataTable sækjaBæjarlista(int iSóknarID)
        {
            string strSQL = string.Format("SELECT * " +
                                          "FROM baejalisti b " +
                                          "WHERE b.sokn={0} " +
                                          "ORDER BY b.heiti", iSóknarID);
            DataTable dtbBæjarlisti = m_tenging.LoadDataTable(strSQL, "Bæjarlisti");
            return dtbBæjarlisti;
        }

        public static DataTable sækjaAllarSóknir()
        {
            string strSQL = string.Format("SELECT *" +
                                          " FROM soknalisti" +
                                          " ORDER BY heiti");
            DataTable dtbSóknalisti = m_tenging.LoadDataTable(strSQL, "Sóknalisti");
            return dtbSóknalisti;
        }       
    }
}
