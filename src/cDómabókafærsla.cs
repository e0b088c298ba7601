/*
 * Reads, writes and searches rows of the domabokafaerslur table and their linked rows in other
 * MySQL tables, all over ODBC through one shared static cTengingMySQL helper. An instance holds
 * one row in public fields. The ID constructor fills them through sækjaDómabókafærslu. Vista
 * inserts or updates the row and, after an insert, reads the new id back; that id must be set
 * before the vista* methods rewrite the row's link tables. Static methods return DataTables for
 * lookups and for LeitaAdFærslum, which builds its SQL piece by piece and collects bound values in
 * the same order as the ? markers it adds.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Odbc;
using System.Text.RegularExpressions;

namespace ClassLibrary
{
    /// <summary>
    /// Derives from cTengingMySQL, but every query below goes through the static m_tenging helper,
    /// so all instances and all static methods share that one helper.
    /// </summary>
    public class cDómabókafærsla : cTengingMySQL
    {
        #region Breytur
        //Breytur
        private static cTengingMySQL m_tenging = new cTengingMySQL();
        /// <summary>
        /// 0 marks a row that is not yet saved: Vista then inserts, and the vista* link methods do
        /// nothing.
        /// </summary>
        public int id;                      //ID færslu í töflu
        public int dómabók;                 //Vísun í ID dómabókar úr töflu domabaekur
        /// <summary>
        /// Kept as text. sækjaDómabókafærslu turns a yyyy-mm-dd value into dd.MM.yyyy, and the SQL
        /// in this class parses the column with '%d.%m.%Y', so dd.mm.yyyy is the form the queries
        /// read.
        /// </summary>
        public string dagsetning;           //Dagsetning dómþings
        public string blaðsíðutal;          //Blaðsíðvísun í dómabókinni
        public int þinghaldsstaður;        //Þinghaldsstaður
        public int tegundÞings;            //Tegund dómþings
        public int tegundMáls;            //Tegund máls
        public string málsaðilar;           //Málsaðilar
        public string heitiSvæðis;
        public string inntakMáls;
        public string athugasemdir;
        public string tengdGögn;
        /// <summary>
        /// hreinsaHlut sets this to the local clock. Vista never writes it, because the database
        /// stamps dags_skraning with SysDate() on insert.
        /// </summary>
        public DateTime dagsSkráningar;     //Dagsetning þegar færsla er vistuð
        /// <summary>
        /// hreinsaHlut sets 1. LeitaAdFærslum treats 1 (bÓgátað) and 4 (bÞarfAthugunar) as search
        /// filters.
        /// </summary>
        public int skráningarstaða;         //Staðan á skráningu
        /// <summary>
        /// Holds what was stored in skrad_af. The search joins that column to notendalisti.id, and
        /// Vista sets this field from strNotandi after an insert.
        /// </summary>
        public string skráðAf;              //Notandi sem skráði færslu
        /// <summary>
        /// Filled by sækjaDómabókafærslu with the image count as text, for example "3". hreinsaHlut
        /// leaves it unchanged.
        /// </summary>
        public string myndir;
        #endregion
        #region Smiðir
        //Smiður
        public cDómabókafærsla()
        {
            // Starts from the defaults, so id is 0 and the first Vista call inserts.
            hreinsaHlut();
        }
        //Smiður 2
        public cDómabókafærsla(int iDómabókafærsluID)
        {
            // If no row has this ID, sækjaDómabókafærslu falls back to hreinsaHlut, so the object
            // ends up with id 0 rather than the ID that was asked for.
            sækjaDómabókafærslu(iDómabókafærsluID);
        }
        #endregion
        #region Föll
        // Hreinsar færslu
        public void hreinsaHlut()
        {
            id = 0;
            dómabók = 0;
            dagsetning = "";
            blaðsíðutal = "";
            þinghaldsstaður = 0;
            tegundÞings = 0;
            tegundMáls = 0;
            málsaðilar = "";
            heitiSvæðis = "";
            inntakMáls = "";
            athugasemdir = "";
            tengdGögn = "";
            // Only a placeholder for a new row. Once the row is saved, the stored value comes from
            // the server clock.
            dagsSkráningar = DateTime.Now;
            // New rows start with status 1, the value that the bÓgátað search filter selects.
            skráningarstaða = 1;
            skráðAf = "";
        }
        // Sækir færslu
        public void sækjaDómabókafærslu(int iDómabókafærsluID)
        {
            //SQL setningin og load færslna
            string strSql = String.Format("SELECT d.*, (SELECT count(*) FROM domabaekur.domabaekur_myndir d where faersla = {0}) as myndir FROM domabokafaerslur d WHERE id={0}", iDómabókafærsluID);
            // Besides the row's columns, the query returns a count of the row's domabaekur_myndir
            // rows under the name myndir.
            DataTable dtbFærslur = m_tenging.LoadDataTable(strSql, "Dómabókafærsla");
            // An empty result resets every field through hreinsaHlut, so callers can test id == 0
            // to detect a missing row.
            if (dtbFærslur.Rows.Count > 0)
            {
                id = Convert.ToInt32(dtbFærslur.Rows[0]["id"]);
                dómabók = Convert.ToInt32(dtbFærslur.Rows[0]["domabok"]);
                // The pattern is not anchored. "1850-03-12" matches and is parsed, then written as
                // "12.03.1850". A value already stored as "12.03.1850" does not match and is
                // copied unchanged.
                if (Regex.IsMatch(dtbFærslur.Rows[0]["dagsetning"].ToString(), @"\d\d\d\d-\d\d-\d\d"))
                {
                    dagsetning = (DateTime.Parse(Convert.ToString(dtbFærslur.Rows[0]["dagsetning"]))).ToString("dd.MM.yyyy");
                }
                else
                {
                    dagsetning = dtbFærslur.Rows[0]["dagsetning"].ToString();
                }
                
                blaðsíðutal = Convert.ToString(dtbFærslur.Rows[0]["bladsidutal"]);
                þinghaldsstaður = Convert.ToInt32(dtbFærslur.Rows[0]["thinghaldsstadur"]);
                tegundÞings = Convert.ToInt32(dtbFærslur.Rows[0]["tegund_things"]);
                tegundMáls = Convert.ToInt32(dtbFærslur.Rows[0]["tegund_mals"]);
                málsaðilar = Convert.ToString(dtbFærslur.Rows[0]["malsadilar"]);
                heitiSvæðis = Convert.ToString(dtbFærslur.Rows[0]["heiti_svaedis"]);
                inntakMáls = Convert.ToString(dtbFærslur.Rows[0]["inntak_mals"]);
                athugasemdir = Convert.ToString(dtbFærslur.Rows[0]["athugasemdir"]);
                tengdGögn = Convert.ToString(dtbFærslur.Rows[0]["tengd_gogn"]);
                // The database value is turned into text first and then parsed back into a
                // DateTime.
                dagsSkráningar = DateTime.Parse(dtbFærslur.Rows[0]["dags_skraning"].ToString());
                skráningarstaða = Convert.ToInt32(dtbFærslur.Rows[0]["skraningarstada"]);
                skráðAf = Convert.ToString(dtbFærslur.Rows[0]["skrad_af"]);
                myndir =  Convert.ToString(dtbFærslur.Rows[0]["myndir"]);
            }
            else
            {
                hreinsaHlut();
            }
        }

        /// <summary>
        /// Sets thinghaldsstadur to iÞingID on row iDomaID. The SQL text takes both values from the
        /// arguments, not from this instance, and the þinghaldsstaður field in memory is not
        /// changed.
        /// </summary>
        public void breytaÞinghaldsstað(int iÞingID, int iDomaID)
        {
            string strSql = String.Format("UPDATE domabokafaerslur SET thinghaldsstadur= {0} WHERE id= {1}", iÞingID, iDomaID);

            OdbcCommand odCommand = new OdbcCommand(strSql, m_tenging.OpenConnection());
            m_tenging.CreateParameter(odCommand, "id", id, OdbcType.Int);
            m_tenging.CreateParameter(odCommand, "thinghaldsstadur", þinghaldsstaður, OdbcType.Int);

            odCommand.ExecuteNonQuery();
        }

        public void breytaUmBæ(int iBærNew, int iFærsluID, int iBærOld)
        {
            // Replaces bær iBærOld with iBærNew in the entry's link rows. Only rows that still
            // hold iBærOld are touched, so if that bær is not linked the statement changes
            // nothing.
            string strSql = String.Format("UPDATE domabokafaerslur_baeir SET baer= {0} WHERE domabokafaersla= {1} AND baer = {2}", iBærNew, iFærsluID, iBærOld);

            OdbcCommand odCommand = new OdbcCommand(strSql, m_tenging.OpenConnection());
            m_tenging.CreateParameter(odCommand, "id", id, OdbcType.Int);
            m_tenging.CreateParameter(odCommand, "thinghaldsstadur", þinghaldsstaður, OdbcType.Int);

            odCommand.ExecuteNonQuery();
        }

        // Vistar færslu í gagnagrunn
        public void Vista(string strNotandi, string strDomSatt)
        {
            // Any id of 0 or below takes the insert branch.
            if (id > 0) // Uppfæri
            {
                // The 14 bound values below follow the order of the ? markers. dags_breytt comes
                // from the server clock. domSatt is not part of the update, so strDomSatt has no
                // effect on this branch.
                string strSql = "UPDATE domabokafaerslur SET domabok = ?, dagsetning = ?, bladsidutal = ?, thinghaldsstadur = ?, tegund_things = ?, tegund_mals = ?, malsadilar = ?, heiti_svaedis = ?, inntak_mals = ?, athugasemdir = ?, tengd_gogn = ?, dags_breytt = SysDate(), skraningarstada = ?, breytt_af = ? WHERE id = ?";
                búaTilSkipun(strSql, dómabók, dagsetning, blaðsíðutal, þinghaldsstaður, tegundÞings, tegundMáls, málsaðilar, heitiSvæðis, inntakMáls, athugasemdir, tengdGögn, skráningarstaða, strNotandi, id).ExecuteNonQuery();
            }
            else // Vista
            {
                // The insert has 14 markers: 11 before SysDate() and 3 after it. The values passed
                // below match that order, with strDomSatt written to domSatt.
                string strSql = "INSERT INTO domabokafaerslur (domabok, dagsetning, bladsidutal, thinghaldsstadur, tegund_things, tegund_mals, malsadilar, heiti_svaedis, inntak_mals, athugasemdir, tengd_gogn, dags_skraning, skraningarstada, skrad_af, domSatt) Values(?,?,?,?,?,?,?,?,?,?,?, SysDate() ,?,?,?)";
                búaTilSkipun(strSql, dómabók, dagsetning, blaðsíðutal, þinghaldsstaður, tegundÞings, tegundMáls, málsaðilar, heitiSvæðis, inntakMáls, athugasemdir, tengdGögn, skráningarstaða, strNotandi, strDomSatt).ExecuteNonQuery();
                // MySQL's LAST_INSERT_ID() is kept per connection. It returns this insert's key
                // only when OpenConnection in búaTilSkipun hands back the connection the INSERT
                // ran on.
                object oId = búaTilSkipun("SELECT LAST_INSERT_ID()").ExecuteScalar();
                // A null or DBNull result leaves id at 0. In that case the vista* link methods
                // skip their work for this object.
                id = (oId == null || Convert.IsDBNull(oId)) ? 0 : Convert.ToInt32(oId);
                skráðAf = strNotandi;
            }
        }

        // Skilar töflu með öllum ID númerum á afnotaðar færslur
        public static DataTable sækjaAllarFærslur(string strDomSatt)
        {
            // Returns only the id column, for rows whose domSatt equals the argument, with the
            // value bound through sækjaTöflu.
            string strSql = "SELECT id FROM domabokafaerslur where domSatt = ?";
            DataTable dtbFærslur = sækjaTöflu(strSql, "Dómabókafærslur", strDomSatt);
            return dtbFærslur;
        }
        //Skilar töflu með öllum færslum dómsmálsins sem færslan tilheyrir
        public static DataTable sækjaDomsMal(int iFærsla)
        {
            // The inner SELECT finds the domsmal that entry iFærsla belongs to, and the outer
            // query lists every entry of that case, ordered by tegund_faerslu id. If the entry
            // belongs to no case, the result is empty. If it belongs to two, MySQL rejects the
            // subquery for returning more than one row. Columns come in this order: case name,
            // type name, date, inntak_mals, entry id, case id.
            string strSql = String.Format("SELECT dm.heiti, tf.heiti, df.dagsetning, df.inntak_mals, df.id, dm.id FROM mal_faerslur m, domsmal dm, tegund_faerslu tf, domabokafaerslur df where m.domsmal = dm.id and tf.id =m.tegund and df.id = m.faersla and dm.id = (select domsmal from mal_faerslur where faersla = {0}) order by tf.id;", iFærsla);
            DataTable dtbFærslur = m_tenging.LoadDataTable(strSql, "Dómsmál");
            return dtbFærslur;
        }
        //Skilar töflu með öllum færslum dómsmáls
        public static DataTable sækjaDomsMalOll(int iFærsla)
        {
            // Here the argument is compared with dm.id, so despite its name it selects a case by
            // its own id rather than by an entry id.
            string strSql = String.Format("SELECT dm.heiti, tf.heiti, df.dagsetning, df.inntak_mals, df.id, dm.id FROM mal_faerslur m, domsmal dm, tegund_faerslu tf, domabokafaerslur df where m.domsmal = dm.id and tf.id =m.tegund and df.id = m.faersla and dm.id =  {0} order by tf.id;", iFærsla);
            DataTable dtbFærslur = m_tenging.LoadDataTable(strSql, "Dómsmál");
            return dtbFærslur;
        }
        //Skilar töflu með öllum dómsmálum
        public static DataTable sækjaListaDomsMal()
        {
            // Returns every column of every domsmal row, with no filter.
            string strSql = String.Format("SELECT * FROM domsmal d;");
            DataTable dtbFærslur = m_tenging.LoadDataTable(strSql, "Dómsmál");
            return dtbFærslur;
        }
        //Skilar töflu með öllum tegundum dómsmálsfærslna
        public static DataTable sækjaTegundDomsFærlsna()
        {
            // Returns every row of tegund_faerslu.
            string strSql = String.Format("SELECT * FROM tegund_faerslu t;");
            DataTable dtbFærslur = m_tenging.LoadDataTable(strSql, "Dómsmálsfærsla");
            return dtbFærslur;
        }
        // Sækir færslulista
        public static DataTable sækjaAllarFærslurDomaBokar(int id)
        {
            //SQL setningin og load færslna
            string strSql = "SELECT (select auðkenni from domabaekur where id = v.id_domabok) as auðkenni,  v.id, v.id_domabok,v.domabok,v.dagsetning,v.syslur,v.hreppar,v.tegund_things, v.tegund_thingsID, v.thinghaldsstadur,v.thingaldsstadur_id,v.tegund_mals, tegund_malsID,v.atridisord,v.heiti_svaedis,v.baeir,v.malsadilar,v.inntak_mals,v.athugasemdir, v.tengd_gogn, v.bladsidutal, (select  group_concat(mynd ORDER BY mynd ASC SEPARATOR '\r\n')  from domabaekur_myndir dm where dm.faersla = v.id) as myndir from (SELECT d.id, d.domabok as id_domabok, db.heiti AS domabok,d.tegund_things as tegund_thingsID, DATE_FORMAT(STR_TO_DATE(d.dagsetning, '%d.%m.%Y'),'%Y-%m-%d')AS dagsetning, CONCAT(',',CAST(GROUP_CONCAT(DISTINCT s.id) AS char),',') AS id_syslur, GROUP_CONCAT(DISTINCT s.heiti separator ', ') AS syslur, CONCAT(',',CAST(GROUP_CONCAT(DISTINCT h.id) AS char),',') AS id_hreppir, GROUP_CONCAT(DISTINCT h.heiti separator ', ') AS hreppar, d.tegund_mals as id_tegund_mals, tm.heiti AS tegund_mals, CONCAT(',',CAST(GROUP_CONCAT(DISTINCT a.id) AS char),',') as id_atridisord, GROUP_CONCAT(DISTINCT a.heiti separator ', ') AS atridisord, d.bladsidutal, d.inntak_mals, d.athugasemdir, d.tengd_gogn,d.thinghaldsstadur as thingaldsstadur_id, ts.heiti AS thinghaldsstadur, tt.heiti AS tegund_things, d.tegund_mals as tegund_malsID, COALESCE((SELECT GROUP_CONCAT(DISTINCT (Select CONCAT(b.heiti,' [',h.heiti,']') from hreppalisti h, baejalisti b where b.id = x.baer and b.hreppur = h.id)  SEPARATOR ', ')from domabokafaerslur_baeir x where d.id = x.domabokafaersla group by domabokafaersla) ,(SELECT GROUP_CONCAT(DISTINCT (Select b.heiti from baejalisti b where b.id = x.baer) ORDER BY baer SEPARATOR ', ')from domabokafaerslur_baeir x where d.id = x.domabokafaersla group by domabokafaersla))as baeir, d.heiti_svaedis, d.malsadilar, d.dags_skraning, d.skrad_af as id_skrad_af, n.nafn AS skrad_af, d.skraningarstada FROM domabokafaerslur d LEFT JOIN (domabaekur db) ON (db.id = d.domabok) LEFT JOIN (tegundir_mala tm) ON (tm.id = d.tegund_mals)LEFT JOIN (syslulisti s, domabokafaerslur_syslur ds) ON (s.id = ds.sysla and ds.domabokafaersla = d.id) LEFT JOIN (hreppalisti h, domabokafaerslur_hreppir dh) ON (h.id = dh.hreppur and dh.domabokafaersla = d.id) LEFT JOIN (atridisord a, domabokafaerslur_atridisord da) ON (a.id = da.atridisord and da.domabokafaersla = d.id) LEFT JOIN (thinghaldsstadir ts) ON (ts.id = d.thinghaldsstadur) LEFT JOIN (tegundir_thinga tt) ON (tt.id = d.tegund_things) LEFT JOIN (notendalisti n) ON (n.id = d.skrad_af) WHERE d.domabok="+id+" GROUP BY d.id) v";
            // The query groups the joined rows by d.id. Its LEFT JOINs keep entries that have no
            // links, and GROUP_CONCAT DISTINCT turns the linked sýslur, hreppar and atriðisorð
            // into comma lists. It rewrites dd.mm.yyyy dates as yyyy-mm-dd, and a date in any
            // other form comes out NULL. Each bær is listed as "heiti [hreppur]". If none of the
            // entry's bæir has a matching hreppur, that list is NULL and COALESCE falls back to
            // the plain names. myndir holds the image names, sorted and joined by CR LF.
            DataTable dtbFærslur = m_tenging.LoadDataTable(strSql, "Dómabókafærslur_bokar");
            return dtbFærslur;
        }
        // Eyðir færslu
        public void EyðaFærslu(int iFærsluID)
        {
            // The statement names only domabokafaerslur. Image rows and mal_faerslur rows are
            // removed by EydaMyndum and eyðaDomaFaersluMal.
            string strSql = String.Format("DELETE FROM domabokafaerslur WHERE id= {0}",iFærsluID);
            m_tenging.ExecuteSQL(strSql);
        }

        /// <summary>
        /// Skilar taflan með öllum ID númerum á færslum í gagnagrunni þar sem færsluatriði passar við leitarskilyrði
        /// </summary>
        public static DataTable sækjaAllarFærslurNotandi(string strNotandi, string strDomSatt)
        {
            // Both values are bound in order: first the user for skrad_af, then domSatt.
            string strSql = "SELECT id FROM domabokafaerslur where skrad_af = ? and domSatt = ?";
            DataTable dtbFærslur = sækjaTöflu(strSql, "Dómabókafærslur", strNotandi, strDomSatt);
            return dtbFærslur;
        }

        /// <summary>
        /// Skilar töflu með engum id númerum á færslum.
        /// </summary>
        public static DataTable sækjaEngarFærslur()
        {
            // Returns a table with the same id column and zero rows, on the assumption that no row
            // has id -1.
            string strSql = String.Format("SELECT id FROM domabokafaerslur where id=-1");
            DataTable dtbFærslur = m_tenging.LoadDataTable(strSql, "Dómabókafærslur");
            return dtbFærslur;
        }

        /// <summary>
        /// Sækir lista af skráðum Atriðisorðum fyrir færslu
        /// </summary>
        public static DataTable sækjaAtriðisorðalista(int iDómabókafærsluID)
        {
            // valtexti joins the word and its tegund name, for example "X - (Y)". If the tegund
            // lookup finds nothing, MySQL's CONCAT returns NULL for the whole valtexti.
            string strSql = String.Format("SELECT a.id, a.tegund_mals, a.heiti, concat(a.heiti, \" - (\", (select t.heiti from tegundir_mala t where t.id = a.tegund_mals), \")\") AS valtexti FROM atridisord a, domabokafaerslur_atridisord da WHERE da.domabokafaersla={0} AND da.atridisord = a.id ORDER BY a.heiti", iDómabókafærsluID);
            DataTable dtbAtriðisorðalisti = m_tenging.LoadDataTable(strSql, "Atriðisorðalisti");
            return dtbAtriðisorðalisti;
        }

        /// <summary>
        /// Sækir lista af skráðum Sýslum fyrir færslu
        /// </summary>
        public static DataTable sækjaSýslulista(int iDómabókarfærsluID)
        {
            // The list is ordered by name, and sækjaSýslur relies on that order for its text.
            string strSql = String.Format("SELECT s.id, s.heiti FROM domabokafaerslur_syslur ds, syslulisti s WHERE ds.domabokafaersla={0} AND ds.sysla=s.id ORDER BY s.heiti", iDómabókarfærsluID);
            DataTable dtbSýslulisti = m_tenging.LoadDataTable(strSql, "Sýslulisti");
            return dtbSýslulisti;
        }
        public static string sækjaSýslur(int iDómabókafærsluID)
        {
            // Joins the names with ", ". Rows "A" and "B" give "A, B", and an entry with no sýslur
            // gives "".
            DataTable dtbSýslur = sækjaSýslulista(iDómabókafærsluID);
            string strSýslur = "";
            foreach (DataRow dtrSýsla in dtbSýslur.Rows)
            {
                if (strSýslur.Length > 0) strSýslur += ", ";
                strSýslur += dtrSýsla["heiti"];
            }
            return strSýslur;
        }

        /// <summary>
        /// Vistar sýslur sem færslan er skráð í
        /// </summary>
        public void vistaSýslur(DataTable dtbSýslulisti)
        {            
            // Deletes all of the entry's sýslur and then inserts one row per table row, so the
            // table must hold the complete new set. An empty table clears every link. Each row
            // must have an "id" column, and duplicate ids are inserted twice unless the database
            // rejects them. The statements run one at a time, so if one insert fails, the earlier
            // statements stay applied.
            if (id != 0)
            {
                string strSql = String.Format("DELETE FROM domabokafaerslur_syslur WHERE domabokafaersla={0}",id);
                m_tenging.ExecuteSQL(strSql);
                foreach (DataRow dtrSýsla in dtbSýslulisti.Rows)
                {                   
                    strSql = String.Format("INSERT INTO domabokafaerslur_syslur SET domabokafaersla={0}, sysla={1}",id,dtrSýsla["id"]);
                    m_tenging.ExecuteSQL(strSql);
                }
            }   
        }

        /// <summary>
        /// Vistar hreppi sem færslan er skráð í
        /// </summary>
        public void vistaHreppi(DataTable dtbHreppalisti)
        {
            // Uses the same delete-then-insert replacement as vistaSýslur, for
            // domabokafaerslur_hreppir.
            if (id != 0)
            {
                string strSql = String.Format("DELETE FROM domabokafaerslur_hreppir WHERE domabokafaersla={0}", id);
                m_tenging.ExecuteSQL(strSql);
                foreach (DataRow dtrHreppur in dtbHreppalisti.Rows)
                {
                    strSql = String.Format("INSERT INTO domabokafaerslur_hreppir SET domabokafaersla={0}, hreppur={1}", id, dtrHreppur["id"]);
                    m_tenging.ExecuteSQL(strSql);
                }
            }   
        }

        /// <summary>
        /// Vistar Bæji sem færslan er skráð í
        /// </summary>
        public void vistaBæji(DataTable dtbBæjarlisti)
        {
            // Uses the same replacement for domabokafaerslur_baeir. The rows come back through
            // sækjaBæjalista and in the baeir text of the search queries.
            if (id != 0)
            {
                string strSql = String.Format("DELETE FROM domabokafaerslur_baeir WHERE domabokafaersla={0}", id);
                m_tenging.ExecuteSQL(strSql);
                foreach (DataRow dtrBær in dtbBæjarlisti.Rows)
                {
                    strSql = String.Format("INSERT INTO domabokafaerslur_baeir SET domabokafaersla={0}, baer={1}", id, dtrBær["id"]);
                    m_tenging.ExecuteSQL(strSql);
                }
            }   
        }

        /// <summary>
        /// Vistar Atriðisorð sem færslan er skráð í
        /// </summary>
        public void vistaAtriðisorð(DataTable dtbAtriðisorðalisti)
        {
            // Uses the same replacement for domabokafaerslur_atridisord. Each row's "id" must be
            // an atridisord id.
            if (id != 0)
            {
                string strSql = String.Format("DELETE FROM domabokafaerslur_atridisord WHERE domabokafaersla={0}", id);
                m_tenging.ExecuteSQL(strSql);
                foreach (DataRow dtrAtriðisorð in dtbAtriðisorðalisti.Rows)
                {
                    strSql = String.Format("INSERT INTO domabokafaerslur_atridisord SET domabokafaersla={0}, atridisord={1}", id, dtrAtriðisorð["id"]);
                    m_tenging.ExecuteSQL(strSql);
                }
            }  
        }

        /// <summary>
        /// Sækir lista af skráðum Hreppum fyrir færslu
        /// </summary>
        public static DataTable sækjaHreppalista(int iDómabókarfærsluID)
        {
            string strSql = String.Format("SELECT h.id, h.heiti FROM domabokafaerslur_hreppir dh, hreppalisti h WHERE dh.domabokafaersla={0} AND dh.hreppur=h.id ORDER BY h.heiti", iDómabókarfærsluID);
            DataTable dtbHreppalisti = m_tenging.LoadDataTable(strSql, "Hreppalisti");
            return dtbHreppalisti;
        }

        public static string sækjaHreppi(int iDómabókafærsluID)
        {
            // Builds the same ", " joined text as sækjaSýslur, from the hreppar sorted by name.
            DataTable dtbHreppir = sækjaHreppalista(iDómabókafærsluID);
            string strHreppir = "";
            foreach (DataRow dtrHreppur in dtbHreppir.Rows)
            {
                if (strHreppir.Length > 0) strHreppir += ", ";
                strHreppir += dtrHreppur["heiti"];
            }
            return strHreppir;
        }

        /// <summary>
        /// Sækir lista af skráðum Bæjum fyrir færslu
        /// </summary>
        public static DataTable sækjaBæjalista(int iDómabókarfærsluID)
        {
            // For each of hreppur, sysla, sokn and heimild, the query returns '' when the stored
            // id is 0 or less. If an id is positive but has no matching row, the value is NULL.
            string strSql = String.Format(@"SELECT b.id, b.heiti,
if(b.hreppur>0,(select heiti from hreppalisti where id=b.hreppur),'') AS hreppur,
if(b.sysla>0,(select heiti from syslulisti where id=b.sysla),'') AS sysla,
if(b.sokn>0,(select heiti from soknalisti where id=b.sokn),'') AS sokn,
if(b.heimild>0,(select heiti from baejaheimildir where id=b.heimild),'') AS heimild
FROM domabokafaerslur_baeir db, baejalisti b WHERE db.domabokafaersla={0} AND db.baer=b.id ORDER BY b.heiti", iDómabókarfærsluID);
            DataTable dtbBæjalisti = m_tenging.LoadDataTable(strSql, "Bæjalisti");
            // valtexti is not part of the query. It is added here and filled row by row below.
            dtbBæjalisti.Columns.Add("valtexti");
            foreach (DataRow dtrBær in dtbBæjalisti.Rows)
            {
                // Empty or NULL parts are skipped. With heiti "A", sokn "S", hreppur empty, sysla
                // "Y" and heimild "H", the text becomes "A - S - Y ( H )".
                dtrBær["valtexti"] = dtrBær["heiti"];
                if (dtrBær["sokn"].ToString() != "") dtrBær["valtexti"] += " - " + dtrBær["sokn"];
                if (dtrBær["hreppur"].ToString() != "") dtrBær["valtexti"] += " - " + dtrBær["hreppur"];
                if (dtrBær["sysla"].ToString() != "") dtrBær["valtexti"] += " - " + dtrBær["sysla"];
                if (dtrBær["heimild"].ToString() != "") dtrBær["valtexti"] += " ( " + dtrBær["heimild"]+" )";
            }
            return dtbBæjalisti;
        }

        //eyðir myndum
        public static void EydaMyndum(int iFaersla)
        {
            // Deletes every image row of the entry. The overload below deletes only the one row
            // whose name matches.
            string strSql = string.Format("Delete FROM domabaekur.domabaekur_myndir where faersla = {0};", iFaersla);
            m_tenging.ExecuteSQL(strSql);
        }

        public static void EydaMyndum(int iFaersla, string strMynd)
        {
            string strSql = "Delete FROM domabaekur.domabaekur_myndir where faersla = ? and mynd = ?";
            búaTilSkipun(strSql, iFaersla, strMynd).ExecuteNonQuery();
        }

        /// <summary>
        /// Each call adds one image name for the entry, and sækjaMyndir later reads the names back
        /// in sorted order.
        /// </summary>
        public static void VistaMyndir(int iFaersla, string strMynd)
        {
            string strSql = "INSERT INTO domabaekur_myndir SET faersla = ?, mynd = ?";
            búaTilSkipun(strSql, iFaersla, strMynd).ExecuteNonQuery();
        }

        /// <summary>
        /// Inserts a new domsmal row with that name. The new id is not read back.
        /// </summary>
        public static void VistaDomsMal(string strHeiti)
        {
            string strSql = "INSERT INTO domsmal SET heiti = ?";
            búaTilSkipun(strSql, strHeiti).ExecuteNonQuery();
        }

        public static void VistaDomaFaersluMal(int id,int domsmal, int faersla, int tegund)
        {
            string strSql = string.Empty;
            // id only chooses between the branches and is not written anywhere. An update changes
            // every mal_faerslur row of that faersla, moving the entry to the given case and
            // tegund.
            if (id == 0)
            {
                strSql = string.Format("INSERT INTO mal_faerslur SET domsmal='{0}', faersla='{1}', tegund='{2}'", domsmal, faersla, tegund);
            }
            else
            {
                strSql = string.Format("update mal_faerslur SET domsmal='{0}', faersla='{1}', tegund='{2}' WHERE faersla = '{1}'",domsmal, faersla, tegund);
            }
            
            m_tenging.ExecuteSQL(strSql);
        }

        public static void eyðaDomaFaersluMal(int id)
        {
            string strSql = string.Empty;
            // When id is 0 no DELETE is built, and the empty string still goes to ExecuteSQL.
            if (id != 0)
            {
                strSql = string.Format("DELETE from mal_faerslur WHERE faersla = {0}", id);
            }
            m_tenging.ExecuteSQL(strSql);
        }

        public static string sækjaMyndir(int iFaersla)
        {
            // Returns the entry's image names, sorted and joined by CR LF, the same format that
            // sækjaAllarFærslurDomaBokar gives in its myndir column. With no images, group_concat
            // yields SQL NULL.
            string strSql = string.Format("SELECT group_concat(mynd ORDER BY mynd ASC SEPARATOR '\r\n') as myndir  FROM domabaekur.domabaekur_myndir d where faersla = {0}", iFaersla);
            string strMynd = m_tenging.LoadString(strSql);
            return strMynd;
        }

        /// <summary>
        /// Framkvæmir leit af færslum samkvæmt leitarskilyrðum og skilar taflan með öllum id númerum á færslum
        /// sem uppfylla leitarskilyrðin.
        /// </summary>
        public static DataTable LeitaAdFærslum(int iDómabók, int iSýsla, int iHreppur, int iTegund_mals, int iAtriðisorð, int iÁrtalFrá, int iÁrtalTil, string strLeitarorð, bool bCaseSensitive, bool bOgLeit, bool bRegExp, string strSkráningFrá, string strSkráningTil, bool bMálsaðilar, bool bÞinghaldsstaður, bool bHeitiSvæðis, bool bBæjarnafn, bool bSkráðAf, string strSkráðAf, bool bInntakMáls, bool bAthugasemdir, bool bTengdGögn, bool bÞarfAthugunar, bool bÓgátað, string strDomSatt)
        {
            // Recreates the shared helper if it has been set to null, before the first query
            // below.
            if (m_tenging == null) m_tenging = new cTengingMySQL();

            // Turning null into "" lets every later test compare only against "".
            if (strLeitarorð == null) strLeitarorð = "";
            if (strSkráningFrá == null) strSkráningFrá = "";
            if (strSkráningTil == null) strSkráningTil = "";
            if (strSkráðAf == null) strSkráðAf = "";

            // Holds the bound values in the exact order their ? markers are appended. ODBC binds
            // by position, so any new condition must add its values at the same point where it
            // adds its markers.
            List<object> lBreytur = new List<object>();
            // The derived table v groups one row per entry. Filters on joined id columns
            // (ds.sysla, dh.hreppur, da.atridisord) go inside it, before GROUP BY. Text searches
            // run on v's aggregated columns after it. Unlike sækjaAllarFærslurDomaBokar, baeir
            // here prefers plain bær names and falls back to the "heiti [hreppur]" form.
            string strSql = @"select v.id,v.domabok,v.dagsetning,v.syslur,v.hreppar,v.tegund_things,v.thinghaldsstadur,v.tegund_mals,v.atridisord,v.heiti_svaedis,v.baeir,v.malsadilar,v.inntak_mals,v.athugasemdir,v.bladsidutal,v.skrad_af from
(
SELECT d.id,
d.domabok as id_domabok,
db.heiti AS domabok,
DATE_FORMAT(STR_TO_DATE(d.dagsetning, '%d.%m.%Y'),'%Y-%m-%d')AS dagsetning,
CONCAT(',',CAST(GROUP_CONCAT(DISTINCT s.id) AS char),',') AS id_syslur,
GROUP_CONCAT(DISTINCT s.heiti separator ', ') AS syslur,
CONCAT(',',CAST(GROUP_CONCAT(DISTINCT h.id) AS char),',') AS id_hreppir,
GROUP_CONCAT(DISTINCT h.heiti separator ', ') AS hreppar,
d.tegund_mals as id_tegund_mals,
tm.heiti AS tegund_mals,
CONCAT(',',CAST(GROUP_CONCAT(DISTINCT a.id) AS char),',') as id_atridisord,
GROUP_CONCAT(DISTINCT a.heiti separator ', ') AS atridisord,
d.bladsidutal,
d.inntak_mals,
d.athugasemdir,
d.tengd_gogn,
ts.heiti AS thinghaldsstadur,
tt.heiti AS tegund_things,
COALESCE((SELECT GROUP_CONCAT(DISTINCT (Select b.heiti from baejalisti b where b.id = x.baer) ORDER BY baer SEPARATOR ', ')from domabokafaerslur_baeir x where d.id = x.domabokafaersla group by domabokafaersla)
,(SELECT GROUP_CONCAT(DISTINCT (Select CONCAT(b.heiti,' [',h.heiti,']') from hreppalisti h, baejalisti b where b.id = x.baer and b.hreppur = h.id)  SEPARATOR ', ')from domabokafaerslur_baeir x where d.id = x.domabokafaersla group by domabokafaersla))as baeir,
d.heiti_svaedis, d.malsadilar,
d.dags_skraning,
d.skrad_af as id_skrad_af,
n.nafn AS skrad_af,
d.skraningarstada
FROM domabokafaerslur d
LEFT JOIN (domabaekur db) ON (db.id = d.domabok)
LEFT JOIN (tegundir_mala tm) ON (tm.id = d.tegund_mals)
LEFT JOIN (syslulisti s, domabokafaerslur_syslur ds) ON (s.id = ds.sysla and ds.domabokafaersla = d.id)
LEFT JOIN (hreppalisti h, domabokafaerslur_hreppir dh) ON (h.id = dh.hreppur and dh.domabokafaersla = d.id)
LEFT JOIN (atridisord a, domabokafaerslur_atridisord da) ON (a.id = da.atridisord and da.domabokafaersla = d.id)
LEFT JOIN (thinghaldsstadir ts) ON (ts.id = d.thinghaldsstadur)
LEFT JOIN (tegundir_thinga tt) ON (tt.id = d.tegund_things)
LEFT JOIN (notendalisti n) ON (n.id = d.skrad_af)
";
            // Counts the inner conditions so that " AND" is placed only before the second and
            // later ones.
            int iFjöldiSkilyrða = 0;
            // This test must list exactly the cases that add an inner condition below. Otherwise
            // the text would get a second WHERE, or an AND with no WHERE before it.
            if (iDómabók > 0 || iSýsla > 0 || iHreppur > 0 || iTegund_mals > 0 || iAtriðisorð > 0 || iÁrtalFrá > 0 || iÁrtalTil > 0 || (strSkráningFrá != "" && strSkráningTil != "") || (strSkráðAf.Length > 0 && !bSkráðAf) || bÞarfAthugunar || bÓgátað)
            {
                strSql += "WHERE\n";
            }
            if (iDómabók > 0)
            {
                if (iFjöldiSkilyrða > 0) strSql += " AND";
                // Conditions that filter join rows run before grouping. For example, an entry in
                // sýslur 3 and 5 searched with iSýsla 3 shows only sýsla 3's name in syslur, and
                // the same happens for hreppar and atriðisorð.
                strSql += " d.domabok=" + iDómabók;
                ++iFjöldiSkilyrða;
            }
            if (iSýsla > 0)
            {
                if (iFjöldiSkilyrða > 0) strSql += " AND";
                strSql += " ds.sysla=" + iSýsla;
                ++iFjöldiSkilyrða;
            }
            if (iHreppur > 0)
            {
                if (iFjöldiSkilyrða > 0) strSql += " AND";
                strSql += " dh.hreppur=" + iHreppur;
                ++iFjöldiSkilyrða;
            }
            if (iTegund_mals == 0 && iAtriðisorð > 0)
            {
                if (iFjöldiSkilyrða > 0) strSql += " AND";
                // With no tegund given, the atriðisorð is matched by its name, so a same-named
                // atriðisorð under another tegund matches as well.
                strSql += String.Format(" a.heiti = (select heiti from atridisord where id={0})",iAtriðisorð);
                ++iFjöldiSkilyrða;
            }
            else if (iTegund_mals > 0 && iAtriðisorð == 0)
            {
                // Only tegund given: the filter is on the entry's own tegund_mals column.
                if (iFjöldiSkilyrða > 0) strSql += " AND";
                strSql += String.Format(" d.tegund_mals={0}", iTegund_mals);
                ++iFjöldiSkilyrða;
            }
            else if (iTegund_mals > 0 && iAtriðisorð > 0)
            {
                // With both given, the match needs the exact atriðisorð id and the tegund. The
                // counter rises once for these two conditions, which is enough because it is only
                // tested for > 0.
                if (iFjöldiSkilyrða > 0) strSql += " AND";
                strSql += String.Format(" da.atridisord={0}", iAtriðisorð);
                strSql += " AND";
                strSql += String.Format(" d.tegund_mals={0}", iTegund_mals);
                ++iFjöldiSkilyrða;
            }
            if (iÁrtalFrá > 0 && iÁrtalTil == 0)
            {
                if (iFjöldiSkilyrða > 0) strSql += " AND";
                // With a single year, the text date must start or end with it. For example, 1850
                // matches both "1850-03-12" and "12.03.1850".
                strSql += String.Format(" (d.dagsetning regexp '^{0}' OR d.dagsetning regexp '{0}$')", iÁrtalFrá);
                ++iFjöldiSkilyrða;
            }
            if (iÁrtalFrá == 0 && iÁrtalTil > 0)
            {
                if (iFjöldiSkilyrða > 0) strSql += " AND";
                strSql += String.Format(" (d.dagsetning regexp '^{0}' OR d.dagsetning regexp '{0}$')", iÁrtalTil);
                ++iFjöldiSkilyrða;
            }
            if (iÁrtalFrá > 0 && iÁrtalTil > 0)
            {
                if (iFjöldiSkilyrða > 0) strSql += " AND";
                // With both years, only dd.mm.yyyy dates are parsed and the range is inclusive.
                // With 1850 to 1855, "01.06.1853" is kept. Dates in other forms give NULL and drop
                // out.
                strSql += String.Format(" YEAR(DATE_FORMAT(STR_TO_DATE(d.dagsetning, '%d.%m.%Y'),'%Y-%m-%d'))>={0} AND YEAR(DATE_FORMAT(STR_TO_DATE(d.dagsetning, '%d.%m.%Y'),'%Y-%m-%d'))<={1}",iÁrtalFrá,iÁrtalTil);
                ++iFjöldiSkilyrða;
            }
            // Both registration bounds must be given; if only one is set, it is ignored. Each
            // bound has a clock time appended, so the whole first and last days are included.
            if (strSkráningFrá != null && strSkráningTil != null && strSkráningFrá != "" && strSkráningTil != "")
            {
                if (iFjöldiSkilyrða > 0) strSql += " AND";
                strSql += " d.dags_skraning >= CONCAT(?, ' 00:00:00') and d.dags_skraning <= CONCAT(?, ' 23:59:59')";
                lBreytur.Add(strSkráningFrá);
                lBreytur.Add(strSkráningTil);
                ++iFjöldiSkilyrða;
            }
            // An exact match on the stored skrad_af applies only when bSkráðAf is false. When
            // bSkráðAf is true, the same term is searched below as text in the user's name.
            if (strSkráðAf != "" && strSkráðAf != null && !bSkráðAf)
            {
                if (iFjöldiSkilyrða > 0) strSql += " AND";
                strSql += " d.skrad_af = ?";
                lBreytur.Add(strSkráðAf);
                ++iFjöldiSkilyrða;
            }
            if (bÞarfAthugunar)
            {
                if (iFjöldiSkilyrða > 0) strSql += " AND";
                // If both bÞarfAthugunar and bÓgátað are set, the query needs status 4 and 1 at
                // once, so it returns no rows.
                strSql += " d.skraningarstada = 4";
                ++iFjöldiSkilyrða;
            }
            if (bÓgátað)
            {
                if (iFjöldiSkilyrða > 0) strSql += " AND";
                strSql += " d.skraningarstada = 1";
                ++iFjöldiSkilyrða;
            }
            // The domSatt condition always comes last inside v, and it opens the WHERE itself when
            // no other condition did. Its value is added after all other inner values, matching
            // the marker order.
            if (iFjöldiSkilyrða != 0)
            {
                strSql += " AND d.domSatt = ?";
            }
            else
            {
                strSql += " WHERE d.domSatt = ?";
            }
            lBreytur.Add(strDomSatt);

            // GROUP BY d.id folds the join rows into one row per entry, and the text closes the
            // derived table v.
            strSql += "\nGROUP BY d.id order by dagsetning, bladsidutal \n) v\n";

            // Every selected field is tested against the same term. "" means the field is empty or
            // NULL, and "*" means it is non-empty. Any other term uses INSTR, or REGEXP when
            // bRegExp is set, with BINARY making the match case-sensitive.
            if (bMálsaðilar || bÞinghaldsstaður || bHeitiSvæðis || bBæjarnafn || bSkráðAf || bInntakMáls || bAthugasemdir || bTengdGögn)
            {
                strSql += "WHERE \n";
                if (bMálsaðilar)
                {
                    if (strLeitarorð == "")
                    {
                        strSql += @" (v.malsadilar='' OR v.malsadilar IS NULL)";
                    }
                    else if (strLeitarorð == "*")
                    {
                        strSql += @" v.malsadilar<>''";
                    }
                    else if (!bCaseSensitive && !bRegExp) strSql += @" INSTR(v.malsadilar,?)>0";
                    else if (!bCaseSensitive && bRegExp) strSql += @" v.malsadilar REGEXP ?";
                    else if (bCaseSensitive && !bRegExp) strSql += @" INSTR(v.malsadilar,BINARY(?))>0";
                    else if (bCaseSensitive && bRegExp) strSql += @" v.malsadilar REGEXP BINARY ?";
                    // A value is added only when a ? was written. Each selected field binds its
                    // own copy, so three fields bind the term three times.
                    if (strLeitarorð != "" && strLeitarorð != "*") lBreytur.Add(strLeitarorð);
                }

                if (bÞinghaldsstaður)
                {
                    // Whether the text ends in "WHERE" shows if this is the first condition. All
                    // joiners in one query are the same, all OR or all AND, so no parentheses are
                    // needed. The málsaðilar block adds no joiner because, when present, it always
                    // comes first.
                    if (!bOgLeit && !strSql.Trim().EndsWith("WHERE")) strSql += " OR";
                    if (bOgLeit && !strSql.Trim().EndsWith("WHERE")) strSql += " AND";

                    if (strLeitarorð == "")
                    {
                        strSql += @" (v.thinghaldsstadur='' OR v.thinghaldsstadur IS NULL)";
                    }
                    else if (strLeitarorð == "*")
                    {
                        strSql += @" v.thinghaldsstadur<>''";
                    }
                    else if (!bCaseSensitive && !bRegExp) strSql += @" INSTR(v.thinghaldsstadur,?)>0";
                    else if (!bCaseSensitive && bRegExp) strSql += @" v.thinghaldsstadur REGEXP ?";
                    else if (bCaseSensitive && !bRegExp) strSql += @" INSTR(v.thinghaldsstadur,BINARY(?))>0";
                    else if (bCaseSensitive && bRegExp) strSql += @" v.thinghaldsstadur REGEXP BINARY ?";
                    if (strLeitarorð != "" && strLeitarorð != "*") lBreytur.Add(strLeitarorð);
                }

                if (bHeitiSvæðis)
                {
                    if (!bOgLeit && !strSql.Trim().EndsWith("WHERE")) strSql += " OR";
                    if (bOgLeit && !strSql.Trim().EndsWith("WHERE")) strSql += " AND";

                    if (strLeitarorð == "")
                    {
                        strSql += @" (v.heiti_svaedis='' OR v.heiti_svaedis IS NULL)";
                    }
                    else if (strLeitarorð == "*")
                    {
                        strSql += @" v.heiti_svaedis<>''";
                    }
                    else if (!bCaseSensitive && !bRegExp) strSql += @" INSTR(v.heiti_svaedis,?)>0";
                    else if (!bCaseSensitive && bRegExp) strSql += @" v.heiti_svaedis REGEXP ?";
                    else if (bCaseSensitive && !bRegExp) strSql += @" INSTR(v.heiti_svaedis,BINARY(?))>0";
                    else if (bCaseSensitive && bRegExp) strSql += @" v.heiti_svaedis REGEXP BINARY ?";
                    if (strLeitarorð != "" && strLeitarorð != "*") lBreytur.Add(strLeitarorð);
                }

                if (bBæjarnafn)
                {
                    if (!bOgLeit && !strSql.Trim().EndsWith("WHERE")) strSql += " OR";
                    if (bOgLeit && !strSql.Trim().EndsWith("WHERE")) strSql += " AND";

                    if (strLeitarorð == "")
                    {
                        // baeir is a comma-joined list, so a term can match any one of the entry's
                        // bæir.
                        strSql += @" (v.baeir='' OR v.baeir IS NULL)";
                    }
                    else if (strLeitarorð == "*")
                    {
                        strSql += @" v.baeir<>''";
                    }
                    else if (!bCaseSensitive && !bRegExp) strSql += @" INSTR(v.baeir,?)>0";
                    else if (!bCaseSensitive && bRegExp) strSql += @" v.baeir REGEXP ?";
                    else if (bCaseSensitive && !bRegExp) strSql += @" INSTR(v.baeir,BINARY(?))>0";
                    else if (bCaseSensitive && bRegExp) strSql += @" v.baeir REGEXP BINARY ?";
                    if (strLeitarorð != "" && strLeitarorð != "*") lBreytur.Add(strLeitarorð);
                }

                if (bSkráðAf)
                {
                    if (!bOgLeit && !strSql.Trim().EndsWith("WHERE")) strSql += " OR";
                    if (bOgLeit && !strSql.Trim().EndsWith("WHERE")) strSql += " AND";

                    if (strLeitarorð == "")
                    {
                        // v.skrad_af is the user's name from notendalisti, not the stored id that
                        // the exact filter above compares.
                        strSql += @" (v.skrad_af='' OR v.skrad_af IS NULL)";
                    }
                    else if (strLeitarorð == "*")
                    {
                        strSql += @" v.skrad_af<>''";
                    }
                    else if (!bCaseSensitive && !bRegExp) strSql += @" INSTR(v.skrad_af,?)>0";
                    else if (!bCaseSensitive && bRegExp) strSql += @" v.skrad_af REGEXP ?";
                    else if (bCaseSensitive && !bRegExp) strSql += @" INSTR(v.skrad_af,BINARY(?))>0";
                    else if (bCaseSensitive && bRegExp) strSql += @" v.skrad_af REGEXP BINARY ?";
                    if (strLeitarorð != "" && strLeitarorð != "*") lBreytur.Add(strLeitarorð);
                }

                if (bInntakMáls)
                {
                    if (!bOgLeit && !strSql.Trim().EndsWith("WHERE")) strSql += " OR";
                    if (bOgLeit && !strSql.Trim().EndsWith("WHERE")) strSql += " AND";

                    if (strLeitarorð == "")
                    {
                        strSql += @" (v.inntak_mals='' OR v.inntak_mals IS NULL)";
                    }
                    else if (strLeitarorð == "*")
                    {
                        strSql += @" v.inntak_mals<>''";
                    }
                    else if (!bCaseSensitive && !bRegExp) strSql += @" INSTR(v.inntak_mals,?)>0";
                    else if (!bCaseSensitive && bRegExp) strSql += @" v.inntak_mals REGEXP ?";
                    else if (bCaseSensitive && !bRegExp) strSql += @" INSTR(v.inntak_mals,BINARY(?))>0";
                    else if (bCaseSensitive && bRegExp) strSql += @" v.inntak_mals REGEXP BINARY ?";
                    if (strLeitarorð != "" && strLeitarorð != "*") lBreytur.Add(strLeitarorð);
                }

                if (bAthugasemdir)
                {
                    if (!bOgLeit && !strSql.Trim().EndsWith("WHERE")) strSql += " OR";
                    if (bOgLeit && !strSql.Trim().EndsWith("WHERE")) strSql += " AND";

                    if (strLeitarorð == "")
                    {
                        strSql += @" (v.athugasemdir='' OR v.athugasemdir IS NULL)";
                    }
                    else if (strLeitarorð == "*")
                    {
                        strSql += @" v.athugasemdir<>''";
                    }
                    else if (!bCaseSensitive && !bRegExp) strSql += @" INSTR(v.athugasemdir,?)>0";
                    else if (!bCaseSensitive && bRegExp) strSql += @" v.athugasemdir REGEXP ?";
                    else if (bCaseSensitive && !bRegExp) strSql += @" INSTR(v.athugasemdir,BINARY(?))>0";
                    else if (bCaseSensitive && bRegExp) strSql += @" v.athugasemdir REGEXP BINARY ?";
                    if (strLeitarorð != "" && strLeitarorð != "*") lBreytur.Add(strLeitarorð);

                }

                if (bTengdGögn)
                {
                    if (!bOgLeit && !strSql.Trim().EndsWith("WHERE")) strSql += " OR";
                    if (bOgLeit && !strSql.Trim().EndsWith("WHERE")) strSql += " AND";

                    if (strLeitarorð == "")
                    {
                        strSql += @" (v.tengd_gogn='' OR v.tengd_gogn IS NULL)";
                    }
                    else if (strLeitarorð == "*")
                    {
                        strSql += @" v.tengd_gogn<>''";
                    }
                    else if (!bCaseSensitive && !bRegExp) strSql += @" INSTR(v.tengd_gogn,?)>0";
                    else if (!bCaseSensitive && bRegExp) strSql += @" v.tengd_gogn REGEXP ?";
                    else if (bCaseSensitive && !bRegExp) strSql += @" INSTR(v.tengd_gogn,BINARY(?))>0";
                    else if (bCaseSensitive && bRegExp) strSql += @" v.tengd_gogn REGEXP BINARY ?";
                    if (strLeitarorð != "" && strLeitarorð != "*") lBreytur.Add(strLeitarorð);
                }
            }

            // Binds all collected values in order. Because GROUP BY d.id leaves each id once, it
            // can serve as the primary key, which lets callers use Rows.Find.
            DataTable dtbLeitarniðurstöður = sækjaTöflu(strSql, "Leitarniðurstöður", lBreytur.ToArray());
            dtbLeitarniðurstöður.PrimaryKey = new DataColumn[] { dtbLeitarniðurstöður.Columns["id"] };
            return dtbLeitarniðurstöður;
        }

        public static bool LeitaAthRegExp(string strLeitartexti)
        {
            try
            {
                // Runs the pattern against a constant string, so MySQL checks it without touching
                // any table. Any exception, for a bad pattern or otherwise, gives false.
                string strSql = "SELECT 'bla' regexp ?";
                búaTilSkipun(strSql, strLeitartexti).ExecuteScalar();
            }
            catch
            {
                return false;
            }

            return true;
        }

        public static bool LeitaAthInStr(string strLeitartexti)
        {
            try
            {
                // Uses the same test as LeitaAthRegExp with INSTR. It returns false only when the
                // command itself throws.
                string strSql = "SELECT INSTR('bla',?)";
                búaTilSkipun(strSql, strLeitartexti).ExecuteScalar();
            }
            catch
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Sækir allar færslur sem skráðar eru á tiltekinn þinghaldsstað.
        /// </summary>
        /// <param name="iÞinghaldsID">ID þinghaldsstaðar</param>
        public static DataTable LeitaAdFærslumEftirÞinghaldStöðum(int iÞinghaldsID)
        {
            // Each label is looked up by a subselect. The domabaekur b in FROM has no join
            // condition and repeats each entry once per book, and DISTINCT folds those repeats
            // back into one.
            string strSql = String.Format("SELECT distinct d.id, (select concat(skjalamark, ' - ', lysing) from domabaekur b where d.domabok = b.id) AS Dómabók, d.dagsetning AS dagsetning, d.bladsidutal, d.inntak_mals, d.athugasemdir, (select heiti from thinghaldsstadir where id=d.thinghaldsstadur) AS Þinghaldsstaður, (select heiti from tegundir_thinga where id=d.tegund_things) AS Tegundþings, (select heiti from tegundir_mala where id=d.tegund_mals) AS TegundMáls, d.dags_skraning AS Skráð, (select nafn from notendalisti where d.skrad_af=id) AS Skrásetjari FROM domabokafaerslur d, domabaekur b WHERE d.thinghaldsstadur={0}", iÞinghaldsID);
            DataTable dtbLeitarniðurstöður = m_tenging.LoadDataTable(strSql, "Leitarniðurstöður");
            return dtbLeitarniðurstöður;
        }
        #endregion 

        #region Fastar, og fölll fyrir aðrar klasa
        public static string formattaDagsetningu(string strDags)
        {
            DateTime dtmDags;
            // TryParse uses the current culture. An input such as "1850-03-12" becomes
            // "12.03.1850", and text it cannot parse gives "".
            if (DateTime.TryParse(strDags, out dtmDags))
            {
                return dtmDags.ToString("dd.MM.yyyy");
            }
            else
                return "";
        }

        // Býr til skipun þar sem gildin eru bundin við ? í SQL setningunni, í sömu röð
        private static OdbcCommand búaTilSkipun(string strSql, params object[] aGildi)
        {
            // Each call creates a new command on OpenConnection. The names p0, p1 and so on do not
            // matter, because ODBC binds by position. A null value is sent as an empty string, so
            // it is stored as '' rather than NULL.
            OdbcCommand odCommand = new OdbcCommand(strSql, m_tenging.OpenConnection());
            for (int i = 0; i < aGildi.Length; i++)
            {
                odCommand.Parameters.AddWithValue("p" + i, aGildi[i] ?? String.Empty);
            }
            return odCommand;
        }

        // Sækir töflu með SQL setningu og bundnum gildum
        private static DataTable sækjaTöflu(string strSql, string strHeiti, params object[] aGildi)
        {
            DataTable dtbTafla = new DataTable(strHeiti);
            // The adapter runs the bound command from búaTilSkipun and fills a table named
            // strHeiti. The adapter is disposed once Fill returns.
            using (OdbcDataAdapter odAdapter = new OdbcDataAdapter(búaTilSkipun(strSql, aGildi)))
            {
                odAdapter.Fill(dtbTafla);
            }
            return dtbTafla;
        }

        #endregion
    }
}
