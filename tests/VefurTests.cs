/*
 * Checks cVefur, which copies books and entries from the main database (Gögn.Aduð is not touched
 * here; Gögn.Aðal) into a second database reached through Gögn.Vefur, and which reads and searches
 * that copy. Tests create rows with the Gögn helpers and publish them through VistaBok and
 * vistaVef. They then compare cVefur's query results with raw SQL against Gögn.Vefur. Each web
 * entry reuses the id of a row first inserted into domabokafaerslur in the main database, so ids
 * match across the two. Fresh ids and names from Gögn.Nýtt keep each test's assertions apart from
 * rows left by earlier runs.
 */
using System;
using System.Data;
using System.Linq;
using ClassLibrary;
using Xunit;

namespace ClassLibrary.Tests
{
    public class VefurTests
    {
        // Færsla sett beint í vefgrunninn, með id nýrrar færslu í aðalgrunni
        private static cVefur vefFærsla(int iBók, string strBók, string strDags, string strInntak, int iTegund)
        {
            // The id comes from a new main-database row whose domabok column holds the book id;
            // vistaVef then writes the entry into the web database under that id, always with
            // auðkenni "AUÐ".
            cVefur færsla = new cVefur
            {
                id = Gögn.Skrá(Gögn.Aðal, "domabokafaerslur", "domabok", iBók.ToString()),
                dómabókID = iBók, dómabok = strBók, dagsetning = strDags, inntakMáls = strInntak, tegundMálsID = iTegund, auðkenni = "AUÐ"
            };
            færsla.vistaVef();
            return færsla;
        }

        /// <summary>
        /// Saves a new book in the main database with the given gátun and vefur set to 1, then
        /// publishes it through VistaBok.
        /// </summary>
        private static cDómabók birtBók(int iGátun)
        {
            cDómabók bok = new cDómabók { heiti = Gögn.Nýtt("Dómabók"), skjalamark = "GA 1", gátun = iGátun, vefur = 1 };
            bok.Vista("prófari", "prófsett");
            new cVefur().VistaBok("prófari", bok);
            return bok;
        }

