using System;
using System.Data;

namespace ClassLibrary
{
    public class cÞinghaldsstaður
    {
        /// <summary>
        /// One static connection serves every instance and all the static methods.
        /// </summary>
        private static cTengingMySQL m_tenging = new cTengingMySQL();
        
	public int id;
	public string heiti;
	public int hreppurID;
	public int sýslaID;
	public string lýsing;
        public string skráðAf;

	//Smiðir
	public cÞinghaldsstaður()
	{
            // Strings start as "" rather than null.
            hreinsaHlut();
        }

	// Þinghaldstaður skilgreindur útfrá númeri
	public cÞinghaldsstaður(int iÞinghaldsstaðarID)
	{
            sækjaÞinghaldsstað(iÞinghaldsstaðarID);
        }

        /// <summary>
        /// Hreinsar texta svo hægt sé að setja hann innan gæsalappa í SQL skipun
        /// </summary>
        /// <param name="gildi">Gildið sem á að hreinsa</param>
        /// <returns>Hreinsaður texti</returns>
        private static string hreinsaSQL(object gildi)
        {
            string strGildi = Convert.ToString(gildi);
            // Backslashes are doubled before quotes are escaped, so the backslash added in front
            // of each quote is not doubled again. A null value becomes "".
            return strGildi.Replace("\\", "\\\\").Replace("'", "\\'");
        }

        /// <summary>
        /// Hreinsar hluti innan þingahaldsstaðaklasans
        /// </summary>
        public void hreinsaHlut()
        {
            id = 0;
            heiti = "";
            hreppurID = 0;
            sýslaID = 0;
            lýsing = "";
            skráðAf = "";
        }

        /// <summary>
        /// Sækjum upplýsingar um þinghaldsstað í gagnagrunn
        /// </summary>
        /// <param name="iÞinghaldsstaðarID">Númer þinghaldsstaðar</param>
        public void sækjaÞinghaldsstað(int iÞinghaldsstaðarID)
        {
            // The id is an int, so it goes into the SQL without quoting.
            string strSQL = string.Format("SELECT * FROM thinghaldsstadir WHERE id={0}", iÞinghaldsstaðarID);

            System.Data.DataTable dtbÞinghaldsstaður = m_tenging.LoadDataTable(strSQL, "Þinghaldsstaðir");

            // When no row matches, the fields are reset and id becomes 0, so a later Vista inserts
            // a new row instead of updating.
            if (dtbÞinghaldsstaður.Rows.Count > 0)
            {
                id = Convert.ToInt32(dtbÞinghaldsstaður.Rows[0]["id"]);
                heiti = Convert.ToString(dtbÞinghaldsstaður.Rows[0]["heiti"]);
                // A NULL hreppur or sysla is read as 0. skrad_af is not read here, so after the id
                // constructor skráðAf stays null.
                hreppurID = dtbÞinghaldsstaður.Rows[0]["hreppur"] is System.DBNull ? 0 : Convert.ToInt32(dtbÞinghaldsstaður.Rows[0]["hreppur"]);
                sýslaID = dtbÞinghaldsstaður.Rows[0]["sysla"] is System.DBNull ? 0 : Convert.ToInt32(dtbÞinghaldsstaður.Rows[0]["sysla"]);
                lýsing = Convert.ToString(dtbÞinghaldsstaður.Rows[0]["lysing"]);
            }
            else
            {
                hreinsaHlut();
            }
        }


        /// <summary>
        /// Sækjum númer þinghaldsstaðar út frá heiti hans
        /// </summary>
        /// <param name="strHeiti">Heiti þinghaldsstaðar</param>
        public static int sækjaID(String strHeiti)
        {
            string strSQL = string.Format("SELECT id FROM thinghaldsstadir WHERE heiti= '{0}'", hreinsaSQL(strHeiti));

            return m_tenging.LoadInt(strSQL);
        }

        /// <summary>
        /// Sækjum heiti þinghaldsstaðar út frá númeri hans
        /// </summary>
        /// <param name="iÞinghaldsstaðarID">Númer þinghaldsstaðar</param>
        public static string sækjaHeiti(int iÞinghaldsstaðarID)
        {
            string strSQL = string.Format("SELECT heiti FROM thinghaldsstadir WHERE id={0}", iÞinghaldsstaðarID);

            return m_tenging.LoadString(strSQL);
        }        
        
