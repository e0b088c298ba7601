/*
 * Tests cDómabókafærsla, the book entry class, against the shared database. The tests cover saving
 * and reloading entries and linking them to sýslur, hreppar, bæir and atriðisorð. They also check
 * the per-book report, image name lists, court cases that join several entries, and moving entries
 * between þinghaldsstaðir and bæir. Each test builds its own rows through Gögn and the library's
 * Vista methods, using unique names, so leftovers from other tests or runs do not change the
 * counts. Links are passed as one-column id tables from Gögn.Idtafla, in the shape the screens
 * send.
 */
using System;
using System.Data;
using ClassLibrary;
using Xunit;

namespace ClassLibrary.Tests
{
    public class FaerslurTests
    {
        /// <summary>
        /// Saves an entry with fixed date, page and party values in book iBók as user "prófari",
        /// under the given set string. Several tests compare what they read back against these
        /// fixed values.
        /// </summary>
        private static cDómabókafærsla nýFærsla(int iBók, string strDomSatt)
        {
            cDómabókafærsla færsla = new cDómabókafærsla { dómabók = iBók, dagsetning = "03.05.1801", blaðsíðutal = "12r", málsaðilar = "Jón Jónsson" };
            færsla.Vista("prófari", strDomSatt);
            return færsla;
        }

        [Fact]
        public void E1_SkraBreytaSaekjaOgEydaFaerslu()
        {
            int iBók = Gögn.NýBók();
            cDómabókafærsla færsla = nýFærsla(iBók, "E1");
            Assert.True(færsla.id > 0);
            // Vista fills skráðAf from its first argument.
            Assert.Equal("prófari", færsla.skráðAf);

            færsla.inntakMáls = "Landamerkjamál";
            færsla.skráningarstaða = 4;
            // The date is given here in yyyy-MM-dd form, yet the reload below expects dd.MM.yyyy,
            // so the stored date always comes back in that display form.
            færsla.dagsetning = "1802-06-10";
            // Saving as a different user must not overwrite skráðAf: the reload still expects the
            // user who created the entry.
            færsla.Vista("breytari", "E1");

            cDómabókafærsla sótt = new cDómabókafærsla(færsla.id);
            Assert.Equal(iBók, sótt.dómabók);
            Assert.Equal("10.06.1802", sótt.dagsetning);
            Assert.Equal("Landamerkjamál", sótt.inntakMáls);
            Assert.Equal("Jón Jónsson", sótt.málsaðilar);
            Assert.Equal(4, sótt.skráningarstaða);
            Assert.Equal("prófari", sótt.skráðAf);
            // myndir holds the image count as text: "0" here, and "2" in E5 after two images are
            // added.
            Assert.Equal("0", sótt.myndir);

            Assert.Equal("03.05.1801", cDómabókafærsla.formattaDagsetningu("1801-05-03"));
            // Text that is not a yyyy-MM-dd date is expected to format to an empty string rather
            // than throw.
            Assert.Equal("", cDómabókafærsla.formattaDagsetningu("ekki dagsetning"));

            // EyðaFærslu takes the id as an argument rather than reading it from the instance.
            sótt.EyðaFærslu(færsla.id);
            Assert.Equal(0, new cDómabókafærsla(færsla.id).id);
        }

        [Fact]
        public void E2_TengjaFaersluVidSyslurHreppaBaeiOgAtridisord()
        {
            string strSýsla = Gögn.Nýtt("Árnessýsla");
            int iSýsla = Gögn.NýSýsla(strSýsla);
            string strHreppur = Gögn.Nýtt("Grímsneshreppur");
            // The hreppur is inserted directly with its sýsla id so that the bær list below can
            // show the hreppur and sýsla names joined to the bær.
            int iHreppur = Gögn.Skrá(Gögn.Aðal, "hreppalisti", "heiti, sysla", string.Format("'{0}', {1}", strHreppur, iSýsla));
            cBær bær = new cBær { heiti = Gögn.Nýtt("Búrfell"), hreppaID = iHreppur, sýsluID = iSýsla };
            bær.Vista();
            cTegundMáls tegund = new cTegundMáls { heiti = Gögn.Nýtt("Erfðamál") };
            tegund.Vista();
            cAtriðisorð orð = new cAtriðisorð { tegundMáls = tegund.id, heiti = Gögn.Nýtt("Arfur") };
            orð.Vista("prófari");

            cDómabókafærsla færsla = nýFærsla(Gögn.NýBók(), "E2");
            færsla.vistaSýslur(Gögn.Idtafla(iSýsla));
            færsla.vistaHreppi(Gögn.Idtafla(iHreppur));
            færsla.vistaBæji(Gögn.Idtafla(bær.id));
            færsla.vistaAtriðisorð(Gögn.Idtafla(orð.id));
            // Linking the same sýsla a second time must not add a second link: exactly one row is
            // expected just below.
            færsla.vistaSýslur(Gögn.Idtafla(iSýsla));

            Assert.Single(cDómabókafærsla.sækjaSýslulista(færsla.id).Rows);
            // sækjaSýslur gives the linked sýslur as names in one string; with a single link it is
            // just that name.
            Assert.Equal(strSýsla, cDómabókafærsla.sækjaSýslur(færsla.id));
            Assert.Single(cDómabókafærsla.sækjaHreppalista(færsla.id).Rows);
            Assert.Equal(strHreppur, cDómabókafærsla.sækjaHreppi(færsla.id));
            DataTable dtbBæir = cDómabókafærsla.sækjaBæjalista(færsla.id);
            // Bær choices read "bær - hreppur - sýsla ( heimild )"; a bær saved through cBær.Vista
            // carries the Viðbótarlisti heimild, as R5_Baeir in ListarTests also checks.
            Assert.Equal(string.Format("{0} - {1} - {2} ( Viðbótarlisti )", bær.heiti, strHreppur, strSýsla), dtbBæir.Rows[0]["valtexti"]);
            DataTable dtbOrð = cDómabókafærsla.sækjaAtriðisorðalista(færsla.id);
            // Atriðisorð choices read "word - (tegund heiti)".
            Assert.Equal(orð.heiti + " - (" + tegund.heiti + ")", dtbOrð.Rows[0]["valtexti"]);
        }

