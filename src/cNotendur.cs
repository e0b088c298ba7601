/*
 * Holds one row of the notendalisti table and moves it between the database and the object. A row
 * can come from a DataRow the caller already loaded, a lookup by id, or a lookup that matches
 * notendanafn and lykilord together. Both lookups copy the same twelve columns and reset the
 * object when nothing matches. Vista writes the fields back, first as an INSERT and, when the
 * database rejects that with native error 1062, as an UPDATE on the same command object. All SQL
 * goes through a cTengingMySQL object shared by the class.
 */
using System;
using System.Data;
using System.Data.Odbc;

namespace ClassLibrary
{
    public class cNotendur
    {
        private static cTengingMySQL m_tenging = new cTengingMySQL();

        private string m_strID;
        private string m_strNotendanafn;
        private string m_strLykilord;
        private string m_strKennitala;
        private string m_strFulltNafn;
        private string m_strSimi;
        private string m_strNetfang;
        private int m_iRettindi;
        private Boolean m_bVirkur;
        private int m_iSíðastaSkráning;
        /// <summary>
        /// These two start as empty strings and are not touched by hreinsaHlut or the DataRow
        /// constructor, so they keep whatever they last held.
        /// </summary>
        private string m_strSíðastaLeit = "";
        private string m_strDomSatt = "";

        /// <summary>
        /// Leaves every field except SíðastaLeit and domSatt null until it is set or loaded.
        /// </summary>
        public cNotendur()
        {
        }

        public cNotendur(string strID)
        {
            sækjaNotanda(strID);
        }

        /// <summary>
        /// Copies ten columns from a row the caller has already loaded, so that row's table must
        /// have these column names. Convert.ToInt32 and Convert.ToBoolean throw on DBNull, so
        /// Rettindi, Virkur and sidasta_skraning must hold values.
        /// </summary>
        public cNotendur(DataRow row)
        {
            m_strID = row["id"].ToString();
            m_strNotendanafn = row["notendanafn"].ToString();
            m_strLykilord = row["Lykilord"].ToString();
            m_strKennitala = row["Kennitala"].ToString();
            m_strFulltNafn = row["Nafn"].ToString();
            m_strSimi = row["Simi"].ToString();
            m_strNetfang = row["Netfang"].ToString();
            m_iRettindi = Convert.ToInt32(row["Rettindi"]);
            m_bVirkur = Convert.ToBoolean(row["Virkur"]);
            m_iSíðastaSkráning = Convert.ToInt32(row["sidasta_skraning"]);
        }

        /// <summary>
        /// Doubles backslashes and single quotes before the text is placed between single quotes in
        /// the lookup SQL.
        /// </summary>
        private static string hreinsaTexta(string strTexti)
        {
            if (strTexti == null)
                return null;
            return strTexti.Replace("\\", "\\\\").Replace("'", "''");
        }

        public string ID
        {
            get { return m_strID; }
            set { m_strID = value; }
        }

        public string NotendaNafn
        {
            get { return m_strNotendanafn; }
            set { m_strNotendanafn = value; }
        }

        public string LykilOrd
        {
            get { return m_strLykilord; }
            set { m_strLykilord = value; }
        }

        public string Kennitala
        {
            get { return m_strKennitala; }
            set { m_strKennitala = value; }
        }

        public string FulltNafn
        {
            get { return m_strFulltNafn; }
            set { m_strFulltNafn = value; }
        }

        public string Simi
        {
            get { return m_strSimi; }
            set { m_strSimi = value; }
        }

        public string NetFang
        {
            get { return m_strNetfang; }
            set { m_strNetfang = value; }
        }

        public int Rettindi
        {
            get { return m_iRettindi; }
            set { m_iRettindi = value; }
        }

        public Boolean Virkur
        {
            get { return m_bVirkur; }
            set { m_bVirkur = value; }
        }

        public int SíðastaSkráning
        {
            get { return m_iSíðastaSkráning; }
            set { m_iSíðastaSkráning = value; }
        }

