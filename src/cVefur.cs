/*
 * Reads and writes court-book entries (domabokafaerslur), their link rows to sýslur, hreppar, bæir
 * and atriðisorð, and book rows (domabaekur) through cTengingMySQL connections. The instance
 * fields mirror one entry row: sækjaDómabókafærslu fills them, and vistaVef and the vista* link
 * methods write them back keyed on id. Static methods build SQL text with String.Format, passing
 * free text through hreinsaSQL and a caller-given column list through hreinsaDálka. The detailed
 * search and its count assemble the same WHERE clause step by step, and two more connections carry
 * the backup-status read and write.
 */
using System;
using System.Linq;
using System.Data;
using System.Text.RegularExpressions;

namespace ClassLibrary
{
    public class cVefur : cTengingMySQL
    {
        /// <summary>
        /// Shared by every instance and static method; all queries except the backup-status ones in
        /// sækjaAfrit and vistaAfrit go through it.
        /// </summary>
        private static cTengingMySQL m_tenging = new cTengingMySQL(true); 
        /// <summary>
        /// Used only by vistaAfrit, which sends the same UPDATE here and to m_tengingYtra.
        /// </summary>
        private static cTengingMySQL m_tengingInnra = new cTengingMySQL(true,true);
        /// <summary>
        /// Read by sækjaAfrit and written by vistaAfrit, so a status saved by vistaAfrit is read
        /// back from this connection.
        /// </summary>
        private static cTengingMySQL m_tengingYtra = new cTengingMySQL(true, true, true);
 
	/// <summary>
	/// Row key of the loaded entry; 0 means nothing is loaded, and the vista* link methods then do
	/// nothing. VistaBok also sets it to the book id after inserting a new book.
	/// </summary>
	public int id;
	/// <summary>
	/// Filled from id_domabok; vistaVef writes it unquoted as the entry's book reference.
	/// </summary>
	public int dómabókID;
	public string dómabok;
	public string dagsetning;
	public string blaðsíðutal;
	/// <summary>
	/// sækjaDómabókafærslu does not set this, so it keeps whatever the caller assigned; vistaVef
	/// writes it unquoted.
	/// </summary>
	public int þinghaldsstaðurID;
	public string þinghaldsstaður;
	/// <summary>
	/// Like þinghaldsstaðurID, not loaded from the database but written by vistaVef as a number.
	/// </summary>
	public int tegundÞingsID;
	public string tegundÞings;
	/// <summary>
	/// Not loaded by sækjaDómabókafærslu; vistaVef writes it to tegund_malsID, the column the
	/// detailed search filters on.
	/// </summary>
	public int tegundMálsID;
	public string tegundMáls;
	public string málsaðilar;
	public string heitiSvæðis;
	public string inntakMáls;
	public string athugasemdir;
	public string tengdGögn;
	/// <summary>
	/// sýslur, hreppar og bæir fyrir leitir, samanber dómabækurfærslur_hreppir, sýslulista, hreppalista og baejalista
        /// </summary>
	public string syslur;
	public string hreppar;
	public string atridisord;
	public string baeir;
	/// <summary>
	/// Written by vistaVef but not read back by sækjaDómabókafærslu.
	/// </summary>
	public string myndir;
       
	/// <summary>
	/// Comes from the joined domabaekur row, not from the entry table, and vistaVef does not write
	/// it.
	/// </summary>
	public string auðkenni;

        /// <summary>
        /// Leaves id at 0 and strings null; hreinsaSQL later turns those nulls into empty strings
        /// when saving.
        /// </summary>
        public cVefur() 
        {
        }

        /// <summary>
        /// If no row matches, the fields keep their defaults and id stays 0.
        /// </summary>
        public cVefur(int id)
        {
            sækjaDómabókafærslu(id);
        }

        /// <summary>
        /// Hreinsar texta svo hægt sé að setja hann innan gæsalappa í SQL skipun
        /// </summary>
        /// <param name="gildi">Gildið sem á að hreinsa</param>
        /// <returns>Hreinsaður texti</returns>
        private static string hreinsaSQL(object gildi)
        {
            // Convert.ToString maps null and DBNull to an empty string and formats numbers, so any
            // value can be passed.
            string strGildi = Convert.ToString(gildi);
            // Backslashes are doubled before apostrophes are escaped; reversing the order would
            // double the backslash just added. Example: a'b\c becomes a\'b\\c.
            return strGildi.Replace("\\", "\\\\").Replace("'", "\\'");
        }

        /// <summary>
        /// Hreinsar dálkalista svo hann innihaldi aðeins dálkaheiti, kommur og bil
        /// </summary>
        /// <param name="strDálkar">Dálkalistinn</param>
        /// <returns>Hreinsaður dálkalisti</returns>
        private static string hreinsaDálka(string strDálkar)
        {
            // Null passes through as null rather than becoming an empty string.
            if (strDálkar == null)
                return null;
            // Keeps word characters, backticks, commas, periods and spaces only; e.g. "syslur,
            // `hreppar`;--" becomes "syslur, `hreppar`".
            return Regex.Replace(strDálkar, @"[^\w`,. ]", "");
        }