        [Fact]
        public void W1_BirtaBokOgFaerslurOgTakaNidur()
        {
            cDómabók bok = new cDómabók { heiti = Gögn.Nýtt("Dómabók"), skjalamark = "GA 2", auðkenni = Gögn.Nýtt("AUÐ") };
            bok.Vista("prófari", "prófsett");
            cVefur vefur = new cVefur();
            // Before publishing, sækjaDómabók returns 0 for the book.
            Assert.Equal(0, cVefur.sækjaDómabók(bok.id));
            birtBók(0); // nýrri bók þegar á vefnum: VistaBok á samt að skila id þessarar
            // VistaBok stores the published book's id in vefur.id, which the next assertion
            // checks.
            vefur.VistaBok("prófari", bok);
            Assert.Equal(bok.id, vefur.id);
            Assert.Equal(bok.id, cVefur.sækjaDómabók(bok.id));
            Assert.Equal(bok.auðkenni, Gögn.Vefur.LoadString("SELECT auðkenni FROM domabaekur WHERE id=" + bok.id));
            bok.heiti = Gögn.Nýtt("Breytt heiti");
            bok.auðkenni = Gögn.Nýtt("AUÐ");
            // Publishing again under the same id changes heiti in place rather than adding a
            // second book.
            vefur.VistaBok("prófari", bok);
            Assert.Equal(bok.heiti, Gögn.Vefur.LoadString("SELECT heiti FROM domabaekur WHERE id=" + bok.id));

            int iSýsla = Gögn.NýSýsla("Árnessýsla");
            cDómabókafærsla færsla = new cDómabókafærsla { dómabók = bok.id, dagsetning = "03.05.1801", inntakMáls = "Landamerki" };
            færsla.Vista("prófari", "W1");
            færsla.vistaSýslur(Gögn.Idtafla(iSýsla));

            // Birting eins og forritið gerir: úr skýrslu bókarinnar í vefgrunninn
            DataRow dtrLína = cDómabókafærsla.sækjaAllarFærslurDomaBokar(bok.id).Rows[0];
            cVefur vefFærsla = new cVefur
            {
                id = Convert.ToInt32(dtrLína["id"]), dómabókID = Convert.ToInt32(dtrLína["id_domabok"]), dómabok = dtrLína["domabok"].ToString(),
                dagsetning = dtrLína["dagsetning"].ToString(), syslur = dtrLína["syslur"].ToString(), inntakMáls = dtrLína["inntak_mals"].ToString(),
                auðkenni = dtrLína["auðkenni"].ToString()
            };
            // erFaerslaTil looks only at the web database, so it is false here although the
            // main-database entry already exists.
            Assert.False(cVefur.erFaerslaTil(færsla.id));
            vefFærsla.vistaVef();
            Assert.True(cVefur.erFaerslaTil(færsla.id));
            vefFærsla.inntakMáls = "Annað";
            // The read-back below still expects "Landamerki", so a repeated vistaVef for an id
            // already in the web database is expected to keep the stored inntak_mals.
            vefFærsla.vistaVef();
            vefFærsla.vistaSýslur(Gögn.Idtafla(iSýsla));
            vefFærsla.vistaHreppi(Gögn.Idtafla(1));
            // Two ids go into the bæir link table, which is why the expected counts below are 1,
            // 1, 2, 1.
            vefFærsla.vistaBæji(Gögn.Idtafla(1, 2));
            vefFærsla.vistaAtriðisorð(Gögn.Idtafla(1));

            cVefur sótt = new cVefur(færsla.id);
            Assert.Equal(bok.id, sótt.dómabókID);
            Assert.Equal(vefFærsla.dómabok, sótt.dómabok);
            // The date "03.05.1801" (day 03, month 05) comes back as "1801-05-03".
            Assert.Equal("1801-05-03", sótt.dagsetning);
            Assert.Equal("Árnessýsla", sótt.syslur);
            Assert.Equal("Landamerki", sótt.inntakMáls);
            Assert.Equal(bok.auðkenni, sótt.auðkenni);

            // A template whose {0} takes each link-table name, giving a count of that table's rows
            // for this entry.
            string strTengsl = "SELECT count(*) FROM {0} WHERE domabokafaersla=" + færsla.id;
            string[] aTöflur = { "domabokafaerslur_syslur", "domabokafaerslur_hreppir", "domabokafaerslur_baeir", "domabokafaerslur_atridisord" };
            Assert.Equal(new[] { 1, 1, 2, 1 }, aTöflur.Select(t => Gögn.Vefur.LoadInt(string.Format(strTengsl, t))).ToArray());
            // Each Eyða call clears only its own link table, so all four are needed before every
            // count drops to zero.
            sótt.EyðaSyslum(færsla.id);
            sótt.EyðaHreppum(færsla.id);
            sótt.EyðaBaeir(færsla.id);
            sótt.EyðaAtriðsorðum(færsla.id);
            Assert.Equal(new[] { 0, 0, 0, 0 }, aTöflur.Select(t => Gögn.Vefur.LoadInt(string.Format(strTengsl, t))).ToArray());

            // The entry is saved again after deletion so that EyðaBók can be shown to remove the
            // book's entries as well.
            sótt.EyðaFærslu(færsla.id);
            Assert.False(cVefur.erFaerslaTil(færsla.id));
            vefFærsla.vistaVef();
            cVefur.EyðaBók(bok.id);
            Assert.False(cVefur.erFaerslaTil(færsla.id));
            // Eyða removes the published book, so sækjaDómabók returns 0 again.
            vefur.Eyða(bok);
            Assert.Equal(0, cVefur.sækjaDómabók(bok.id));
        }

