/*
 * Loads one report row about entries in the domabokafaerslur table, joined with their lookup and
 * link tables, into sixteen properties. The parameterless constructor runs the query at once, so
 * creating an object reads the database. sækjaTilvik can be called again to reload. The query is
 * fixed text with no parameters and covers only entries whose domabok column is 3.
 */
using System;
using System.Data;
using System.Data.Odbc;

namespace ClassLibrary
{
    public class cSkyrslur
    {
        private static cTengingMySQL m_tenging = new cTengingMySQL();
        /// <summary>
        /// These are the backing fields for the public properties below; each property only reads
        /// and writes its own field.
        /// </summary>
        private int m_id;
        private string m_strDomabok;
        private string m_strDagsetning;
        private string m_strSyslur;
        private string m_strHreppar;
        private string m_strTegund_things;
        private string m_strThinghaldsstadur;
        private string m_strTegundMals;
        private string m_strAtridsOrd;
        private string m_strHeitiSvaedis;
        private string m_strBaeir;
        private string m_strMalsAdilar;
        private string m_strInntakMals;
        private string m_strAth;
        private string m_strBlsTal;
        private string m_strSkradAf;

        public int id
        {
            get { return m_id; }
            set { m_id = value; }
        }

        public string domabok
        {
            get { return m_strDomabok; }
            set { m_strDomabok = value; }
        }

        public string dagsetning
        {
            get { return m_strDagsetning; }
            set { m_strDagsetning = value; }
        }

        public string syslur
        {
            get { return m_strSyslur; }
            set { m_strSyslur = value; }
        }

        public string hreppar
        {
            get { return m_strHreppar; }
            set { m_strHreppar = value; }
        }

        public string tegund_things
        {
            get { return m_strTegund_things; }
            set { m_strTegund_things = value; }
        }

        public string thinghaldsstadur
        {
            get { return m_strThinghaldsstadur; }
            set { m_strThinghaldsstadur = value; }
        }

        public string atridisord
        {
            get { return m_strAtridsOrd; }
            set { m_strAtridsOrd = value; }
        }

        public string tegund_mals
        {
            get { return m_strTegundMals; }
            set { m_strTegundMals = value; }
        }

        public string heiti_svaedis
        {
            get { return m_strHeitiSvaedis; }
            set { m_strHeitiSvaedis = value; }
        }

        public string baeir
        {
            get { return m_strBaeir; }
            set { m_strBaeir = value; }
        }

        public string malsadilar
        {
            get { return m_strMalsAdilar; }
            set { m_strMalsAdilar = value; }
        }

        public string inntak_mals
        {
            get { return m_strInntakMals; }
            set { m_strInntakMals = value; }
        }

        public string athugasemdir
        {
            get { return m_strAth; }
            set { m_strAth = value; }
        }

        public string bladsidutal
        {
            get { return m_strBlsTal; }
            set { m_strBlsTal = value; }
        }