        public string SíðastaLeit
        {
            get { return m_strSíðastaLeit; }
            set { m_strSíðastaLeit = value; }
        }

        public string domSatt
        {
            get { return m_strDomSatt; }
            set { m_strDomSatt = value; }
        }

        /// <summary>
        /// Resets the ten stored columns and leaves SíðastaLeit and domSatt as they are.
        /// </summary>
        public void hreinsaHlut()
        {
            m_strID = "";
            m_strNotendanafn = "";
            m_strLykilord = "";
            m_strKennitala = "";
            m_strFulltNafn = "";
            m_strSimi = "";
            m_strNetfang = "";
            m_iRettindi = 0;
            m_bVirkur = false;
            m_iSíðastaSkráning = 0;
        }

        /// <summary>
        /// Looks up the id as quoted, escaped text. The first matching row fills all twelve fields;
        /// otherwise hreinsaHlut clears ten of them.
        /// </summary>
        public void sækjaNotanda(string strNotendaID)
        {
            string strSQL = string.Format("SELECT * FROM notendalisti WHERE id='{0}'", hreinsaTexta(strNotendaID));

            DataTable dtbNotandi = m_tenging.LoadDataTable(strSQL, "Notandi");

            if (dtbNotandi.Rows.Count > 0)
            {
                m_strID = Convert.ToString(dtbNotandi.Rows[0]["id"]);
                m_strNotendanafn = Convert.ToString(dtbNotandi.Rows[0]["notendanafn"]);
                m_strLykilord = Convert.ToString(dtbNotandi.Rows[0]["lykilord"]);
                m_strKennitala = Convert.ToString(dtbNotandi.Rows[0]["kennitala"]);
                m_strFulltNafn = Convert.ToString(dtbNotandi.Rows[0]["nafn"]);
                m_strSimi = Convert.ToString(dtbNotandi.Rows[0]["Simi"]);
                m_strNetfang = Convert.ToString(dtbNotandi.Rows[0]["netfang"]);
                m_iRettindi = Convert.ToInt32(dtbNotandi.Rows[0]["rettindi"]);
                m_bVirkur = Convert.ToBoolean(dtbNotandi.Rows[0]["virkur"]);
                m_iSíðastaSkráning = Convert.ToInt32(dtbNotandi.Rows[0]["sidasta_skraning"]);
                // Convert.ToString turns a DBNull in a text column into the empty string.
                m_strSíðastaLeit = Convert.ToString(dtbNotandi.Rows[0]["sidasta_leit"]);
                m_strDomSatt = Convert.ToString(dtbNotandi.Rows[0]["domSatt"]);
            }
            else
                hreinsaHlut();
        }

        /// <summary>
        /// Finds the row whose notendanafn and lykilord both equal the given values. When there is
        /// no match, ID becomes the empty string, and a caller can test for that.
        /// </summary>
        public void sækjaNotanda(string strNotendaNafn, string strLykilOrd)
        {
            string strSQL = string.Format("SELECT * FROM notendalisti WHERE notendanafn='{0}' AND lykilord='{1}'", hreinsaTexta(strNotendaNafn), hreinsaTexta(strLykilOrd));

            DataTable dtbNotandi = m_tenging.LoadDataTable(strSQL, "Notandi");

            if (dtbNotandi.Rows.Count > 0)
            {
                m_strID = Convert.ToString(dtbNotandi.Rows[0]["id"]);
                m_strNotendanafn = Convert.ToString(dtbNotandi.Rows[0]["notendanafn"]);
                m_strLykilord = Convert.ToString(dtbNotandi.Rows[0]["lykilord"]);
                m_strKennitala = Convert.ToString(dtbNotandi.Rows[0]["kennitala"]);
                m_strFulltNafn = Convert.ToString(dtbNotandi.Rows[0]["nafn"]);
                m_strSimi = Convert.ToString(dtbNotandi.Rows[0]["Simi"]);
                m_strNetfang = Convert.ToString(dtbNotandi.Rows[0]["netfang"]);
                m_iRettindi = Convert.ToInt32(dtbNotandi.Rows[0]["rettindi"]);
                m_bVirkur = Convert.ToBoolean(dtbNotandi.Rows[0]["virkur"]);
                m_iSíðastaSkráning = Convert.ToInt32(dtbNotandi.Rows[0]["sidasta_skraning"]);
                m_strSíðastaLeit = Convert.ToString(dtbNotandi.Rows[0]["sidasta_leit"]);
                m_strDomSatt = Convert.ToString(dtbNotandi.Rows[0]["domSatt"]);
            }
            else
                hreinsaHlut();
        }