        [Fact]
        public void B3_MerkjaBokFyrirVefIBadumGrunnum()
        {
            cDómabók bok = birtBók(1);
            int iSýsla = Gögn.NýSýsla("Sýsla");
            cVefur.skraSysluDomabok(bok.id, iSýsla);
            // merkjaVefur changes the flag in the main-database book, and a value of 0 also hides
            // the book from the per-sýsla list in the web database; setting it back to 1 restores
            // it.
            cDómabók.merkjaVefur(0, bok.id);
            Assert.Equal(0, new cDómabók(bok.id).vefur);
            Assert.Empty(cVefur.sækjaDómabækur(iSýsla).Rows);

            cDómabók.merkjaVefur(1, bok.id);
            Assert.Equal(1, new cDómabók(bok.id).vefur);
            Assert.Equal(new[] { bok.id }, Gögn.IdListi(cVefur.sækjaDómabækur(iSýsla)));
        }

        /// <summary>
        /// Runs itarlegLeit with offset 0 and a limit of 1,000,000 to get every match, and checks
        /// that itarlegLeitCount agrees with that row count; "" and 0 mean no filter for a field,
        /// as the call with no arguments matching every web entry shows.
        /// </summary>
        private static int[] ítarleg(string strOrð = "", int iSýsla = 0, int iBók = 0, int iHreppur = 0, string strFrá = "", string strTil = "",
            int iTegund = 0, int iOrð = 0, string strÍ = "")
        {
            DataTable dtbNiðurstöður = cVefur.itarlegLeit(strOrð, iSýsla, iBók, iHreppur, strFrá, strTil, iTegund, iOrð, strÍ, 0, 1000000);
            Assert.Equal(dtbNiðurstöður.Rows.Count, cVefur.itarlegLeitCount(strOrð, iSýsla, iBók, iHreppur, strFrá, strTil, iTegund, iOrð, strÍ));
            return Gögn.IdListi(dtbNiðurstöður);
        }

        [Fact]
        public void W2_LeitIVefafriti()
        {
            int iBók = Gögn.NýBók();
            // The random token appears only in a's inntak_mals, so any search for it can match a
            // alone.
            string strTákn = "vefleit" + Guid.NewGuid().ToString("N").Substring(0, 10);
            int iSýsla = Gögn.NýSýsla("Sýsla");
            int iHreppur = Gögn.Skrá(Gögn.Aðal, "hreppalisti", "heiti", "'Hreppur'");
            int iTegund = Gögn.Skrá(Gögn.Aðal, "tegundir_mala", "heiti", "'Tegund'");
            int iOrð = Gögn.Skrá(Gögn.Aðal, "atridisord", "heiti", "'Orð'");
            cVefur a = vefFærsla(iBók, "Bók", "1701-03-05", "Landamerki " + strTákn, iTegund);
            a.vistaSýslur(Gögn.Idtafla(iSýsla));
            a.vistaHreppi(Gögn.Idtafla(iHreppur));
            a.vistaAtriðisorð(Gögn.Idtafla(iOrð));
            cVefur b = vefFærsla(iBók, "Bók", "1705-08-01", "Þjófnaður", 0);
            // Orðið aðeins í athugasemdum: hvorki leit né leitCount tekur það með
            new cVefur { id = Gögn.Skrá(Gögn.Aðal, "domabokafaerslur", "domabok", "0"), athugasemdir = strTákn }.vistaVef();

            // leit takes the search term, an offset and a limit.
            Assert.Equal(new[] { a.id }, Gögn.IdListi(cVefur.leit(strTákn, 0, 10)));
            Assert.Equal(1, cVefur.leitCount(strTákn));

            // Engin skilyrði og síður
            Assert.Equal(Gögn.Vefur.LoadInt("SELECT count(*) FROM domabokafaerslur"), ítarleg().Length);
            // The last two arguments are offset and limit: within book iBók, offset 0 with limit 1
            // yields a and offset 1 yields b.
            Assert.Equal(2, cVefur.itarlegLeit("", 0, 0, 0, "", "", 0, 0, "", 0, 2).Rows.Count);
            Assert.Equal(new[] { a.id }, Gögn.IdListi(cVefur.itarlegLeit("", 0, iBók, 0, "", "", 0, 0, "", 0, 1)));
            Assert.Equal(new[] { b.id }, Gögn.IdListi(cVefur.itarlegLeit("", 0, iBók, 0, "", "", 0, 0, "", 1, 1)));

            // Hvert skilyrði eitt og sér
            Assert.Equal(new[] { a.id }, ítarleg(iSýsla: iSýsla));
            Assert.Equal(new[] { a.id, b.id }, ítarleg(iBók: iBók));
            Assert.Equal(new[] { a.id }, ítarleg(iHreppur: iHreppur));
            // Year bounds are inclusive: from 1703 keeps b (1705) and drops a (1701), to 1703 does
            // the reverse, and 1700–1702 keeps only a.
            int[] aFrá = ítarleg(strFrá: "1703");
            Assert.True(aFrá.Contains(b.id) && !aFrá.Contains(a.id));
            int[] aTil = ítarleg(strTil: "1703");
            Assert.True(aTil.Contains(a.id) && !aTil.Contains(b.id));
            int[] aBil = ítarleg(strFrá: "1700", strTil: "1702");
            Assert.True(aBil.Contains(a.id) && !aBil.Contains(b.id));
            Assert.Equal(new[] { a.id }, ítarleg(iTegund: iTegund));
            Assert.Equal(new[] { a.id }, ítarleg(iOrð: iOrð));
            // strÍ lists the columns to search; a list that includes inntak_mals finds a, while
            // malsadilar alone finds nothing.
            Assert.Equal(new[] { a.id }, ítarleg(strOrð: strTákn, strÍ: "inntak_mals, malsadilar"));
            Assert.Empty(ítarleg(strOrð: strTákn, strÍ: "malsadilar"));

            // Mörg skilyrði saman
            Assert.Equal(new[] { a.id }, ítarleg(strTákn, iSýsla, iBók, iHreppur, "1700", "1702", iTegund, iOrð, "inntak_mals"));
            Assert.Equal(new[] { b.id }, ítarleg(iBók: iBók, strFrá: "1703", strTil: "1710"));
            Assert.Empty(ítarleg(iSýsla: iSýsla, strFrá: "1703"));
        }