        /// <summary>
        ///  Sækjum stök gögn í dómabókafærslu
        /// </summary>
        /// <param name="iDómabókafærsluID"></param>
        public void sækjaDómabókafærslu(int iDómabókafærsluID)
        {
            // The implicit join takes auðkenni from the entry's book, so an entry whose book row
            // is absent returns no row and leaves the fields unchanged.
            string strSQL = string.Format("SELECT df.*, d.auðkenni FROM domabokafaerslur df, domabaekur d WHERE df.id_domabok=d.id and df.id={0}", iDómabókafærsluID);

            System.Data.DataTable dtbFærsla = m_tenging.LoadDataTable(strSQL, "Dómabókafærsla");

            // Only the first returned row is read.
            if (dtbFærsla.Rows.Count > 0)
            {

                // Convert.ToInt32 throws on DBNull, so id and id_domabok must be present; the
                // string fields below get an empty string for DBNull instead.
                id = Convert.ToInt32(dtbFærsla.Rows[0]["id"]);

                dómabókID = Convert.ToInt32(dtbFærsla.Rows[0]["id_domabok"]);
                dagsetning = dtbFærsla.Rows[0]["dagsetning"].ToString();
                atridisord= Convert.ToString(dtbFærsla.Rows[0]["atridisord"]);
                baeir= Convert.ToString(dtbFærsla.Rows[0]["baeir"]);
                syslur= Convert.ToString(dtbFærsla.Rows[0]["syslur"]);
                hreppar= Convert.ToString(dtbFærsla.Rows[0]["hreppar"]);
                dómabok = Convert.ToString(dtbFærsla.Rows[0]["domabok"]);
                blaðsíðutal = Convert.ToString(dtbFærsla.Rows[0]["bladsidutal"]);
                þinghaldsstaður= Convert.ToString(dtbFærsla.Rows[0]["thinghaldsstadur"]);
                tegundÞings = Convert.ToString(dtbFærsla.Rows[0]["tegund_things"]);
                tegundMáls= Convert.ToString(dtbFærsla.Rows[0]["tegund_mals"]);
                málsaðilar = Convert.ToString(dtbFærsla.Rows[0]["malsadilar"]);
                heitiSvæðis= Convert.ToString(dtbFærsla.Rows[0]["heiti_svaedis"]);
                inntakMáls= Convert.ToString(dtbFærsla.Rows[0]["inntak_mals"]);
                athugasemdir= Convert.ToString(dtbFærsla.Rows[0]["athugasemdir"]);
                tengdGögn= Convert.ToString(dtbFærsla.Rows[0]["tengd_gogn"]);
                auðkenni = Convert.ToString(dtbFærsla.Rows[0]["auðkenni"]);
            }
            else
            {
                //ENGINN HEFUR VERIÐ SÓTTUR
            }
            
        }

        /// <summary>
        /// Vista upplýsingar um dómabókafærslu í vefgagnagrunn
        /// </summary>
        public void vistaVef()
        {
            // Inserts only when no row with this id exists; an existing row is never updated here,
            // so edits to a loaded entry are not saved by this method.
            if (!erFaerslaTil(id))
            {
                // Numeric fields go in unquoted and every text field is escaped inside quotes; the
                // placeholders {0}–{20} follow the column list order, so a new column must be
                // added to both in the same position.
                String strSQL = String.Format("INSERT INTO domabokafaerslur(id, id_domabok, domabok, dagsetning, bladsidutal, thinghaldsstadur, thinghaldsstadurID, tegund_things, tegund_thingsID, tegund_mals, tegund_malsID, malsadilar, heiti_svaedis, inntak_mals, athugasemdir, tengd_gogn, syslur, hreppar, atridisord, baeir, myndir) Values({0},{1},'{2}', '{3}', '{4}', '{5}', {6}, '{7}', {8}, '{9}', {10}, '{11}', '{12}', '{13}', '{14}', '{15}', '{16}', '{17}', '{18}', '{19}', '{20}')", id, dómabókID, hreinsaSQL(dómabok), hreinsaSQL(dagsetning), hreinsaSQL(blaðsíðutal), hreinsaSQL(þinghaldsstaður), þinghaldsstaðurID, hreinsaSQL(tegundÞings), tegundÞingsID, hreinsaSQL(tegundMáls), tegundMálsID, hreinsaSQL(málsaðilar), hreinsaSQL(heitiSvæðis), hreinsaSQL(inntakMáls), hreinsaSQL(athugasemdir), hreinsaSQL(tengdGögn), hreinsaSQL(syslur), hreinsaSQL(hreppar), hreinsaSQL(atridisord), hreinsaSQL(baeir), hreinsaSQL(myndir));

                m_tenging.ExecuteSQL(strSQL);
            }
        }

                /// <summary>
        /// Vista sýslur fyrir tengingar leitar í sýslur
        /// </summary>
        /// <param name="dtbSýslulisti">Dómabókin sem hefur verið sett í leit</param>
        public void vistaSýslur(System.Data.DataTable dtbSýslulisti)
        {
            string strSQL;
            // Nothing is written until an entry id is set, so link rows never attach to 0.
            if (id != 0)
            {
                // Deleting first makes the call a full replacement: the links afterwards are
                // exactly the table's rows, and an empty table leaves none.
                strSQL = String.Format("DELETE FROM domabokafaerslur_syslur WHERE domabokafaersla={0}", id);
                m_tenging.ExecuteSQL(strSQL);
                foreach (System.Data.DataRow aRow in dtbSýslulisti.Rows)
                {
                    // Each row's "id" column is placed unquoted, so the table must carry a numeric
                    // id column.
                    strSQL = String.Format("INSERT INTO domabokafaerslur_syslur SET domabokafaersla={0}, sysla={1}", id, aRow["id"]);
                    m_tenging.ExecuteSQL(strSQL);
                }
            }
        }

