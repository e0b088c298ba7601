/*
 * Tests cDómabókafærsla.LeitaAdFærslum and the other entry list queries. xUnit makes a new
 * instance for each test method, so the constructor saves three fresh entries, with their sýsla,
 * hreppur, tegundir, atriðisorð, user, place and bær, for every test. All three entries are saved
 * under one unique set string, and leita passes that string by default, so older data in the
 * shared tables never shows up in the results. Each assert names an expected set of entries, and
 * leita returns sorted ids so the comparison does not depend on row order.
 */
using System;
using System.Data;
using System.Linq;
using ClassLibrary;
using Xunit;

namespace ClassLibrary.Tests
{
    // E3: leit að færslum með LeitaAdFærslum og skyldum föllum
    public class LeitTests
    {
        /// <summary>
        /// Passed as the last search argument; searching under any other set string is expected to
        /// find nothing.
        /// </summary>
        private readonly string m_strDomSatt = Gögn.Nýtt("E3");
        /// <summary>
        /// A token unique to this instance, placed in the text fields. Text searches on it can only
        /// match entries saved here.
        /// </summary>
        private readonly string m_strTákn = "Kvíab" + Guid.NewGuid().ToString("N").Substring(0, 8);
        private readonly int iBók, iSýsla, iHreppur, iTegund1, iTegund2, iOrð1, iOrð2;
        private readonly string m_strNotandi1, m_strNotandi2;
        private readonly int f1, f2, f3;

        // f1: bók, sýsla, hreppur, tegund 1 með orði 1, 1801, ógátuð, táknið í öllum textasviðum
        // f2: bók, tegund 2, 1805, þarfnast athugunar, engir málsaðilar
        // f3: önnur bók, tegund 2 með orði 2 (sama heiti og orð 1), 1810, ógátuð
        public LeitTests()
        {
            iBók = Gögn.NýBók();
            int iÖnnurBók = Gögn.NýBók();
            iSýsla = Gögn.NýSýsla("Sýsla");
            iHreppur = Gögn.Skrá(Gögn.Aðal, "hreppalisti", "heiti, sysla", "'Hreppur', " + iSýsla);
            iTegund1 = Gögn.Skrá(Gögn.Aðal, "tegundir_mala", "heiti", "'Tegund 1'");
            iTegund2 = Gögn.Skrá(Gögn.Aðal, "tegundir_mala", "heiti", "'Tegund 2'");
            string strOrð = Gögn.Nýtt("Orð");
            iOrð1 = Gögn.Skrá(Gögn.Aðal, "atridisord", "tegund_mals, heiti", string.Format("{0}, '{1}'", iTegund1, strOrð));
            // Both atriðisorð share one name but belong to different tegundir. A search by the
            // first id alone is expected to return f3 too, even though f3 links only to the
            // second; adding tegund 2 narrows it to the second id.
            iOrð2 = Gögn.Skrá(Gögn.Aðal, "atridisord", "tegund_mals, heiti", string.Format("{0}, '{1}'", iTegund2, strOrð));
            m_strNotandi1 = Gögn.Nýtt("n1");
            m_strNotandi2 = Gögn.Nýtt("n2");
            // User 1's name in notendalisti holds the token, so a text search on the skráðAf field
            // can reach f1 through that name.
            Gögn.Aðal.ExecuteSQL(string.Format("INSERT INTO notendalisti (id, nafn) VALUES ('{0}', 'Jón {1}')", m_strNotandi1, m_strTákn));
            cÞinghaldsstaður staður = new cÞinghaldsstaður { heiti = "Staður " + m_strTákn };
            staður.Vista();
            cBær bær = new cBær { heiti = "Bær " + m_strTákn };
            bær.Vista();

            cDómabókafærsla færsla1 = new cDómabókafærsla
            {
                dómabók = iBók, dagsetning = "03.05.1801", tegundMáls = iTegund1, þinghaldsstaður = staður.id,
                málsaðilar = "Jón " + m_strTákn, heitiSvæðis = "Svæði " + m_strTákn, inntakMáls = "Inntak " + m_strTákn,
                athugasemdir = "Ath " + m_strTákn, tengdGögn = "Gögn " + m_strTákn
            };
            // f1 is saved as user 1, while f2 and f3 are saved as user 2; the strSkráðAf filter
            // separates them.
            færsla1.Vista(m_strNotandi1, m_strDomSatt);
            færsla1.vistaSýslur(Gögn.Idtafla(iSýsla));
            færsla1.vistaHreppi(Gögn.Idtafla(iHreppur));
            færsla1.vistaAtriðisorð(Gögn.Idtafla(iOrð1));
            færsla1.vistaBæji(Gögn.Idtafla(bær.id));
            f1 = færsla1.id;

            // skráningarstaða 4 is what bAthugun selects. f2 also leaves málsaðilar empty, which
            // the bMálsaðilar search with no word picks out.
            cDómabókafærsla færsla2 = new cDómabókafærsla { dómabók = iBók, dagsetning = "10.06.1805", tegundMáls = iTegund2, skráningarstaða = 4 };
            færsla2.Vista(m_strNotandi2, m_strDomSatt);
            f2 = færsla2.id;

            cDómabókafærsla færsla3 = new cDómabókafærsla { dómabók = iÖnnurBók, dagsetning = "01.01.1810", tegundMáls = iTegund2, málsaðilar = "Páll", inntakMáls = "Inntak " + m_strTákn };
            færsla3.Vista(m_strNotandi2, m_strDomSatt);
            færsla3.vistaAtriðisorð(Gögn.Idtafla(iOrð2));
            f3 = færsla3.id;
        }

