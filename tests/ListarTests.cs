/*
 * Tests the lookup classes for sýslur, sóknir, hreppar, tegundir mála, atriðisorð, tegundir þinga,
 * þinghaldsstaðir and bæir against the shared database. Each test makes its own rows with unique
 * names. Some are inserted directly through Gögn and some through each class's Vista. It then
 * reads them back by id, by name and through the list queries. The shared tables also hold rows
 * from other tests and runs, so list checks mostly test membership through hefur rather than exact
 * counts. Single-row checks are used only where the filter is one of the test's own new ids.
 */
using System;
using System.Data;
using ClassLibrary;
using Xunit;

namespace ClassLibrary.Tests
{
    public class ListarTests
    {
        /// <summary>
        /// DataTable.Select with an id filter: true when any row in the table has that id, whatever
        /// other rows it holds.
        /// </summary>
        private static bool hefur(DataTable dtbTafla, int iId)
        {
            return dtbTafla.Select("id=" + iId).Length > 0;
        }

        /// <summary>
        /// The sýsla id is written as a number, so passing 0 stores 0, not NULL;
        /// R1_HrepparEngrarEinnarEdaFleiriSyslna uses both.
        /// </summary>
        private static int nýrHreppur(string strHeiti, int iSýsla)
        {
            return Gögn.Skrá(Gögn.Aðal, "hreppalisti", "heiti, sysla", string.Format("'{0}', {1}", strHeiti, iSýsla));
        }

        [Fact]
        public void R1_SyslurSoknirOgHreppar()
        {
            string strSýsla = Gögn.Nýtt("Árnessýsla");
            string strSókn = Gögn.Nýtt("Skálholtssókn");
            string strHreppur = Gögn.Nýtt("Biskupstungnahreppur");
            int iSýsla = Gögn.NýSýsla(strSýsla);
            int iSókn = Gögn.Skrá(Gögn.Aðal, "soknalisti", "heiti", "'" + strSókn + "'");
            int iHreppur = nýrHreppur(strHreppur, iSýsla);
            // The bær is linked to the hreppur, sýsla and sókn at once, so both the sýsla's and
            // the sókn's bær lists must find it. Its name is not unique, but its links are.
            int iBær = Gögn.Skrá(Gögn.Aðal, "baejalisti", "heiti, hreppur, sysla, sokn", string.Format("'Höfði', {0}, {1}, {2}", iHreppur, iSýsla, iSókn));

            Assert.Equal(strSýsla, new cSýsla(iSýsla).heiti);
            Assert.Equal(iSýsla, new cSýsla(iSýsla).id);
            Assert.Equal(iSýsla, cSýsla.sækjaID(strSýsla));
            Assert.True(hefur(cSýsla.sækjaAllarSýslur(), iSýsla));
            Assert.True(hefur(cSýsla.sækjaAllarSóknir(), iSókn));
            // The sýsla's bær list carries the hreppur and sókn as names, not ids.
            DataTable dtbBæir = cSýsla.sækjaBæjalista(iSýsla);
            Assert.Single(dtbBæir.Rows);
            Assert.Equal(strHreppur, dtbBæir.Rows[0]["hreppur"]);
            Assert.Equal(strSókn, dtbBæir.Rows[0]["sokn"]);

            Assert.Equal(strSókn, new cSókn(iSókn).heiti);
            Assert.Equal(iSókn, cSókn.sækjaID(strSókn));
            Assert.True(hefur(cSókn.sækjaAllarSóknir(), iSókn));
            DataTable dtbSóknarbæir = cSókn.sækjaBæjarlista(iSókn);
            Assert.Single(dtbSóknarbæir.Rows);
            Assert.True(hefur(dtbSóknarbæir, iBær));

            cHreppur hreppur = new cHreppur(iHreppur);
            Assert.Equal(strHreppur, hreppur.heiti);
            Assert.Equal(iSýsla, hreppur.sýslaID);
            // A hreppur name is looked up together with its sýsla id.
            Assert.Equal(iHreppur, cHreppur.sækjaID(strHreppur, iSýsla));
            Assert.Equal(strHreppur, cHreppur.sækjaHeiti(iHreppur));
            Assert.True(hefur(cHreppur.SækjaAllaHreppi(), iHreppur));
            // The int overload lists the hreppar of one sýsla; only the one made here belongs to
            // the new sýsla.
            Assert.Single(cHreppur.SækjaHreppi(iSýsla).Rows);
        }

