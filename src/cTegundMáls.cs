/*
 * Manages rows of the tegundir_mala table and of atridisord, whose rows carry a tegund_mals id.
 * The lookups return ids, names or DataTables. The two usage checks return rows that refer to a
 * given id, and a non-empty result means the id is in use there. The instance methods write using
 * the object's id and heiti, but what id means depends on the method. It is a tegund_mals id for
 * Vista, VistaAtriðsorð and EyðaTegundMáls, and an atridisord id for BreytaAtriðisorði and
 * EyðaAtridisOrðum.
 */
using System;
using System.Data;
using System.Data.Odbc;

namespace ClassLibrary
{
    public class cTegundMáls
    {
        private static cTengingMySQL m_tenging = new cTengingMySQL();

        public int id;
        public string heiti;

        public cTegundMáls()
        {
            hreinsaHlut();
        }

        /// <summary>
        /// id stays 0 unless the fetched heiti differs from the empty string.
        /// </summary>
        public cTegundMáls(int iTegundMálsID)
        {
            hreinsaHlut();
            heiti = sækjaHeiti(iTegundMálsID);
            if (heiti != "")
                id = iTegundMálsID;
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
        /// Unlike the constructor, this reads the whole row and resets the object when no row
        /// matches.
        /// </summary>
        public void sækjaTegundMáls(int iTegundMálsID)
        {
            string strSQL = string.Format("SELECT * FROM tegundir_mala WHERE id={0}", iTegundMálsID);

            DataTable dtbTegundMáls = m_tenging.LoadDataTable(strSQL, "Tegundir Mála");

            if (dtbTegundMáls.Rows.Count > 0)
            {
                id = Convert.ToInt32(dtbTegundMáls.Rows[0]["id"]);
                heiti = Convert.ToString(dtbTegundMáls.Rows[0]["heiti"]);               
            }
            else
                hreinsaHlut();
        }

        public static int sækjaID(string strHeiti)
        {
            string strSQL = string.Format("SELECT id FROM tegundir_mala WHERE heiti='{0}'", hreinsaTexta(strHeiti));
            return m_tenging.LoadInt(strSQL);
        }

        public static string sækjaHeiti(int iTegundMálsID)
        {
            string strSQL = string.Format("SELECT heiti FROM tegundir_mala WHERE id={0}", iTegundMálsID);
            return m_tenging.LoadString(strSQL);
        }

        /// <summary>
        /// Runs the same query as sækjaID and returns the same result.
        /// </summary>
        public static int sækjaTegundId(string strHeiti)
        {
            string strSQL = string.Format("SELECT id FROM tegundir_mala WHERE heiti='{0}'", hreinsaTexta(strHeiti));
            return m_tenging.LoadInt(strSQL);
        }

        public static DataTable sækjaAllarTegundirMála()
        {
            string strSQL = "SELECT * From tegundir_mala ORDER BY heiti";
            DataTable dtbTegundirmála = m_tenging.LoadDataTable(strSQL, "Tegundirmála");
            return dtbTegundirmála;
        }

        public static DataTable sækjaTegundMálaEftirHeiti(string strHeiti)
        {
            string strSQL = string.Format("SELECT * From tegundir_mala Where heiti = '{0}'", hreinsaTexta(strHeiti));
            DataTable dtbTegundirmála = m_tenging.LoadDataTable(strSQL, "Tegundirmála");
            return dtbTegundirmála;
        }

        /// <summary>
        /// Returns the domabokafaerslur rows whose tegund_mals equals the id; an empty table means
        /// none refer to it.
        /// </summary>
        public static DataTable sækjaTegundMálaHvortErNotað(int iTegundID)
        {
            string strSQL = string.Format("SELECT * From domabokafaerslur Where tegund_mals = {0}",iTegundID);
            DataTable dtbTegundirmála = m_tenging.LoadDataTable(strSQL, "Tegundirmála");
            return dtbTegundirmála;
        }

        /// <summary>
        /// The id is matched against the atridisord column of the link table
        /// domabokafaerslur_atridisord.
        /// </summary>
        public static DataTable sækjaAtriðisOrðHvortErNotað(int iTegundID)
        {
            string strSQL = string.Format("SELECT * From domabokafaerslur_atridisord Where atridisord = {0}", iTegundID);
            DataTable dtbTegundirmála = m_tenging.LoadDataTable(strSQL, "Tegundirmála");
            return dtbTegundirmála;
        }


        /// <summary>
        /// Both heiti and tegund_mals must match, so the same name under another type is not
        /// returned.
        /// </summary>
        public static DataTable sækjaÖllAtridisorðEftirÁkvTegundMála(string strHeiti,int iTegundMalaID)
        {
            string strSQL = string.Format("SELECT * From atridisord Where heiti = '{0}' and tegund_mals = {1}", hreinsaTexta(strHeiti), iTegundMalaID);
            DataTable dtbTegundirmála = m_tenging.LoadDataTable(strSQL, "Tegundirmála");
            return dtbTegundirmála;
        }

        public static DataTable sækjaAtriðisorð(int iTegundMáls)
        {
            // valtexti joins an entry's name with its type's name, so heiti X of type Y gives X -
            // (Y).
            string strSQL = string.Format("SELECT a.id, a.tegund_mals, a.heiti, concat(heiti, \" - (\", (select t.heiti from tegundir_mala t where t.id = a.tegund_mals), \")\") AS valtexti FROM atridisord a WHERE tegund_mals= {0} ORDER BY heiti", iTegundMáls);
            DataTable dtbAtriðilalisti = m_tenging.LoadDataTable(strSQL, "Atriðisorðalisti");
            return dtbAtriðilalisti;
        }

        /// <summary>
        /// The name is matched across every tegund_mals, unlike in
        /// sækjaÖllAtridisorðEftirÁkvTegundMála.
        /// </summary>
        public static int sækjaAtriðisorðIDEftirHeiti(string strHeiti)
        {
            string strSQL = string.Format("SELECT id FROM atridisord WHERE heiti= '{0}'", hreinsaTexta(strHeiti));
            int atridisordID = m_tenging.LoadInt(strSQL);
            return atridisordID;
        }

        /// <summary>
        /// An id above 0 updates that row's heiti. Otherwise a new row is inserted and
        /// LAST_INSERT_ID is read back into id, so a later call on the same object takes the UPDATE
        /// branch when that value is above 0.
        /// </summary>
        public void Vista()
        {
            if (id > 0)
            {
                //UPDATE
                string strSQL = string.Format("UPDATE tegundir_mala SET heiti='{0}' WHERE id='{1}' LIMIT 1", hreinsaTexta(heiti), id);
                m_tenging.ExecuteSQL(strSQL);
            }
            else
            {
                //INSERT INTO
                string strSQL = string.Format("INSERT INTO tegundir_mala (heiti) VALUES ('{0}')", hreinsaTexta(heiti));
                m_tenging.ExecuteSQL(strSQL);
                id = m_tenging.LoadInt("SELECT LAST_INSERT_ID()");
            }
        }

        public void BreytaAtriðisorði()
        {
            // Here id is an atridisord id, and heiti is its new name.
            string strSQL = string.Format("UPDATE atridisord  set heiti ='{0}' WHERE id = {1}", hreinsaTexta(heiti), id);
            m_tenging.ExecuteSQL(strSQL);
        }

        /// <summary>
        /// Deletes this type's atridisord rows before the type itself, so none are left pointing at
        /// the removed id.
        /// </summary>
        public void EyðaTegundMáls()
        {
            string strSQL = string.Format("DELETE FROM atridisord WHERE tegund_mals = {0}", id);
            m_tenging.ExecuteSQL(strSQL);
            strSQL = string.Format("DELETE FROM tegundir_mala WHERE id ={0}", id);
            m_tenging.ExecuteSQL(strSQL);
        }

        public void EyðaAtridisOrðum()
        {
            // Here id is the atridisord row's own id.
            string strSQL = string.Format("DELETE FROM atridisord WHERE id = {0}", id);
            m_tenging.ExecuteSQL(strSQL);
        }

        /// <summary>
        /// id is stored as the tegund_mals of the new atridisord row, not as its own id, and the
        /// new row's id is not read back.
        /// </summary>
        public void VistaAtriðsorð()
        {
            string strSQL = string.Format("INSERT INTO atridisord (tegund_mals, heiti) VALUES ({0},'{1}')", id, hreinsaTexta(heiti));
            m_tenging.ExecuteSQL(strSQL);
        }
    }
}
