/*
 * Builds a small chain of linked records (a court book, a case type, a keyword under that type,
 * and an entry in the book of that type), then attaches the keyword to the entry and runs a search
 * whose rows it prints. Each id is read only after its object's Vista call, and later steps pass
 * those ids on, so the steps depend on this order.
 */
using System;
using System.Data;
using ClassLibrary;

// Dæmi: skráir dómabók og færslu í hana með atriðisorði og finnur færsluna með leit.
class Program
{
    static void Main()
    {
        string strNotandi = "daemi";
        // Ticks make the string differ on each run ("daemi-" followed by the tick count). The same
        // value goes to both Vista calls and to the search.
        string strDomSatt = "daemi-" + DateTime.Now.Ticks;

        cDómabók bok = new cDómabók();
        bok.skjalamark = "ÞÍ. Sýslumaður Árnessýslu GA 1";
        bok.heiti = "Dómabók Árnessýslu 1801-1805";
        bok.ártímabil = "1801-1805";
        bok.Vista(strNotandi, strDomSatt);

        cTegundMáls tegund = new cTegundMáls();
        tegund.heiti = "Landamerkjamál";
        tegund.Vista();
        cAtriðisorð atriðisorð = new cAtriðisorð();
        atriðisorð.tegundMáls = tegund.id;
        atriðisorð.heiti = "Landamerki";
        atriðisorð.Vista(strNotandi);

        cDómabókafærsla færsla = new cDómabókafærsla();
        færsla.dómabók = bok.id;
        færsla.dagsetning = "03.05.1802";
        færsla.blaðsíðutal = "12r";
        færsla.tegundMáls = tegund.id;
        færsla.málsaðilar = "Jón Jónsson gegn Páli Sigurðssyni";
        færsla.inntakMáls = "Deilt um landamerki milli Skálholts og Höfða.";
        færsla.Vista(strNotandi, strDomSatt);

        // A one-column int table with the column named id, holding one row per keyword id; here it
        // has a single row.
        DataTable dtbAtriðisorð = new DataTable();
        dtbAtriðisorð.Columns.Add("id", typeof(int));
        dtbAtriðisorð.Rows.Add(atriðisorð.id);
        færsla.vistaAtriðisorð(dtbAtriðisorð);

        // Leit í bókinni að "landamerki" í inntaki máls
        DataTable dtbNiðurstöður = cDómabókafærsla.LeitaAdFærslum(bok.id, 0, 0, 0, 0, 0, 0, "landamerki",
            false, false, false, "", "", false, false, false, false, false, "", true, false, false, false, false, strDomSatt);

        // The columns read below must exist in the result; DataRow's string indexer throws
        // ArgumentException for a missing column.
        Console.WriteLine("Fundust {0} færslur:", dtbNiðurstöður.Rows.Count);
        foreach (DataRow dtrLína in dtbNiðurstöður.Rows)
            Console.WriteLine("{0} | {1} | {2} | {3} | {4}", dtrLína["id"], dtrLína["domabok"], dtrLína["dagsetning"],
                dtrLína["atridisord"], dtrLína["inntak_mals"]);
    }
}
