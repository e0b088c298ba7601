using System;
using System.Data.Odbc;
using System.Data;

namespace ClassLibrary
{
    public class cDocNotandi : cTengingMySQL
    {
        private static string textiÍSQL(string strTexti)
        {
            if (strTexti == null)
                return "";
            return strTexti.Replace("\\", "\\\\").Replace("'", "''");
        }

        public DataSet SaekjaNotandiAllt(string strDomSatt)
        {
            string strQuery ="SELECT * FROM notendalisti where domSatt= '"+textiÍSQL(strDomSatt)+"' ORDER BY nafn";
                                                            
            return LoadData(strQuery);
 
        }

        public DataSet SaekjaNotandiAlltEftirKennitolu(string strKennitala)
        {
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

                string sql = "Insert into  notendalisti  (id, notendanafn, lykilord , kennitala, nafn, simi, netfang, rettindi, virkur, domSatt) values (?,?,?,?,?,?,?,?,?,?)";

                odbcTMySQLCommand = new OdbcCommand(sql, odbcTMySQLConn);

                OdbcParameter prmParam = null;

                prmParam = CreateParameter(odbcTMySQLCommand, "id", notandi.ID, OdbcType.VarChar);
                prmParam = CreateParameter(odbcTMySQLCommand, "notendanafn", notandi.NotendaNafn, OdbcType.VarChar);
                prmParam = CreateParameter(odbcTMySQLCommand, "lykilord", notandi.LykilOrd, OdbcType.VarChar);
                prmParam = CreateParameter(odbcTMySQLCommand, "kennitala", notandi.Kennitala, OdbcType.VarChar);
                prmParam = CreateParameter(odbcTMySQLCommand, "nafn", notandi.FulltNafn, OdbcType.VarChar);
                prmParam = CreateParameter(odbcTMySQLCommand, "Símar", notandi.Simi, OdbcType.VarChar);
                prmParam = CreateParameter(odbcTMySQLCommand, "Netfang", notandi.NetFang, OdbcType.VarChar);
                prmParam = CreateParameter(odbcTMySQLCommand, "Rettindi", notandi.Rettindi, OdbcType.VarChar);
                prmParam = CreateParameter(odbcTMySQLCommand, "Virkur", notandi.Virkur, OdbcType.VarChar);
                prmParam = CreateParameter(odbcTMySQLCommand, "domSatt", notandi.domSatt, OdbcType.VarChar);
                    
                odbcTMySQLCommand.ExecuteNonQuery();

            }
            catch (Exception)
            {

                throw;


            }
            finally
            {
                if (odbcTMySQLCommand != null)
                    odbcTMySQLCommand.Dispose();

                if (odbcTMySQLConn != null)
                    odbcTMySQLConn.Dispose();
            }

            return;

                


        }

         public void breytaNotanda(cNotendur notandi)
         {
            OdbcConnection odbcTMySQLConn = null;
            OdbcCommand odbcTMySQLCommand = null;
            
            try
            {
                odbcTMySQLConn = this.OpenConnection();

                string sql = "UPDATE  notendalisti set notendanafn = ?, lykilord = ? , kennitala = ?, nafn = ?, simi = ?, netfang = ?, rettindi = ?, virkur = ? WHERE id = ?";

                odbcTMySQLCommand = new OdbcCommand(sql, odbcTMySQLConn);

                OdbcParameter prmParam = null;

                prmParam = CreateParameter(odbcTMySQLCommand, "notendanafn", notandi.NotendaNafn, OdbcType.VarChar);
                prmParam = CreateParameter(odbcTMySQLCommand, "lykilord", notandi.LykilOrd, OdbcType.VarChar);
                prmParam = CreateParameter(odbcTMySQLCommand, "kennitala", notandi.Kennitala, OdbcType.VarChar);
                prmParam = CreateParameter(odbcTMySQLCommand, "nafn", notandi.FulltNafn, OdbcType.VarChar);
                prmParam = CreateParameter(odbcTMySQLCommand, "Símar", notandi.Simi, OdbcType.VarChar);
                prmParam = CreateParameter(odbcTMySQLCommand, "Netfang", notandi.NetFang, OdbcType.VarChar);
                prmParam = CreateParameter(odbcTMySQLCommand, "Rettindi", notandi.Rettindi, OdbcType.VarChar);
                prmParam = CreateParameter(odbcTMySQLCommand, "Virkur", notandi.Virkur, OdbcType.VarChar);
                prmParam = CreateParameter(odbcTMySQLCommand, "id", notandi.ID, OdbcType.VarChar);

                odbcTMySQLCommand.ExecuteNonQuery();

             }
            catch (Exception)
             {

                throw;
            }
          finally
             {
                if (odbcTMySQLCommand != null)
                    odbcTMySQLCommand.Dispose();

                if (odbcTMySQLConn != null)
                    odbcTMySQLConn.Dispose();
             }

         return;

        }




    }
}
