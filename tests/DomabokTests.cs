using System;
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
            bok.heiti = "Dómabók Árnessýslu " + Guid.NewGuid();
            bok.ártímabil = "1800-1810";
            bok.auðkenni = "ÁR-1";
            bok.Vista("prófari", "prófsett");
            Assert.True(bok.id > 0);

            bok.lýsing = "Breytt lýsing";
            bok.gátun = 1;
            bok.Vista("prófari", "prófsett");

            cDómabók sótt = new cDómabók(bok.id);
            Assert.Equal(bok.heiti, sótt.heiti);
            Assert.Equal("Breytt lýsing", sótt.lýsing);
            Assert.Equal(1, sótt.gátun);
            Assert.Equal("ÁR-1", sótt.auðkenni);
            Assert.Equal(bok.heiti, cDómabók.sækjaNafn(bok.id));

            sótt.Eyða();
            Assert.Equal("", cDómabók.sækjaNafn(bok.id));
            Assert.Equal(0, new cDómabók(bok.id).id);
        }
    }
}