        [Fact]
        public void R1_HrepparEngrarEinnarEdaFleiriSyslna()
        {
            int iSýsla1 = Gögn.NýSýsla(Gögn.Nýtt("Sýsla"));
            int iSýsla2 = Gögn.NýSýsla(Gögn.Nýtt("Sýsla"));
            int iSýsla3 = Gögn.NýSýsla(Gögn.Nýtt("Sýsla"));
            int iHreppur1 = nýrHreppur(Gögn.Nýtt("Hreppur"), iSýsla1);
            int iHreppur2 = nýrHreppur(Gögn.Nýtt("Hreppur"), iSýsla2);
            int iHreppur3 = nýrHreppur(Gögn.Nýtt("Hreppur"), iSýsla3);
            int iÁnSýslu = nýrHreppur(Gögn.Nýtt("Hreppur"), 0);
            int iNullSýsla = Gögn.Skrá(Gögn.Aðal, "hreppalisti", "heiti, sysla", "'Hreppur', NULL");
            // A NULL sýsla is read back as 0.
            Assert.Equal(0, new cHreppur(iNullSýsla).sýslaID);

            // An empty id table applies no sýsla filter, so hreppar from different sýslur all
            // appear.
            DataTable dtbAllir = cHreppur.SækjaHreppi(Gögn.Idtafla());
            Assert.True(hefur(dtbAllir, iHreppur1) && hefur(dtbAllir, iHreppur3));

            // A list of sýslur returns the hreppar of those sýslur plus any hreppur stored with
            // sýsla 0. Hreppar of a sýsla outside the list are left out.
            DataTable dtbTveggja = cHreppur.SækjaHreppi(Gögn.Idtafla(iSýsla1, iSýsla2));
            Assert.True(hefur(dtbTveggja, iHreppur1));
            Assert.True(hefur(dtbTveggja, iHreppur2));
            Assert.True(hefur(dtbTveggja, iÁnSýslu));
            Assert.False(hefur(dtbTveggja, iHreppur3));
        }

        [Fact]
        public void R2_TegundirMalaOgAtridisord()
        {
            cTegundMáls tegund = new cTegundMáls();
            tegund.heiti = Gögn.Nýtt("Erfðamál");
            tegund.Vista();
            Assert.True(tegund.id > 0);
            tegund.heiti = Gögn.Nýtt("Skiptamál");
            // The second Vista on the same instance updates the row: the lookups below find the
            // new name under the same id.
            tegund.Vista();
            Assert.Equal(tegund.heiti, cTegundMáls.sækjaHeiti(tegund.id));
            Assert.Equal(tegund.heiti, new cTegundMáls(tegund.id).heiti);
            Assert.Equal(tegund.id, cTegundMáls.sækjaID(tegund.heiti));
            // sækjaID and sækjaTegundId are both expected to resolve the name to the same id.
            Assert.Equal(tegund.id, cTegundMáls.sækjaTegundId(tegund.heiti));
            Assert.True(hefur(cTegundMáls.sækjaAllarTegundirMála(), tegund.id));
            Assert.Single(cTegundMáls.sækjaTegundMálaEftirHeiti(tegund.heiti).Rows);
            cTegundMáls sótt = new cTegundMáls();
            sótt.sækjaTegundMáls(tegund.id);
            Assert.Equal(tegund.heiti, sótt.heiti);

            // Atriðisorð skráð, breytt og eytt í gegnum tegund máls
            string strOrð = Gögn.Nýtt("Arfur");
            // This instance's id is the tegund id while VistaAtriðsorð runs, which files the new
            // word under that tegund. Further down the same field is set to the word's own id
            // before BreytaAtriðisorði and EyðaAtridisOrðum, so the order of these assignments
            // matters.
            cTegundMáls orðið = new cTegundMáls();
            orðið.id = tegund.id;
            orðið.heiti = strOrð;
            orðið.VistaAtriðsorð();
            // The word is found by its unique name, because VistaAtriðsorð does not hand back the
            // new id.
            int iOrð = cTegundMáls.sækjaAtriðisorðIDEftirHeiti(strOrð);
            Assert.True(iOrð > 0);
            DataTable dtbOrð = cTegundMáls.sækjaAtriðisorð(tegund.id);
            Assert.Single(dtbOrð.Rows);
            Assert.Equal(strOrð + " - (" + tegund.heiti + ")", dtbOrð.Rows[0]["valtexti"]);
            Assert.Single(cTegundMáls.sækjaÖllAtridisorðEftirÁkvTegundMála(strOrð, tegund.id).Rows);
            orðið.id = iOrð;
            orðið.heiti = strOrð + " breytt";
            orðið.BreytaAtriðisorði();
            Assert.Equal(strOrð + " breytt", cAtriðisorð.sækjaHeiti(iOrð));

            // Both "in use" queries stay empty until an entry refers to the tegund or the word.
            Assert.Empty(cTegundMáls.sækjaTegundMálaHvortErNotað(tegund.id).Rows);
            Assert.Empty(cTegundMáls.sækjaAtriðisOrðHvortErNotað(iOrð).Rows);
            // A bare entry row with only tegund_mals set, then a link row in the entry-id, word-id
            // column order of domabokafaerslur_atridisord.
            int iFærsla = Gögn.Skrá(Gögn.Aðal, "domabokafaerslur", "tegund_mals", tegund.id.ToString());
            Gögn.Aðal.ExecuteSQL(string.Format("INSERT INTO domabokafaerslur_atridisord VALUES ({0}, {1})", iFærsla, iOrð));
            Assert.Single(cTegundMáls.sækjaTegundMálaHvortErNotað(tegund.id).Rows);
            Assert.Single(cTegundMáls.sækjaAtriðisOrðHvortErNotað(iOrð).Rows);

            // The word is expected to be deleted even though an entry still links to it; a missing
            // word gives an empty name.
            orðið.EyðaAtridisOrðum();
            Assert.Equal("", cAtriðisorð.sækjaHeiti(iOrð));

            // cAtriðisorð
            cAtriðisorð atriðisorð = new cAtriðisorð();
            atriðisorð.tegundMáls = tegund.id;
            atriðisorð.heiti = Gögn.Nýtt("Landamerki");
            atriðisorð.Vista("prófari");
            Assert.True(atriðisorð.id > 0);
            atriðisorð.heiti = Gögn.Nýtt("Merkjaganga");
            // cAtriðisorð.Vista also updates on the second call; the reload by id sees the new
            // name and the same tegund.
            atriðisorð.Vista("prófari");
            cAtriðisorð sóttOrð = new cAtriðisorð(atriðisorð.id);
            Assert.Equal(atriðisorð.heiti, sóttOrð.heiti);
            Assert.Equal(tegund.id, sóttOrð.tegundMáls);
            // Here the word is looked up by its own name together with the tegund's name, not its
            // id.
            Assert.Equal(atriðisorð.id, cAtriðisorð.sækjaID(atriðisorð.heiti, tegund.heiti));
            Assert.True(hefur(cAtriðisorð.sækjaÖllAtriðisorð(), atriðisorð.id));
        }

