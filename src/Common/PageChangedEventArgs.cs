using System;

namespace Torrimex.Navsuite.Common
{
    /// <summary>Handles the PageChanged event</summary>
    public delegate void PageChangedDelegate(object sender, PageChangedEventArgs e);

    /// <summary>Names the page that was changed</summary>
    public class PageChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Read-only after construction, so every handler of one event sees the same page ID.
        /// </summary>
        private string _pageID;

        public PageChangedEventArgs(string pageID)
        {
            _pageID = pageID;
        }

        public string PageID
        {
            get { return _pageID; }
        }
    }
}
