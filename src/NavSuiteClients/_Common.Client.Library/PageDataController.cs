using System;
using System.Reflection;
using System.Collections.Specialized;
using System.Collections;
using System.Data;
using System.Collections.Generic;
using Torrimex.Toolkit.LanguageTranslation;
using Torrimex.Navsuite.Common.ServerModels;
using Torrimex.Navsuite.ServerCommon;
using Torrimex.Navsuite.Common;
using Torrimex.Navsuite.SingletonManagement;
using Torrimex.Navsuite.Common.Enumerations;

using Torrimex.Navsuite.EventMediator;
using Torrimex.Navsuite.DataCaching;

using Torrimex.Navsuite.EventMediatorInterface;

namespace Torrimex.Navsuite.Common
{
	/// <summary>
	/// Provides access to the cached page data (page titles, display types and pane settings)
	/// </summary>
	public class PageDataController
	{
        #region Member variables
        public const string PAGE_ID = "PageID";
        public const string DISPLAY_TYPE = "DisplayType";
        public const string PAGE_TITLE = "PageTitle";
        public const string SIMRAD_SEQUENCE = "SimradSequence";
        public const string SHOW_INSTRUMENTS_BAR = "ShowInstrumentsBar";
        
        private int _numFavourites;
        private string _pageKey;
        
        private static PageDataController _Instance;
        private Torrimex.Navsuite.Data.LocalData.Pages _pageData;
        #endregion

        #region Accessors
		/// <summary>
		/// Reads the singleton created by the static constructor.
		/// </summary>
		public static int NumFavourites
		{
			get { return _Instance._numFavourites; }
		}

        public static string PageKey
        {
            get { return _Instance._pageKey; }
        }
        #endregion
        #region Event Definitions
        /// <summary>
        /// This event is raised if a page is changed
        /// </summary>
        public event PageChangedDelegate PageChanged;
        #endregion


        /// <summary>
        /// Marks the type as Constructing in the singleton registry before the instance exists and
        /// Constructed only after its constructor has run. The constructor loads the page data and
        /// subscribes to events.
        /// </summary>
        static PageDataController()
        {
            SingletonRegistry.SetInstantiationState(MethodBase.GetCurrentMethod().DeclaringType,
            InstantiationState.Constructing);

            _Instance = new PageDataController();

            SingletonRegistry.SetInstantiationState(MethodBase.GetCurrentMethod().DeclaringType,
                InstantiationState.Constructed);
        }

        public static PageDataController Instance
        {
            [System.Diagnostics.DebuggerStepThrough()]
            get
            {
                return _Instance;
            }
        }

        private PageDataController()
        {
            
            Initialize();

            EventMediatorFacade.Subscribe(this);
        }


        /// <summary>
        /// A refresh of any other dataset is ignored. A refresh of Pages re-runs Initialize so
        /// later reads use the new dataset.
        /// </summary>
        [EventHandler(typeof(Torrimex.Navsuite.EventMediatorPublishableEvents.CachedDataSetRefreshedEventArgs))]
        void Instance_CachedDataSetRefreshed(string dataSetName)
        {
            if(dataSetName == typeof(Torrimex.Navsuite.Data.LocalData.Pages).FullName)
            {
                Initialize();
            }
        }

        /// <summary>
        /// Doubles single quotes so the value stays inside the quoted literal of a DataTable.Select
        /// filter. For example, O'Neil becomes O''Neil. A null value turns into an empty literal
        /// once concatenated.
        /// </summary>
        private static string QuoteFilterValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// gets all the pane applications and views for a page, if it exists
        /// <param name="pageID">the string representing the pageID of the page</param>
        /// </summary>
        public Dictionary<string, string> GetAllSettingsForPage(string pageID)
        {
            // All readers, SavePage and Initialize lock on the instance, serialising access to
            // _pageData.
            lock(this)
            {
                DataRow[] pageDRows = _pageData.Tables["Page"].Select(PAGE_ID + " = '" + QuoteFilterValue(pageID) + "'");            
                Dictionary<string, string> returnStrings = new Dictionary<string, string>();
            
                if(pageDRows.Length > 0)
                {
                    returnStrings.Add(DISPLAY_TYPE, pageDRows[0][DISPLAY_TYPE].ToString());
                    returnStrings.Add(PAGE_TITLE, LT.GetOptional(pageDRows[0][PAGE_TITLE].ToString()));
                    returnStrings.Add(SHOW_INSTRUMENTS_BAR, pageDRows[0][SHOW_INSTRUMENTS_BAR].ToString());                
                
                    DataRow[] paneDRows = pageDRows[0].GetChildRows("FK_Page_Pane"); 
                    foreach(DataRow paneDRow in paneDRows)
                    {
                        // Each pane adds its PaneID as a key, alongside the three fixed keys, with
                        // the value "<PaneApplication>|<PaneView>".
                        returnStrings.Add(paneDRow["PaneID"].ToString(), paneDRow["PaneApplication"].ToString() + "|" + paneDRow["PaneView"].ToString());
                    }
                }
                return returnStrings;
            }
        }                
        
