/*
 * Loads, lists and saves dómabók rows from domabaekur, plus their sýsla links in
 * domabaekur_syslur, through two static cTengingMySQL objects shared by all instances. An instance
 * is filled by id, edited through its fields and written by Vista, which updates when id is above
 * zero and inserts otherwise; Eyða deletes by the current id. Lists can be narrowed by domSatt, by
 * gátun, by sýsla or by the vefur flag, and merkjaVefur sets that flag through both the default
 * connection and the one built with true.
 */
using System;
using System.Data;

namespace ClassLibrary
{
    public class cDómabók
    {
        #region Private Instances
        private static cTengingMySQL m_tenging = new cTengingMySQL();
        private static cTengingMySQL m_tengingVefur = new cTengingMySQL(true);    //fyrir vef
        #endregion
        #region Public Fields
        public int id;
        public string skjalamark;
        public string ártímabil;
        public string heiti;
        public string lýsing;
        public string hverSkráði;
        public DateTime dagsSkráningar;
        public int gátun;
        public int vefur;
        public string auðkenni;

        #endregion

        #region Constructor
        public cDómabók()
        { this.hreinsaHlut(); }
        public cDómabók(int iDómabókarID)
        { this.sækjaDómabók(iDómabókarID); }
        #endregion

        #region Methods
        private static string textiÍSQL(string strTexti)
        {
            if (strTexti == null)
                return "";
            return strTexti.Replace("\\", "\\\\").Replace("'", "''");
        }
        public void hreinsaHlut()
        {
            this.id = 0;
            this.skjalamark = "";
            this.ártímabil = "";
            this.heiti = "";
            this.lýsing = "";
            this.hverSkráði = "";
            this.dagsSkráningar = DateTime.Now;
            this.gátun = 0;

        }
        public void sækjaDómabók(int iDómabókarID)
        {
            string sSQLStrengur = String.Format("SELECT * FROM domabaekur WHERE id={0}", iDómabókarID);
            DataTable dtbDómabaekurlisti = m_tenging.LoadDataTable(sSQLStrengur, "Dómabók");
            if (dtbDómabaekurlisti.Rows.Count > 0)
            {
                this.id = System.Convert.ToInt32(dtbDómabaekurlisti.Rows[0]["id"]);
                this.skjalamark = System.Convert.ToString(dtbDómabaekurlisti.Rows[0]["skjalamark"]);
                this.ártímabil = System.Convert.ToString(dtbDómabaekurlisti.Rows[0]["artimabil"]);
                this.heiti = System.Convert.ToString(dtbDómabaekurlisti.Rows[0]["heiti"]);
                this.lýsing = System.Convert.ToString(dtbDómabaekurlisti.Rows[0]["lysing"]);
                this.hverSkráði = System.Convert.ToString(dtbDómabaekurlisti.Rows[0]["hver_skradi"]);
                // The date is read back from its text form with DateTime.Parse under the current
                // culture; a NULL dags_skraning gives an empty string and a FormatException.
                this.dagsSkráningar = DateTime.Parse(dtbDómabaekurlisti.Rows[0]["dags_skraning"].ToString());
                // gatun and vefur go through Convert.ToInt32, which throws on a NULL value instead
                // of giving 0.
                this.gátun = System.Convert.ToInt32(dtbDómabaekurlisti.Rows[0]["gatun"]);
                this.vefur = System.Convert.ToInt32(dtbDómabaekurlisti.Rows[0]["vefur"]);
                this.auðkenni = System.Convert.ToString(dtbDómabaekurlisti.Rows[0]["auðkenni"]);
            }
            else
            { this.hreinsaHlut(); }
        }
        public static string sækjaNafn(int iDómabókarID)
        {
            string sSQLStrengur = String.Format("SELECT heiti FROM domabaekur WHERE id={0}", iDómabókarID);
            return m_tenging.LoadString(sSQLStrengur);
        }
        //sækir sýsluna sem tilheyrir dómabókinni
        public static DataTable sækjaSýslulista(int iDómabókarID)
        {
            // The shared connection is rebuilt if it has been set to null before it is used.
            if (m_tenging == null)
                m_tenging = new cTengingMySQL();
            string sSQLStrengur = String.Format("SELECT s.id, s.heiti FROM domabaekur_syslur ds, syslulisti s WHERE ds.domabok={0} AND ds.sysla=s.id ORDER BY s.heiti", iDómabókarID);
            return m_tenging.LoadDataTable(sSQLStrengur, "Sýslulisti");

        }
        public static DataTable sækjaAllarDómabækur(string strDomSatt)
        {
            // Only books whose domSatt equals the argument are listed; null is searched as ''.
            string sSQLStrengur = String.Format("SELECT * FROM domabaekur where domSatt = '{0}' ORDER BY heiti;", textiÍSQL(strDomSatt));

            return m_tenging.LoadDataTable(sSQLStrengur, "Dómabókalisti");
        }
        public static DataTable sækjaGátaðarDómabækur(int iGátað, string strDomsatt)
        {
            string sSQLStrengur = String.Format("SELECT * FROM domabaekur WHERE gatun={0} and domSatt = '{1}' ORDER BY heiti", iGátað, textiÍSQL(strDomsatt));
            return m_tenging.LoadDataTable(sSQLStrengur, "Dómabókalisti");
        }
        //sækja dómabækur án tengingar við vef
        public static DataTable sækjaEkkiVefur()
        {
            // The join with domabokafaerslur counts entries per book, so a book with no entries
            // never appears; gatun 1 shows as 'Gátað' and any other value as 'Ógátað'.
            string sSQLStrengur = String.Format("SELECT d.id, d.heiti, count(*) as fjoldi, " +
                                                "if(gatun = 1, 'Gátað', 'Ógátað') as gatad " +
                                                "FROM domabaekur.domabokafaerslur df, " +
                                                "domabaekur.domabaekur d " +
                                                "where df.domabok = d.id " +
                                                " and vefur = 0 group by df.domabok order by d.id;");
            return m_tenging.LoadDataTable(sSQLStrengur, "Dómabókalisti");
        }
        //sækja dómbækur með tengingu til vefs
        public static DataTable sækjaVefur()
        {
            // Counterpart for vefur = 1, returning gatun as the raw number instead of a label.
            string sSQLStrengur = String.Format("SELECT d.id, d.heiti, count(*) as fjoldi, gatun " +
                                                "FROM domabaekur.domabokafaerslur df, " +
                                                "domabaekur.domabaekur d " +
                                                "where df.domabok = d.id " +
                                                "and vefur = 1 group by df.domabok order by d.id;");
            return m_tenging.LoadDataTable(sSQLStrengur, "Dómabókalisti");
        }

