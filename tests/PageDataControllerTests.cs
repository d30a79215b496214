/*
 * xUnit tests of PageDataController.Instance against the Pages.xml and config file beside the test
 * assembly. Parallel runs are turned off because all tests share the controller, the data cache
 * and the config file. xUnit builds a new class instance per test, so the constructor's reload
 * gives each test the file's pages and undoes saves from earlier tests.
 */
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using Torrimex.Navsuite.Common;
using Torrimex.Navsuite.Common.Enumerations;
using Torrimex.Navsuite.Data.LocalData;
using Torrimex.Navsuite.DataCaching;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class PageDataControllerTests
{
    private PageDataController _pages = PageDataController.Instance;

    public PageDataControllerTests()
    {
        DataCache.Instance.RefreshDataSet(typeof(Pages));
    }

    private static void SetProduct(string product)
    {
        // Writes Product into the exe config, rereads appSettings, then calls Initialize; the
        // tests expect PageKey and NumFavourites to follow the new product after this.
        Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
        config.AppSettings.Settings.Remove("Product");
        config.AppSettings.Settings.Add("Product", product);
        config.Save();
        ConfigurationManager.RefreshSection("appSettings");
        PageDataController.Instance.Initialize();
    }

    /// <summary>
    /// Flattens entries as key=value joined by semicolons in enumeration order, e.g. "NS1=Sea
    /// chart;NS2=Chart and Radar".
    /// </summary>
    private static string Join(IDictionary entries)
    {
        List<string> lines = new List<string>();
        foreach (DictionaryEntry entry in entries)
        {
            lines.Add(entry.Key + "=" + entry.Value);
        }
        return string.Join(";", lines);
    }

    [Fact]
    public void PageTitlesAndSettingsFollowTheProduct()
    {
        try
        {
            SetProduct("Sim");
            Assert.Equal("Sim", PageDataController.PageKey);
            Assert.Equal(17, PageDataController.NumFavourites);
            Assert.Equal("Sim1=Sonar|1;Sim2=Sonar and Chart|2", Join(_pages.GetPageTitles()));
        }
        finally
        {
            // Restoring NS in finally keeps a failed assertion from leaving Sim in the config for
            // later tests.
            SetProduct("NS");
        }
        Assert.Equal("NS", PageDataController.PageKey);
        Assert.Equal(9, PageDataController.NumFavourites);
        Assert.Equal("NS1=Sea chart;NS2=Chart and Radar", Join(_pages.GetPageTitles()));
    }

    [Fact]
    public void AllSettingsForPageHoldThePageAndItsPanes()
    {
        // Expects the page's settings, then one entry per pane keyed by PaneID as
        // application|view.
        Assert.Equal("DisplayType=Split;PageTitle=Chart and Radar;ShowInstrumentsBar=True;0=Chart|Plan;1=Radar|HeadUp", Join(_pages.GetAllSettingsForPage("NS2")));
        Assert.Empty(_pages.GetAllSettingsForPage("NS7"));
    }

    [Fact]
    public void PageGettersAnswerForKnownAndUnknownPages()
    {
        Assert.Equal("Sea chart", _pages.GetPageTitle("NS1"));
        Assert.Equal(DisplayType.Split, _pages.GetPageDisplayType("NS2"));
        Assert.Equal(new List<ApplicationType?> { ApplicationType.Chart, ApplicationType.Radar }, _pages.GetPageApplications("NS2"));
        // An ID holding a quote is answered like any unknown page: empty title, no display type,
        // no panes.
        Assert.Equal("", _pages.GetPageTitle("NS'7"));
        Assert.Null(_pages.GetPageDisplayType("NS'7"));
        Assert.Empty(_pages.GetPageApplications("NS'7"));
        // A null application and a null display type are saved and read back as null.
        _pages.SavePage("NS5", null, "Anchor", true, new List<ApplicationType?> { null }, new List<string> { "" });
        Assert.Null(_pages.GetPageDisplayType("NS5"));
        Assert.Equal(new List<ApplicationType?> { null }, _pages.GetPageApplications("NS5"));
    }

    [Fact]
    public void SavePageUpdatesReplacesOrAddsPanesAndRaisesPageChanged()
    {
        List<string> changed = new List<string>();
        PageChangedDelegate handler = delegate(object sender, PageChangedEventArgs e) { changed.Add(e.PageID); };
        _pages.PageChanged += handler;
        try
        {
            // A null display type and an empty title keep the stored Split and title, while the
            // flag and the panes are replaced.
            _pages.SavePage("NS2", null, "", false, new List<ApplicationType?> { ApplicationType.Sonar, ApplicationType.Chart }, new List<string> { "Side", "Plan" });
            Assert.Equal("DisplayType=Split;PageTitle=Chart and Radar;ShowInstrumentsBar=False;0=Sonar|Side;1=Chart|Plan", Join(_pages.GetAllSettingsForPage("NS2")));
            // One pane replaces two, so pane 1 is gone afterwards.
            _pages.SavePage("NS2", DisplayType.Single, "Sonar", true, new List<ApplicationType?> { ApplicationType.Autopilot }, new List<string> { "Steering" });
            Assert.Equal("DisplayType=Single;PageTitle=Sonar;ShowInstrumentsBar=True;0=Autopilot|Steering", Join(_pages.GetAllSettingsForPage("NS2")));
            _pages.SavePage("NS5", DisplayType.Split, "Anchor", true, new List<ApplicationType?> { ApplicationType.Radar, ApplicationType.Instruments }, new List<string> { "NorthUp", "Depth" });
            Assert.Equal("DisplayType=Split;PageTitle=Anchor;ShowInstrumentsBar=True;0=Radar|NorthUp;1=Instruments|Depth", Join(_pages.GetAllSettingsForPage("NS5")));
            // An empty page ID saves nothing and raises no PageChanged, as the list of changed IDs
            // shows.
            _pages.SavePage("", DisplayType.Single, "Empty", true, new List<ApplicationType?>(), new List<string>());
            Assert.Empty(_pages.GetAllSettingsForPage(""));
            Assert.Equal(new List<string> { "NS2", "NS2", "NS5" }, changed);
        }
        finally
        {
            // Detaching in finally matters because the singleton outlives this test.
            _pages.PageChanged -= handler;
        }
    }

    [Fact]
    public void AfterTheCacheReloadsThePagesTheControllerServesTheFile()
    {
        _pages.SavePage("NS2", DisplayType.Single, "Saved", true, new List<ApplicationType?>(), new List<string>());
        Assert.Equal("Saved", _pages.GetPageTitle("NS2"));
        // The reload drops the saved title and brings back the file's.
        DataCache.Instance.RefreshDataSet(typeof(Pages));
        Assert.Equal("Chart and Radar", _pages.GetPageTitle("NS2"));
    }
}
