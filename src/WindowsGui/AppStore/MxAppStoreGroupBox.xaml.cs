/*
 * Shows one page of items from a data source as either a vertical list or a wrapping grid of
 * fixed-width tiles, with first, previous, next and last navigation. Init must run first: it
 * stores the source, an item-to-control factory and the style, then starts a load. Each load goes
 * through BackgroundUtil.Do, which takes LoadData to fetch the page count and one page, Refresh to
 * rebuild the panel and raise DataLoaded, and ShowError for failures. The navigation handlers only
 * change currentPageNumber and start a new load.
 */
using Zenranix.Modeler.AppStoreConnector.DataSources;
using Zenranix.Modeler.Utility;
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Zenranix.Modeler.WindowsGui.AppStore
{
    /// <summary>
    /// Interaction logic for MxAppStoreGroupBox.xaml
    /// </summary>
    public partial class MxAppStoreGroupBox : UserControl
    {
        /// <summary>
        /// Raised at the end of every successful Refresh, after the panels hold the new page; a
        /// failed load does not raise it.
        /// </summary>
        public event Action DataLoaded;

        private IAppStoreDataSource dataSource;
        /// <summary>
        /// Kept untyped so this non-generic control can hold a factory for any item type; Init
        /// wraps the typed factory in a cast.
        /// </summary>
        private Func<object, UserControl> createControl;
        private MxAppStoreGroupBoxStyle style;
        /// <summary>
        /// Only used in Tile style; List style ignores it.
        /// </summary>
        private int tileWidth;

        /// <summary>
        /// Both are zero-based page bookkeeping; pageCount is re-read on every load and
        /// currentPageNumber is clamped against it there.
        /// </summary>
        private int pageCount;
        private int currentPageNumber;

        public MxAppStoreGroupBox()
        {
            InitializeComponent();
        }

        public void Init<T>(AppStoreDataSource<T> dataSource, Func<T, UserControl> createControl, MxAppStoreGroupBoxStyle style, int tileWidth)
        {
            this.dataSource = dataSource;
            // The cast throws InvalidCastException if the data source yields an object that is not
            // a T.
            this.createControl = (item) => createControl((T)item);
            this.style = style;
            this.tileWidth = tileWidth;
            this.currentPageNumber = 0;

            // A page size of 0 is treated as unpaged, so the navigation strip is hidden and page 0
            // stays the only page requested.
            if (dataSource.PageSize == 0)
                DisablePaging();

            // Only the panel matching the style is visible, and Refresh fills only that one.
            if (style == MxAppStoreGroupBoxStyle.List)
                this.pnlContentWrap.Visibility = Visibility.Collapsed;
            else
                this.pnlContentStack.Visibility = Visibility.Collapsed;

            // The first load starts here, so DataLoaded handlers attached before Init will see it.
            this.BeginLoadData();
        }

        public void DisablePaging()
        {
            this.grdPaging.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Also true after ShowError, which clears both panels.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                return pnlContentStack.Children.Count == 0 && pnlContentWrap.Children.Count == 0;
            }
        }

        public string Caption
        {
            get { return txtCaption.Text; }
            set { txtCaption.Text = value; }
        }

        private void BeginLoadData()
        {
            // Every navigation button shows its disabled image until Refresh decides which ones
            // apply to the new page.
            this.txtLoading.Visibility = Visibility.Visible;
            this.SetVisibility(this.imgFirst, this.imgFirstDisabled, false);
            this.SetVisibility(this.imgPrevious, this.imgPreviousDisabled, false);
            this.SetVisibility(this.imgNext, this.imgNextDisabled, false);
            this.SetVisibility(this.imgLast, this.imgLastDisabled, false);

            BackgroundUtil.Do(
                LoadData,
                Refresh,
                ShowError);
        }

        private IEnumerable LoadData()
        {
            this.pageCount = this.dataSource.GetNumberOfPages();
            // Clamping keeps the page in range if the source has shrunk: with currentPageNumber 7
            // and 5 pages, page 4 is requested.
            this.currentPageNumber = Math.Min(this.currentPageNumber, this.pageCount - 1);
            return this.dataSource.GetObjects(this.currentPageNumber);
        }

        private void Refresh(IEnumerable objects)
        {
            this.txtLoading.Visibility = Visibility.Collapsed;
            this.txtErrorMessage.Visibility = Visibility.Collapsed;

            // First and previous are enabled only past page 0, next and last only before the final
            // page; with 3 pages and page 2 showing, next and last stay disabled.
            this.SetVisibility(this.imgFirst, this.imgFirstDisabled, this.currentPageNumber > 0);
            this.SetVisibility(this.imgPrevious, this.imgPreviousDisabled, this.currentPageNumber > 0);
            this.SetVisibility(this.imgNext, this.imgNextDisabled, this.currentPageNumber < pageCount - 1);
            this.SetVisibility(this.imgLast, this.imgLastDisabled, this.currentPageNumber < pageCount - 1);

            // Both panels are cleared so no control from the previous page remains.
            this.pnlContentStack.Children.Clear();
            this.pnlContentWrap.Children.Clear();

            // Separators go only between list items: three items become item, line, item, line,
            // item.
            var first = true;
            foreach (var item in objects)
            {
                var control = this.createControl(item);

                switch (this.style)
                {
                    case MxAppStoreGroupBoxStyle.List:
                        // The separator is a light grey Border with only a 1-pixel top edge.
                        if (!first)
                            this.pnlContentStack.Children.Add(new Border() { BorderBrush = new SolidColorBrush(Color.FromRgb(233, 233, 233)), BorderThickness = new Thickness(0, 1, 0, 0) });
                        first = false;
                        this.pnlContentStack.Children.Add(control);
                        break;
                    case MxAppStoreGroupBoxStyle.Tile:
                        // Every tile is given the same fixed width before it goes into the wrap
                        // panel.
                        control.Width = this.tileWidth;
                        this.pnlContentWrap.Children.Add(control);
                        break;
                }
            }

            if (this.DataLoaded != null)
                this.DataLoaded(); 
        }

        private void ShowError(Exception ex)
        {
            // The exception is not shown and DataLoaded is not raised; the user sees one fixed
            // message in place of any content.
            this.txtLoading.Visibility = Visibility.Collapsed;

            this.pnlContentStack.Children.Clear();
            this.pnlContentWrap.Children.Clear();
            this.txtErrorMessage.Visibility = Visibility.Visible;
            this.txtErrorMessage.Text = "Unable to connect to the Zenranix AppStore.";
        }

        /// <summary>
        /// Assumes each normal image sits in a StackPanel inside a Border; any other layout makes
        /// these casts throw. The Border gets a hand cursor when enabled, and exactly one of the
        /// two images is visible.
        /// </summary>
        private void SetVisibility(Image normalImage, Image disabledImage, bool conditionForEnabled)
        {
            ((Border)((StackPanel)normalImage.Parent).Parent).Cursor = conditionForEnabled ? Cursors.Hand : Cursors.Arrow;
            normalImage.Visibility = conditionForEnabled ? Visibility.Visible : Visibility.Collapsed;
            disabledImage.Visibility = conditionForEnabled ? Visibility.Collapsed : Visibility.Visible;
        }

        private void imgFirst_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Clicks only set the target page and reload; LoadData clamps it again against a fresh
            // page count.
            currentPageNumber = 0;
            BeginLoadData();
        }

        private void imgPrevious_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Math.Max keeps the page at 0 when the first page is already showing.
            currentPageNumber = Math.Max(0, currentPageNumber - 1);
            BeginLoadData();
        }

        private void imgNext_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Capped by the page count from the last load, so the index never passes the last page
            // known then.
            currentPageNumber = Math.Min(pageCount - 1, currentPageNumber + 1);
            BeginLoadData();
        }

        private void imgLast_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Uses the page count from the last load; LoadData lowers it if the count has since
            // dropped.
            currentPageNumber = pageCount - 1;
            BeginLoadData();
        }
    }
}