        [Fact]
        public void E4_SkyrslaBokar()
        {
            int iBók = Gögn.NýBók();
            cDómabókafærsla færsla = nýFærsla(iBók, "E4");
            int iSýsla = Gögn.NýSýsla("Kjósarsýsla");
            færsla.vistaSýslur(Gögn.Idtafla(iSýsla));
            cDómabókafærsla.VistaMyndir(færsla.id, "mynd1.jpg");

            // The book report has one row per entry. Each row carries the book's auðkenni, the
            // date in yyyy-MM-dd form (not the dd.MM.yyyy form of the property), the linked sýslur
            // names and the image names.
            DataTable dtbSkýrsla = cDómabókafærsla.sækjaAllarFærslurDomaBokar(iBók);
            Assert.Single(dtbSkýrsla.Rows);
            DataRow dtrLína = dtbSkýrsla.Rows[0];
            Assert.Equal(færsla.id, Convert.ToInt32(dtrLína["id"]));
            Assert.Equal(new cDómabók(iBók).auðkenni, dtrLína["auðkenni"]);
            Assert.Equal("1801-05-03", dtrLína["dagsetning"]);
            Assert.Equal("Kjósarsýsla", dtrLína["syslur"]);
            Assert.Equal("mynd1.jpg", dtrLína["myndir"]);

            // cSkyrslur les fyrstu færslu bókar 3
            Gögn.Aðal.ExecuteSQL("INSERT IGNORE INTO domabaekur (id, heiti) VALUES (3, 'Dómabók 3')");
            // INSERT IGNORE makes book 3 exist without failing when it already does. Clearing its
            // entries makes the entry saved next its first one, so cSkyrslur must load exactly
            // that entry.
            Gögn.Aðal.ExecuteSQL("DELETE FROM domabokafaerslur WHERE domabok = 3");
            cDómabókafærsla fyrsta = nýFærsla(3, "E4");
            cSkyrslur skýrsla = new cSkyrslur();
            Assert.Equal(fyrsta.id, skýrsla.id);
            Assert.Equal(cDómabók.sækjaNafn(3), skýrsla.domabok);
            // cSkyrslur returns the date in yyyy-MM-dd form.
            Assert.Equal("1801-05-03", skýrsla.dagsetning);
            Assert.Equal("Jón Jónsson", skýrsla.malsadilar);
        }

        [Fact]
        public void E5_MyndirFaerslu()
        {
            cDómabókafærsla færsla = nýFærsla(Gögn.NýBók(), "E5");
            // Images are added in reverse name order; sækjaMyndir is expected to return them
            // sorted by name and joined with CRLF.
            cDómabókafærsla.VistaMyndir(færsla.id, "b.jpg");
            cDómabókafærsla.VistaMyndir(færsla.id, "a.jpg");
            Assert.Equal("a.jpg\r\nb.jpg", cDómabókafærsla.sækjaMyndir(færsla.id));
            Assert.Equal("2", new cDómabókafærsla(færsla.id).myndir);

            // Given a name, EydaMyndum removes only that image; called without one, it removes
            // every image of the entry.
            cDómabókafærsla.EydaMyndum(færsla.id, "a.jpg");
            Assert.Equal("b.jpg", cDómabókafærsla.sækjaMyndir(færsla.id));
            cDómabókafærsla.EydaMyndum(færsla.id);
            Assert.Equal("", cDómabókafærsla.sækjaMyndir(færsla.id));
        }