        /// <summary>
        /// Vista hreppi fyrir tengingar leitar í sýslur
        /// </summary>
        /// <param name="dtbHreppalisti">Dómabókin sem hefur verið sett í leit</param>
        public void vistaHreppi(System.Data.DataTable dtbHreppalisti)
        {
            string strSQL;
            // Same replace pattern as vistaSýslur, for domabokafaerslur_hreppir.
            if (id != 0)
            {
                strSQL = String.Format("DELETE FROM domabokafaerslur_hreppir WHERE domabokafaersla={0}", id);
                m_tenging.ExecuteSQL(strSQL);
                foreach (System.Data.DataRow aRow in dtbHreppalisti.Rows)
                {
                    // The hreppur value is each row's "id" column, inserted unquoted.
                    strSQL = String.Format("INSERT INTO domabokafaerslur_hreppir SET domabokafaersla={0}, hreppur={1}", id, aRow["id"]);
                    m_tenging.ExecuteSQL(strSQL);
                }
            }
        }

        /// <summary>
        /// Vista bæi fyrir tengingar leitar í sýslur
        /// </summary>
        /// <param name="dtbBæjarlisti">Dómabókin sem hefur verið sett í leit</param>
        public void vistaBæji(System.Data.DataTable dtbBæjarlisti)
        {
            string strSQL;
            // Same replace pattern, writing one domabokafaerslur_baeir row per table row.
            if (id != 0)
            {
                strSQL = String.Format("DELETE FROM domabokafaerslur_baeir WHERE domabokafaersla={0}", id);
                m_tenging.ExecuteSQL(strSQL);
                foreach (System.Data.DataRow aRow in dtbBæjarlisti.Rows)
                {
                    strSQL = String.Format("INSERT INTO domabokafaerslur_baeir SET domabokafaersla={0}, baer={1}", id, aRow["id"]);
                    m_tenging.ExecuteSQL(strSQL);
                }
            }
        }

        /// <summary>
        /// Vista atriðisorð fyrir tengingar leitar í sýslur
        /// </summary>
        /// <param name="dtbAtriðisorðalisti">Dómabókin sem hefur verið sett í leit</param>
        public void vistaAtriðisorð(System.Data.DataTable dtbAtriðisorðalisti)
        {
            string strSQL;
            // Same replace pattern for domabokafaerslur_atridisord; a row with id 0 clears
            // nothing.
            if (id != 0)
            {
                strSQL = String.Format("DELETE FROM domabokafaerslur_atridisord WHERE domabokafaersla={0}", id);
                m_tenging.ExecuteSQL(strSQL);
                foreach (System.Data.DataRow aRow in dtbAtriðisorðalisti.Rows)
                {
                    strSQL = String.Format("INSERT INTO domabokafaerslur_atridisord SET domabokafaersla={0}, atridisord={1}", id, aRow["id"]);
                    m_tenging.ExecuteSQL(strSQL);
                }
            }
        }

       
        /// <summary>
        /// Sækja lista af dómabókum í vef gagnagrunni ásamt fjölda færslna
        /// </summary>
        /// <returns></returns>
        public static System.Data.DataTable sækjaVefur()
        {
            // Groups entries by book and counts them; heiti is the domabok text of the grouped
            // rows, so fjoldi is the number of entries stored for that book.
            string strSQL = String.Format(@"SELECT df.id_domabok as id, df.domabok as heiti, count(df.id_domabok) as fjoldi FROM domabokafaerslur df group by df.id_domabok;");

            System.Data.DataTable dtbDómabækur = m_tenging.LoadDataTable(strSQL,"DómabókalistiVefur");

            return dtbDómabækur;

        }

        /// <summary>
        /// Sjónar hvort færsla er til í vef gagnagrunni.
        /// </summary>
        /// <param name="iFaersla">Færslan sem á að athuga</param>
        /// <returns>True ef hún er til ellegar false</returns>
        public static bool erFaerslaTil(int iFaersla)
        {
            string strSQL = String.Format("SELECT id FROM domabokafaerslur WHERE id={0};", iFaersla);

            // A returned 0 is read as "absent", so an entry whose id is 0 cannot be told apart
            // from a missing one.
            int iFaersluID = m_tenging.LoadInt(strSQL);

            return iFaersluID != 0;
        }
        
        /// <summary>
        /// eyðir færslu frá vef gagnagrunni
        /// </summary>
        public void EyðaFærslu(int iFærsluID)
        {
            // Removes only the entry row; its link rows are removed by the separate Eyða* methods
            // below.
            string strSQL = String.Format("DELETE FROM domabokafaerslur WHERE id= {0}", iFærsluID);

            m_tenging.ExecuteSQL(strSQL);
        }

        /// <summary>
        /// Eyðir öllum færslum í dómabók frá vef gagnagrunni
        /// </summary>
        /// <param name="iBok">Bókin sem á að eyða fælsunum úr</param>
        public static void EyðaBók(int iBok)
        {
            // Removes every entry of the book but not the domabaekur row itself, which Eyða
            // deletes, nor the entries' link rows.
            string strSQL = String.Format("DELETE FROM domabokafaerslur WHERE id_domabok = {0}", iBok);

            m_tenging.ExecuteSQL(strSQL);
        }

        /// <summary>
        /// eyðir atriðisorðum fyrir færslur frá geymi
        /// </summary>
        /// <param name="iFaersla">Færslan sem á að eyða atriðisorðunum af</param>
        public void EyðaAtriðsorðum(int iFaersla)
        {
            // Clears the atriðisorð links of one entry, the same rows vistaAtriðisorð replaces.
            string strSQL = String.Format("DELETE FROM domabokafaerslur_atridisord WHERE domabokafaersla = {0}", iFaersla);

            m_tenging.ExecuteSQL(strSQL);
        }

