/*
 * Runs the user class cNotendur and its companion cDocNotandi against a live database. Each test
 * builds a user through the shared factory and writes it. It then reads the user back by id, by
 * user name and password, or through the list queries, and checks each field that came back. Fresh
 * GUIDs in ids, user names and domSatt tags keep the rows of one run apart from rows left by
 * earlier runs. The last test feeds Kennitala strings to cVilluPuki.kenniToluTekk.
 */
using System;
using System.Data;
using ClassLibrary;
using Xunit;

namespace ClassLibrary.Tests
{
    public class NotendurTests
    {
        /// <summary>
        /// Builds an unsaved user whose id is a 32-character hex GUID (format "N"), and whose user
        /// name is "notandi" plus that id, so repeated runs never clash; the other fields are fixed
        /// values the tests assert on, and domSatt is passed in so each test can tag its own rows.
        /// </summary>
        private static cNotendur nýrNotandi(string strDomSatt)
        {
            string strID = Guid.NewGuid().ToString("N");
            cNotendur notandi = new cNotendur();
            notandi.ID = strID;
            notandi.NotendaNafn = "notandi" + strID;
            notandi.LykilOrd = "leyniorð";
            notandi.Kennitala = "120345-3039";
            notandi.FulltNafn = "Þórunn Ásgeirsdóttir";
            notandi.Simi = "555 1234";
            notandi.NetFang = "thorunn@example.is";
            notandi.Rettindi = 2;
            notandi.Virkur = true;
            notandi.domSatt = strDomSatt;
            return notandi;
        }

        [Fact]
        public void U1_BuaTilOgBreytaNotanda()
        {
            cDocNotandi doc = new cDocNotandi();
            cNotendur notandi = nýrNotandi("U1");
            doc.buaTilNotanda(notandi);

            notandi.FulltNafn = "Þórunn Á. Ásgeirsdóttir";
            notandi.Virkur = false;
            doc.breytaNotanda(notandi);

            // Reading the row back by id shows that the update stored both edited fields and left
            // Simi, Rettindi and domSatt as they were created.
            cNotendur sóttur = new cNotendur(notandi.ID);
            Assert.Equal("Þórunn Á. Ásgeirsdóttir", sóttur.FulltNafn);
            Assert.Equal("555 1234", sóttur.Simi);
            Assert.Equal(2, sóttur.Rettindi);
            Assert.False(sóttur.Virkur);
            Assert.Equal("U1", sóttur.domSatt);
        }

        [Fact]
        public void U2_InnskraningOgRangtLykilordGefurTomanNotanda()
        {
            cNotendur notandi = nýrNotandi("U2");
            new cDocNotandi().buaTilNotanda(notandi);

            cNotendur innskráður = new cNotendur();
            // Lookup by user name and password fills the same instance that is reused below, so
            // each later call replaces the fields loaded here.
            innskráður.sækjaNotanda(notandi.NotendaNafn, "leyniorð");
            Assert.Equal(notandi.ID, innskráður.ID);
            Assert.True(innskráður.Virkur);

            // A wrong password, or the right one in a different case, does not throw; it leaves ID
            // and FulltNafn as empty strings, so callers detect a failed login by testing ID
            // against "".
            innskráður.sækjaNotanda(notandi.NotendaNafn, "rangt");
            Assert.Equal("", innskráður.ID);
            Assert.Equal("", innskráður.FulltNafn);
            innskráður.sækjaNotanda(notandi.NotendaNafn, "LEYNIORÐ");
            Assert.Equal("", innskráður.ID);

            cNotendur eftirID = new cNotendur();
            // The one-argument overload looks the user up by id alone.
            eftirID.sækjaNotanda(notandi.ID);
            Assert.Equal(notandi.NotendaNafn, eftirID.NotendaNafn);
        }

        [Fact]
        public void U3_ListarOgUppflettingNotenda()
        {
            // A domSatt unique to this run makes SaekjaNotandiAllt return exactly this user;
            // Kennitala is likewise the first 10 hex characters of a new GUID, so the lookup by it
            // also finds one row.
            string strDomSatt = "U3-" + Guid.NewGuid();
            cDocNotandi doc = new cDocNotandi();
            cNotendur notandi = nýrNotandi(strDomSatt);
            notandi.Kennitala = Guid.NewGuid().ToString("N").Substring(0, 10);
            doc.buaTilNotanda(notandi);

            DataSet dsAllir = doc.SaekjaNotandiAllt(strDomSatt);
            Assert.Single(dsAllir.Tables[0].Rows);
            // The DataRow constructor maps the columns of a list row onto the fields, including
            // Simi and Virkur.
            cNotendur úrLínu = new cNotendur(dsAllir.Tables[0].Rows[0]);
            Assert.Equal(notandi.ID, úrLínu.ID);
            Assert.Equal("555 1234", úrLínu.Simi);
            Assert.True(úrLínu.Virkur);

            Assert.Single(doc.SaekjaNotandiAlltEftirKennitolu(notandi.Kennitala).Tables[0].Rows);
            // Lookup by user name returns the full name as a string, not a DataSet.
            Assert.Equal("Þórunn Ásgeirsdóttir", doc.SaekjaNotandiEftirNotendanafni(notandi.NotendaNafn));
        }

        [Fact]
        public void U4_VistaNyjanOgBreyttanNotanda()
        {
            cNotendur notandi = nýrNotandi("U4");
            notandi.SíðastaSkráning = 7;
            // The first Vista stores a new user; the second Vista on the same object changes that
            // same row, as the later read-back under the unchanged id shows.
            notandi.Vista();
            Assert.Equal(7, new cNotendur(notandi.ID).SíðastaSkráning);

            notandi.SíðastaSkráning = 8;
            notandi.SíðastaLeit = "landamerki";
            notandi.Vista();

            cNotendur sóttur = new cNotendur(notandi.ID);
            Assert.Equal(8, sóttur.SíðastaSkráning);
            Assert.Equal("landamerki", sóttur.SíðastaLeit);
            Assert.Equal(notandi.NotendaNafn, sóttur.NotendaNafn);
        }

        /// <summary>
        /// Both the bare 10-digit form and the hyphenated form pass; a 9-digit value, a letter
        /// among the digits and two other 10-digit values are expected to fail.
        /// </summary>
        [Theory]
        [InlineData("1203453039", true)]
        [InlineData("120345-3039", true)]
        [InlineData("1111111111", false)]
        [InlineData("120345303", false)]
        [InlineData("1203453049", false)]
        [InlineData("12034a3039", false)]
        public void U5_KennitoluTekk(string strKennitala, bool bRétt)
        {
            Assert.Equal(bRétt, new cVilluPuki().kenniToluTekk(strKennitala));
        }
    }
}