        /// <summary>
        /// saves a page to the data cache
        /// </summary>
        /// <param name="pageID">the string for the page</param>
        /// <param name="pageTitle">a string representing the page Title</param>
        /// <param name="paneApplications">a string array of the application to load for each pane</param>
        /// <param name="paneViews">a string array of the view to load for each pane</param>
        public void SavePage(string pageID, DisplayType? pageDisplayType, string pageTitle, bool instrumentBarOn, List<ApplicationType?> paneApplications, List<string> paneViews)
        {
            // An empty pageID saves nothing and raises no PageChanged.
            if (pageID.Length == 0)
                return;

            lock (this)
            {
                //add or update the page element               
                ListDictionary pageElementDict = new ListDictionary();
                // A null display type or an empty title leaves the stored column unchanged rather
                // than clearing it.
                if(pageDisplayType.HasValue) pageElementDict.Add(DISPLAY_TYPE, pageDisplayType.ToString());
                if(pageTitle != string.Empty) pageElementDict.Add(PAGE_TITLE, pageTitle);
                pageElementDict.Add(SHOW_INSTRUMENTS_BAR, instrumentBarOn.ToString());
                DataCache.Instance.AccessDataCache(new UpdateRowAccessor(typeof(Torrimex.Navsuite.Data.LocalData.Pages).FullName, "Page", new object[] { pageID }, pageElementDict));
                // The dictionary is reused for each accessor call, so it must be emptied before
                // the next set of columns is added.
                pageElementDict.Clear();

                //see if we have enough pane elements or not
                int numPaneElementsInPage = _pageData.Tables["Page"].Select(PAGE_ID + " = '" + QuoteFilterValue(pageID) + "'")[0].GetChildRows("FK_Page_Pane").Length;
                // Pane rows are keyed by (pageID, index as string), so PaneIDs run "0".."n-1".
                // paneViews must hold at least paneApplications.Count entries.
                if (paneApplications.Count == numPaneElementsInPage)
                {
                    //we have the same number of pane elements as before to we just update their values
                    for (int i = 0; i < paneApplications.Count; i++)
                    {
                        // A null ApplicationType? becomes "" here. GetPageApplications maps ""
                        // back to null.
                        pageElementDict.Add("PaneApplication", paneApplications[i].ToString());
                        pageElementDict.Add("PaneView", paneViews[i]);

                        DataCache.Instance.AccessDataCache(new UpdateRowAccessor(typeof(Torrimex.Navsuite.Data.LocalData.Pages).FullName, "Pane", new object[] { pageID, i.ToString() }, pageElementDict));
                        pageElementDict.Clear();
                    }                    
                }
                else
                {
                    //we have a different amount of pane elements so we have to delete ones we dont need and start fresh                                       
                    for (int i = 0; i < numPaneElementsInPage; i++) //get rid of all the pane elements
                    {
                        DataCache.Instance.AccessDataCache(new DeleteRowAccessor(typeof(Torrimex.Navsuite.Data.LocalData.Pages).FullName, "Pane", new object[] { pageID, i.ToString() }));
                    }

                    ListDictionary paneElementDict = new ListDictionary();
                    for (int i = 0; i < paneApplications.Count; i++)
                    {
                        paneElementDict.Add(PAGE_ID, pageID);
                        paneElementDict.Add("PaneID", i.ToString());
                        paneElementDict.Add("PaneApplication", paneApplications[i].ToString());
                        paneElementDict.Add("PaneView", paneViews[i]);
                        DataCache.Instance.AccessDataCache(new AddRowCacheAccessor(typeof(Torrimex.Navsuite.Data.LocalData.Pages).FullName, "Pane", paneElementDict));
                        paneElementDict.Clear();
                    }
                }
            }

            //wait to fire the event until the page data has been changed (otherwise the Home Page will not show the new pane and view)
            if(PageChanged != null)
            {
                PageChanged(this, new PageChangedEventArgs(pageID));
            }
        }        