        [Fact]
        public void W3_SkodaVefafrit()
        {
            cDómabók bok = birtBók(1);
            // Vefgrunnurinn er afrit: sýslan fær sama id og í aðalgrunni, eins og bækurnar í domabaekur_syslur
            int iSýsla = Gögn.NýSýsla("Sýsla");
            Gögn.Skrá(Gögn.Vefur, "syslulisti", "id, heiti", iSýsla + ", '" + Gögn.Nýtt("Sýsla") + "'");
            int iHreppur = Gögn.Skrá(Gögn.Vefur, "hreppalisti", "heiti, sysla", "'Hreppur', " + iSýsla);
            string strTegund = Gögn.Nýtt("Tegund");
            int iTegund = Gögn.Skrá(Gögn.Vefur, "tegundir_mala", "heiti", "'" + strTegund + "'");
            int iOrð = Gögn.Skrá(Gögn.Vefur, "atridisord", "tegund_mals, heiti", iTegund + ", 'Orð'");
            cVefur.skraSysluDomabok(bok.id, iSýsla);
            // The later-dated entry is inserted first; sækjaFærslurBókar still returns fyrri
            // before seinni, so entries come back in date order, not insertion order.
            cVefur seinni = vefFærsla(bok.id, bok.heiti, "1802-01-01", "", 0);
            cVefur fyrri = vefFærsla(bok.id, bok.heiti, "1801-01-01", "", 0);

            // sækjaVefur returns one row per book, with the entry count in fjoldi, here 2.
            DataRow dtrBók = cVefur.sækjaVefur().Select("id=" + bok.id)[0];
            Assert.Equal(bok.heiti, dtrBók["heiti"]);
            Assert.Equal(2, Convert.ToInt32(dtrBók["fjoldi"]));
            Assert.Equal(new[] { fyrri.id, seinni.id }, Gögn.IdListi(cVefur.sækjaFærslurBókar(bok.id)));
            Assert.Contains(iSýsla, Gögn.IdListi(cVefur.sækjaSyslur()));
            Assert.Contains(iSýsla, Gögn.IdListi(cVefur.sækjaBaekurSyslu(iSýsla)));
            Assert.Equal(new[] { bok.id }, Gögn.IdListi(cVefur.sækjaDómabækur(iSýsla)));
            Assert.Equal(iSýsla, cVefur.finnaSysluBokar(bok.id));
            Assert.Contains(bok.id, Gögn.IdListi(cVefur.sækjaAllarDómabækur()));

            DataTable dtbHreppar = cVefur.SækjaHreppi(iSýsla);
            Assert.Equal(new[] { iHreppur }, Gögn.IdListi(dtbHreppar));
            // SækjaHreppi adds the sýsla's name as sysluheiti, taken from the web-database
            // syslulisti.
            Assert.Equal(Gögn.Vefur.LoadString("SELECT heiti FROM syslulisti WHERE id=" + iSýsla), dtbHreppar.Rows[0]["sysluheiti"]);
            Assert.Contains(iHreppur, Gögn.IdListi(cVefur.SækjaAllaHreppi()));
            Assert.Contains(iTegund, Gögn.IdListi(cVefur.sækjaAllarTegundirMála()));
            DataTable dtbOrð = cVefur.sækjaAtriðisorð(iTegund);
            // valtexti joins the word's heiti with its tegund_mals heiti, giving "Orð - (" plus
            // the type name plus ")".
            Assert.Equal("Orð - (" + strTegund + ")", dtbOrð.Rows[0]["valtexti"]);
            Assert.Contains(iOrð, Gögn.IdListi(cVefur.sækjaAtriðisorð()));
        }