        [Fact]
        public void R2_EydaTegundMalsTekurAtridisordinMed()
        {
            cTegundMáls tegund = new cTegundMáls();
            tegund.heiti = Gögn.Nýtt("Þjófnaðarmál");
            tegund.Vista();
            cTegundMáls önnur = new cTegundMáls();
            önnur.heiti = Gögn.Nýtt("Hórdómsmál");
            önnur.Vista();
            foreach (cTegundMáls t in new[] { tegund, önnur })
                new cTegundMáls { id = t.id, heiti = Gögn.Nýtt("Orð") }.VistaAtriðsorð();

            // Deleting a tegund is expected to remove its atriðisorð too, while the other tegund's
            // word stays.
            tegund.EyðaTegundMáls();

            Assert.Equal("", cTegundMáls.sækjaHeiti(tegund.id));
            Assert.Empty(cTegundMáls.sækjaAtriðisorð(tegund.id).Rows);
            Assert.Single(cTegundMáls.sækjaAtriðisorð(önnur.id).Rows);
        }

        [Fact]
        public void R3_TegundirThinga()
        {
            cTegundÞings tegund = new cTegundÞings();
            tegund.heiti = Gögn.Nýtt("Manntalsþing");
            tegund.lýsing = "Haldið á vorin";
            tegund.Vista();
            Assert.True(tegund.id > 0);
            tegund.heiti = Gögn.Nýtt("Aukaþing");
            tegund.athugasemdir = "Breytt";
            // Only heiti and athugasemdir change here; lýsing still holds its first value because
            // the same instance is saved again.
            tegund.Vista();

            cTegundÞings sótt = new cTegundÞings(tegund.id);
            Assert.Equal(tegund.heiti, sótt.heiti);
            Assert.Equal("Haldið á vorin", sótt.lýsing);
            Assert.Equal("Breytt", sótt.athugasemdir);
            Assert.Equal(tegund.id, cTegundÞings.sækjaID(tegund.heiti));
            Assert.Equal(tegund.heiti, cTegundÞings.sækjaHeiti(tegund.id));
            Assert.True(hefur(cTegundÞings.sækjaAllarTegundirÞinga(), tegund.id));
            // A new tegund þings is also expected in the þinghaldsstaða tegund list.
            Assert.True(hefur(cTegundÞings.sækjaAllaTegundirÞinghaldStaða(), tegund.id));
        }