        /// <summary>
        /// Defaults of 0, "", false and null leave every filter off. A null strDomSatt falls back
        /// to the instance's set string.
        /// </summary>
        private int[] leita(int iBók = 0, int iSýsla = 0, int iHreppur = 0, int iTegund = 0, int iOrð = 0, int iFrá = 0, int iTil = 0,
            string strOrð = "", bool bHástafir = false, bool bOg = false, bool bRegExp = false, string strSkráðFrá = "", string strSkráðTil = "",
            bool bMálsaðilar = false, bool bÞingstaður = false, bool bSvæði = false, bool bBæir = false, bool bSkráðAf = false, string strSkráðAf = "",
            bool bInntak = false, bool bAth = false, bool bGögn = false, bool bAthugun = false, bool bÓgátað = false, string strDomSatt = null)
        {
            DataTable dtbNiðurstöður = cDómabókafærsla.LeitaAdFærslum(iBók, iSýsla, iHreppur, iTegund, iOrð, iFrá, iTil, strOrð, bHástafir, bOg, bRegExp,
                strSkráðFrá, strSkráðTil, bMálsaðilar, bÞingstaður, bSvæði, bBæir, bSkráðAf, strSkráðAf, bInntak, bAth, bGögn, bAthugun, bÓgátað,
                strDomSatt ?? m_strDomSatt);
            // Sorting the ids lets the expected arrays be written in f1, f2, f3 order whatever
            // order the query returns.
            return Gögn.IdListi(dtbNiðurstöður).OrderBy(i => i).ToArray();
        }

        [Fact]
        public void E3_SiurLeitar()
        {
            Assert.Equal(new[] { f1, f2, f3 }, leita());
            Assert.Empty(leita(strDomSatt: Gögn.Nýtt("annað sett")));
            Assert.Equal(new[] { f1, f2 }, leita(iBók: iBók));
            Assert.Equal(new[] { f1 }, leita(iSýsla: iSýsla));
            Assert.Equal(new[] { f1 }, leita(iHreppur: iHreppur));
            Assert.Equal(new[] { f2, f3 }, leita(iTegund: iTegund2));
            Assert.Equal(new[] { f1, f3 }, leita(iOrð: iOrð1));
            Assert.Equal(new[] { f3 }, leita(iTegund: iTegund2, iOrð: iOrð2));
            Assert.Empty(leita(iTegund: iTegund2, iOrð: iOrð1));
            // With only iFrá or only iTil given, the search is expected to match entries of
            // exactly that year. With both, it matches the inclusive range between them.
            Assert.Equal(new[] { f1 }, leita(iFrá: 1801));
            Assert.Equal(new[] { f2 }, leita(iTil: 1805));
            Assert.Equal(new[] { f1, f2 }, leita(iFrá: 1801, iTil: 1805));
            string strÍdag = DateTime.Now.ToString("yyyy-MM-dd");
            // A registration window from today to tomorrow takes in all three entries, since they
            // were saved during this test.
            Assert.Equal(new[] { f1, f2, f3 }, leita(strSkráðFrá: strÍdag, strSkráðTil: DateTime.Now.AddDays(1).ToString("yyyy-MM-dd")));
            Assert.Empty(leita(strSkráðFrá: "2000-01-01", strSkráðTil: "2000-12-31"));
            Assert.Equal(new[] { f1 }, leita(strSkráðAf: m_strNotandi1));
            Assert.Equal(new[] { f2 }, leita(bAthugun: true));
            Assert.Equal(new[] { f1, f3 }, leita(bÓgátað: true));
            // Combining filters intersects them: f3 is in the other book, and f2 is not ógátað.
            Assert.Equal(new[] { f1 }, leita(iBók: iBók, bÓgátað: true));
        }

