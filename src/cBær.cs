/*
 * Reads and writes bær rows in baejalisti, each pointing by id to a hreppur, sysla, sokn and a
 * heimild row in baejaheimildir, and builds list tables for display. Instances follow a load,
 * edit, then Vista or Eyða cycle through one static cTengingMySQL shared by all instances, with
 * Vista choosing UPDATE or INSERT by whether id is above zero. The four bæir list methods run one
 * query that turns the linked ids into names, then append a valtexti column joining the non-empty
 * names into one display string. LeitaAdFærslumEftirBæjum instead runs one extra query per result
 * row to gather every bær linked to each entry.
 */
using System;
using System.Data;
using System.Data.Odbc;

namespace ClassLibrary
{
    public class cBær
    {
        #region Private Instances
            private static cTengingMySQL m_tenging = new cTengingMySQL(); 
        #endregion
        #region Public Fields
            public int id;
            public string heiti;
            public int hreppaID;
            public int sýsluID;
            public int sóknarID;
            public string heimild;
            public string ártalHeimildar;
        #endregion
        #region Constructor
            public cBær()
            {this.hreinsaHlut(); }
            public cBær(int iBæjarID)
            {this.sækjaBæ(iBæjarID);}
        #endregion
        #region Methods
            /// <summary>
            /// Doubles backslashes and single quotes for use inside a single-quoted SQL literal,
            /// and turns null into an empty string.
            /// </summary>
            private static string textiÍSQL(string strTexti)
            {
                if (strTexti == null)
                    return "";
                return strTexti.Replace("\\", "\\\\").Replace("'", "''");
            }
            public void hreinsaHlut() 
            {
                this.id = 0;
                this.heiti = ""; 
                this.hreppaID = 0;
                this.sýsluID = 0;
                this.sóknarID = 0;
                this.heimild = "";
                this.ártalHeimildar = "";
            }
            public void sækjaBæ(int iBæjarID) 
            {
                string sSQLStrengur = String.Format("SELECT * FROM baejalisti WHERE id={0}", iBæjarID);
                DataTable dtbBæjalisti = m_tenging.LoadDataTable(sSQLStrengur, "Bær"); 
                if(dtbBæjalisti.Rows.Count > 0) 
                {
                    this.id = System.Convert.ToInt32(dtbBæjalisti.Rows[0]["id"]); 
                    this.heiti = System.Convert.ToString(dtbBæjalisti.Rows[0]["heiti"]); 
                    // NULL in hreppur, sysla or sokn is stored as 0, the same value hreinsaHlut
                    // uses for no link, while NULL in heiti or heimild becomes an empty string
                    // through Convert.ToString.
                    this.hreppaID = dtbBæjalisti.Rows[0]["hreppur"] is System.DBNull ? 0 : System.Convert.ToInt32(dtbBæjalisti.Rows[0]["hreppur"]); 
                    this.sýsluID = dtbBæjalisti.Rows[0]["sysla"] is System.DBNull ? 0 : System.Convert.ToInt32(dtbBæjalisti.Rows[0]["sysla"]); 
                    this.sóknarID = dtbBæjalisti.Rows[0]["sokn"] is System.DBNull ? 0 : System.Convert.ToInt32(dtbBæjalisti.Rows[0]["sokn"]); 
                    this.heimild = System.Convert.ToString(dtbBæjalisti.Rows[0]["heimild"]); 
                }
                else
                {this.hreinsaHlut();} 
            }
            public void Vista() 
            {
                if(id > 0) 
                {
                    // Only heiti and the three link ids are written here; heimild and
                    // ártalHeimildar stay as stored.
                    string sSQLStrengur = 
                        String.Format("UPDATE baejalisti SET heiti='{0}', hreppur={1}, sysla={2}, sokn={3} WHERE id='{4}' LIMIT 1", 
                            textiÍSQL(this.heiti), this.hreppaID, this.sýsluID, this.sóknarID, this.id); 
                    m_tenging.ExecuteSQL(sSQLStrengur); 
                }
                else 
                {
                    // A new bær always gets the heimild of the baejaheimildir row named
                    // 'Viðbótarlisti', whatever the heimild field holds, and that is the heiti
                    // sækjaAllaViðbótarBæji filters on.
                    string sSQLStrengur = 
                        String.Format("INSERT INTO baejalisti (heiti,hreppur,sysla,sokn,heimild) " + 
                            "VALUES ('{0}',{1},{2},{3},(SELECT id from baejaheimildir WHERE heiti='Viðbótarlisti'))", 
                            textiÍSQL(this.heiti), this.hreppaID, this.sýsluID, this.sóknarID);                  
                    m_tenging.ExecuteSQL(sSQLStrengur); 
                    // Storing the generated id makes the next Vista on this object an UPDATE and
                    // lets Eyða find the row.
                    this.id = m_tenging.LoadInt("SELECT LAST_INSERT_ID()"); 
                }
            }
            public void Eyða() 
            {
                // An id of 0 means the object was never saved or loaded, so nothing is deleted;
                // the fields keep their values after a delete.
                if(id != 0) 
                {
                    string sSQLStrengur = 
                        String.Format("DELETE FROM baejalisti WHERE id={0}", this.id); 
                    m_tenging.ExecuteSQL(sSQLStrengur); 
                }
            }
            public static DataTable sækjaAllarHeimildir() 
            {
                string sSQLStrengur = 
                    String.Format("SELECT * from baejaheimildir where id > 0 order by heiti"); 
                return  m_tenging.LoadDataTable(sSQLStrengur, "Heimildalisti");
            }
            public static DataTable SækjaBæjiÚrSýsluOgHreppMeðHeimild(DataTable dtbSýslulisti, DataTable dtbHreppalisti, string strHeimild) 
            {
                // Selects bæir of the named heimild with hreppur, sysla and sokn turned into
                // names, or an empty string when the id is 0 or below; the sýsla and hreppur
                // tables then narrow the result.
                string sSQLStrengur = 
                    String.Format("SELECT b.id, b.heiti,\n" +
                        "if(b.hreppur>0,(select heiti from hreppalisti where id=b.hreppur),'') AS hreppur,\n" +
                        "if(b.sysla>0,(select heiti from syslulisti where id=b.sysla),'') AS sysla,\n" +
                        "if(b.sokn>0,(select heiti from soknalisti where id=b.sokn),'') AS sokn,\n" +
                        "h.heiti AS heimild\n" +
                        "FROM baejalisti b, baejaheimildir h where b.heimild=h.id AND h.heiti='{0}'\n", 
                        textiÍSQL(strHeimild)); 
                // Each non-empty table adds one AND group of its ids plus 0 and NULL, so bæir
                // without that link stay visible; ids 3 and 7 give 'AND ( sysla=3 OR sysla=7 OR
                // sysla=0 OR sysla is null )'. An empty table adds no condition.
                if(dtbSýslulisti.Rows.Count > 0) 
                {
                    sSQLStrengur += "AND (";
                    foreach(DataRow dtrLína in dtbSýslulisti.Rows) 
                    {
                        // IndexOf above 0 puts OR before every id except the first.
                        if(dtbSýslulisti.Rows.IndexOf(dtrLína) > 0)
                            sSQLStrengur += " OR";
                        sSQLStrengur += " sysla=" + dtrLína["id"]; 
                    }
                    sSQLStrengur += " OR sysla=0" + " OR sysla is null )\n"; 
                }
                // The hreppur group follows the same rule and is joined with AND, so a bær must
                // pass both groups.
                if(dtbHreppalisti.Rows.Count > 0) 
                {
                    sSQLStrengur += "AND (";
                    foreach(DataRow dtrLína in dtbHreppalisti.Rows) 
                    {
                        if(dtbHreppalisti.Rows.IndexOf(dtrLína) > 0)
                            sSQLStrengur += " OR";
                        sSQLStrengur += " hreppur=" + dtrLína["id"]; 
                    }
                    sSQLStrengur += " OR hreppur=0" + " OR hreppur is null )\n"; 
                }
                sSQLStrengur += "ORDER BY heiti";
                DataTable dtbHeimilisbæir = m_tenging.LoadDataTable(sSQLStrengur, "Bæjalisti"); 
                // valtexti is added after loading, so it exists only in the returned DataTable and
                // not in the database.
                dtbHeimilisbæir.Columns.Add("valtexti"); 
                foreach(DataRow dtrLína in dtbHeimilisbæir.Rows) 
                {
                    // Starts from heiti, appends each non-empty name after ' - ', then heimild in
                    // parentheses; heiti X with empty sokn, hreppur H, sysla S and heimild V gives
                    // 'X - H - S ( V )'.
                    dtrLína["valtexti"] = dtrLína["heiti"]; 
                    if(dtrLína["sokn"].ToString() != "") 
                        dtrLína["valtexti"] += " - " + dtrLína["sokn"]; 
                    if(dtrLína["hreppur"].ToString() != "") 
                        dtrLína["valtexti"] += " - " + dtrLína["hreppur"]; 
                    if(dtrLína["sysla"].ToString() != "") 
                        dtrLína["valtexti"] += " - " + dtrLína["sysla"]; 
                    if(dtrLína["heimild"].ToString() != "") 
                        dtrLína["valtexti"] += " ( " + dtrLína["heimild"] + " )"; 
                }
                return dtbHeimilisbæir; 
            }
            public static DataTable sækjaAllaViðbótarBæji() 
            {
                string sSQLStrengur = 
                    String.Format("SELECT b.id, b.heiti,\n" +
                        "if(b.hreppur>0,(select heiti from hreppalisti where id=b.hreppur),'') AS hreppur,\n" +
                        "if(b.sysla>0,(select heiti from syslulisti where id=b.sysla),'') AS sysla,\n" +
                        "if(b.sokn>0,(select heiti from soknalisti where id=b.sokn),'') AS sokn,\n" +
                        "h.heiti AS heimild\n" +
                        "FROM baejalisti b, baejaheimildir h where b.heimild=h.id AND h.heiti='Viðbótarlisti' ORDER BY b.heiti"); 
                DataTable dtbHeimilisbæir = m_tenging.LoadDataTable(sSQLStrengur, "Viðbótarlisti yfir Bæji"); 
                dtbHeimilisbæir.Columns.Add("valtexti"); 
                foreach(DataRow dtrLína in dtbHeimilisbæir.Rows) 
                {
                    // Same display text as the filtered list but without the hreppur part, so X
                    // with sokn K, sysla S and heimild V gives 'X - K - S ( V )'.
                    dtrLína["valtexti"] = dtrLína["heiti"]; 
                    if(dtrLína["sokn"].ToString() != "") 
                        dtrLína["valtexti"] += " - " + dtrLína["sokn"]; 
                    if(dtrLína["sysla"].ToString() != "") 
                        dtrLína["valtexti"] += " - " + dtrLína["sysla"]; 
                    if(dtrLína["heimild"].ToString() != "") 
                        dtrLína["valtexti"] += " ( " + dtrLína["heimild"] + " )"; 
                }
                return dtbHeimilisbæir; 
            }
            public static DataTable sækjaAllaListBæa() 
            {
                // Same columns as sækjaAllaViðbótarBæji but with no heimild filter, so bæir of
                // every baejaheimildir row are listed.
                string sSQLStrengur = 
                    String.Format("SELECT b.id, b.heiti,\n" +
                        "if(b.hreppur>0,(select heiti from hreppalisti where id=b.hreppur),'') AS hreppur,\n" +
                        "if(b.sysla>0,(select heiti from syslulisti where id=b.sysla),'') AS sysla,\n" +
                        "if(b.sokn>0,(select heiti from soknalisti where id=b.sokn),'') AS sokn,\n" +
                        "h.heiti AS heimild\n" +
                        "FROM baejalisti b, baejaheimildir h where b.heimild=h.id ORDER BY b.heiti"); 
                DataTable dtbHeimilisbæir = m_tenging.LoadDataTable(sSQLStrengur, "Viðbótarlisti yfir Bæji"); 
                dtbHeimilisbæir.Columns.Add("valtexti"); 
                foreach(DataRow dtrLína in dtbHeimilisbæir.Rows) 
                {
                    dtrLína["valtexti"] = dtrLína["heiti"]; 
                    if(dtrLína["sokn"].ToString() != "") 
                        dtrLína["valtexti"] += " - " + dtrLína["sokn"]; 
                    if(dtrLína["sysla"].ToString() != "") 
                        dtrLína["valtexti"] += " - " + dtrLína["sysla"]; 
                    if(dtrLína["heimild"].ToString() != "") 
                        dtrLína["valtexti"] += " ( " + dtrLína["heimild"] + " )"; 
                }
                return dtbHeimilisbæir; 
            }
            public static DataTable sækjaAllaViðbótarBæji(int iBær) 
            {
                // Limited to one bær id; the table comes back empty when that bær exists but its
                // heimild is not 'Viðbótarlisti'.
                string sSQLStrengur = 
                    String.Format("SELECT b.id, b.heiti,\n" +
                        "if(b.hreppur>0,(select heiti from hreppalisti where id=b.hreppur),'') AS hreppur,\n" +
                        "if(b.sysla>0,(select heiti from syslulisti where id=b.sysla),'') AS sysla,\n" +
                        "if(b.sokn>0,(select heiti from soknalisti where id=b.sokn),'') AS sokn,\n" +
                        "h.heiti AS heimild\n" +
                        "FROM baejalisti b, baejaheimildir h where b.heimild=h.id AND h.heiti='Viðbótarlisti' AND b.id = {0} ORDER BY b.heiti", iBær); 
                DataTable dtbHeimilisbæir = m_tenging.LoadDataTable(sSQLStrengur, "Viðbótarlisti yfir Bæji"); 
                dtbHeimilisbæir.Columns.Add("valtexti"); 
                foreach(DataRow dtrLína in dtbHeimilisbæir.Rows) 
                {
                    dtrLína["valtexti"] = dtrLína["heiti"]; 
                    if(dtrLína["sokn"].ToString() != "") 
                        dtrLína["valtexti"] += " - " + dtrLína["sokn"]; 
                    if(dtrLína["sysla"].ToString() != "") 
                        dtrLína["valtexti"] += " - " + dtrLína["sysla"]; 
                    if(dtrLína["heimild"].ToString() != "") 
                        dtrLína["valtexti"] += " ( " + dtrLína["heimild"] + " )"; 
                }
                return dtbHeimilisbæir; 
            }
            /// <summary>
            /// Sækir allar færslur sem hafa bæinn inni í sér
            /// </summary>
            public static DataTable LeitaAdFærslumEftirBæjum(int iBærID) 
            {
                // The inner join keeps only entries linked to the given bær; the 'bæir' column
                // starts as a copy of athugasemdir and is overwritten in the loop below with the
                // linked bæir names.
                string sSQLStrengur = 
                    String.Format(
                    "SELECT t1.id as Færsla, " +
                    "(select concat(skjalamark, ' - ', lysing) from domabaekur b where t1.domabok = b.id) AS Dómabók, " +
                    "t1.athugasemdir as bæir," +
                    "t1.dagsetning AS dagsetning, " +
                    "t1.bladsidutal, " +
                    "t1.inntak_mals, " +
                    "t1.athugasemdir, " +
                    "(select heiti from thinghaldsstadir where id=t1.thinghaldsstadur) AS Þinghaldsstaður, " +
                    "(select heiti from tegundir_thinga where id=t1.tegund_things) AS Tegundþings, " +
                    "(select heiti from tegundir_mala where id=t1.tegund_mals) AS TegundMáls, " +
                    "t1.dags_skraning AS Skráð, " +
                    "(select nafn from notendalisti where t1.skrad_af=id) AS Skrásetjari " +
                    "FROM domabokafaerslur AS t1 INNER JOIN domabokafaerslur_baeir AS t2 ON t1.id = t2.domabokafaersla where t2.baer = {0}", iBærID);
                DataTable dtbLeitarniðurstöður = m_tenging.LoadDataTable(sSQLStrengur,"Leitarniðurstöður");

                // One extra LoadDataTable call runs per result row, so N entries mean N+1 queries
                // through m_tenging.
                foreach (DataRow dtrLína in dtbLeitarniðurstöður.Rows)                                                
                {

                    int iFaersla = System.Convert.ToInt32(dtrLína["Færsla"]);

                    sSQLStrengur =
                       String.Format(
                        "SELECT (Select b.heiti from baejalisti b where b.id = d.baer) AS heiti FROM domabokafaerslur_baeir d where domabokafaersla = {0}", iFaersla);
                    DataTable dtbBaejaListi = m_tenging.LoadDataTable(sSQLStrengur, "Bæir");

                    int iBær = 0;
                    string[] strBaejaheiti = new string[dtbBaejaListi.Rows.Count];

                    foreach (DataRow dtrBær in dtbBaejaListi.Rows)
                    {
                        // A link whose baer has no baejalisti row yields NULL from the subquery
                        // and an empty string here, so it sits between 'A' and 'B' as 'A, , B'.
                        strBaejaheiti[iBær] = dtrBær["heiti"].ToString();
                        iBær++;
                    }

                    string bæir = string.Join(", ",strBaejaheiti);

                    // AcceptChanges after the edit marks the row unchanged, so the rewritten bæir
                    // value does not show as a pending change in the table.
                    dtrLína.BeginEdit();
                        dtrLína["bæir"] = bæir;
                    dtrLína.EndEdit();
                        dtrLína.AcceptChanges();
                }

                return dtbLeitarniðurstöður;
            }
            public static DataTable sækjaHvortBærSéTil(string strHeiti, int iSysla, int iHreppur, int iSókn)
            {
                // All four values must match, and an empty table means no such bær. SQL NULL never
                // equals a number, so a row whose sysla, hreppur or sokn is NULL is not found even
                // when 0 is passed, although sækjaBæ reads those NULLs as 0.
                string strQuery = String.Format("SELECT * From baejalisti where sysla = {0} and hreppur = {1} and heiti = '{2}' and sokn ={3} ", iSysla, iHreppur, textiÍSQL(strHeiti), iSókn);

                DataTable dtbBaer = m_tenging.LoadDataTable(strQuery, "Bær");
                return dtbBaer;                  
            }

        #endregion
    }
}