        /// <summary>
        /// eyðir sýslutengingum fyrir færslur frá geymi
        /// </summary>
        /// <param name="iFaersla">Færslan sem á að eyða sýslutengingunum af</param>
        public void EyðaSyslum(int iFaersla)
        {
            // Clears the sýsla links of one entry, the same rows vistaSýslur replaces.
            string strSQL = String.Format("DELETE FROM domabokafaerslur_syslur WHERE domabokafaersla = {0}", iFaersla);

            m_tenging.ExecuteSQL(strSQL);
        }

        /// <summary>
        /// eyðir hreppatengingum fyrir færslur frá geymi
        /// </summary>
        /// <param name="iFaersla">Færslan sem á að eyða hreppatengingunum af</param>
        public void EyðaHreppum(int iFaersla)
        {
            // Clears the hreppur links of one entry, the same rows vistaHreppi replaces.
            string strSQL = String.Format("DELETE FROM domabokafaerslur_hreppir WHERE domabokafaersla = {0}", iFaersla);

            m_tenging.ExecuteSQL(strSQL);
        }

        /// <summary>
        /// eyðir bæjartengingum fyrir færslur frá geymi
        /// </summary>
        /// <param name="iFaersla">Færslan sem á að eyða bæjartengingunum af</param>
        public void EyðaBaeir(int iFaersla)
        {
            // Clears the bær links of one entry, the same rows vistaBæji replaces.
            string strSQL = String.Format("DELETE FROM domabokafaerslur_baeir WHERE domabokafaersla = {0}", iFaersla);

            m_tenging.ExecuteSQL(strSQL);
        }

         /// <summary>
        /// Leita að dómabókafærslu í vef gagnagrunni
        /// </summary>
        public static System.Data.DataTable leit(string strLeitarorð, int iPageNum, int iPages)
        {
            // Boolean-mode MATCH over eight text columns; MySQL needs a full-text index on this
            // column set. iPageNum is a row offset and iPages a row count, so 20 and 10 return
            // rows 21–30.
            string strSQL = String.Format(@"SELECT * FROM domabokafaerslur d where MATCH (`syslur`, `hreppar`, `tegund_things`,`thinghaldsstadur`, `atridisord`, d.`baeir`, `malsadilar`,  `inntak_mals`) AGAINST ('{0}' IN BOOLEAN MODE) limit {1}, {2};", hreinsaSQL(strLeitarorð), iPageNum, iPages);

            System.Data.DataTable dtbDómabækur = m_tenging.LoadDataTable(strSQL,"DómabókalistiVefur");

            return dtbDómabækur;
        }



        /// <summary>
        /// Telja leit að dómabókafærslu í vef gagnagrunni
        /// </summary>
        public static int leitCount(string strLeitarorð)
        {
            // Uses the same column list and search term as leit so the total agrees with the
            // pages; change both together.
            string strSQL = String.Format(@"SELECT count(*) FROM domabokafaerslur d where MATCH (`syslur`, `hreppar`, `tegund_things`,`thinghaldsstadur`, `atridisord`, d.`baeir`, `malsadilar`, `inntak_mals`) AGAINST ('{0}' IN BOOLEAN MODE);", hreinsaSQL(strLeitarorð));

            int iÚtkoma = m_tenging.LoadInt(strSQL);

            return iÚtkoma;
        }