        [Fact]
        public void E3_TextasvidLeitar()
        {
            Assert.Equal(new[] { f2 }, leita(bMálsaðilar: true));
            // "*" is expected to match any non-empty party text, so f2 with no parties drops out.
            Assert.Equal(new[] { f1, f3 }, leita(strOrð: "*", bMálsaðilar: true));
            // Text matching ignores case by default, so the upper-cased token still finds f1;
            // bHástafir makes it case-sensitive.
            Assert.Equal(new[] { f1 }, leita(strOrð: m_strTákn.ToUpper(), bMálsaðilar: true));
            Assert.Empty(leita(strOrð: m_strTákn.ToUpper(), bHástafir: true, bMálsaðilar: true));
            Assert.Equal(new[] { f1 }, leita(strOrð: m_strTákn, bHástafir: true, bMálsaðilar: true));
            // With bRegExp the word is a regular expression, also case-insensitive by default. The
            // lower-case alternatives match parties that start with capitals, until bHástafir is
            // added.
            Assert.Equal(new[] { f1, f3 }, leita(strOrð: "^(jón|páll)", bRegExp: true, bMálsaðilar: true));
            Assert.Empty(leita(strOrð: "^jón", bRegExp: true, bHástafir: true, bMálsaðilar: true));

            // Hvert textasvið eitt og sér
            Assert.Equal(new[] { f1 }, leita(strOrð: m_strTákn, bÞingstaður: true));
            Assert.Equal(new[] { f1 }, leita(strOrð: m_strTákn, bSvæði: true));
            Assert.Equal(new[] { f1 }, leita(strOrð: m_strTákn, bBæir: true));
            // Only f1 is expected, saved by user 1 whose name holds the token, even though
            // strSkráðAf names user 2.
            Assert.Equal(new[] { f1 }, leita(strOrð: m_strTákn, bSkráðAf: true, strSkráðAf: m_strNotandi2));
            Assert.Equal(new[] { f1, f3 }, leita(strOrð: m_strTákn, bInntak: true));
            Assert.Equal(new[] { f1 }, leita(strOrð: m_strTákn, bAth: true));
            Assert.Equal(new[] { f1 }, leita(strOrð: m_strTákn, bGögn: true));

            // EÐA og OG fleiri sviða
            Assert.Equal(new[] { f1, f3 }, leita(strOrð: "Inntak", bMálsaðilar: true, bInntak: true));
            // Several flagged fields are joined by OR by default, so "Inntak" is found through
            // inntakMáls alone. bOg requires every flagged field to match, and no entry has the
            // word in its parties. The token sits in all three fields of f1, so the AND search
            // still finds it.
            Assert.Empty(leita(strOrð: "Inntak", bOg: true, bMálsaðilar: true, bInntak: true));
            Assert.Equal(new[] { f1 }, leita(strOrð: m_strTákn, bOg: true, bMálsaðilar: true, bInntak: true, bAth: true));
        }

        [Fact]
        public void E3_AdrarLeitir()
        {
            // LeitaAthRegExp reports whether the pattern parses: the unbalanced parenthesis gives
            // false.
            Assert.True(cDómabókafærsla.LeitaAthRegExp("^(a|b)+$"));
            Assert.False(cDómabókafærsla.LeitaAthRegExp("(ab"));
            Assert.True(cDómabókafærsla.LeitaAthInStr("la"));

            Assert.Equal(3, cDómabókafærsla.sækjaAllarFærslur(m_strDomSatt).Rows.Count);
            // Filters by the recording user within the set string; only f1 was saved by user 1.
            DataTable dtbNotanda = cDómabókafærsla.sækjaAllarFærslurNotandi(m_strNotandi1, m_strDomSatt);
            Assert.Equal(f1, Convert.ToInt32(dtbNotanda.Rows[0]["id"]));
            Assert.Single(dtbNotanda.Rows);
            Assert.Empty(cDómabókafærsla.sækjaEngarFærslur().Rows);
        }
    }
}