        public IDictionary GetPageTitles()
        {
            lock (this)
            {
                // ascending is the default sort order
                DataRow[] pageDRows = _pageData.Tables["Page"].Select(PAGE_ID + " LIKE '" + _pageKey + "%'", PAGE_ID);
                IDictionary returnPages = new ListDictionary();

                if (pageDRows.Length > 0)
                {
                  // For Sim, each value is "<translated title>|<SimradSequence>". Otherwise it is
                  // the translated title alone.
                  if (AppSettingsHelper.Product == ProductCode.Sim)
                  {
                      // Loop over all page data, add PageText|SimradSequence to the Dictionary
                      foreach (DataRow pageDRow in pageDRows)
                      {
                          string rowData = LT.GetOptional(pageDRow[PAGE_TITLE].ToString()) + "|" + pageDRow[SIMRAD_SEQUENCE].ToString();
                          returnPages.Add(pageDRow[PAGE_ID], rowData);
                      }
                  }
                  else
                  {
                      // Loop over all page data, add PageText to the Dictionary
                      foreach (DataRow pageDRow in pageDRows)
                      {
                          string rowData = LT.GetOptional(pageDRow[PAGE_TITLE].ToString());
                          returnPages.Add(pageDRow[PAGE_ID], rowData);
                      }
                  }
                }
                return returnPages;
            }
        }

        public string GetPageTitle(string pageID)
        {
            lock (this)
            {
                DataRow[] pageDRows = _pageData.Tables["Page"].Select(PAGE_ID + " = '" + QuoteFilterValue(pageID) + "'");
                if(pageDRows.Length > 0)
                {
                    return LT.GetOptional(pageDRows[0][PAGE_TITLE].ToString());
                }
                return string.Empty;
            }
        }

        public DisplayType? GetPageDisplayType(string pageID)
        {
            lock(this)
            {
                DataRow[] pageDRows = _pageData.Tables["Page"].Select(PAGE_ID + " = '" + QuoteFilterValue(pageID) + "'");
                // An empty DisplayType column gives null. A non-empty name that is not a
                // DisplayType member makes Enum.Parse throw.
                if(pageDRows.Length > 0 && pageDRows[0][DISPLAY_TYPE].ToString().Length > 0)
                    return (DisplayType)System.Enum.Parse(typeof(DisplayType), pageDRows[0][DISPLAY_TYPE].ToString());
                return null;
            }
        }

        public List<ApplicationType?> GetPageApplications(string pageID)
        {
            lock(this)
            {
                DataRow[] pageDRows = _pageData.Tables["Page"].Select(PAGE_ID + " = '" + QuoteFilterValue(pageID) + "'");
                List<ApplicationType?> returnPaneApps = new List<ApplicationType?>();
                if(pageDRows.Length > 0)
                {
                    DataRow[] paneDRows = pageDRows[0].GetChildRows("FK_Page_Pane"); //get all the pane childrow
                    //add all the pane application strings to return array
                    foreach(DataRow paneDRow in paneDRows)
                    {
                        string paneApplication = paneDRow["PaneApplication"].ToString();
                        // An empty PaneApplication yields a null entry, so the list keeps one
                        // entry per pane in child-row order.
                        returnPaneApps.Add(paneApplication.Length == 0 ? (ApplicationType?)null : (ApplicationType)System.Enum.Parse(typeof(ApplicationType), paneApplication));
                    }
                }
                return returnPaneApps;
            }
        }

        /// <summary>
        /// initializes the values of the menu
        /// </summary>
        public void Initialize()
        {
            // The page key prefix and favourite count depend on the product: "Sim" with 17,
            // otherwise "NS" with 9.
            if(AppSettingsHelper.Product == ProductCode.Sim)
            {
                _pageKey = "Sim";
                _numFavourites = 17;
            }
            else
            {
                _pageKey = "NS";
                _numFavourites = 9;
            }
            
            // The dataset reference is swapped under the same lock the readers hold, so a read
            // never mixes two datasets.
            lock(this)
            {
                _pageData = DataCache.Instance.GetDataSet(typeof(Torrimex.Navsuite.Data.LocalData.Pages)) as Torrimex.Navsuite.Data.LocalData.Pages;
            }
        }          
	}
}
