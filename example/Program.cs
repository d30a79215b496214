/*
 * Prints what PageDataController.Instance serves for the configured product: the page key, the
 * favourite count, every page title and the settings of page 2. It then attaches a PageChanged
 * handler, saves page 9 and page 2, and prints both pages twice, once before and once after
 * DataCache reloads Pages.xml from disk.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Torrimex.Navsuite.Common;
using Torrimex.Navsuite.Common.Enumerations;
using Torrimex.Navsuite.Data.LocalData;
using Torrimex.Navsuite.DataCaching;

/// <summary>Shows what the page data controller serves, for the product set in App.config</summary>
public static class Program
{
    public static void Main()
    {
        PageDataController pages = PageDataController.Instance;
        Console.WriteLine("Page key " + PageDataController.PageKey + ", " + PageDataController.NumFavourites + " favourites");
        foreach (DictionaryEntry title in pages.GetPageTitles())
        {
            Console.WriteLine("Page " + title.Key + ": " + title.Value);
        }
        // Page IDs are the product's page key plus a number, e.g. "NS2" when the key is NS.
        string pageID = PageDataController.PageKey + "2";
        string newPageID = PageDataController.PageKey + "9";
        foreach (KeyValuePair<string, string> setting in pages.GetAllSettingsForPage(pageID))
        {
            Console.WriteLine(pageID + " " + setting.Key + " = " + setting.Value);
        }
        pages.PageChanged += delegate(object sender, PageChangedEventArgs e) { Console.WriteLine("PageChanged: " + e.PageID); };
        pages.SavePage(newPageID, DisplayType.Split, "Night watch", false, new List<ApplicationType?> { ApplicationType.Radar, ApplicationType.Chart }, new List<string> { "HeadUp", "Plan" });
        pages.SavePage(pageID, DisplayType.Single, "", true, new List<ApplicationType?> { ApplicationType.Autopilot }, new List<string> { "Steering" });
        Show(pages, newPageID);
        Show(pages, pageID);
        // Reloading replaces the cached Pages set, so the second pair of lines shows the file's
        // values and not those just saved.
        DataCache.Instance.RefreshDataSet(typeof(Pages));
        Console.WriteLine("After the cache reloaded Pages.xml:");
        Show(pages, newPageID);
        Show(pages, pageID);
    }

    private static void Show(PageDataController pages, string pageID)
    {
        // Null panes print as empty entries in the joined list.
        Console.WriteLine(pageID + ": title '" + pages.GetPageTitle(pageID) + "', display " + pages.GetPageDisplayType(pageID) + ", panes " + string.Join(", ", pages.GetPageApplications(pageID)));
    }
}