        [Fact]
        public void E6_Domsmal()
        {
            // Each run adds new 'Stefna' and 'Dómur' types, and the checks use only these returned
            // ids. The names read back later come through the links, so same-named types from
            // earlier runs do not matter.
            int iStefna = Gögn.Skrá(Gögn.Aðal, "tegund_faerslu", "heiti", "'Stefna'");
            int iDómur = Gögn.Skrá(Gögn.Aðal, "tegund_faerslu", "heiti", "'Dómur'");
            string strMál = Gögn.Nýtt("Mál Jóns gegn Páli");
            // VistaDomsMal takes only a name, so the new case's id is found by selecting its
            // unique name from the full case list.
            cDómabókafærsla.VistaDomsMal(strMál);
            DataRow[] aMál = cDómabókafærsla.sækjaListaDomsMal().Select("heiti='" + strMál + "'");
            int iMál = Convert.ToInt32(aMál[0]["id"]);
            Assert.True(cDómabókafærsla.sækjaTegundDomsFærlsna().Select("id=" + iDómur).Length == 1);

            int iBók = Gögn.NýBók();
            cDómabókafærsla stefna = nýFærsla(iBók, "E6");
            cDómabókafærsla dómur = nýFærsla(iBók, "E6");
            cDómabókafærsla.VistaDomaFaersluMal(0, iMál, stefna.id, iStefna);
            cDómabókafærsla.VistaDomaFaersluMal(0, iMál, dómur.id, iStefna);
            // The asserts below expect two links in all. The third call, with 1 as first argument,
            // must therefore change dómur's existing link to the Dómur type rather than add a
            // third link.
            cDómabókafærsla.VistaDomaFaersluMal(1, iMál, dómur.id, iDómur);

            // Given one entry, sækjaDomsMal is expected to return every entry of its case: the
            // stefna row first, as it was saved first, then dómur itself.
            DataTable dtbMál = cDómabókafærsla.sækjaDomsMal(dómur.id);
            Assert.Equal(2, dtbMál.Rows.Count);
            Assert.Equal(strMál, dtbMál.Rows[0]["heiti"]);
            Assert.Equal("Stefna", dtbMál.Rows[0]["heiti1"]);
            Assert.Equal("Dómur", dtbMál.Rows[1]["heiti1"]);
            Assert.Equal(dómur.id, Convert.ToInt32(dtbMál.Rows[1]["id"]));
            Assert.Equal(2, cDómabókafærsla.sækjaDomsMalOll(iMál).Rows.Count);

            // Removing stefna's link leaves the case with only dómur.
            cDómabókafærsla.eyðaDomaFaersluMal(stefna.id);
            Assert.Single(cDómabókafærsla.sækjaDomsMalOll(iMál).Rows);
        }

        [Fact]
        public void E7_FlytjaFaerslurMilliThingstadaOgBaeja()
        {
            cÞinghaldsstaður fyrri = new cÞinghaldsstaður { heiti = Gögn.Nýtt("Skálholt") };
            fyrri.Vista();
            cÞinghaldsstaður seinni = new cÞinghaldsstaður { heiti = Gögn.Nýtt("Þingvellir") };
            seinni.Vista();
            cBær gamli = new cBær { heiti = Gögn.Nýtt("Höfði") };
            gamli.Vista();
            cBær nýi = new cBær { heiti = Gögn.Nýtt("Brekka") };
            nýi.Vista();
            cTegundMáls tegund = new cTegundMáls { heiti = Gögn.Nýtt("Landamerkjamál") };
            tegund.Vista();

            // The entry starts at the first þinghaldsstaður with a tegund set; the tegund is read
            // back through the bær search at the end.
            cDómabókafærsla færsla = new cDómabókafærsla { dómabók = Gögn.NýBók(), dagsetning = "01.02.1803", þinghaldsstaður = fyrri.id, tegundMáls = tegund.id };
            færsla.Vista("prófari", "E7");
            færsla.vistaBæji(Gögn.Idtafla(gamli.id));

            // breytaÞinghaldsstað takes the new place and the entry id. breytaUmBæ takes the new
            // bær, the entry id and the bær to replace. The searches below expect nothing left on
            // the old place or bær.
            færsla.breytaÞinghaldsstað(seinni.id, færsla.id);
            færsla.breytaUmBæ(nýi.id, færsla.id, gamli.id);

            Assert.Equal(seinni.id, new cDómabókafærsla(færsla.id).þinghaldsstaður);
            Assert.Empty(cDómabókafærsla.LeitaAdFærslumEftirÞinghaldStöðum(fyrri.id).Rows);
            DataTable dtbÁStað = cDómabókafærsla.LeitaAdFærslumEftirÞinghaldStöðum(seinni.id);
            Assert.Equal(færsla.id, Convert.ToInt32(dtbÁStað.Rows[0]["id"]));
            Assert.Equal(seinni.heiti, dtbÁStað.Rows[0]["Þinghaldsstaður"]);

            Assert.Empty(cBær.LeitaAdFærslumEftirBæjum(gamli.id).Rows);
            DataTable dtbÁBæ = cBær.LeitaAdFærslumEftirBæjum(nýi.id);
            Assert.Equal(færsla.id, Convert.ToInt32(dtbÁBæ.Rows[0]["Færsla"]));
            Assert.Equal(nýi.heiti, dtbÁBæ.Rows[0]["bæir"]);
            // The bær search result also carries the entry's tegund name, in the TegundMáls
            // column.
            Assert.Equal(tegund.heiti, dtbÁBæ.Rows[0]["TegundMáls"]);
        }
    }
}
