using System.IO;
using System.Linq;
using UglyToad.PdfPig.Content;
using UglyToad.PdfPig.Core;
using UglyToad.PdfPig.Fonts.Standard14Fonts;
using UglyToad.PdfPig.Writer;
using UnityEngine;

// Writes the signed-in user's passed badges to a PDF and opens it.
public class PDFGeneration : MonoBehaviour
{
    public void GeneratePDF()
    {
        var builder = new PdfDocumentBuilder();
        var page = builder.AddPage(PageSize.A4);
        var bold = builder.AddStandard14Font(Standard14Font.HelveticaBold);
        var regular = builder.AddStandard14Font(Standard14Font.Helvetica);

        string fullName = Session.current.GetUserFullName();
        // NullSession and GuestSession both return an empty name, so the title reads "Guest's
        // Badges".
        if (fullName == string.Empty)
            fullName = "Guest";
        double y = 780;
        page.AddText(fullName + "'s Badges", 20, new PdfPoint(50, y), bold);
        foreach (var badge in Session.current.GetAchievements().Where(ach => ach.passed))
        {
            // Each badge sits 40 points below the one before it: the first at 740, with its
            // description 16 lower at 724.
            y -= 40;
            page.AddText(badge.name, 14, new PdfPoint(50, y), bold);
            page.AddText(badge.description, 11, new PdfPoint(50, y - 16), regular);
        }

        Directory.CreateDirectory(Application.persistentDataPath);
        string path = Path.Combine(Application.persistentDataPath, "Badges.pdf");
        File.WriteAllBytes(path, builder.Build());
        Application.OpenURL("file://" + path);
    }
}