        /// <summary>
        /// Leita að dómabókafærslu í vef gagnagrunni
        /// </summary>
        public static System.Data.DataTable itarlegLeit(string strLeitarorð, int iSysla, int iDomabok, int iHreppur, string strArtalFra, string strArtalTil, int iTegundMals, int iAtridisOrd, string strLeitaI, int iPageNum, int iPages)
        {
            // Starts from all four tables and a bare WHERE; each unused link table is cut from
            // FROM, because leaving it would pair every entry with every row of that table.
            string strSQL = @"SELECT * FROM domabokafaerslur d, domabokafaerslur_syslur sysl, domabokafaerslur_hreppir h, domabokafaerslur_atridisord a  WHERE";
            
            // The sýsla test runs first while only WHERE precedes it, so it is the one condition
            // with no AND branch.
            if (iSysla != 0)
            {
                strSQL += string.Format(" sysl.domabokafaersla = d.id and sysl.sysla={0} ", iSysla);
            }
            else
            {
                // The removed text must match the FROM list exactly, including the single space,
                // or the table stays in the join.
                strSQL = strSQL.Replace(", domabokafaerslur_syslur sysl","");
            }
            if (iDomabok != 0)
            {
                // A trailing WHERE means no condition has been added yet; every appended condition
                // ends in a space, so later tests choose the AND form.
                if (strSQL.EndsWith("WHERE"))
                {
                    
                    strSQL += string.Format(" d.id_domabok={0} ", iDomabok);
                
                }
                else
                {
                    strSQL += string.Format(" AND d.id_domabok={0} ", iDomabok);
                }
            }
            
            if (iHreppur != 0)
            {
                if (strSQL.EndsWith("WHERE"))
                {

                    strSQL += string.Format(" h.domabokafaersla = d.id and h.hreppur={0} ", iHreppur);

                }
                else
                {
                    strSQL += string.Format(" AND h.domabokafaersla = d.id and h.hreppur={0} ", iHreppur);
                }
            }
            else
            {
                strSQL = strSQL.Replace(", domabokafaerslur_hreppir h","");
            }
            // Years become whole-year bounds: from 1750 and to 1760 give BETWEEN 1750-1-1 and
            // 1760-12-31; one bound alone gives >= or <=.
            if (strArtalFra != string.Empty || strArtalTil != string.Empty )
            {
                if (strSQL.EndsWith("WHERE"))
                {
                    if (strArtalFra != string.Empty && strArtalTil != string.Empty)
                    {
                        strSQL += string.Format(" dagsetning BETWEEN CAST('{0}-1-1' as DATETIME) and CAST('{1}-12-31' as DATETIME) ", hreinsaSQL(strArtalFra), hreinsaSQL(strArtalTil));
                    }
                    if (strArtalFra != string.Empty && strArtalTil == string.Empty)
                    {
                        strSQL += string.Format(" dagsetning >= CAST('{0}-1-1' as DATETIME) ", hreinsaSQL(strArtalFra));
                    }
                    if (strArtalFra == string.Empty && strArtalTil != string.Empty)
                    {
                        strSQL += string.Format(" dagsetning <= CAST('{0}-12-31' as DATETIME) ", hreinsaSQL(strArtalTil));
                    }
                }
                else
                {
                    if (strArtalFra != string.Empty && strArtalTil != string.Empty)
                    {
                        strSQL += string.Format(" and dagsetning BETWEEN CAST('{0}-1-1' as DATETIME) and CAST('{1}-12-31' as DATETIME) ", hreinsaSQL(strArtalFra), hreinsaSQL(strArtalTil));
                    }
                    if (strArtalFra != string.Empty && strArtalTil == string.Empty)
                    {
                        strSQL += string.Format(" and dagsetning >= CAST('{0}-1-1' as DATETIME) ", hreinsaSQL(strArtalFra));
                    }
                    if (strArtalFra == string.Empty && strArtalTil != string.Empty)
                    {
                        strSQL += string.Format(" and dagsetning <= CAST('{0}-12-31' as DATETIME) ", hreinsaSQL(strArtalTil));
                    }
                }
            
            }

            // The first-position form names d.tegund_malsID and the AND form the bare column.
            if (iTegundMals != 0)
            {
                if (strSQL.EndsWith("WHERE"))
                {

                    strSQL += string.Format(" d.tegund_malsID={0} ", iTegundMals);

                }
                else
                {
                    strSQL += string.Format(" AND tegund_malsID={0} ", iTegundMals);
                }
            }
            if (iAtridisOrd != 0)
            {
                if (strSQL.EndsWith("WHERE"))
                {

                    strSQL += string.Format(" a.domabokafaersla = d.id and a.atridisord={0} ", iAtridisOrd);

                }
                else
                {
                    strSQL += string.Format(" AND a.domabokafaersla = d.id and a.atridisord={0} ", iAtridisOrd);
                }
            }
            else
            {
                strSQL = strSQL.Replace(", domabokafaerslur_atridisord a", "");
            }
            // The full-text condition is added only when both the column list and the term are
            // non-empty.
            if (strLeitaI != string.Empty && strLeitarorð != string.Empty)
            {
                if (strSQL.EndsWith("WHERE"))
                {
                    strSQL += string.Format(" MATCH ({0}) AGAINST ('{1}' IN BOOLEAN MODE)", hreinsaDálka(strLeitaI), hreinsaSQL(strLeitarorð));
                }
                else
                {
                    strSQL += string.Format(" and MATCH ({0}) AGAINST ('{1}' IN BOOLEAN MODE)", hreinsaDálka(strLeitaI), hreinsaSQL(strLeitarorð));
                }
            }


            // With no filter at all, WHERE is removed so the statement stays valid; at this point
            // it is the only WHERE in the string.
            if (strSQL.EndsWith("WHERE"))
            {

                strSQL = strSQL.Replace("WHERE", "");

            }
            strSQL += " order by dagsetning ";
            // Same offset and count meaning as in leit, applied after sorting by date.
            strSQL += string.Format(" limit {0}, {1};", iPageNum, iPages);
            System.Data.DataTable dtbDómabækur = m_tenging.LoadDataTable(strSQL, "DómabókalistiVefur");

            return dtbDómabækur;
        }