        public void Vista()
        {
            // OdbcCommand binds each ? by position, not by name. The ten CreateParameter calls
            // below must therefore follow this column order. sidasta_leit and domSatt are not
            // written by the INSERT.
            string strSQL = "INSERT INTO notendalisti SET id=?, notendanafn=?, lykilord=?, kennitala=?, nafn=?, Simi=?, netfang=?, rettindi=?, virkur=?, sidasta_skraning=?";

            // The connection for the command is opened through the shared cTengingMySQL object.
            OdbcCommand OdbcSkipun = new OdbcCommand(strSQL, m_tenging.OpenConnection());

            m_tenging.CreateParameter(OdbcSkipun, "id", m_strID, OdbcType.VarChar);
            m_tenging.CreateParameter(OdbcSkipun, "notendanafn", m_strNotendanafn, OdbcType.VarChar);
            m_tenging.CreateParameter(OdbcSkipun, "lykilord", m_strLykilord, OdbcType.VarChar);
            m_tenging.CreateParameter(OdbcSkipun, "kennitala", m_strKennitala, OdbcType.VarChar);
            m_tenging.CreateParameter(OdbcSkipun, "nafn", m_strFulltNafn, OdbcType.VarChar);
            m_tenging.CreateParameter(OdbcSkipun, "simi", m_strSimi, OdbcType.VarChar);
            m_tenging.CreateParameter(OdbcSkipun, "netfang", m_strNetfang, OdbcType.VarChar);
            m_tenging.CreateParameter(OdbcSkipun, "rettindi", m_iRettindi, OdbcType.VarChar);
            m_tenging.CreateParameter(OdbcSkipun, "virkur", m_bVirkur, OdbcType.VarChar);
            m_tenging.CreateParameter(OdbcSkipun, "sidasta_skraning", m_iSíðastaSkráning, OdbcType.VarChar);

           try
            {
                try
                {
                    // An ODBC error with any other native code, and any other exception, leaves
                    // Vista after the finally block disposes the command.
                    OdbcSkipun.ExecuteNonQuery();
                }
                catch (OdbcException odbcVilla) when (odbcVilla.Errors[0].NativeError == 1062)
                {
                    // The ten parameters from the INSERT stay in place. Adding sidasta_leit and id
                    // as the eleventh and twelfth fills the UPDATE's eleven SET placeholders and
                    // then its WHERE id=?, in that order.
                    m_tenging.CreateParameter(OdbcSkipun, "sidasta_leit", m_strSíðastaLeit, OdbcType.VarChar);
                    m_tenging.CreateParameter(OdbcSkipun, "id", m_strID, OdbcType.VarChar);
                    OdbcSkipun.CommandText = "UPDATE notendalisti SET id=?, notendanafn=?, lykilord=?, kennitala=?, nafn=?, Simi=?, netfang=?, rettindi=?, virkur=?, sidasta_skraning=?, sidasta_leit=? WHERE id = ?";
                    OdbcSkipun.ExecuteNonQuery();
                }
                
            }
            finally
            {
                // Runs whether the INSERT succeeded, the UPDATE succeeded or an exception is
                // leaving the method.
                if (OdbcSkipun != null)
                    OdbcSkipun.Dispose();
            }
        }
    }
}