        [Fact]
        public void W4_GeymsluskraBoka()
        {
            cDómabók bok = birtBók(0);
            vefFærsla(bok.id, bok.heiti, "1801-01-01", "", 0);
            // A book with no link gives "" and is not among the linked books.
            Assert.Equal("", cVefur.sækjaTengslBokarViðGeymsluskrá(bok.id));
            Assert.DoesNotContain(bok.heiti, cVefur.sækjaBæekurTengdarGeymsluskrá());

            // A value with a single quote comes back unchanged.
            cVefur.skraTengingViðGeymsluskrá(bok.id, "GS-1'2");
            Assert.Equal("GS-1'2", cVefur.sækjaTengslBokarViðGeymsluskrá(bok.id));
            Assert.Contains(bok.heiti, cVefur.sækjaBæekurTengdarGeymsluskrá());

            int iSýsla = Gögn.NýSýsla("Sýsla");
            cVefur.skraSysluDomabok(bok.id, iSýsla);
            Assert.Equal(iSýsla, cVefur.finnaSysluBokar(bok.id));
        }

        [Fact]
        public void W5_AfritIInnriOgYtriSkraningu()
        {
            // Two connections are built with different constructor flags, and each gets a
            // skráningar row with the same auðkenni.
            cTengingMySQL innri = new cTengingMySQL(true, true);
            cTengingMySQL ytri = new cTengingMySQL(true, true, true);
            string strAuðkenni = Gögn.Nýtt("AUÐ");
            foreach (cTengingMySQL tenging in new[] { innri, ytri })
                tenging.ExecuteSQL(string.Format("INSERT INTO `skráningar` (auðkenni) VALUES ('{0}')", strAuðkenni));
            Assert.Equal("", cVefur.sækjaAfrit(strAuðkenni));

            // After vistaAfrit, both sækjaAfrit and a direct query on the innri connection return
            // the stored text.
            cVefur.vistaAfrit(strAuðkenni, "Afrit á filmu");

            Assert.Equal("Afrit á filmu", cVefur.sækjaAfrit(strAuðkenni));
            Assert.Equal("Afrit á filmu", innri.LoadString(string.Format("SELECT tilvist_afrita FROM `skráningar` WHERE auðkenni='{0}'", strAuðkenni)));
        }
    }
}