        [Fact]
        public void R4_Thinghaldsstadir()
        {
            int iSýsla = Gögn.NýSýsla(Gögn.Nýtt("Rangárvallasýsla"));
            int iHreppur = nýrHreppur(Gögn.Nýtt("Fljótshlíð"), iSýsla);
            cÞinghaldsstaður staður = new cÞinghaldsstaður();
            staður.heiti = Gögn.Nýtt("Hlíðarendi");
            staður.sýslaID = iSýsla;
            staður.hreppurID = iHreppur;
            staður.lýsing = "Þingstaður";
            staður.skráðAf = "prófari";
            staður.Vista();
            Assert.True(staður.id > 0);
            // The new name holds a single quote, which has to survive saving and the name lookups
            // below.
            staður.heiti = Gögn.Nýtt("Teigur's");
            staður.Vista();

            cÞinghaldsstaður sóttur = new cÞinghaldsstaður(staður.id);
            Assert.Equal(staður.heiti, sóttur.heiti);
            Assert.Equal(iSýsla, sóttur.sýslaID);
            Assert.Equal(iHreppur, sóttur.hreppurID);
            Assert.Equal(staður.id, cÞinghaldsstaður.sækjaID(staður.heiti));
            Assert.Equal(staður.heiti, cÞinghaldsstaður.sækjaHeiti(staður.id));
            Assert.True(hefur(cÞinghaldsstaður.sækjaAllaÞinghaldStaði(), staður.id));
            // With argument 0 the new place is listed; with 1 it is not.
            Assert.True(hefur(cÞinghaldsstaður.sækjaAllaÞinghaldStaði(0), staður.id));
            Assert.False(hefur(cÞinghaldsstaður.sækjaAllaÞinghaldStaði(1), staður.id));
            // The existence check matches name, sýsla and hreppur together and finds just this
            // place.
            Assert.Single(cÞinghaldsstaður.sækjaHvortÞinghaldstaðurSéTil(staður.heiti, iSýsla, iHreppur).Rows);

            // The second place gets a sýsla id a million past the new one, so no real sýsla filter
            // picks it up. Sýsla 0 means every place, and then both appear.
            int iAnnar = Gögn.Skrá(Gögn.Aðal, "thinghaldsstadir", "heiti, sysla", "'Annar', " + (iSýsla + 1000000));
            DataTable dtbSýslu = cÞinghaldsstaður.sækjaÞinghaldStaðiSýslu(iSýsla);
            Assert.Single(dtbSýslu.Rows);
            Assert.True(hefur(dtbSýslu, staður.id));
            DataTable dtbAllir = cÞinghaldsstaður.sækjaÞinghaldStaðiSýslu(0);
            Assert.True(hefur(dtbAllir, staður.id) && hefur(dtbAllir, iAnnar));

            staður.Eyða();
            // Loading a deleted place leaves id at 0.
            Assert.Equal(0, new cÞinghaldsstaður(staður.id).id);
        }

