/*
 * Extends cTengingMySQL to read and write user rows in notendalisti, calling the inherited
 * LoadData, LoadString, OpenConnection and CreateParameter directly. The read methods build SQL
 * text with quotes and backslashes doubled by textiÍSQL, while the two write methods open their
 * own connection and bind every value from a cNotendur through ? markers. Each write disposes its
 * command and connection in a finally block, so both are released even when ExecuteNonQuery
 * throws, and the exception still reaches the caller.
 */
using System;
using System.Data.Odbc;
using System.Data;

namespace ClassLibrary
{
    public class cDocNotandi : cTengingMySQL
    {
        /// <summary>
        /// Doubles backslashes and single quotes for a single-quoted SQL literal; null becomes an
        /// empty string.
        /// </summary>
        private static string textiÍSQL(string strTexti)
        {
            if (strTexti == null)
                return "";
            return strTexti.Replace("\\", "\\\\").Replace("'", "''");
        }

        public DataSet SaekjaNotandiAllt(string strDomSatt)
        {
            // A null domSatt is searched as '' and so matches only rows whose domSatt is empty.
            string strQuery ="SELECT * FROM notendalisti where domSatt= '"+textiÍSQL(strDomSatt)+"' ORDER BY nafn";
                                                            
            return LoadData(strQuery);
 
        }

        public DataSet SaekjaNotandiAlltEftirKennitolu(string strKennitala)
        {
            // A null kennitala is searched as an empty string.
            string strQuery = "SELECT * FROM notendalisti where kennitala = '" + textiÍSQL(strKennitala) + "'";

            return LoadData(strQuery);

        }

            /* Sækir hið fulla nafn notanda útfrá notendanafni
             * strNotNafn er notendanafnið
             */
        public string SaekjaNotandiEftirNotendanafni(string strNotNafn)
        {
            string strQuery = "SELECT nafn FROM notendalisti where notendanafn = '" + textiÍSQL(strNotNafn) + "'";

            return LoadString(strQuery);
        
        }


        //Skráir notanda í db, skilar engu
        public void buaTilNotanda(cNotendur notandi)
        {
                
		    OdbcConnection odbcTMySQLConn = null;
            OdbcCommand odbcTMySQLCommand = null;

            try
            {
                odbcTMySQLConn = this.OpenConnection();

                // OdbcCommand binds ? markers by position rather than by parameter name, so the
                // CreateParameter calls below must follow the column list order, id first and
                // domSatt last.
                string sql = "Insert into  notendalisti  (id, notendanafn, lykilord , kennitala, nafn, simi, netfang, rettindi, virkur, domSatt) values (?,?,?,?,?,?,?,?,?,?)";

                odbcTMySQLCommand = new OdbcCommand(sql, odbcTMySQLConn);

                // Every value, id and virkur included, is passed as VarChar and left to the server
                // to convert to the column type.
                CreateParameter(odbcTMySQLCommand, "id", notandi.ID, OdbcType.VarChar);
                CreateParameter(odbcTMySQLCommand, "notendanafn", notandi.NotendaNafn, OdbcType.VarChar);
                CreateParameter(odbcTMySQLCommand, "lykilord", notandi.LykilOrd, OdbcType.VarChar);
                CreateParameter(odbcTMySQLCommand, "kennitala", notandi.Kennitala, OdbcType.VarChar);
                CreateParameter(odbcTMySQLCommand, "nafn", notandi.FulltNafn, OdbcType.VarChar);
                CreateParameter(odbcTMySQLCommand, "Símar", notandi.Simi, OdbcType.VarChar);
                CreateParameter(odbcTMySQLCommand, "Netfang", notandi.NetFang, OdbcType.VarChar);
                CreateParameter(odbcTMySQLCommand, "Rettindi", notandi.Rettindi, OdbcType.VarChar);
                CreateParameter(odbcTMySQLCommand, "Virkur", notandi.Virkur, OdbcType.VarChar);
                CreateParameter(odbcTMySQLCommand, "domSatt", notandi.domSatt, OdbcType.VarChar);
                    
                odbcTMySQLCommand.ExecuteNonQuery();

            }
            finally
            {
                // The command is disposed before its connection; either may still be null if
                // OpenConnection or the OdbcCommand constructor threw.
                if (odbcTMySQLCommand != null)
                    odbcTMySQLCommand.Dispose();

                if (odbcTMySQLConn != null)
                    odbcTMySQLConn.Dispose();
            }
        }

         public void breytaNotanda(cNotendur notandi)
         {
            OdbcConnection odbcTMySQLConn = null;
            OdbcCommand odbcTMySQLCommand = null;
            
            try
            {
                odbcTMySQLConn = this.OpenConnection();

                // Here id comes last, matching the WHERE marker after the eight SET markers;
                // domSatt is not among the written columns.
                string sql = "UPDATE  notendalisti set notendanafn = ?, lykilord = ? , kennitala = ?, nafn = ?, simi = ?, netfang = ?, rettindi = ?, virkur = ? WHERE id = ?";

                odbcTMySQLCommand = new OdbcCommand(sql, odbcTMySQLConn);

                CreateParameter(odbcTMySQLCommand, "notendanafn", notandi.NotendaNafn, OdbcType.VarChar);
                CreateParameter(odbcTMySQLCommand, "lykilord", notandi.LykilOrd, OdbcType.VarChar);
                CreateParameter(odbcTMySQLCommand, "kennitala", notandi.Kennitala, OdbcType.VarChar);
                CreateParameter(odbcTMySQLCommand, "nafn", notandi.FulltNafn, OdbcType.VarChar);
                CreateParameter(odbcTMySQLCommand, "Símar", notandi.Simi, OdbcType.VarChar);
                CreateParameter(odbcTMySQLCommand, "Netfang", notandi.NetFang, OdbcType.VarChar);
                CreateParameter(odbcTMySQLCommand, "Rettindi", notandi.Rettindi, OdbcType.VarChar);
                CreateParameter(odbcTMySQLCommand, "Virkur", notandi.Virkur, OdbcType.VarChar);
                CreateParameter(odbcTMySQLCommand, "id", notandi.ID, OdbcType.VarChar);

                odbcTMySQLCommand.ExecuteNonQuery();

             }
          finally
             {
                if (odbcTMySQLCommand != null)
                    odbcTMySQLCommand.Dispose();

                if (odbcTMySQLConn != null)
                    odbcTMySQLConn.Dispose();
             }
        }




    }
}