        /// <summary>
        /// Vista upplýsingar á þinghaldsstað
        /// </summary>
        public void Vista()
        {
            // id above 0 means the row exists and is updated. The UPDATE never writes skrad_af, so
            // that column is set only on insert.
            if (id > 0)
            {
                string strSQL = string.Format("UPDATE thinghaldsstadir SET heiti='{0}', hreppur={1}, sysla={2}, lysing='{3}' WHERE id={4} LIMIT 1",
                                              hreinsaSQL(heiti), hreppurID, sýslaID, hreinsaSQL(lýsing), id);
           
                m_tenging.ExecuteSQL(strSQL);
            }
            else
            {
                string strSQL = string.Format("INSERT INTO thinghaldsstadir (heiti,hreppur,sysla,lysing, skrad_af) VALUES ('{0}',{1},{2},'{3}','{4}')",
                                              hreinsaSQL(heiti), hreppurID, sýslaID, hreinsaSQL(lýsing), hreinsaSQL(skráðAf));
           
                m_tenging.ExecuteSQL(strSQL);
                // Stores the new id so that a second Vista on this object updates the row instead
                // of inserting it again.
                id = m_tenging.LoadInt("SELECT LAST_INSERT_ID()");
            }
        }

        /// <summary>
        /// Eyði þinghaldsstaðinum úr skrá
        /// </summary>
        public void Eyða()
        {
            // An unsaved object (id 0) deletes nothing.
            if (id > 0)
            {
                string strSQL = string.Format("DELETE FROM thinghaldsstadir WHERE id={0}", id);

                m_tenging.ExecuteSQL(strSQL);
            }
        }

        /// <summary>
        /// Sækjum alla dbþinghaldsstaðir toflunnar í databunknum
        /// </summary>
        /// <returns>lista</returns>
        public static System.Data.DataTable sækjaAllaÞinghaldStaði()
        {
            string strSQL = @"SELECT * From thinghaldsstadir ORDER BY heiti";

            DataTable dtbÞinghaldsstaðasafn = m_tenging.LoadDataTable(strSQL, "Allir Þinghaldsstaðir");

            return dtbÞinghaldsstaðasafn;
        }

        /// <summary>
        /// Sækjum alla þinghaldsstaði sýslu, eða alla ef sýsla er 0
        /// </summary>
        /// <returns>lista</returns>
        public static System.Data.DataTable sækjaÞinghaldStaðiSýslu(int iSýsla)
        {
            string strSQL = @"SELECT * From thinghaldsstadir";
            // iSýsla 0 leaves out the WHERE clause, so every place is returned.
            if ( iSýsla != 0)
                strSQL += " where sysla=" + iSýsla;
            strSQL += " ORDER BY heiti";

            System.Data.DataTable dtbÞinghaldsstaðasafn = m_tenging.LoadDataTable(strSQL, "Allir Þinghaldsstaðir");

            return dtbÞinghaldsstaðasafn;
        }
        
        
        /// <summary>
        /// Sækja lista yfir alla þinghaldsstaði
        /// </summary>
        /// <param name="iValið">Velur Öll eða Engin</param>
        /// <returns>lista</returns>
        public static System.Data.DataTable sækjaAllaÞinghaldStaði(int iValið)
        {
            // iValið is compared with the skraningarstada column.
            string strSQL = String.Format(@"SELECT * From thinghaldsstadir where skraningarstada = {0} ORDER BY heiti", iValið);

            System.Data.DataTable dtbÞinghaldsstaðir = m_tenging.LoadDataTable(strSQL, "Tegundirmála");
            return dtbÞinghaldsstaðir;
        }

        /// <summary>
        /// Sækja þinghaldsstaði með gefnu heiti í gefinni sýslu og hreppi
        /// </summary>
        /// <param name="strHeiti">Heiti þinghaldsstaðar</param>
        /// <param name="iSysla">Sýsla</param>
        /// <param name="iHreppur">Hreppur</param>
        /// <returns>lista</returns>
        public static System.Data.DataTable sækjaHvortÞinghaldstaðurSéTil(String strHeiti, int iSysla, int iHreppur)
        {
            // Matches on all three values exactly. An empty table means no such place exists.
            string strSQL = String.Format(@"SELECT * From thinghaldsstadir where sysla = {0} and hreppur = {1} and heiti = '{2}' ", iSysla, iHreppur, hreinsaSQL(strHeiti));

            System.Data.DataTable dtbÞinghaldsstaðir = m_tenging.LoadDataTable(strSQL, "Þinghaldstaður");
            return dtbÞinghaldsstaðir;
        }

    }
}