        [Fact]
        public void R5_Baeir()
        {
            int iSýsla = Gögn.NýSýsla(Gögn.Nýtt("Kjósarsýsla"));
            int iHreppur = nýrHreppur(Gögn.Nýtt("Kjósarhreppur"), iSýsla);
            cBær bær = new cBær();
            bær.heiti = Gögn.Nýtt("Reynivellir");
            bær.sýsluID = iSýsla;
            bær.hreppaID = iHreppur;
            bær.Vista();
            Assert.True(bær.id > 0);

            // The Viðbótarlisti heimild is looked up by name. A bær saved through cBær.Vista is
            // expected to carry that heimild's id, as text, in heimild.
            int iViðbót = Gögn.Aðal.LoadInt("SELECT id FROM baejaheimildir WHERE heiti='Viðbótarlisti'");
            Assert.True(hefur(cBær.sækjaAllarHeimildir(), iViðbót));
            Assert.Equal(iViðbót.ToString(), new cBær(bær.id).heimild);

            bær.heiti = Gögn.Nýtt("Eyrar");
            bær.Vista();
            cBær sóttur = new cBær(bær.id);
            Assert.Equal(bær.heiti, sóttur.heiti);
            Assert.Equal(iSýsla, sóttur.sýsluID);
            Assert.Equal(iHreppur, sóttur.hreppaID);

            Assert.True(hefur(cBær.sækjaAllaViðbótarBæji(), bær.id));
            Assert.True(hefur(cBær.sækjaAllaListBæa(), bær.id));
            DataTable dtbEinn = cBær.sækjaAllaViðbótarBæji(bær.id);
            Assert.Single(dtbEinn.Rows);
            // This list's choice text is "bær - sýsla ( Viðbótarlisti )", without the hreppur that
            // the entry bær list in FaerslurTests shows.
            Assert.Equal(bær.heiti + " - " + new cSýsla(iSýsla).heiti + " ( Viðbótarlisti )", dtbEinn.Rows[0]["valtexti"]);
            // The existence check matches name, sýsla and hreppur, with 0 as the last argument.
            Assert.Single(cBær.sækjaHvortBærSéTil(bær.heiti, iSýsla, iHreppur, 0).Rows);

            bær.Eyða();
            Assert.Equal(0, new cBær(bær.id).id);

            int iÁnStaðar = Gögn.Skrá(Gögn.Aðal, "baejalisti", "heiti, hreppur, sysla, sokn", "'Bær', NULL, NULL, NULL");
            // A bær stored with NULL sýsla reads back sýsluID 0.
            Assert.Equal(0, new cBær(iÁnStaðar).sýsluID);
        }

        [Fact]
        public void R5_BaeirSyslnaOgHreppaMedHeimild()
        {
            int iSýsla1 = Gögn.NýSýsla(Gögn.Nýtt("Sýsla"));
            int iSýsla2 = Gögn.NýSýsla(Gögn.Nýtt("Sýsla"));
            int iHreppur1 = nýrHreppur(Gögn.Nýtt("Hreppur"), iSýsla1);
            int iHreppur2 = nýrHreppur(Gögn.Nýtt("Hreppur"), iSýsla2);
            cBær bær1 = new cBær { heiti = Gögn.Nýtt("Bær"), sýsluID = iSýsla1, hreppaID = iHreppur1 };
            cBær bær2 = new cBær { heiti = Gögn.Nýtt("Bær"), sýsluID = iSýsla2, hreppaID = iHreppur2 };
            bær1.Vista();
            bær2.Vista();
            // Reused below as "no filter" for whichever level it is passed for.
            DataTable dtbEngin = Gögn.Idtafla();

            DataTable dtbAllir = cBær.SækjaBæjiÚrSýsluOgHreppMeðHeimild(dtbEngin, dtbEngin, "Viðbótarlisti");
            Assert.True(hefur(dtbAllir, bær1.id) && hefur(dtbAllir, bær2.id));
            // A heimild name that no bær carries gives no rows.
            Assert.Equal(0, cBær.SækjaBæjiÚrSýsluOgHreppMeðHeimild(dtbEngin, dtbEngin, Gögn.Nýtt("Engin heimild")).Rows.Count);

            DataTable dtbSýslu = cBær.SækjaBæjiÚrSýsluOgHreppMeðHeimild(Gögn.Idtafla(iSýsla1), dtbEngin, "Viðbótarlisti");
            Assert.True(hefur(dtbSýslu, bær1.id));
            Assert.False(hefur(dtbSýslu, bær2.id));

            DataTable dtbHrepps = cBær.SækjaBæjiÚrSýsluOgHreppMeðHeimild(dtbEngin, Gögn.Idtafla(iHreppur2), "Viðbótarlisti");
            Assert.False(hefur(dtbHrepps, bær1.id));
            Assert.True(hefur(dtbHrepps, bær2.id));

            // Sýsla and hreppur filters combine: bær2 is in a listed sýsla but not in the listed
            // hreppur, so it is left out.
            DataTable dtbBæði = cBær.SækjaBæjiÚrSýsluOgHreppMeðHeimild(Gögn.Idtafla(iSýsla1, iSýsla2), Gögn.Idtafla(iHreppur1), "Viðbótarlisti");
            Assert.True(hefur(dtbBæði, bær1.id));
            Assert.False(hefur(dtbBæði, bær2.id));
            DataRow dtrBær = dtbBæði.Select("id=" + bær1.id)[0];
            // With a hreppur known, the choice text places the hreppur name between the bær and
            // the sýsla.
            Assert.Equal(string.Format("{0} - {1} - {2} ( Viðbótarlisti )", bær1.heiti, new cHreppur(iHreppur1).heiti, new cSýsla(iSýsla1).heiti), dtrBær["valtexti"]);
        }
    }
}
