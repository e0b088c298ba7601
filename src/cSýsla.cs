/*
 * Reads the syslulisti table, and baejalisti rows within one sýsla, through a cTengingMySQL object
 * shared by the class. An instance holds an id and a name. The constructor that takes an id sets
 * the id only when a non-empty name is found. The static methods return a single id or name, or
 * DataTables ordered by heiti.
 */
using System;
using System.Data;
using System.Data.Odbc;

namespace ClassLibrary
{
    public class cSýsla
    {
        private static cTengingMySQL m_tenging = new cTengingMySQL();

        public int id;
        public string heiti;

        public cSýsla()
        {
            hreinsaHlut();
        }

        /// <summary>
        /// On a miss the object stays as hreinsaHlut left it, with id 0, unless the fetched name is
        /// non-empty.
        /// </summary>
        public cSýsla(int iSýsluID)
        {
            hreinsaHlut();
            heiti = sækjaHeiti(iSýsluID);
            if (heiti != "")
                id = iSýsluID;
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
        /// Escapes and quotes the name, then matches heiti exactly.
        /// </summary>
        public static int sækjaID(string strHeiti)
        {
            string strSQL = string.Format("SELECT id FROM syslulisti WHERE heiti='{0}'", hreinsaTexta(strHeiti));
            return m_tenging.LoadInt(strSQL);
        }

        public static string sækjaHeiti(int iSýsluID)
        {
            string strSQL = string.Format("SELECT heiti FROM syslulisti WHERE id={0}", iSýsluID);
            return m_tenging.LoadString(strSQL);
        }

        /// <summary>
        /// Three subselects turn each baejalisti row's hreppur, sysla and sokn ids into names. The
        /// result therefore has id, heiti and three name columns instead of ids. A null or
        /// unmatched id gives a null name.
        /// </summary>
        public static DataTable sækjaBæjalista(int iSýsluID)
        {
            string strSQL = string.Format("SELECT b.id, b.heiti, " +
                                            "(SELECT heiti FROM hreppalisti WHERE b.hreppur = id) AS hreppur," +
                                            "(SELECT heiti FROM syslulisti WHERE b.sysla = id) AS sysla," +
                                            "(SELECT heiti FROM soknalisti WHERE b.sokn = id) AS sokn " +
                                            "FROM baejalisti b WHERE b.sysla={0} " +
                                            "ORDER BY b.heiti", iSýsluID);
            DataTable dtbBæjarlisti = m_tenging.LoadDataTable(strSQL, "Bæjalisti");
            return dtbBæjarlisti;
        }

        /// <summary>
        /// Returns every column of every syslulisti row, ordered by heiti.
        /// </summary>
        public static DataTable sækjaAllarSýslur()
        {
            string strSQL = string.Format("SELECT *" +
                                          " FROM syslulisti" +
                                          " ORDER BY heiti");
            DataTable dtbSýslulisti = m_tenging.LoadDataTable(strSQL, "Sýslulisti");
            return dtbSýslulisti;
        }
        
        /// <summary>
        /// Runs the same query as cSókn.sækjaAllarSóknir.
        /// </summary>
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