        /// <summary>
        /// Leita að dómabókafærslu í vef gagnagrunni
        /// </summary>
        public static int itarlegLeitCount(string strLeitarorð, int iSysla, int iDomabok, int iHreppur, string strArtalFra, string strArtalTil, int iTegundMals, int iAtridisOrd, string strLeitaI)
        {
            // Builds the same WHERE clause as itarlegLeit, step for step, so the count matches its
            // pages; any filter change must be made in both.
            string strSQL = @"SELECT count(*) FROM domabokafaerslur d, domabokafaerslur_syslur sysl, domabokafaerslur_hreppir h, domabokafaerslur_atridisord a  WHERE";
            
            if (iSysla != 0)
            {
                strSQL += string.Format(" sysl.domabokafaersla = d.id and sysl.sysla={0} ", iSysla);
            }
            else
            {
                strSQL = strSQL.Replace(", domabokafaerslur_syslur sysl","");
            }
            if (iDomabok != 0)
            {
                if (strSQL.EndsWith("WHERE"))
                {
                    
                    strSQL += string.Format(" d.id_domabok={0} ", iDomabok);
                
                }
                else
                {
                    strSQL += string.Format(" and d.id_domabok={0} ", iDomabok);
                }
            }
            
            if (iHreppur != 0)
            {
                if (strSQL.EndsWith("WHERE"))
                {

                    strSQL += string.Format(" h.domabokafaersla = d.id and h.hreppur={0} ", iHreppur);

                }
                else
                {
                    strSQL += string.Format(" AND h.domabokafaersla = d.id and h.hreppur={0} ", iHreppur);
                }
            }
            else
            {
                strSQL = strSQL.Replace(", domabokafaerslur_hreppir h","");
            }
            if (strArtalFra != string.Empty || strArtalTil != string.Empty )
            {
                if (strSQL.EndsWith("WHERE"))
                {
                    if (strArtalFra != string.Empty && strArtalTil != string.Empty)
                    {
                        strSQL += string.Format(" dagsetning BETWEEN CAST('{0}-1-1' as DATETIME) and CAST('{1}-12-31' as DATETIME) ", hreinsaSQL(strArtalFra), hreinsaSQL(strArtalTil));
                    }
                    if (strArtalFra != string.Empty && strArtalTil == string.Empty)
                    {
                        strSQL += string.Format(" dagsetning >= CAST('{0}-1-1' as DATETIME) ", hreinsaSQL(strArtalFra));
                    }
                    if (strArtalFra == string.Empty && strArtalTil != string.Empty)
                    {
                        strSQL += string.Format(" dagsetning <= CAST('{0}-12-31' as DATETIME) ", hreinsaSQL(strArtalTil));
                    }
                }
                else
                {
                    if (strArtalFra != string.Empty && strArtalTil != string.Empty)
                    {
                        strSQL += string.Format(" and dagsetning BETWEEN CAST('{0}-1-1' as DATETIME) and CAST('{1}-12-31' as DATETIME) ", hreinsaSQL(strArtalFra), hreinsaSQL(strArtalTil));
                    }
                    if (strArtalFra != string.Empty && strArtalTil == string.Empty)
                    {
                        strSQL += string.Format(" and dagsetning >= CAST('{0}-1-1' as DATETIME) ", hreinsaSQL(strArtalFra));
                    }
                    if (strArtalFra == string.Empty && strArtalTil != string.Empty)
                    {
                        strSQL += string.Format(" and dagsetning <= CAST('{0}-12-31' as DATETIME) ", hreinsaSQL(strArtalTil));
                    }
                }
            
            }

            if (iTegundMals != 0)
            {
                if (strSQL.EndsWith("WHERE"))
                {

                    strSQL += string.Format(" d.tegund_malsID={0} ", iTegundMals);

                }
                else
                {
                    strSQL += string.Format(" AND tegund_malsID={0} ", iTegundMals);
                }
            }
            if (iAtridisOrd != 0)
            {
                if (strSQL.EndsWith("WHERE"))
                {

                    strSQL += string.Format(" a.domabokafaersla = d.id and a.atridisord={0} ", iAtridisOrd);

                }
                else
                {
                    strSQL += string.Format(" AND a.domabokafaersla = d.id and a.atridisord={0} ", iAtridisOrd);
                }
            }
            else
            {
                strSQL = strSQL.Replace(", domabokafaerslur_atridisord a", "");
            }
            if (strLeitaI != string.Empty && strLeitarorð != string.Empty)
            {
                if (strSQL.EndsWith("WHERE"))
                {
                    strSQL += string.Format(" MATCH ({0}) AGAINST ('{1}' IN BOOLEAN MODE)", hreinsaDálka(strLeitaI), hreinsaSQL(strLeitarorð));
                }
                else
                {
                    strSQL += string.Format(" and MATCH ({0}) AGAINST ('{1}' IN BOOLEAN MODE)", hreinsaDálka(strLeitaI), hreinsaSQL(strLeitarorð));
                }
            }
            if (strSQL.EndsWith("WHERE"))
            {

                strSQL = strSQL.Replace("WHERE", "");

            }
            int iÚtkoma = m_tenging.LoadInt(strSQL);

            return iÚtkoma;
        }

        /// <summary>
        /// Sækja öll sýslu heiti af sýslum sem innihalda dómabækur
        /// </summary>
        public static System.Data.DataTable sækjaSyslur()
        {
            // Lists only sýslur that have at least one linked book with gatun = 1; DISTINCT drops
            // the repeats when a sýsla has several such books.
            string strSQL = String.Format(@"SELECT distinct s.id, s.heiti FROM syslulisti s, domabaekur_syslur d, domabaekur dom where s.id = d.sysla AND dom.id = d.domabok and dom.gatun = 1 order by s.heiti;");

            System.Data.DataTable dtbSýslulisti = m_tenging.LoadDataTable(strSQL,"Sýslur");

            return dtbSýslulisti;
        }

        /// <summary>
        /// Sækja allar sýslur úr sýslulista
        /// </summary>
        public static System.Data.DataTable sækjaBaekurSyslu(int iSysla)
        {
            // Reads the whole syslulisti through the schema-qualified name domabaekurII.
            string strSQL = String.Format(@"SELECT * FROM domabaekurII.syslulisti s;");

            System.Data.DataTable dtbSýslulisti = m_tenging.LoadDataTable(strSQL, "Sýslur");

            return dtbSýslulisti;
        }



        /// <summary>
        /// Sækja lista af dómabókum fyrir ákveðna sýslu
        /// </summary>
        public static System.Data.DataTable sækjaDómabækur(int iSýsla)
        {
            // Returns only books linked to the given sýsla that also have vefur = 1, sorted by
            // name.
            string strSQL = String.Format("SELECT d.* FROM domabaekur d LEFT JOIN domabaekur_syslur ds ON (d.id=ds.domabok) WHERE ds.sysla = {0} and d.vefur = 1 ORDER BY heiti", iSýsla);

            System.Data.DataTable dtbDómabækur = m_tenging.LoadDataTable(strSQL, "Dómabókalisti");

            return dtbDómabækur;
        }

        /// <summary>
        /// Sækja allar dómabókarfærslur fyrir ákveðna dómabók
        /// </summary>
        public static System.Data.DataTable sækjaFærslurBókar(int iBók)
        {                                       
            // Sorted by date, then page reference, then id, so entries with the same date and page
            // still come in a fixed order.
            string strSQL = String.Format(@"SELECT * FROM domabokafaerslur d where id_domabok = {0} order by dagsetning asc, bladsidutal, id;",iBók);

            System.Data.DataTable dtbDómabækur = m_tenging.LoadDataTable(strSQL, "Dómabókalisti");

            return dtbDómabækur;
        }
             /// <summary>
        /// Finna sýslur sem tengjast ákveðinni leitarbók
        /// </summary>
        public static int finnaSysluBokar(int iBok)
        {
            string strSQL = String.Format(@"SELECT sysla FROM domabaekurII.domabaekur_syslur d where domabok = {0};", iBok);

            // LoadInt yields one value, so a book linked to several sýslur gives back just one of
            // them.
            int iSysla = m_tenging.LoadInt(strSQL);

            return iSysla;
        }

