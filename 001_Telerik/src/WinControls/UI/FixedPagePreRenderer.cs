/*
 * Renders nearby off-screen PDF pages into bitmaps in the background, so they are already cached
 * before the user scrolls to them. A WinForms timer checks on the UI thread whether a new job may
 * start, picks the nearest uncached page around the visible range, and runs it on a
 * BackgroundWorker. The worker draws the page with a pre-rendering FixedPageRenderer, and on
 * completion the bitmap is cached in the viewer and the page element is refreshed. Renderers
 * register their start and end here, so the timer can hold back while foreground rendering is busy
 * or while too many background jobs are running.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Telerik.Windows.Pdf.Documents.Fixed.Model;
using Telerik.WinControls;
using Telerik.WinControls.PdfViewer;
using Telerik.WinControls.UI;

namespace Telerik.WinControls.UI
{
    internal class FixedPagePreRenderer
    {
        private Timer renderingTimer;
        private RadPdfViewerElement owner;

        /// <summary>
        /// The two lists track busy foreground and background renderers separately, each guarded by
        /// its own lock object below.
        /// </summary>
        private List<FixedPageRenderer> workingRenderers = new List<FixedPageRenderer>();
        private List<FixedPageRenderer> workingPreRenderers = new List<FixedPageRenderer>();

        /// <summary>
        /// Holds the pages whose background job has been started, keyed to that job's worker so
        /// that CancellAll can reach it.
        /// </summary>
        private Dictionary<RadFixedPage, BackgroundWorker> preRenderedPages = new Dictionary<RadFixedPage, BackgroundWorker>();

        private bool enabled = true;
        public bool Enabled
        {
            get
            {
                return this.enabled;
            }
            set
            {
                // Disabling stops the timer, so no new jobs are started; jobs already running are
                // not affected.
                if (!value)
                {
                    this.Stop();
                }

                this.enabled = value;
            }
        }

        private readonly object renderersLockObj = new object();
        private readonly object introLockObj = new object();

        public FixedPagePreRenderer(RadPdfViewerElement owner)
        {
            this.owner = owner;

            this.renderingTimer = new Timer();
            // A new background job is considered at most every 200 ms.
            this.renderingTimer.Interval = 200;
            this.renderingTimer.Tick += renderingTimer_Tick;
        }

        internal bool IsBeingRendered(RadFixedPage page)
        {
            return this.preRenderedPages.ContainsKey(page);
        }

        internal void RegisterRendererStarted(FixedPageRenderer renderer)
        {
            if (renderer.IsPreRenderer)
            {
                lock (this.introLockObj)
                {
                    this.workingPreRenderers.Add(renderer);
                }
            }
            else
            {
                lock (this.renderersLockObj)
                {
                    this.workingRenderers.Add(renderer);
                }
            }
        }

        internal void RegisterRendererFinished(FixedPageRenderer renderer)
        {
            if (renderer.IsPreRenderer)
            {
                lock (this.introLockObj)
                {
                    this.workingPreRenderers.Remove(renderer);
                }
            }
            else
            {
                lock (this.renderersLockObj)
                {
                    this.workingRenderers.Remove(renderer);
                }
            }
        }

        private void renderingTimer_Tick(object sender, EventArgs e)
        {
            // No job starts when there is no document, a foreground render is running, the
            // background limit is reached, or nothing is shown. The limit is Math.Max(1,
            // ProcessorCount - 1), e.g. 7 jobs on 8 processors and 1 job on a single processor.
            if (this.owner.Document == null || this.workingRenderers.Count > 0 ||
                this.workingPreRenderers.Count >= Math.Max(1, Environment.ProcessorCount - 1) ||
                this.owner.ViewElement.Children.Count <= 0)
            {
                return;
            }

            RadFixedPage page = this.FindPageToRender();

            if (page != null)
            {
                // This is the pixel count of the bitmap the job would create. A 612 x 792 page
                // gives 484,704 pixels at scale 1, about 12.1 million at scale 5 (allowed), and
                // about 17.4 million at scale 6 (skipped).
                if (page.ActualWidth * page.ActualHeight * this.owner.ScaleFactor * this.owner.ScaleFactor > 14400000)
                {
                    return;
                }

                BackgroundWorker worker = new BackgroundWorker();
                worker.WorkerSupportsCancellation = true;
                // The page is recorded before the worker starts, so the next tick's search treats
                // it as taken and does not start it twice.
                this.preRenderedPages.Add(page, worker);
                worker.DoWork += this.rendererWorker_DoWork;
                worker.RunWorkerCompleted += this.rendererWorker_RunWorkerCompleted;
                worker.RunWorkerAsync(page);
            }
        }

        private void rendererWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Only a successful, uncancelled result is cached and removed from preRenderedPages;
            // this handler runs on the UI thread.
            if (e.Error == null && !e.Cancelled && e.Result is KeyValuePair<RadFixedPage, Image>)
            {
                KeyValuePair<RadFixedPage, Image> result = (KeyValuePair<RadFixedPage, Image>)e.Result;
                this.owner.CachePage(result.Key, result.Value);

                // The bitmap is cached even when the page has no element at the moment; an
                // existing element is synchronized and repainted to show it.
                RadFixedPageElement pageElement = this.owner.GetElement(result.Key);
                if (pageElement != null)
                {
                    pageElement.Synchronize();
                    pageElement.Invalidate();
                }

                this.preRenderedPages.Remove(result.Key);
            }
        }

        private void rendererWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            RadFixedPage page = e.Argument as RadFixedPage;
            // This runs on the worker thread, so the page content is loaded here rather than on
            // the UI thread.
            page.InternalRadFixedPage.LoadContent();

            // The bitmap is sized to the page at the current zoom, and the graphics scale below
            // lets the renderer draw in unscaled page units.
            Image bitmapPage = new Bitmap((int)(page.ActualWidth * this.owner.ScaleFactor), (int)(page.ActualHeight * this.owner.ScaleFactor));

            using (Graphics gr = Graphics.FromImage(bitmapPage))
            {
                gr.ScaleTransform(this.owner.ScaleFactor, this.owner.ScaleFactor);
                // The worker is passed so that CancelAsync stops drawing at the next content
                // element.
                FixedPageRenderer renderer = new FixedPageRenderer(this.owner, true, sender as BackgroundWorker);
                renderer.DrawPage(page.InternalRadFixedPage.Content, gr, page.InternalRadFixedPage.TransformMatrix);
            }

            e.Result = new KeyValuePair<RadFixedPage, Image>(page, bitmapPage);
        }

        /// <summary>
        /// Finds the page to render.
        /// </summary>
        /// <returns>Returns null if no has such page.</returns>
        private RadFixedPage FindPageToRender()
        {
            // The visible range is the lowest and highest PageNo among the page elements currently
            // shown.
            int firsPageNo = Int32.MaxValue;
            int lastPageNo = 0;
            foreach (RadElement element in this.owner.ViewElement.Children)
            {
                if (element is RadFixedPageElement)
                {
                    RadFixedPageElement visual = element as RadFixedPageElement;
                    firsPageNo = System.Math.Min(firsPageNo, visual.Page.PageNo);
                    lastPageNo = System.Math.Max(lastPageNo, visual.Page.PageNo);
                }
            }

            // Only as many pages are looked at as the cache has room for beyond the shown ones; if
            // needed is zero or less, null is returned at once.
            int needed = this.owner.GetCacheCapacity() - this.owner.ViewElement.Children.Count;

            // Alternates forwards and backwards from the visible range, so the nearest pages come
            // first; step moves one page outwards each round, and i counts the pages looked at.
            for (int i = 0, step = 0; i < needed; step++)
            {
                RadFixedPage desiredPage = null;
                bool outOfScope = false;

                // Pages is zero based and PageNo looks one based, so lastPageNo is the index of
                // the page right after the last visible one.
                if (this.owner.Document.Pages.Count > lastPageNo + step)
                {
                    if (!this.preRenderedPages.ContainsKey(this.owner.Document.Pages[lastPageNo + step]) &&
                        !this.owner.IsPageCached(this.owner.Document.Pages[lastPageNo + step]))
                    {
                        desiredPage = this.owner.Document.Pages[lastPageNo + step];
                    }
                    i++;
                    outOfScope = true;
                    if (desiredPage != null)
                    {
                        return desiredPage;
                    }
                }

                // With visible pages 3 to 5, step 0 checks Pages[5] and Pages[1], and step 1
                // checks Pages[6] and Pages[0]. After that, only forward indexes remain.
                if (firsPageNo - 2 - step >= 0)
                {
                    if (!this.preRenderedPages.ContainsKey(this.owner.Document.Pages[firsPageNo - 2 - step]) &&
                        !this.owner.IsPageCached(this.owner.Document.Pages[firsPageNo - 2 - step]))
                    {
                        desiredPage = this.owner.Document.Pages[firsPageNo - 2 - step];
                    }
                    i++;
                    outOfScope = true;
                    if (desiredPage != null)
                    {
                        return desiredPage;
                    }
                }

                // When neither direction has an index left in range, there is nothing more to
                // render.
                if (!outOfScope)//we are out of scope
                {
                    return null;
                }
            }

            return null;
        }

        internal void Start()
        {
            if (!this.Enabled)
            {
                return;
            }
            this.renderingTimer.Start();
        }

        internal void Stop()
        {
            this.renderingTimer.Stop();
        }

        /// <summary>
        /// Each worker is asked to cancel and has both handlers removed, so a job that still
        /// finishes will not cache its bitmap. The map is then cleared so the pages can be chosen
        /// again.
        /// </summary>
        internal void CancellAll()
        {
            foreach (KeyValuePair<RadFixedPage, BackgroundWorker> preRendered in this.preRenderedPages)
            {
                preRendered.Value.CancelAsync();
                preRendered.Value.RunWorkerCompleted -= this.rendererWorker_RunWorkerCompleted;
                preRendered.Value.DoWork -= this.rendererWorker_DoWork;
            }

            this.preRenderedPages.Clear();
        }
    }
}
