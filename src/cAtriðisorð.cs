/*
 * Loads, looks up and saves atriðisorð rows, each tied to a tegund_mals id, through one static
 * cTengingMySQL shared by every instance. An instance is filled either by the id constructor or by
 * sækjaAtriðisorð, edited through its public fields, then written back by Vista, which updates
 * when id is above zero and inserts otherwise. The static methods query by name, by id or for the
 * whole list without touching any instance's fields.
 */
using System;
using System.Data;
using System.Data.Odbc;


namespace ClassLibrary
{
    public class cAtriðisorð
    {
        #region Private Instances
            private static  cTengingMySQL m_tenging = new cTengingMySQL(); 
        #endregion
        #region Public Members
            public int id;
            public int tegundMáls;
            public string heiti;
        #endregion
        #region Constructor
            public cAtriðisorð()
            {this.hreinsaHlut(); }
            public cAtriðisorð(int iAtriðisorðID)
            {this.sækjaAtriðisorð(iAtriðisorðID);}
        #endregion
        #region Methods
            /// <summary>
            /// Doubles backslashes and single quotes so the text can sit inside a single-quoted SQL
            /// literal; null becomes an empty string, so a null name is searched as heiti=''.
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
                this.tegundMáls = 0;
                this.heiti = "";
            }
            public void sækjaAtriðisorð(int iAtriðisorðID)
            {
                string sSQLStrengur = String.Format("SELECT * FROM atridisord WHERE id={0}", iAtriðisorðID);
                DataTable dtbAtriðisorðalisti = m_tenging.LoadDataTable(sSQLStrengur, 
                    "Atriðisorð"); 
                // With no row for the id, every field is reset to its default rather than keeping
                // earlier values.
                if(dtbAtriðisorðalisti.Rows.Count > 0) 
                {
                    this.id = System.Convert.ToInt32(dtbAtriðisorðalisti.Rows[0]["id"]); 
                    this.tegundMáls = System.Convert.ToInt32(dtbAtriðisorðalisti.Rows[0]["tegund_mals"]); 
                    this.heiti = System.Convert.ToString(dtbAtriðisorðalisti.Rows[0]["heiti"]); 
                }
                else
                {this.hreinsaHlut();} 
            }
            public static int sækjaID(string strHeiti, string strTegundMáls) 
            {
                // Both the word and the case type's name must match, joined through tegundir_mala,
                // so the same word under another type gives a different id.
                string sSQLStrengur = String.Format("SELECT a.id FROM atridisord a, tegundir_mala t WHERE a.heiti='{0}' AND a.tegund_mals=t.id AND t.heiti='{1}'", textiÍSQL(strHeiti), textiÍSQL(strTegundMáls));
                return m_tenging.LoadInt(sSQLStrengur);
            }
            public static string sækjaHeiti(int iAtriðisorðID) 
            {
                string sSQLStrengur = String.Format("SELECT heiti FROM atridisord WHERE id={0}", iAtriðisorðID);
                return m_tenging.LoadString(sSQLStrengur);
            }
            public static DataTable sækjaÖllAtriðisorð() 
            {
                // MySQL CONCAT gives NULL when any part is NULL, so a word whose tegund_mals has
                // no tegundir_mala row gets a NULL valtexti; otherwise word X of type Y shows as
                // 'X - (Y)'.
                string sSQLStrengur = "SELECT a.id, a.tegund_mals, a.heiti, concat(a.heiti, \" - (\", (select heiti from tegundir_mala where id = a.tegund_mals), \")\") AS valtexti FROM atridisord a ORDER BY heiti";
                return m_tenging.LoadDataTable(sSQLStrengur, "Atriðisorðalisti"); 
            }
            public void Vista(string strNotandi) 
            {
                if(id > 0) 
                {
                    string sSQLStrengur = 
                        String.Format("UPDATE atridisord SET tegund_mals={0}, heiti='{1}' WHERE id={2} LIMIT 1", 
                            this.tegundMáls, textiÍSQL(this.heiti), this.id); 
                    m_tenging.ExecuteSQL(sSQLStrengur); 
                
                }
                else 
                {
                    string sSQLStrengur = 
                        String.Format("INSERT INTO atridisord (id, tegund_mals, heiti) VALUES ({0},{1},'{2}')", 
                            this.id, this.tegundMáls, textiÍSQL(this.heiti));                  
                    m_tenging.ExecuteSQL(sSQLStrengur); 
                    // Storing the generated id puts id above zero, so a later Vista on this object
                    // takes the UPDATE branch instead of inserting again.
                    this.id = m_tenging.LoadInt("SELECT LAST_INSERT_ID()"); 
                }
            }
        #endregion
    }
}