        public static void merkjaVefur(int iStada, int iDomabokID)
        {
            // iStada and the id are written as quoted text and left to MySQL to convert to
            // numbers.
            string sSQLStrengur =
                String.Format("UPDATE domabaekur SET vefur='{0}' WHERE id='{1}' ", iStada, iDomabokID);
            // The same UPDATE runs on both connections in turn; if the first throws, the second
            // never runs.
            m_tengingVefur.ExecuteSQL(sSQLStrengur);
            m_tenging.ExecuteSQL(sSQLStrengur);
        }
        public static DataTable sækjaDómabækur(int iSýsla)
        {
            // The WHERE on ds.sysla drops the rows the LEFT JOIN keeps without a match, so only
            // books linked to the given sýsla come back.
            string sSQLStrengur = String.Format("SELECT d.* FROM domabaekur d LEFT JOIN domabaekur_syslur ds ON (d.id=ds.domabok) WHERE ds.sysla = {0} ORDER BY heiti", iSýsla);
            return m_tenging.LoadDataTable(sSQLStrengur, "Dómabókalisti");
        }
        public static int sækjaSysluIDBokar(int iBok)
        {
            string sSQLStrengur =
                String.Format("SELECT sysla FROM domabaekur_syslur d where domabok = {0};", iBok);
            return m_tenging.LoadInt(sSQLStrengur);
        }
        public void Vista(string strNotandi, string strDomSatt)
        {
            if (id > 0)
            {
                // The format indexes run out of order: this.id is argument 5 and auðkenni argument
                // 6, so adding or moving an argument means renumbering both. hver_skradi,
                // dags_skraning, vefur and domSatt are not changed by an update.
                string sSQLStrengur =
                    String.Format("UPDATE domabaekur SET skjalamark='{0}', artimabil='{1}', heiti='{2}', " +
                        "lysing='{3}', gatun={4}, auðkenni='{6}' WHERE id='{5}' LIMIT 1",
                        textiÍSQL(this.skjalamark), textiÍSQL(this.ártímabil), textiÍSQL(this.heiti),
                        textiÍSQL(this.lýsing), this.gátun, this.id, textiÍSQL(this.auðkenni));
                m_tenging.ExecuteSQL(sSQLStrengur);

            }
            else
            {
                // dags_skraning is built from today's year, month and day without zero padding, so
                // month 3 and day 7 end as '-3-7'; the object's own dagsSkráningar is not used.
                string sSQLStrengur =
                    String.Format("INSERT INTO domabaekur (skjalamark,heiti, artimabil" +
                    ",lysing,hver_skradi,dags_skraning,gatun,vefur, domSatt, auðkenni) VALUES ('{0}','{1}','{2}','{3}','{4}','{5}',{6},{7}, '{8}', '{9}')",
                    textiÍSQL(this.skjalamark), textiÍSQL(this.heiti), textiÍSQL(this.ártímabil), textiÍSQL(this.lýsing), textiÍSQL(this.hverSkráði),
                    System.DateTime.Now.Year + "-" + System.DateTime.Now.Month.ToString() + "-" + 
                    System.DateTime.Now.Day.ToString(), this.gátun, this.vefur, textiÍSQL(strDomSatt), textiÍSQL(this.auðkenni));
                m_tenging.ExecuteSQL(sSQLStrengur);
                // Storing the generated id makes a later Vista on this object an UPDATE.
                this.id = m_tenging.LoadInt("SELECT LAST_INSERT_ID()");


            }
        }
        public void Eyða()
        {
            // There is no id check here; with id 0 the DELETE matches only a row whose id is 0.
            string sSQLStrengur = String.Format("DELETE from domabaekur WHERE id={0}", this.id);
            m_tenging.ExecuteSQL(sSQLStrengur);
        }
        #endregion
    }
}