        /// <summary>
        /// Sækjum hreppi sýslu í vefgagnagrunni
        /// </summary>
        /// <param name="iSysluID"></param>
        /// <returns></returns>
        public static System.Data.DataTable SækjaHreppi(int iSysluID)
        {
            // Joins each hreppur to its sýsla so the list carries the sýsla name as sysluheiti.
            string strSQL = String.Format(@"SELECT h.id, h.heiti, h.sysla, s.heiti as sysluheiti FROM hreppalisti h, syslulisti s where h.sysla = s.id and h.sysla = {0} order by heiti;", iSysluID);

            System.Data.DataTable dtbHreppar = m_tenging.LoadDataTable(strSQL, "Hreppalisti");

            return dtbHreppar;
        }

        /// <summary>
        /// Sækjum tegundir mála
        /// </summary>
        /// <returns></returns>
        public static System.Data.DataTable sækjaAllarTegundirMála()
        {
            string strSQL = @"SELECT * From tegundir_mala ORDER BY heiti";

            System.Data.DataTable dtbTegundirMála = m_tenging.LoadDataTable(strSQL, "Tegundirmála");

            return dtbTegundirMála;
        }

        /// <summary>
        /// Sækjum atriðisorð
        /// </summary>
        /// <param name="iTegundMáls"></param>
        /// <returns></returns>
        public static System.Data.DataTable sækjaAtriðisorð(int iTegundMáls)
        {
            // valtexti joins the word and its case-type name, e.g. word X of type Y gives "X -
            // (Y)"; MySQL CONCAT yields NULL when the subquery finds no type.
            string strSQL = String.Format(@"SELECT a.id, a.tegund_mals, a.heiti, concat(heiti, "" - ("", (select t.heiti from tegundir_mala t where t.id = a.tegund_mals), "")"") AS valtexti FROM atridisord a WHERE tegund_mals= {0} ORDER BY heiti", iTegundMáls);
            
            System.Data.DataTable dtbTegundirMála = m_tenging.LoadDataTable(strSQL, "Atriðisorðalisti");

            return dtbTegundirMála;
        }
       /// <summary>
        /// Sækjum öll atriðisorð
        /// </summary>
        /// <returns></returns>
        public static System.Data.DataTable sækjaAtriðisorð()
        {
            // Same columns and valtexti as the filtered overload, over every atriðisorð.
            string strSQL = String.Format(@"SELECT a.id, a.tegund_mals, a.heiti, concat(heiti, "" - ("", (select t.heiti from tegundir_mala t where t.id = a.tegund_mals), "")"") AS valtexti FROM atridisord a  ORDER BY heiti");
            
            System.Data.DataTable dtbTegundirMála = m_tenging.LoadDataTable(strSQL, "Atriðisorðalisti");
            return dtbTegundirMála;
        }

        /// <summary>
        /// Sækja lista af öllum gátuðum dómabókum
        /// </summary>
        public static System.Data.DataTable sækjaAllarDómabækur()
        {
            // Only books with gatun = 1 are listed.
            string strSQL = string.Format("SELECT * FROM domabaekur where gatun = 1 ORDER BY heiti");

            System.Data.DataTable dtbDómabækur = m_tenging.LoadDataTable(strSQL, "Dómabókalisti");
            return dtbDómabækur;
        }
                /// <summary>
        /// Sækja alla hreppi
        /// </summary>
        public static System.Data.DataTable SækjaAllaHreppi()
        {
            // Every hreppur with its sýsla name, across all sýslur.
            string strSQL = String.Format(@"SELECT h.id, h.heiti, h.sysla, s.heiti as sysluheiti FROM hreppalisti h, syslulisti s where h.sysla = s.id order by heiti");

            System.Data.DataTable dtbHreppar = m_tenging.LoadDataTable(strSQL,"Hreppalisti");

            return dtbHreppar;
        }

        /// <summary>
        /// Setjum upplýsingarum dómabók í vef gagnagrunn
        /// </summary>
        /// <param name="strNotandi">Hvaða notandi á í hlut, til að skrá breytingu</param>
        /// <param name="bok">Bókin með upplýsingunum</param>
        public void VistaBok(String strNotandi, cDómabók bok)
        {
            // Upsert on domabaekur: a nonzero id from sækjaDómabók means the book exists and is
            // updated, otherwise it is inserted.
            if (sækjaDómabók(bok.id) > 0)
            { //Skoðun hvort færsla sé til

                // Placeholders are out of order on purpose: {5} is the id in WHERE and {6} is
                // auðkenni, matching the argument order.
                string strSQL = String.Format("UPDATE domabaekur SET skjalamark='{0}', artimabil='{1}', heiti='{2}', lysing='{3}', gatun={4}, auðkenni='{6}' WHERE id='{5}' LIMIT 1", hreinsaSQL(bok.skjalamark), hreinsaSQL(bok.ártímabil), hreinsaSQL(bok.heiti), hreinsaSQL(bok.lýsing), bok.gátun, bok.id, hreinsaSQL(bok.auðkenni));

                m_tenging.ExecuteSQL(strSQL);
            }
            else
            {
                // dags_skraning is built as year-month-day without zero padding, so the fifth of
                // March gives YYYY-3-5.
                string strSQL = string.Format("INSERT INTO domabaekur (id,skjalamark,heiti, artimabil,lysing,hver_skradi,dags_skraning,gatun,vefur,auðkenni) VALUES ({0}, '{1}','{2}','{3}','{4}','{5}','{6}',{7},{8},'{9}')",
                        bok.id, hreinsaSQL(bok.skjalamark), hreinsaSQL(bok.heiti), hreinsaSQL(bok.ártímabil), hreinsaSQL(bok.lýsing),
                        hreinsaSQL(bok.hverSkráði), String.Format("{0}-{1}-{2}", System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day), bok.gátun, bok.vefur, hreinsaSQL(bok.auðkenni));

                m_tenging.ExecuteSQL(strSQL);
                // Only the insert branch sets this object's id, here to the book id.
                id = bok.id;
            }
        }