        public string skrad_af
        {
            get { return m_strSkradAf; }
            set { m_strSkradAf = value; }
        }
        /// <summary>
        /// Construction performs the database read.
        /// </summary>
        public cSkyrslur()
        {
            sækjaTilvik();
        }
        public void sækjaTilvik()
        {

            // The inner query groups by d.id. For each entry it looks up single names for domabok,
            // tegund_mals, thinghaldsstadur, tegund_things and skrad_af. Several sysla, hreppur
            // and atridisord rows per entry come in through link tables and are merged as distinct
            // names separated by ', '. It also builds id lists wrapped in commas, such as ,3,7,
            // for two ids, and rewrites day.month.year text in dagsetning as year-month-day. baeir
            // lists each baer as name [hreppur] and falls back to names alone when that list is
            // null. The outer select keeps only the sixteen columns copied below.
            string strSQL = "select v.id,v.domabok,v.dagsetning,v.syslur,v.hreppar,v.tegund_things,v.thinghaldsstadur,v.tegund_mals,v.atridisord,v.heiti_svaedis,v.baeir,v.malsadilar,v.inntak_mals,v.athugasemdir,v.bladsidutal,v.skrad_af from (SELECT d.id,d.domabok as id_domabok,db.heiti AS domabok,DATE_FORMAT(STR_TO_DATE(d.dagsetning, '%d.%m.%Y'),'%Y-%m-%d')AS dagsetning,CONCAT(',',CAST(GROUP_CONCAT(DISTINCT s.id) AS char),',') AS id_syslur,GROUP_CONCAT(DISTINCT s.heiti separator ', ') AS syslur,CONCAT(',',CAST(GROUP_CONCAT(DISTINCT h.id) AS char),',') AS id_hreppir,GROUP_CONCAT(DISTINCT h.heiti separator ', ') AS hreppar,d.tegund_mals as id_tegund_mals,tm.heiti AS tegund_mals,CONCAT(',',CAST(GROUP_CONCAT(DISTINCT a.id) AS char),',') as id_atridisord,GROUP_CONCAT(DISTINCT a.heiti separator ', ') AS atridisord,d.bladsidutal,d.inntak_mals,d.athugasemdir,d.tengd_gogn,ts.heiti AS thinghaldsstadur,tt.heiti AS tegund_things,COALESCE((SELECT GROUP_CONCAT(DISTINCT (Select CONCAT(b.heiti,' [',h.heiti,']') from hreppalisti h, baejalisti b where b.id = x.baer and b.hreppur = h.id)  SEPARATOR ', ')from domabokafaerslur_baeir x where d.id = x.domabokafaersla group by domabokafaersla),(SELECT GROUP_CONCAT(DISTINCT (Select b.heiti from baejalisti b where b.id = x.baer) ORDER BY baer SEPARATOR ', ')from domabokafaerslur_baeir x where d.id = x.domabokafaersla group by domabokafaersla))as baeir,d.heiti_svaedis, d.malsadilar,d.dags_skraning,d.skrad_af as id_skrad_af,n.nafn AS skrad_af,d.skraningarstada FROM domabokafaerslur d LEFT JOIN (domabaekur db) ON (db.id = d.domabok)LEFT JOIN (tegundir_mala tm) ON (tm.id = d.tegund_mals)LEFT JOIN (syslulisti s, domabokafaerslur_syslur ds) ON (s.id = ds.sysla and ds.domabokafaersla = d.id)LEFT JOIN (hreppalisti h, domabokafaerslur_hreppir dh) ON (h.id = dh.hreppur and dh.domabokafaersla = d.id)LEFT JOIN (atridisord a, domabokafaerslur_atridisord da) ON (a.id = da.atridisord and da.domabokafaersla = d.id)LEFT JOIN (thinghaldsstadir ts) ON (ts.id = d.thinghaldsstadur)LEFT JOIN (tegundir_thinga tt) ON (tt.id = d.tegund_things)LEFT JOIN (notendalisti n) ON (n.id = d.skrad_af) WHERE d.domabok=3 GROUP BY d.id) v;";

            DataTable dtbSkyrsla = m_tenging.LoadDataTable(strSQL, "test");

            // Only the first returned row is copied. With no rows, every property keeps its
            // previous value, which on a new object is null or 0.
            if (dtbSkyrsla.Rows.Count > 0)
            {
                // Convert.ToString turns a DBNull column, such as an empty GROUP_CONCAT, into the
                // empty string, while Convert.ToInt32 on id needs a value.
                id = Convert.ToInt32(dtbSkyrsla.Rows[0]["id"]);
                domabok = Convert.ToString(dtbSkyrsla.Rows[0]["domabok"]);
                dagsetning = Convert.ToString(dtbSkyrsla.Rows[0]["dagsetning"]);
                syslur = Convert.ToString(dtbSkyrsla.Rows[0]["syslur"]);
                hreppar = Convert.ToString(dtbSkyrsla.Rows[0]["hreppar"]);
                tegund_things = Convert.ToString(dtbSkyrsla.Rows[0]["tegund_things"]);
                thinghaldsstadur = Convert.ToString(dtbSkyrsla.Rows[0]["thinghaldsstadur"]);
                tegund_mals = Convert.ToString(dtbSkyrsla.Rows[0]["tegund_mals"]);
                atridisord = Convert.ToString(dtbSkyrsla.Rows[0]["atridisord"]);
                heiti_svaedis = Convert.ToString(dtbSkyrsla.Rows[0]["heiti_svaedis"]);
                baeir = Convert.ToString(dtbSkyrsla.Rows[0]["baeir"]);        
                malsadilar = Convert.ToString(dtbSkyrsla.Rows[0]["malsadilar"]);
                inntak_mals = Convert.ToString(dtbSkyrsla.Rows[0]["inntak_mals"]);
                athugasemdir = Convert.ToString(dtbSkyrsla.Rows[0]["athugasemdir"]);
                bladsidutal = Convert.ToString(dtbSkyrsla.Rows[0]["bladsidutal"]);
                skrad_af = Convert.ToString(dtbSkyrsla.Rows[0]["skrad_af"]);

            }
        }
    }
}
