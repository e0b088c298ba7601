/*
 * Tests cDómabók against the shared database through its own save, load and delete calls. The
 * first test takes one book through insert, update, reload and delete. The second saves two books
 * under a unique set string and checks each list query against them. Parallel test runs are
 * switched off for the whole assembly because every test class writes to the same tables. Some
 * steps also depend on that, such as the deletes of book 3 rows in FaerslurTests and the new-id
 * lookup in Gögn.Skrá.
 */
using System;
using System.Data;
using ClassLibrary;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ClassLibrary.Tests
{
    public class DomabokTests
    {
        [Fact]
        public void B1_SkraBreytaSaekjaOgEydaBok()
        {
            cDómabók bok = new cDómabók();
            bok.skjalamark = "Þing. I-1";
            // A GUID in the name keeps the later sækjaNafn comparison from matching a book left by
            // an earlier run.
            bok.heiti = "Dómabók Árnessýslu " + Guid.NewGuid();
            bok.ártímabil = "1800-1810";
            bok.auðkenni = "ÁR-1";
            // A fresh instance has id 0, so this first Vista must insert the book and fill in a
            // positive id.
            bok.Vista("prófari", "prófsett");
            Assert.True(bok.id > 0);

            bok.lýsing = "Breytt lýsing";
            bok.gátun = 1;
            // The instance now has a non-zero id, so this Vista is expected to update the same
            // row: the reload by bok.id below sees the new lýsing and gátun.
            bok.Vista("prófari", "prófsett");

            cDómabók sótt = new cDómabók(bok.id);
            Assert.Equal(bok.heiti, sótt.heiti);
            Assert.Equal("Breytt lýsing", sótt.lýsing);
            Assert.Equal(1, sótt.gátun);
            Assert.Equal("ÁR-1", sótt.auðkenni);
            Assert.Equal(bok.heiti, cDómabók.sækjaNafn(bok.id));

            sótt.Eyða();
            // A deleted book is expected to give an empty name from sækjaNafn and to leave id at 0
            // when loaded by its old id.
            Assert.Equal("", cDómabók.sækjaNafn(bok.id));
            Assert.Equal(0, new cDómabók(bok.id).id);
        }

        [Fact]
        public void B2_ListarDomaboka()
        {
            // The set string passed to Vista is what the list queries below filter on, so their
            // counts see only this test's two books.
            string strDomSatt = Gögn.Nýtt("B2");
            int iSýsla = Gögn.NýSýsla(Gögn.Nýtt("Sýsla"));
            cDómabók gátuð = new cDómabók { heiti = Gögn.Nýtt("Gátuð"), gátun = 1 };
            gátuð.Vista("prófari", strDomSatt);
            cDómabók áVef = new cDómabók { heiti = Gögn.Nýtt("Á vef"), vefur = 1 };
            áVef.Vista("prófari", strDomSatt);
            Gögn.Aðal.ExecuteSQL(string.Format("INSERT INTO domabaekur_syslur VALUES ({0}, {1})", gátuð.id, iSýsla));
            // gátuð is listed twice so that it gets two entries; sækjaEkkiVefur reports that count
            // as fjoldi.
            foreach (cDómabók bok in new[] { gátuð, gátuð, áVef })
                new cDómabókafærsla { dómabók = bok.id, dagsetning = "01.01.1800" }.Vista("prófari", strDomSatt);

            Assert.Equal(2, cDómabók.sækjaAllarDómabækur(strDomSatt).Rows.Count);
            // Only the book saved with gátun 1 is expected back when asking for gátun 1.
            DataTable dtbGátaðar = cDómabók.sækjaGátaðarDómabækur(1, strDomSatt);
            Assert.Single(dtbGátaðar.Rows);
            Assert.Equal(gátuð.id, Convert.ToInt32(dtbGátaðar.Rows[0]["id"]));
            Assert.Single(cDómabók.sækjaDómabækur(iSýsla).Rows);
            Assert.Equal(iSýsla, Convert.ToInt32(cDómabók.sækjaSýslulista(gátuð.id).Rows[0]["id"]));
            Assert.Equal(iSýsla, cDómabók.sækjaSysluIDBokar(gátuð.id));

            // sækjaEkkiVefur and sækjaVefur split the books by vefur: gátuð, which never set
            // vefur, shows only in the first, and áVef only in the second.
            DataRow[] aEkkiVefur = cDómabók.sækjaEkkiVefur().Select("id=" + gátuð.id);
            Assert.Equal(2, Convert.ToInt32(aEkkiVefur[0]["fjoldi"]));
            Assert.Equal("Gátað", aEkkiVefur[0]["gatad"]);
            Assert.Empty(cDómabók.sækjaEkkiVefur().Select("id=" + áVef.id));
            Assert.Single(cDómabók.sækjaVefur().Select("id=" + áVef.id));
            Assert.Empty(cDómabók.sækjaVefur().Select("id=" + gátuð.id));
        }
    }
}