        /// <summary>
        /// Eyðir dómabók úr vef gagnagrunni
        /// </summary>
        public void Eyða(cDómabók bok)
        {
            // Deletes only the book row; its entries are removed by EyðaBók.
            string strSQL = string.Format("DELETE from domabaekur WHERE id={0}", bok.id);

            m_tenging.ExecuteSQL(strSQL);
        }

        /// <summary>
        /// Skoðar hvort dómabók sé til í gagnagrunni.
        /// </summary>
        /// <param name="iDómabókarID"></param>
        /// <returns>0 ef ekki til</returns>
        public static int sækjaDómabók(int iDómabókarID)
        {
            // Returns the id when the book exists and 0 otherwise, the test VistaBok relies on.
            string strSQL = string.Format("SELECT id FROM domabaekur WHERE id={0}", iDómabókarID);

            int iHefurNúmer = m_tenging.LoadInt(strSQL);

            return iHefurNúmer;
        }


        /// <summary>
        /// Finna sem eru núþegar komnar inn og í geymsluskráningu.
        /// </summary>
        public static string sækjaBæekurTengdarGeymsluskrá()
        {
            // Joins the distinct book names of entries with a non-empty skjalaskra into one
            // space-separated string; NULL skjalaskra rows are excluded too, and MySQL cuts the
            // result at group_concat_max_len.
            string strSQL = String.Format("SELECT group_concat(distinct domabok separator ' ') FROM domabaekurII.domabokafaerslur d where skjalaskra != '';");

            string strBækur = m_tenging.LoadString(strSQL);

            return strBækur;
        }

        /// <summary>
        /// Athuga hvort dómabók sé tengd geymsluskrá og ef hún er tengd því  
        /// </summary>
        /// <param name="bok">Dómabók</param>
        public static string sækjaTengslBokarViðGeymsluskrá(int bok)
        {
            string strSQL = String.Format("SELECT distinct skjalaskra FROM domabaekurII.domabokafaerslur d where id_domabok =  {0};", bok);

            // LoadString yields one value, so a book whose entries hold several different
            // skjalaskra values gives back only one.
            string strBækur = m_tenging.LoadString(strSQL);

            return strBækur;
        }

        /// <summary>
        /// Skrá tengingu fyrir færslur á geymsluskrá.
        /// </summary>
        /// <param name="iBok">Dómabók</param>
        /// <param name="strSkjalaskra">Geymsluskrá</param>
        public static void skraTengingViðGeymsluskrá(int iBok, string strSkjalaskra)
        {
            // Sets the same skjalaskra on every entry of the book.
            string strSQL = String.Format("update domabaekurII.domabokafaerslur set skjalaskra = '{1}' where id_domabok = {0}; ", iBok,hreinsaSQL(strSkjalaskra));

            m_tenging.ExecuteSQL(strSQL);
        }

        /// <summary>
        /// Skrá sýsl fyrir bækur á geymsluskrá.
        /// </summary>
        /// <param name="iBok">Dómabók</param>
        /// <param name="iSysla">Sýslutengd</param>
        public static void skraSysluDomabok(int iBok, int iSysla)
        {
            // Adds one book–sýsla link row without first checking for an existing one.
            string strSQL = String.Format("insert into domabaekur_syslur (domabok, sysla) Values ({0},{1}); ", iBok,iSysla);

            m_tenging.ExecuteSQL(strSQL);
        }


        /// <summary>
        /// Staðfestingar hvort búið sé að taka afrit sé til bók auðkenni
        /// </summary>
        /// <param name="strAuðkenni">Bók Auðkenni</param>
        /// <returns>Skýring afrita</returns>
        public static string sækjaAfrit(String strAuðkenni)
        {
            // Reads only through m_tengingYtra; the table name has non-ASCII characters and is
            // backtick-quoted.
            string strSQL = String.Format("SELECT tilvist_afrita FROM `skráningar` s where auðkenni = '{0}'; ", hreinsaSQL(strAuðkenni));

            String strTilvist = m_tengingYtra.LoadString(strSQL);
            
            return strTilvist;
        }

        /// <summary>
        /// Skráning afrit fyrir innra og ytra svæði.
        /// </summary>
        /// <param name="strAuðkenni">Bók Auðkenni</param>
        /// <param name="strAfrit">Skýring afrita</param>
        public static void vistaAfrit(String strAuðkenni, String strAfrit)
        {
            string strSQL = String.Format("update skráningar set tilvist_afrita = '{0}' where auðkenni = '{1}';", hreinsaSQL(strAfrit),hreinsaSQL(strAuðkenni));

            // The same statement goes to both connections in turn, so both record the same status
            // for the auðkenni.
            m_tengingInnra.ExecuteSQL(strSQL);
            m_tengingYtra.ExecuteSQL(strSQL);
        }
    }
}
