using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using QuickPDFAX0714;

namespace WelsaRel {
   public class PDFDocument : Form {
      string LogPrefix {
         get {
            return "PFF.PDFDocument " ;
         }
      }

      private const int DRAG_HANDLE_SIZE = 7;

      PDFLibrary qp = new PDFLibrary();
      public string strPDFPath;
      public ControlsAggregator ca = new ControlsAggregator();
      readonly string qpKey = "YOUR-QUICKPDF-LICENSE-KEY";
      int mouseX, mouseY;
      public int initialXOffset = 0;
      public int initialYOffset = 0;
      bool bMovingControl = false;
      bool bAddingControl = false;
      int minHeight = 20, minWidth = 20;
      int minBotomLineLength = 40;
      int maxBotomLineBasedControlHeight = 100;
      int minBotomLineBasedControlHeight = 4;
      int defaultBottomLineBasedControlHeight = 36;
      int maxCheckBoxHeight = 36, maxCheckBoxWidth = 36;
      Brush transparentBrush = new SolidBrush(Color.FromArgb(40, 0, 0, 255));
      Rectangle currentSuggestedRect;
      Direction direction;
      Point newLocation;
      Size newSize;
      Control selectedControl;
      System.Drawing.Image[] imageCache = null;
      byte[][] quickPDFImagesCache = null;
#if DEBUG
      public Main main = null;
#else
      private Main main = null;
#endif
      ContextMenuStrip contextMenu = null;
      bool bMouseInsideControl = false;
      Bitmap globalBitmap = null;
      public float[] PagesDefaultFontSize = null;
      bool bAutoDetectingControls = false;
      bool bLockedAllFields = false;
      bool bPageLoading = false;
      Image imageRendered = null;
      bool bStopRendering = false;

      int maxHeight = 0;
      int maxWidth = 0;

      public enum EditMode {
         TemplateEdit = 0,
         FillForm = 1,
      }

      public enum ControlTypes {
         TextBox,
         CheckBox,
         Unknown,
      }

      private enum Direction {
         NW,
         N,
         NE,
         W,
         E,
         SW,
         S,
         SE,
         None,
      }

      public bool LockedAllFields {
         set {
            LogSys.LogInfo(LogPrefix + "LockedAllFields.Set(" + value.ToString() + ")");
            bLockedAllFields = value;
            pbPDFImage.Invalidate();
         }
         get {
            return bLockedAllFields;
         }
      }

      public PDFDocument(Main main, string strPDFPath) {
         LogSys.LogInfo(LogPrefix + "Main(" + strPDFPath + ") start");
         InitializeComponent();

         this.main = main;
         this.strPDFPath = strPDFPath;

         ReadPDF();

         LogSys.LogInfo(LogPrefix + "Main() end");
      }

      public Control SelectedControl {
         set {
            if(value != null)
               LogSys.LogInfo(LogPrefix + "SelectedControl.Set(" + value.ToString() + ")");
            else
               LogSys.LogInfo(LogPrefix + "SelectedControl.Set(null)");

            selectedControl = value;
            pbPDFImage.Invalidate();

            if(!bAutoDetectingControls)
               main.ChangeControlDependentButtonsState(PDFSelectedControl);
         }

         get {
            return selectedControl;
         }
      }

      public IPDFControlInterface PDFSelectedControl {
         set {
            SelectedControl = (Control)value;
         }

         get {
            return (IPDFControlInterface)selectedControl;
         }
      }

      public int CurrentPage {
         set {
            LogSys.LogInfo(LogPrefix + "CurrentPage.Set(" + value.ToString() + ")");
            main.lbPages.Items[value - 1].Selected = true;
         }

         get {
            LogSys.LogInfo(LogPrefix + "CurrentPage.Get()");
            if(main.lbPages.Items.Count == 0)
               return -1;

            if(main.lbPages.SelectedIndices.Count == 0) {
               main.lbPages.Items[0].Selected = true;
            }

            return main.lbPages.SelectedIndices[0] + 1;
         }
      }

      public int PageCount {
         get {
            return main.lbPages.Items.Count;
         }
      }

      public bool DocumentWasModified { get => documentWasModified; set => documentWasModified = value; }
      bool documentWasModified = false;

      public string FileName {
         get {
            return Path.GetFileName(strPDFPath);
         }
      }

      public void NextPage() {
         LogSys.LogInfo(LogPrefix + "NextPage(" + CurrentPage.ToString() + ") start");
         if(PageCount > 0 && CurrentPage < PageCount) {
            CurrentPage++;
         }
         LogSys.LogInfo(LogPrefix + "NextPage() end");
      }

      public void PreviousePage() {
         LogSys.LogInfo(LogPrefix + "PreviousePage(" + CurrentPage.ToString() + ") start");
         if(PageCount > 0 && CurrentPage > 1) {
            CurrentPage--;
         }
         LogSys.LogInfo(LogPrefix + "PreviousePage() end");
      }

      private void ReadPDF() {
         LogSys.LogInfo(LogPrefix + "ReadPDF() start");

         try {
            try {
               int hr;
               LogSys.LogInfo(LogPrefix + "Unlocking key...");
               hr = qp.UnlockKey(qpKey);
               LogSys.LogInfo(LogPrefix + "OK (" + hr + ")");

               LogSys.LogInfo(LogPrefix + "Loading from file...");
               hr = qp.LoadFromFile(strPDFPath);
               LogSys.LogInfo(LogPrefix + "OK (" + hr + ")");

               LogSys.LogInfo(LogPrefix + "LoadPagesDefaultFonts...");
               PagesDefaultFontSize = ca.LoadPagesDefaultFonts(qp);
               LogSys.LogInfo(LogPrefix + "OK");

               LogSys.LogInfo(LogPrefix + "LoadControls...");
               bool bHasControls = ca.LoadControls(qp, this);
               LogSys.LogInfo(LogPrefix + "OK, HasControls = " + bHasControls.ToString());

               LogSys.LogInfo(LogPrefix + "Removing text layer from file if needed...");
               if(bHasControls) {
                  int pageCount = qp.PageCount();
                  for(int i = 1; i <= pageCount; i++) {
                     hr = qp.SelectPage(i);

                     hr = qp.LayerCount();
                     if(hr == 2) {              // If there are 2 layers then the first layer is for rendering the
                        hr = qp.SelectLayer(2); // text and the second layer is for changing the content of the text
                        hr = qp.DeleteLayer();
                     }
                  }
               }

               FillListOfPages();

               imageCache = new System.Drawing.Image[PageCount];
               quickPDFImagesCache = new byte[PageCount][];
               CurrentPage = 1;
               RenderPage(1);
               AddControl();
               bPageLoading = true;
               DocumentWasModified = false;
            }
            catch(Exception ex) {
               LogSys.LogException("ReadPDF", ex);
               MessageBox.Show(this, ex.ToString());
            }
         }
         catch(Exception ex) {
            LogSys.LogException("ReadPDFExternal", ex);
            MessageBox.Show(this, ex.ToString());
         }

         LogSys.LogInfo(LogPrefix + "ReadPDF() end");
      }


      // New PDF save routine.
      public void SavePDFNew(string FileName) {
         Cursor cursor = main.Cursor;
         main.Cursor = Cursors.WaitCursor;
         DateTime dateStart1 = DateTime.Now;

         DateTime dateStart2 = DateTime.Now;

         this.Refresh();
         
         try {
            LogSys.LogInfo("SavePDFNew(" + FileName + ") start");

            // Stop rendering pages because we don’t need to do that anymore.
            bStopRendering = true;

            int ret = 0;
            // Pages not rendered yet come from the opened document, before the new one replaces it.
            for(int i = 1; i <= PageCount; i++) {
               // Render pages
               if(imageCache != null && imageCache[i - 1] == null) {
                  quickPDFImagesCache[i - 1] = qp.RenderPageToVariant(150, i, 5);
                  lock(imageCache) {
                     imageCache[i - 1] = Image.FromStream(new MemoryStream(quickPDFImagesCache[i - 1]));
                  }
               }
            }
            int doc = qp.NewDocument(); // Create new document.

            TimeSpan ts1 = dateStart1.Subtract(DateTime.Now).Duration();
            Debug.WriteLine("NewDocument - " + ts1.ToString());

            dateStart1 = DateTime.Now;

            ret = qp.SetOrigin(1);
            ret = qp.SetMeasurementUnits(2);
            ret = qp.SetPageSize("A4");

            ret = qp.NewPages(PageCount - 1);

            TimeSpan ts15 = dateStart1.Subtract(DateTime.Now).Duration();
            Debug.WriteLine("NewPages - " + ts15.ToString());

            dateStart1 = DateTime.Now;

            for(int i = 1; i <= PageCount; i++) {
               qp.SelectPage(i);
               ret = qp.AddImageFromVariant(quickPDFImagesCache[i - 1], 0);
               ret = qp.SelectImage(ret);
               qp.DrawImage(0, 0, qp.PageWidth(), qp.PageHeight());

               TimeSpan ts = dateStart1.Subtract(DateTime.Now).Duration();
               Debug.WriteLine("Page " + i.ToString() + " - " + ts.ToString());

               dateStart1 = DateTime.Now;
            }

            for(int pageNumber = 1; pageNumber <= PageCount; pageNumber++) {
               IEnumerable<IPDFControlInterface> pageControls = ca.PageControlList(pageNumber);

               if(pageControls.Count() == 0)
                  continue;

               qp.SelectPage(pageNumber);
               qp.SelectLayer(qp.NewLayer());

               foreach(IPDFControlInterface ctrl in pageControls) {
                  double x = ctrl.NonScaledPos.X / 150.0;
                  double y = ctrl.NonScaledPos.Y / 150.0;
                  double height = ctrl.NonScaledSize.Height / 150.0;
                  double width = ctrl.NonScaledSize.Width / 150.0;

                  if(ctrl is PDFTextBox) {
                     PDFTextBox txtCtrl = ctrl as PDFTextBox;
                        if(txtCtrl.Text == "")
                           continue;

                        int hAlign = 0;
                        switch(txtCtrl.SelectionAlignment) {
                           case HorizontalAlignment.Left:
                              hAlign = 0;
                              break;
                           case HorizontalAlignment.Center:
                              hAlign = 1;
                              break;
                           case HorizontalAlignment.Right:
                              hAlign = 2;
                              break;
                        }
                        qp.SetTextAlign(hAlign);

                        int vAlign = 0;
                        switch (txtCtrl.vAlignment) {
                           case PDFTextBox.VerticalAlignment.Top:
                              vAlign = 1;
                              break;
                           case PDFTextBox.VerticalAlignment.Center:
                              vAlign = 0;
                              break;
                           case PDFTextBox.VerticalAlignment.Bottom:
                              vAlign = 2;
                              break;
                        }

                        string text = (ctrl as PDFTextBox).Text.Replace("\n", "\r\n");
                     ret = qp.DrawTextBox(
                        x, y,
                        width, height,
                        text,
                        vAlign
                     );
                  } else {
                     Control c = ctrl as Control;
                     Bitmap b = new Bitmap(c.Width, c.Height);
                     MemoryStream ms = new MemoryStream();
                     c.DrawToBitmap(b, new Rectangle(0, 0, c.Width, c.Height));
                     b.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                     ret = qp.AddImageFromVariant(ms.GetBuffer(), 0);
                     ret = qp.SelectImage(ret);
                     ret = qp.DrawImage(x, y, width, height);

                     ms.Dispose();
                     b.Dispose();
                  }
               }
            }

            qp.SetCustomInformation(
               "WelsaRel",
               ca.BuildXMLTemplate(PagesDefaultFontSize)
            );
            TimeSpan ts2 = dateStart1.Subtract(DateTime.Now).Duration();
            Debug.WriteLine("SetCustomInformation - " + ts2.ToString());

            dateStart1 = DateTime.Now;
            ret = qp.SaveToFile(FileName);

            TimeSpan ts3 = dateStart1.Subtract(DateTime.Now).Duration();
            Debug.WriteLine("Save to file - " + ts3.ToString());

            TimeSpan ts4 = dateStart2.Subtract(DateTime.Now).Duration();
            Debug.WriteLine("Total time - " + ts4.ToString());
            DocumentWasModified = false;
            LogSys.LogInfo("SavePDFNew() end");
         }
         catch(Exception ex) {
            LogSys.LogException(ex);
            MessageBox.Show(this, ex.ToString());
         }

         main.Cursor = cursor;
      }

      // Old PDF save routine.
      public void SavePDFOld(string FileName) {
         LogSys.LogInfo(LogPrefix + "SavePDF(" + FileName + ") start");

         try {
            try {
               LogSys.LogInfo(LogPrefix + "SetCustomInformation...");
               qp.SetCustomInformation(
                  "WelsaRel",
                  ca.BuildXMLTemplate(PagesDefaultFontSize)
               );
               LogSys.LogInfo(LogPrefix + "OK");

               LogSys.LogInfo(LogPrefix + "SaveToFile...");
               qp.SaveToFile(FileName);
               LogSys.LogInfo(LogPrefix + "OK");

               strPDFPath = FileName;
               DocumentWasModified = false;
            }
            catch(Exception ex) {
               LogSys.LogException("SavePDF", ex);
               MessageBox.Show(this, ex.ToString());
            }
         }
         catch(Exception ex) {
            LogSys.LogException("SavePDF", ex);
            MessageBox.Show(this, ex.ToString());
         }

         LogSys.LogInfo(LogPrefix + "SavePDF() end");
      }

      private void backgroundWorkerPageRenderThread_DoWork(object sender, DoWorkEventArgs e) {
         LogSys.LogInfo(LogPrefix + "backgroundWorkerPageRenderThread_DoWork() start");

         int page = 1;
         PDFLibrary pdf = e.Argument as PDFLibrary;
         byte[] image = pdf.RenderPageToVariant(150, page, 5);
         imageRendered = System.Drawing.Image.FromStream(new MemoryStream(image));

         LogSys.LogInfo(LogPrefix + "backgroundWorkerPageRenderThread_DoWork() end");
      }

      private void backgroundWorkerPageRenderThread_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) {
         LogSys.LogInfo(LogPrefix + "backgroundWorkerPageRenderThread_RunWorkerCompleted() start");
         bPageLoading = false;

         LogSys.LogInfo(LogPrefix + "backgroundWorkerPageRenderThread_RunWorkerCompleted() end");
      }

      // This method renders all pages of the PDF document and caches them. It is public so
      // it can be called on a separate thread when a PDF document is first loaded for viewing.
      public void RenderAllPagesThreadFunc() {
         LogSys.LogInfo(LogPrefix + "RenderAllPagesThreadFunc() start");

         bStopRendering = false;
         for(int page = 1; page <= PageCount; page++) {
            if(imageCache != null && imageCache[page - 1] == null) {
               byte[] image = qp.RenderPageToVariant(150, page, 5);
               // Stops the thread when rendering is no longer needed.
               if(bStopRendering)
                  return;
               lock(imageCache) {
                  quickPDFImagesCache[page - 1] = image;
                  imageCache[page - 1] = System.Drawing.Image.FromStream(new MemoryStream(image));
               }
            }
         }
 
         LogSys.LogInfo(LogPrefix + "RenderAllPagesThreadFunc() end");
      }

      public void RenderPage(int pageNumber, bool bShowFormControls, bool bPreview) {
         LogSys.LogInfo(LogPrefix + "RenderPage(" + pageNumber.ToString() + ", " + bShowFormControls.ToString() + ", " + bPreview.ToString() + ") start");

         if(imageCache != null && imageCache[pageNumber - 1] != null) {
            LogSys.LogInfo(LogPrefix + "Image found in cache!");
            pbPDFImage.Image = imageCache[pageNumber - 1];
         } else {
            LogSys.LogInfo(LogPrefix + "Image not found in cache!");
            Cursor cursor = main.Cursor;
            main.Cursor = Cursors.WaitCursor;
            quickPDFImagesCache[pageNumber - 1] = qp.RenderPageToVariant(150, pageNumber, 5);
            pbPDFImage.Image = Image.FromStream(new MemoryStream(quickPDFImagesCache[pageNumber - 1]));
            imageCache[pageNumber - 1] = pbPDFImage.Image;
            main.Cursor = cursor;
         }

         if(globalBitmap != null)
            globalBitmap.Dispose();
         globalBitmap = new Bitmap(
            pbPDFImage.Image
         );

         pbPDFImage.ClientSize = pbPDFImage.Image.Size;

         SizeF ratio = new SizeF(0, 0);
         CalculateRatios(ref ratio);

         pbPDFImage.Controls.Clear();
         pbPDFImage.Scale(ratio);

         foreach(IPDFControlInterface control in ca.listControls) {
            ScaleControl(control, ratio);
         }

         if(bShowFormControls) {
            IEnumerable<IPDFControlInterface> controls = ca.PageControlList(pageNumber);
            foreach(IPDFControlInterface control in controls) {
               TemplateEvents(control as Control);
               pbPDFImage.Controls.Add(control as Control);

               if(bPreview)
                  control.SetPreviewView();
               else
                  control.SetEditView();
            }
         }

         SetCorrectTabOrder();
         SelectFirstControl();
         
         pbPDFImage.Invalidate();

         LogSys.LogInfo(LogPrefix + "RenderPage() end");
      }      

      private void CalculateRatios(ref SizeF ratio) {
         LogSys.LogInfo(LogPrefix + "CalculateRatios(" + main.ZoomText + ") start");
         switch(main.ZoomText) {
            case "150%":
               ratio = GetRatio(150, pbPDFImage.Image.Size, pbPDFImage.ClientSize);
               break;
            case "100%":
               ratio = GetRatio(100, pbPDFImage.Image.Size, pbPDFImage.ClientSize);
               break;
            case "80%":
               ratio = GetRatio(80, pbPDFImage.Image.Size, pbPDFImage.ClientSize);
               break;
            case "50%":
               ratio = GetRatio(50, pbPDFImage.Image.Size, pbPDFImage.ClientSize);
               break;
            case "Fit Height":
               ratio = GetRatio(
                  pnlPage.Height * 100 / pbPDFImage.Image.Size.Height,
                  pbPDFImage.Image.Size,
                  pbPDFImage.ClientSize
               );
               break;
            case "Fit Width":
               ratio = GetRatio(
                  pnlPage.Width * 100 / pbPDFImage.Image.Size.Width,
                  pbPDFImage.Image.Size,
                  pbPDFImage.ClientSize
               );
               break;
         }
         LogSys.LogInfo(LogPrefix + "Resulting ratio is " + ratio.ToString());
         LogSys.LogInfo(LogPrefix + "CalculateRatios() end");
      }

      public SizeF GetRatio(int percent, Size fullSize, Size curSize) {
         LogSys.LogInfo(LogPrefix + "GetRatio(" + percent.ToString() + ", " + fullSize.ToString() + ", " + curSize.ToString() + ") start");
         SizeF ratio = new SizeF(1, 1);
         float width = fullSize.Width * percent / 100;
         ratio.Width = ratio.Height = width / curSize.Width;
         LogSys.LogInfo(LogPrefix + "GetRatio(" + ratio.ToString() + ") end");
         return ratio;
      }

      public void RenderPage(int pageNumber) {
         RenderPage(pageNumber, true, false);
      }

      public void RenderPage(int pageNumber, bool bPreview) {
         RenderPage(pageNumber, true, bPreview);
      }

      private void FillListOfPages() {
         LogSys.LogInfo(LogPrefix + "FillListOfPages() start");

         try {
            main.lbPages.Items.Clear();
            if(qp == null)
               return;

            int pageCount = qp.PageCount();
            LogSys.LogInfo(LogPrefix + "Page count is " + pageCount.ToString());

            for(int i = 0; i < pageCount; i++) {
               ListViewItem lsi = new ListViewItem();
               lsi.ImageIndex = 0;
               lsi.SubItems.Add("Page " + (i + 1).ToString());
               main.lbPages.Items.Add(lsi);
               main.lbPages.Items[i].ImageIndex = 0;
            }
         }
         catch(Exception ex) {
            MessageBox.Show(this, ex.ToString());
            LogSys.LogException("FillListOfPages", ex);
         }

         LogSys.LogInfo(LogPrefix + "FillListOfPages() end");
      }

      public void PDFDocument_Load(object sender, EventArgs e) {
         LogSys.LogInfo(LogPrefix + "PDFDocument_Load() start");

         Visible = false;
         DocumentWasModified = false;
         Visible = true;

         timerResizeHandles.Start();

         contextMenu = new ContextMenuStrip();
         contextMenu.ShowImageMargin = false;
         contextMenu.ShowItemToolTips = false;

         LogSys.LogInfo(LogPrefix + "PDFDocument_Load() end");
      }

      void control_MouseEnter(object sender, EventArgs e) {
         LogSys.LogInfo(LogPrefix + "control_MouseEnter() start");
         timerResizeHandles.Stop();
         bMouseInsideControl = true;
         LogSys.LogInfo(LogPrefix + "control_MouseEnter() end");
      }

      void control_MouseLeave(object sender, EventArgs e) {
         LogSys.LogInfo(LogPrefix + "control_MouseLeave() start");
         timerResizeHandles.Start();
         bMouseInsideControl = false;
         LogSys.LogInfo(LogPrefix + "control_MouseLeave() end");
      }

      void checkBox_MouseClick(object sender, EventArgs e) {
         if(timerCheckBoxClick.Enabled)
            return;

         LogSys.LogInfo(LogPrefix + "checkBox_MouseClick() start");
         timerCheckBoxClick.Start();
         SelectedControl = sender as Control;

         bMovingControl = false;

         DocumentWasModified = true;

         (sender as PDFCheckBox).Checked = !(sender as PDFCheckBox).Checked;

         SelectedControl.Invalidate();
         SetCorrectTabOrder();

         LogSys.LogInfo(LogPrefix + "checkBox_MouseClick() end");
      }

      void textBox_MouseClick(object sender, EventArgs e) {
         LogSys.LogInfo(LogPrefix + "textBox_MouseClick() start");
         SelectedControl = sender as Control;
         bMovingControl = false;
         SetCorrectTabOrder();

         LogSys.LogInfo(LogPrefix + "textBox_MouseClick() end");
      }

      void control_MouseDown(object sender, MouseEventArgs e) {
         LogSys.LogInfo(LogPrefix + "control_MouseDown(Left button) start");
         if(e.Button == MouseButtons.Left) {
            LogSys.LogInfo(LogPrefix + "Left button");
            SelectedControl = sender as Control;
            SelectedControl.BringToFront();
            pbPDFImage.Invalidate();

            mouseX = (-e.X - SystemInformation.Border3DSize.Width);
            mouseY = (-e.Y - SystemInformation.Border3DSize.Width);
         } else if(e.Button == MouseButtons.Right) {
            LogSys.LogInfo(LogPrefix + "Right button");
            DisplayRightClickMenu(sender as Control, e);
         }

         LogSys.LogInfo(LogPrefix + "control_MouseDown() end");
      }

      public void DeleteControl(IPDFControlInterface ctrl) {
         LogSys.LogInfo(LogPrefix + "DeleteControl(" + ctrl.ToString() + ") start");

         pbPDFImage.Controls.Remove(ctrl as Control);
         ca.listControls.Remove(ctrl);

         DocumentWasModified = true;

         if(SelectedControl != null) {
            InvalidatePDFImageRect(SelectedControl.Location, SelectedControl.Size, true);
            SelectedControl = null;
         }
         SetCorrectTabOrder();
         SelectFirstControl();
         pbPDFImage.Invalidate();
         main.ChangeControlDependentButtonsState(PDFSelectedControl);

         LogSys.LogInfo(LogPrefix + "DeleteControl() end");
      }

      void control_MouseMove(object sender, MouseEventArgs e) {
         if(e.Button == MouseButtons.Left && bMovingControl) {
            Control c = sender as Control;

            if((c as IPDFControlInterface).Locked || LockedAllFields) {
               return;
            }

            currentSuggestedRect = Rectangle.Empty;

            DocumentWasModified = true;

            Point newPos = pbPDFImage.PointToClient(MousePosition);
            newPos.Offset(mouseX, mouseY);

            InvalidatePDFImageRect(c.Location, c.Size, true);
            c.Location = newPos;

            UpdateNonScaledInfo(c as IPDFControlInterface);

            Rectangle rect = new Rectangle(SelectedControl.Location, SelectedControl.Size);

            IEnumerable<IPDFControlInterface> controls = ca.PageControlList(CurrentPage);
            foreach(Control control in controls) {
               if(control == SelectedControl)
                  continue;

               Rectangle r = new Rectangle(control.Location, control.Size);
               if(r.IntersectsWith(rect)) {
                  control.Update();
               }
            }

            SelectedControl.Update();

            pbPDFImage.Update();
         } else if(e.Button == MouseButtons.Left) {
            bMovingControl = true;
         } else {
            bMovingControl = false;
         }
      }

      void control_MouseUp(object sender, MouseEventArgs e) {
         LogSys.LogInfo(LogPrefix + "control_MouseUp() start");
         if(e.Button == MouseButtons.Left) {
            LogSys.LogInfo(LogPrefix + "Left button is up");

            Control c = sender as Control;
            bMovingControl = false;
            Cursor.Clip = Rectangle.Empty;

            SetCorrectTabOrder();
            SelectedControl = c;
            main.ChangeControlDependentButtonsState(PDFSelectedControl);

            if(c is PDFCheckBox) {
               checkBox_MouseClick(c, null);
            }
         }
         LogSys.LogInfo(LogPrefix + "control_MouseUp() end");
      }

      private void timerCheckBoxClick_Tick(object sender, EventArgs e) {
         timerCheckBoxClick.Stop();
      }

      void DrawControlBorder(Graphics g, object sender) {
         LogSys.LogInfo(LogPrefix + "DrawControlBorder() start");
         Control c = sender as Control;
         if(c == null)
            return;
         Rectangle rcSmall = new Rectangle(
            new Point(c.Location.X - 3, c.Location.Y - 3),
            new Size(c.Size.Width + 7, c.Size.Height + 7)
         );
         ControlPaint.DrawBorder(g, rcSmall, Color.Gray, ButtonBorderStyle.Dotted);

         if(!LockedAllFields) {
            Rectangle rectTopLeft = new Rectangle(
               new Point(c.Location.X - DRAG_HANDLE_SIZE, c.Location.Y - DRAG_HANDLE_SIZE),
               new Size(DRAG_HANDLE_SIZE, DRAG_HANDLE_SIZE)
            );
            Rectangle rectTopMid = new Rectangle(
               new Point(c.Location.X + c.Width / 2 - DRAG_HANDLE_SIZE / 2, c.Location.Y - DRAG_HANDLE_SIZE),
               new Size(DRAG_HANDLE_SIZE, DRAG_HANDLE_SIZE)
            );
            Rectangle rectTopRight = new Rectangle(
               new Point(c.Location.X + c.Width, c.Location.Y - DRAG_HANDLE_SIZE),
               new Size(DRAG_HANDLE_SIZE, DRAG_HANDLE_SIZE)
            );
            Rectangle rectMidLeft = new Rectangle(
               new Point(c.Location.X - DRAG_HANDLE_SIZE, c.Location.Y + c.Height / 2 - DRAG_HANDLE_SIZE / 2),
               new Size(DRAG_HANDLE_SIZE, DRAG_HANDLE_SIZE)
            );
            Rectangle rectMidRight = new Rectangle(
               new Point(c.Location.X + c.Width, c.Location.Y + c.Height / 2 - DRAG_HANDLE_SIZE / 2),
               new Size(DRAG_HANDLE_SIZE, DRAG_HANDLE_SIZE)
            );
            Rectangle rectBottomLeft = new Rectangle(
               new Point(c.Location.X - DRAG_HANDLE_SIZE, c.Location.Y + c.Height),
               new Size(DRAG_HANDLE_SIZE, DRAG_HANDLE_SIZE)
            );
            Rectangle rectBottomMid = new Rectangle(
               new Point(c.Location.X + c.Width / 2 - DRAG_HANDLE_SIZE / 2, c.Location.Y + c.Height),
               new Size(DRAG_HANDLE_SIZE, DRAG_HANDLE_SIZE)
            );
            Rectangle rectBottomRight = new Rectangle(
               new Point(c.Location.X + c.Width, c.Location.Y + c.Height),
               new Size(DRAG_HANDLE_SIZE, DRAG_HANDLE_SIZE)
            );

            ControlPaint.DrawGrabHandle(g, rectTopLeft, true, true);
            ControlPaint.DrawGrabHandle(g, rectTopMid, true, true);
            ControlPaint.DrawGrabHandle(g, rectTopRight, true, true);
            ControlPaint.DrawGrabHandle(g, rectMidLeft, true, true);
            ControlPaint.DrawGrabHandle(g, rectMidRight, true, true);
            ControlPaint.DrawGrabHandle(g, rectBottomLeft, true, true);
            ControlPaint.DrawGrabHandle(g, rectBottomMid, true, true);
            ControlPaint.DrawGrabHandle(g, rectBottomRight, true, true);
         }
         LogSys.LogInfo(LogPrefix + "DrawControlBorder() end");
      }

      void pbPDFImage_MouseMove(object sender, MouseEventArgs e) {
         if(SelectedControl != null && e.Button == MouseButtons.Left) {
            if(PDFSelectedControl.Locked || LockedAllFields) {
               return;
            }

            timerResizeHandles.Stop();

            if(SelectedControl.Height < minHeight) {
               SelectedControl.Height = minHeight;
               direction = Direction.None;
               Cursor = Cursors.Default;
            } else if(SelectedControl.Width < minWidth) {
               SelectedControl.Width = minWidth;
               direction = Direction.None;
               Cursor = Cursors.Default;
            } else {
               Point cur = pbPDFImage.PointToClient(MousePosition);

               if(direction == Direction.NW) {
                  newLocation = new Point(cur.X, cur.Y);
                  newSize = new Size(SelectedControl.Size.Width - (newLocation.X - SelectedControl.Location.X), SelectedControl.Size.Height - (newLocation.Y - SelectedControl.Location.Y));

                  SelectedControl.Location = newLocation;
                  PDFSelectedControl.Size = newSize;
               } else if(direction == Direction.SE) {
                  newLocation = new Point(cur.X, cur.Y);
                  newSize = new Size(SelectedControl.Size.Width + (newLocation.X - SelectedControl.Size.Width - SelectedControl.Location.X), SelectedControl.Height + (newLocation.Y - SelectedControl.Height - SelectedControl.Location.Y));

                  PDFSelectedControl.Size = newSize;
               } else if(direction == Direction.N) {
                  newLocation = new Point(SelectedControl.Location.X, cur.Y);
                  newSize = new Size(SelectedControl.Width, SelectedControl.Height - (cur.Y - SelectedControl.Location.Y));

                  SelectedControl.Location = newLocation;
                  PDFSelectedControl.Size = newSize;
               } else if(direction == Direction.S) {
                  newLocation = new Point(cur.X, cur.Y);
                  newSize = new Size(SelectedControl.Width, cur.Y - SelectedControl.Location.Y);

                  PDFSelectedControl.Size = newSize;
               } else if(direction == Direction.W) {
                  newLocation = new Point(cur.X, SelectedControl.Location.Y);
                  newSize = new Size(SelectedControl.Width - (cur.X - SelectedControl.Location.X), SelectedControl.Height);

                  SelectedControl.Location = newLocation;
                  PDFSelectedControl.Size = newSize;
               } else if(direction == Direction.E) {
                  newLocation = new Point(cur.X, cur.Y);
                  newSize = new Size(cur.X - SelectedControl.Location.X, SelectedControl.Height);

                  PDFSelectedControl.Size = newSize;
               } else if(direction == Direction.SW) {
                  newLocation = new Point(cur.X, SelectedControl.Location.Y);
                  newSize = new Size(SelectedControl.Width - (cur.X - SelectedControl.Location.X), cur.Y - SelectedControl.Location.Y);

                  SelectedControl.Location = newLocation;
                  PDFSelectedControl.Size = newSize;
               } else if(direction == Direction.NE) {
                  newLocation = new Point(SelectedControl.Location.X, cur.Y);
                  newSize = new Size(cur.X - SelectedControl.Location.X, SelectedControl.Height - (cur.Y - SelectedControl.Location.Y));
                  SelectedControl.Location = newLocation;
                  PDFSelectedControl.Size = newSize;
               }

               DocumentWasModified = true;

               if(SelectedControl is PDFTextBox) {
                  (SelectedControl as PDFTextBox).UpdateFontSize();
               }
            }

            UpdateNonScaledInfo(PDFSelectedControl);

            pbPDFImage.Invalidate();

         }
      }
      void TemplateEvents(Control control) {
         LogSys.LogInfo(LogPrefix + "TemplateEvents() start");

         // Each page render comes here again, so the handlers are taken off before they are added.
         control.MouseEnter -= new EventHandler(control_MouseEnter);
         control.MouseLeave -= new EventHandler(control_MouseLeave);
         control.MouseDown -= new MouseEventHandler(control_MouseDown);
         control.MouseMove -= new MouseEventHandler(control_MouseMove);
         control.MouseUp -= new MouseEventHandler(control_MouseUp);
         control.MouseEnter += new EventHandler(control_MouseEnter);
         control.MouseLeave += new EventHandler(control_MouseLeave);
         control.MouseDown += new MouseEventHandler(control_MouseDown);
         control.MouseMove += new MouseEventHandler(control_MouseMove);
         control.MouseUp += new MouseEventHandler(control_MouseUp);

         if(control is PDFCheckBox) {
            control.Click -= new EventHandler(checkBox_MouseClick);
         } else {
            control.Click -= new EventHandler(textBox_MouseClick);
         }

         LogSys.LogInfo(LogPrefix + "TemplateEvents() end");
      }

      private void ScaleControl(IPDFControlInterface control, SizeF ratio) {
         LogSys.LogInfo(LogPrefix + "ScaleControl() start");
         Control c = control as Control;
         c.Top = GetScaledPosY(control.NonScaledPos.Y);
         c.Height = GetScaledPosY(control.NonScaledSize.Height);

         c.Left = GetScaledPosX(control.NonScaledPos.X);
         c.Width = GetScaledPosX(control.NonScaledSize.Width);
         if(control is PDFTextBox) {
            (control as PDFTextBox).ZoomFactor = (float)(ratio.Height - 0.01);
         }
         LogSys.LogInfo(LogPrefix + "ScaleControl() end");
      }

      private void pbPDFImage_MouseUp(object sender, MouseEventArgs e) {
         LogSys.LogInfo(LogPrefix + "pbPDFImage_MouseUp() start");
         timerResizeHandles.Start();

         if(bAddingControl && currentSuggestedRect != Rectangle.Empty && e.Button == MouseButtons.Left) {
            DoAddControl(CurrentPage, ref currentSuggestedRect, false);
         } else if(e.Button == MouseButtons.Left) {
            if(SelectedControl != null) {
               Point cur = pbPDFImage.PointToClient(MousePosition);
               Rectangle pictRect = new Rectangle(SelectedControl.Location, SelectedControl.Size);
               pictRect.X -= DRAG_HANDLE_SIZE + 3;
               pictRect.Y -= DRAG_HANDLE_SIZE + 3;
               pictRect.Width += (DRAG_HANDLE_SIZE + 3) << 1;
               pictRect.Height += (DRAG_HANDLE_SIZE + 3) << 1;
               if(!pictRect.Contains(cur)) {
                  SelectedControl = null;
               }
            }
         }

         if(bAddingControl && e.Button == MouseButtons.Right) {
            DisplayRightClickMenu(sender as Control, e);
         }

         LogSys.LogInfo(LogPrefix + "pbPDFImage_MouseUp() end");
      }

      public void DoAddControl(int pageNumber, ref Rectangle rect, bool bAddJustToList) {
         LogSys.LogInfo(LogPrefix + "DoAddControl() start");

         DocumentWasModified = true;

         switch(DetectControlType(rect)) {
            case ControlTypes.TextBox:
               LogSys.LogInfo(LogPrefix + "Adding text box...");
               PDFTextBox pdfTextBox = new PDFTextBox();
               pdfTextBox.parentPdfDoc = this;
               pdfTextBox.PageNumber = pageNumber;

               pdfTextBox.Name = Guid.NewGuid().ToString();
               pdfTextBox.ZoomFactor = (float)((float)pbPDFImage.ClientSize.Height / pbPDFImage.Image.Size.Height - 0.01);
               pdfTextBox.Top = GetScaledPosY(rect.Top);
               pdfTextBox.Left = GetScaledPosX(rect.Left);
               pdfTextBox.Height = GetScaledPosY(rect.Height);
               pdfTextBox.Width = GetScaledPosX(rect.Width);
               pdfTextBox.OriginalPos = rect.Location;
               pdfTextBox.OriginalSize = rect.Size;
               pdfTextBox.SetFontSize(PagesDefaultFontSize[pageNumber - 1]);

               pdfTextBox.NonScaledPos = rect.Location;
               pdfTextBox.NonScaledSize = rect.Size;
               pdfTextBox.ReadOnly = false;


               pdfTextBox.SetType(pdfTextBox.DefaultMultiline);
               pdfTextBox.vAlignment = PDFTextBox.VerticalAlignment.Center;
               pdfTextBox.SetVAlignment(pdfTextBox.vAlignment);
               pdfTextBox.ChangeTextFontForMode();

               if(pdfTextBox.Width <= 40) {
                  pdfTextBox.SelectionAlignment = HorizontalAlignment.Center;
               }

               TemplateEvents(pdfTextBox);

               ca.AddControl(pdfTextBox);
               if(!bAddJustToList) {
                  pbPDFImage.Controls.Add(pdfTextBox);
                  SelectedControl = pdfTextBox;
                  pdfTextBox.Focus();
               }

               pdfTextBox.BackColor = SystemColors.Info;
               LogSys.LogInfo(LogPrefix + "OK");
               break;

            case ControlTypes.CheckBox:
               LogSys.LogInfo(LogPrefix + "Adding check box...");
               PDFCheckBox pdfChkBox = new PDFCheckBox();
               pdfChkBox.parentPdfDoc = this;
               pdfChkBox.PageNumber = pageNumber;
               pdfChkBox.Checked = false;
               pdfChkBox.Name = Guid.NewGuid().ToString();
               pdfChkBox.AutoSize = false;
               pdfChkBox.Text = "";
               pdfChkBox.BorderStyle = BorderStyle.FixedSingle;
               pdfChkBox.BackColor = SystemColors.Info;
               pdfChkBox.Top = GetScaledPosY(rect.Top);
               pdfChkBox.Left = GetScaledPosX(rect.Left);
               pdfChkBox.Height = GetScaledPosY(rect.Height);
               pdfChkBox.Width = GetScaledPosX(rect.Width);
               pdfChkBox.OriginalPos = rect.Location;
               pdfChkBox.OriginalSize = rect.Size;

               pdfChkBox.NonScaledPos = rect.Location;
               pdfChkBox.NonScaledSize = rect.Size;
               pdfChkBox.ReadOnly = false;

               TemplateEvents(pdfChkBox);

               ca.AddControl(pdfChkBox);
               if(!bAddJustToList) {
                  pbPDFImage.Controls.Add(pdfChkBox);
                  SelectedControl = pdfChkBox;
                  pdfChkBox.Focus();
               }

               LogSys.LogInfo(LogPrefix + "OK");
               break;
         }

         rect = Rectangle.Empty;

         SetCorrectTabOrder();
         LogSys.LogInfo(LogPrefix + "DoAddControl() end");
      }

      ControlTypes DetectControlType(Rectangle rect) {
         LogSys.LogInfo(LogPrefix + "DetectControlType() start");
         float aspect = Math.Abs((float) rect.Height / rect.Width - 1);
         if(rect.Height <= maxCheckBoxHeight && rect.Width <= maxCheckBoxWidth && aspect < 0.1) {
            LogSys.LogInfo(LogPrefix + "DetectControlType(CheckBox) end");
            return ControlTypes.CheckBox;
         } else {
            LogSys.LogInfo(LogPrefix + "DetectControlType(TextBox) end");
            return ControlTypes.TextBox;
         }
      }

      private void timerResizeHandles_Tick(object sender, EventArgs e) {
         if(SelectedControl != null) {
            Point cur = pbPDFImage.PointToClient(MousePosition);

            if(cur.X >= SelectedControl.Location.X - DRAG_HANDLE_SIZE && cur.X <= SelectedControl.Location.X && cur.Y >= SelectedControl.Location.Y - DRAG_HANDLE_SIZE && cur.Y <= SelectedControl.Location.Y) {
               direction = Direction.NW;
               Cursor = Cursors.SizeNWSE;
            } else if(cur.X >= SelectedControl.Location.X + SelectedControl.Width && cur.X <= SelectedControl.Location.X + SelectedControl.Width + DRAG_HANDLE_SIZE && cur.Y >= SelectedControl.Location.Y + SelectedControl.Height && cur.Y <= SelectedControl.Location.Y + SelectedControl.Height + DRAG_HANDLE_SIZE) {
               direction = Direction.SE;
               Cursor = Cursors.SizeNWSE;
            } else if(cur.X >= SelectedControl.Location.X + SelectedControl.Width / 2 - DRAG_HANDLE_SIZE / 2 && cur.X <= SelectedControl.Location.X + SelectedControl.Width / 2 + DRAG_HANDLE_SIZE / 2 && cur.Y >= SelectedControl.Location.Y - DRAG_HANDLE_SIZE && cur.Y <= SelectedControl.Location.Y) {
               direction = Direction.N;
               Cursor = Cursors.SizeNS;
            } else if(cur.X >= SelectedControl.Location.X + SelectedControl.Width / 2 - DRAG_HANDLE_SIZE / 2 && cur.X <= SelectedControl.Location.X + SelectedControl.Width / 2 + DRAG_HANDLE_SIZE / 2 && cur.Y >= SelectedControl.Location.Y + SelectedControl.Height && cur.Y <= SelectedControl.Location.Y + SelectedControl.Height + DRAG_HANDLE_SIZE) {
               direction = Direction.S;
               Cursor = Cursors.SizeNS;
            } else if(cur.X >= SelectedControl.Location.X - DRAG_HANDLE_SIZE && cur.X <= SelectedControl.Location.X && cur.Y >= SelectedControl.Location.Y + SelectedControl.Height / 2 - DRAG_HANDLE_SIZE / 2 && cur.Y <= SelectedControl.Location.Y + SelectedControl.Height / 2 + DRAG_HANDLE_SIZE / 2) {
               direction = Direction.W;
               Cursor = Cursors.SizeWE;
            } else if(cur.X >= SelectedControl.Location.X + SelectedControl.Width && cur.X <= SelectedControl.Location.X + SelectedControl.Width + DRAG_HANDLE_SIZE && cur.Y >= SelectedControl.Location.Y + SelectedControl.Height / 2 - DRAG_HANDLE_SIZE / 2 && cur.Y <= SelectedControl.Location.Y + SelectedControl.Height / 2 + DRAG_HANDLE_SIZE / 2) {
               direction = Direction.E;
               Cursor = Cursors.SizeWE;
            } else if(cur.X >= SelectedControl.Location.X + SelectedControl.Width && cur.X <= SelectedControl.Location.X + SelectedControl.Width + DRAG_HANDLE_SIZE && cur.Y >= SelectedControl.Location.Y - DRAG_HANDLE_SIZE && cur.Y <= SelectedControl.Location.Y) {
               direction = Direction.NE;
               Cursor = Cursors.SizeNESW;
            } else if(cur.X >= SelectedControl.Location.X - DRAG_HANDLE_SIZE && cur.X <= SelectedControl.Location.X + DRAG_HANDLE_SIZE && cur.Y >= SelectedControl.Location.Y + SelectedControl.Height - DRAG_HANDLE_SIZE && cur.Y <= SelectedControl.Location.Y + SelectedControl.Height + DRAG_HANDLE_SIZE) {
               direction = Direction.SW;
               Cursor = Cursors.SizeNESW;
            } else {
               Cursor = Cursors.Default;
               direction = Direction.None;
            }
         } else {
            direction = Direction.None;
            Cursor = Cursors.Default;
         }
      }

      public void AddControl() {
         LogSys.LogInfo(LogPrefix + "AddControl() start");

         try {
            SelectedControl = null;
            Cursor = Cursors.Hand;

            bAddingControl = true;

            timerSuggestControl.Start();
         } catch(Exception e) {
            MessageBox.Show(this, e.ToString());
            LogSys.LogException("AddControl", e);
         } finally {
            Cursor = Cursors.Default;
         }
         LogSys.LogInfo(LogPrefix + "AddControl() end");
      }

      private void pbPDFImage_Paint(object sender, PaintEventArgs e) {
         if(SelectedControl != null) {
            DrawControlBorder(e.Graphics, SelectedControl);
         }

         if(bAddingControl) {
            DrawCurrentSuggestedRect(e.Graphics, currentSuggestedRect);
         }
      }

      private void timerSuggestControl_Tick(object sender, EventArgs e) {

         if(!main.toolLookForControlsUnderMouse.Checked) {
            return;
         }

         try {
            if(MouseButtons != MouseButtons.None) {
               return;
            }
            if(contextMenu != null && contextMenu.Visible) {
               return;
            }
            if(!main.IsActive)
               return;
            if(main.MainMenuStrip.ContainsFocus)
               return;

            if(bMouseInsideControl) {
               return;
            }

            Point realPos = GetRealPos(pbPDFImage.PointToClient(MousePosition));

            if(!(realPos.X >= 0 && realPos.Y >= 0 && realPos.X <= GetRealPosX(pbPDFImage.DisplayRectangle.Width) && realPos.Y <= GetRealPosY(pbPDFImage.DisplayRectangle.Height))) {
               return;
            }

            if(realPos.X < 0 || realPos.X >= globalBitmap.Width) {
               return;
            }

            if(realPos.Y < 0 || realPos.Y >= globalBitmap.Height) {
               return;
            }

            Color curColor = globalBitmap.GetPixel(realPos.X, realPos.Y);

            if(maxHeight == 0) {
               maxHeight = globalBitmap.Height / 2;
               maxWidth = globalBitmap.Width;
            }

            int endTopY = -1;
            int endBottomY = -1;
            int endLeftX = -1;
            int endRightX = -1;

            Color clrTop = Color.Empty;
            Color clrBottom = Color.Empty;
            Color clrLeft = Color.Empty;
            Color clrRight = Color.Empty;

            bool isTopPresent = false;
            bool isBottomPresent = false;
            bool isLeftPresent = false;
            bool isRightPresent = false;

            int startY = 0;
            int startX = 0;
            // Where the bottom and right scans stop; an edge is present only where one is found.
            int endY = 0;
            int endX = 0;

            //TopLoop
            if(realPos.Y <= maxHeight)
               startY = 0;
            else
               startY = realPos.Y - maxHeight;
            for(int i = realPos.Y - 1; i > startY; i--) {
               Color temp = globalBitmap.GetPixel(realPos.X, i);
               if(temp != curColor) {
                  endTopY = i;
                  clrTop = temp;
                  break;
               }
            }
            isTopPresent = endTopY != -1;

            //BottomLoop
            if(realPos.Y >= globalBitmap.Height - maxHeight)
               endY = globalBitmap.Height;
            else
               endY = realPos.Y + maxHeight;
            for(int i = realPos.Y + 1; i < endY; i++) {
               Color temp = globalBitmap.GetPixel(realPos.X, i);
               if(temp != curColor) {
                  endBottomY = i;
                  clrBottom = temp;
                  break;
               }
            }
            isBottomPresent = endBottomY != -1;

            //LeftLoop
            if(realPos.X <= maxWidth)
               startX = 0;
            else
               startX = realPos.X - maxWidth;
            for(int i = realPos.X - 1; i > startX; i--) {
               Color temp = globalBitmap.GetPixel(i, realPos.Y);
               if(temp != curColor) {
                  endLeftX = i;
                  clrLeft = temp;
                  break;
               }
            }
            isLeftPresent = endLeftX != -1;

            //RightLoop
            if(realPos.X >= globalBitmap.Width - maxWidth)
               endX = globalBitmap.Width;
            else
               endX = realPos.X + maxWidth;
            for(int i = realPos.X + 1; i < endX; i++) {
               Color temp = globalBitmap.GetPixel(i, realPos.Y);
               if(temp != curColor) {
                  endRightX = i;
                  clrRight = temp;
                  break;
               }
            }
            isRightPresent = endRightX != -1;

            if(isTopPresent && isLeftPresent && isRightPresent && isBottomPresent) {
               Rectangle selectedRect = new Rectangle(endLeftX, endTopY, endRightX - endLeftX + 1, endBottomY - endTopY + 1);

               if(selectedRect.Height < minHeight || selectedRect.Width < minWidth) {
                  if(currentSuggestedRect != Rectangle.Empty) {
                     pbPDFImage.Invalidate();
                  }
                  currentSuggestedRect = Rectangle.Empty;
                  return;
               }

               bool isTopRectPresent = false;
               bool isLeftRectPresent = false;
               bool isRightRectPresent = false;
               bool isBottomRectPresent = false;

               for(int i = selectedRect.X + 10; i < selectedRect.X + selectedRect.Width - 10; i++) {
                  if(!isTopRectPresent && globalBitmap.GetPixel(i, endTopY) != clrTop)
                     isTopRectPresent = true;
                  if(!isBottomRectPresent && globalBitmap.GetPixel(i, endBottomY) != clrBottom)
                     isBottomRectPresent = true;
               }

               for(int i = selectedRect.Y + 10; i < selectedRect.Y + selectedRect.Height - 10; i++) {
                  if(!isLeftRectPresent && globalBitmap.GetPixel(endLeftX, i) != clrLeft)
                     isLeftRectPresent = true;
                  if(!isRightRectPresent && globalBitmap.GetPixel(endRightX, i) != clrRight)
                     isRightRectPresent = true;
               }

               int presCount = 0;
               presCount = isLeftRectPresent ? presCount : presCount + 1;
               presCount = isRightRectPresent ? presCount : presCount + 1;
               presCount = isBottomRectPresent ? presCount : presCount + 1;
               presCount = isTopRectPresent ? presCount : presCount + 1;
               if(presCount < 3) {
                  if(currentSuggestedRect != Rectangle.Empty) {
                     pbPDFImage.Invalidate();
                  }

                  currentSuggestedRect = Rectangle.Empty;
                  return;
               }

               if(selectedRect == currentSuggestedRect || IsIntersectWithControls(selectedRect)) {
                  pbPDFImage.Invalidate();
                  return;
               }

               if(currentSuggestedRect != Rectangle.Empty) {
                  pbPDFImage.Invalidate();
               }
               currentSuggestedRect = selectedRect;

               IEnumerable<IPDFControlInterface> controls = ca.PageControlList(CurrentPage);
               foreach(IPDFControlInterface control in controls) {
                  Rectangle rect = new Rectangle(control.NonScaledPos, control.NonScaledSize);
                  rect.X += 5;
                  rect.Y += 5;
                  rect.Height -= 10;
                  rect.Width -= 10;
                  if(rect.IntersectsWith(selectedRect)) {
                     pbPDFImage.Invalidate();
                     currentSuggestedRect = Rectangle.Empty;
                     return;
                  }
               }
               pbPDFImage.Invalidate();
            } else if(isBottomPresent && endBottomY - realPos.Y < maxBotomLineBasedControlHeight && endBottomY - realPos.Y > minBotomLineBasedControlHeight) {
               int startXPos = realPos.X;
               int endXPos = realPos.X;
               int scannedRowPos;

               for(startXPos = realPos.X; startXPos > 0; startXPos--) {
                  Color curColorTest = globalBitmap.GetPixel(startXPos - 1, endBottomY);

                  if(curColorTest != clrBottom)
                     break;
               }

               for(endXPos = realPos.X; endXPos < globalBitmap.Width; endXPos++) {
                  Color curColorTest = globalBitmap.GetPixel(endXPos + 1, endBottomY);

                  if(curColorTest != clrBottom)
                     break;
               }

               if(endXPos - startXPos < minBotomLineLength) {
                  if(currentSuggestedRect != Rectangle.Empty) {
                     pbPDFImage.Invalidate();
                  }
                  currentSuggestedRect = Rectangle.Empty;
                  return;
               }

               scannedRowPos = defaultBottomLineBasedControlHeight;

               int endBorderPos = -1;
               int endBorderPos2 = -1;

               for(int k = 1; k < maxBotomLineBasedControlHeight; k++) {
                  bool res = HasBorderOnLeftSide(endBottomY - k, realPos.X, curColor, globalBitmap);

                  if(res && endBorderPos2 == -1)
                     endBorderPos2 = endBottomY - k;

                  if(!res && endBorderPos2 != -1) {
                     endBorderPos = endBottomY - k;
                     break;
                  }
               }

               if(endBorderPos2 != -1 && endBorderPos != -1) {
                  scannedRowPos = endBorderPos2 - endBorderPos + 4;
               }

               if(currentSuggestedRect != Rectangle.Empty) {
                  pbPDFImage.Invalidate();
               }
               currentSuggestedRect = new Rectangle(
                  startXPos,
                  endBottomY - scannedRowPos,

                  endXPos - startXPos + 1,
                  scannedRowPos + 1
               );

               IEnumerable<IPDFControlInterface> controls = ca.PageControlList(CurrentPage);

               foreach(IPDFControlInterface control in controls) {
                  Rectangle rect = new Rectangle(control.NonScaledPos, control.NonScaledSize);
                  if(rect.IntersectsWith(currentSuggestedRect)) {
                     pbPDFImage.Invalidate();
                     currentSuggestedRect = Rectangle.Empty;
                     return;
                  }
               }

               pbPDFImage.Invalidate();
            } else {
               if(currentSuggestedRect != Rectangle.Empty) {
                  pbPDFImage.Invalidate();
               }
               currentSuggestedRect = Rectangle.Empty;
               return;
            }
         }
         catch(Exception ex) {
            MessageBox.Show(this, ex.ToString());
            LogSys.LogException("timerSuggestControl+Tick", ex);
         }
      }

      private bool HasBorderOnLeftSide(int nCurPosY, int nCurPosX, Color curColor, Bitmap bp) {
         if(nCurPosY < 0)
            return false;

         for(int i = nCurPosX - 1; i > 0; i--) {
            Color curColorTest = bp.GetPixel(i, nCurPosY);

            if(curColorTest != curColor)
               return true;
         }

         return false;
      }

      private void DrawCurrentSuggestedRect(Graphics g, Rectangle rect) {
         LogSys.LogInfo(LogPrefix + "DrawCurrentSuggestedRect() start");

         if(rect != Rectangle.Empty) {
            LogSys.LogInfo(LogPrefix + "Rectangle is not empty");
            Rectangle rectSrc = new Rectangle(
               GetScaledPosX(rect.X),
               GetScaledPosY(rect.Y),
               GetScaledPosX(rect.Width),
               GetScaledPosX(rect.Height)
            );

            g.FillRectangle(transparentBrush, rectSrc);

            ControlPaint.DrawBorder(g,
               rectSrc,
               Color.Red, ButtonBorderStyle.Solid);
         }

         LogSys.LogInfo(LogPrefix + "DrawCurrentSuggestedRect() end");
      }

      private bool IsIntersectWithControls(Rectangle rect) {
         return false;
      }

      public void DetectAllFields() {
         LogSys.LogInfo(LogPrefix + "DetectAllFields() start");

         int rowScannedNumber = 8;
         int columnScannedNumber = 8;
         int offsetFromBorder = 40;
         int minControlHeight = 40;

         bool breakOut = false;
         Color curColor;
         Rectangle selectedRectangle = new Rectangle();

         if(maxHeight == 0) {
            maxHeight = globalBitmap.Height / 2;
            maxWidth = globalBitmap.Width;
         }

         for(int i = minControlHeight;
            i < globalBitmap.Height - minControlHeight;
            i += columnScannedNumber
         ) {
            int j = 0;

            breakOut = false;
            curColor = new Color();
            for(j = offsetFromBorder + rowScannedNumber;
               j < globalBitmap.Width - offsetFromBorder;
               j++
            ) {
               if(breakOut == false) {
                  curColor = globalBitmap.GetPixel(j, i);
                  breakOut = true;
               } else {
                  if(curColor != globalBitmap.GetPixel(j, i)) {
                     breakOut = false;
                     break;
                  }
               }
            }

            if(breakOut)
               continue;

            for(j = offsetFromBorder + rowScannedNumber;
               j < globalBitmap.Width - offsetFromBorder;
               j += rowScannedNumber
            ) {
               IEnumerable<IPDFControlInterface> controls = ca.PageControlList(CurrentPage);
               breakOut = false;

               foreach(IPDFControlInterface control in controls) {
                  Rectangle rect = new Rectangle(control.NonScaledPos, control.NonScaledSize);
                  if(rect.Contains(j, i)) {
                     breakOut = true;
                     break;
                  }
               }

               if(breakOut)
                  continue;

               Color startColor = globalBitmap.GetPixel(j, i);

               int endTopY = -1, endBottomY = -1, endLeftX = -1, endRightX = -1;
               Color clrTop = Color.Empty,
                  clrBottom = Color.Empty,
                  clrLeft = Color.Empty,
                  clrRight = Color.Empty;
               bool isTopPresent = false,
                  isBottomPresent = false,
                  isLeftPresent = false,
                  isRightPresent = false;

               int startY = 0, startX = 0;
               // Where the bottom and right scans stop; an edge is present only where one is found.
               int endY = 0, endX = 0;
               int k = 0;

               //TopLoop
               if(i <= maxHeight)
                  startY = 0;
               else
                  startY = i - maxHeight;
               for(k = i - 1; k > startY; k--) {
                  Color curColorTest = globalBitmap.GetPixel(j, k);
                  if(curColorTest != startColor) {
                     endTopY = k;
                     clrTop = curColorTest;
                     break;
                  }
               }

               isTopPresent = endTopY != -1;

               if(!isTopPresent)
                  continue;

               //BottomLoop
               if(i >= globalBitmap.Height - maxHeight)
                  endY = globalBitmap.Height;
               else
                  endY = i + maxHeight;
               for(k = i + 1; k < endY; k++) {
                  Color curColorTest = globalBitmap.GetPixel(j, k);
                  if(curColorTest != startColor) {
                     endBottomY = k;
                     clrBottom = curColorTest;
                     break;
                  }
               }

               isBottomPresent = endBottomY != -1;

               if(!isBottomPresent)
                  continue;

               //LeftLoop
               if(j <= maxWidth)
                  startX = 0;
               else
                  startX = j - maxWidth;
               for(k = j - 1; k > startX; k--) {
                  Color curColorTest = globalBitmap.GetPixel(k, i);
                  if(curColorTest != startColor) {
                     endLeftX = k;
                     clrLeft = curColorTest;
                     break;
                  }
               }

               isLeftPresent = endLeftX != -1;

               if(!isLeftPresent)
                  continue;

               //RightLoop
               if(j >= globalBitmap.Width - maxWidth)
                  endX = globalBitmap.Width;
               else
                  endX = j + maxWidth;
               for(k = j + 1; k < endX; k++) {
                  Color curColorTest = globalBitmap.GetPixel(k, i);
                  if(curColorTest != startColor) {
                     endRightX = k;
                     clrRight = curColorTest;
                     break;
                  }
               }

               isRightPresent = endRightX != -1;

               if(!isRightPresent)
                  continue;

               selectedRectangle.X = endLeftX;
               selectedRectangle.Y = endTopY;
               selectedRectangle.Width = endRightX - endLeftX + 1;
               selectedRectangle.Height = endBottomY - endTopY + 1;

               if(selectedRectangle.Height < minHeight ||
                  selectedRectangle.Width < minWidth ||
                  selectedRectangle.Height > selectedRectangle.Width * 2
               ) {
                  continue;
               }

               int maxOffset = 10;

               if(selectedRectangle.Width < 40)
                  maxOffset = 5;

               breakOut = false;
               for(k = selectedRectangle.X + maxOffset;
                  k < selectedRectangle.X + selectedRectangle.Width - maxOffset;
                  k++
               ) {
                  if(globalBitmap.GetPixel(k, endTopY) != clrTop) {
                     breakOut = true;
                     break;
                  }

                  if(globalBitmap.GetPixel(k, endBottomY) != clrBottom) {
                     breakOut = true;
                     break;
                  }
               }

               if(breakOut)
                  continue;

               maxOffset = 10;

               if(selectedRectangle.Height < 40)
                  maxOffset = 5;

               breakOut = false;
               for(k = selectedRectangle.Y + maxOffset;
                  k < selectedRectangle.Y + selectedRectangle.Height - maxOffset;
                  k++
               ) {
                  if(globalBitmap.GetPixel(endLeftX, k) != clrLeft) {
                     breakOut = true;
                     break;
                  }

                  if(globalBitmap.GetPixel(endRightX, k) != clrRight) {
                     breakOut = true;
                     break;
                  }
               }

               if(breakOut)
                  continue;

               breakOut = false;
               foreach(IPDFControlInterface control in controls) {
                  Rectangle rect = new Rectangle(control.NonScaledPos, control.NonScaledSize);

                  rect.X += 5;
                  rect.Y += 5;
                  rect.Height -= 10;
                  rect.Width -= 10;

                  if(rect.IntersectsWith(selectedRectangle)) {
                     breakOut = true;
                     break;
                  }
               }

               if(breakOut)
                  continue;

               bool isTopRectPresent = false;
               bool isMidRectPresent = false;
               bool isBottomRectPresent = false;

               int midY;
               int topY, bottomY;
               if(selectedRectangle.Height < 4 * 8) {
                  topY = -1;
                  midY = selectedRectangle.Y + selectedRectangle.Height / 2;
                  bottomY = -1;
               } else {
                  topY = selectedRectangle.Y + 8;
                  midY = selectedRectangle.Y + selectedRectangle.Height / 2;
                  bottomY = selectedRectangle.Y + selectedRectangle.Height - 8;
               }

               for(k = selectedRectangle.X + 1;
                  k < selectedRectangle.X + selectedRectangle.Width - 1;
                  k++
               ) {
                  if(!isTopRectPresent && topY != -1 && globalBitmap.GetPixel(k, topY) != startColor) {
                     isTopRectPresent = true;
                  }
                  if(!isMidRectPresent && midY != -1 && globalBitmap.GetPixel(k, midY) != startColor) {
                     isMidRectPresent = true;
                  }
                  if(!isBottomRectPresent && bottomY != -1 && globalBitmap.GetPixel(k, bottomY) != startColor) {
                     isBottomRectPresent = true;
                  }

                  if(isTopRectPresent && isMidRectPresent && isBottomRectPresent) {
                     break;
                  }

                  if(topY == -1 && bottomY == -1 && isMidRectPresent) {
                     break;
                  }
               }

               if(topY != -1 && isBottomRectPresent) {
                  if(Math.Abs(selectedRectangle.Height - selectedRectangle.Width) > 5)
                     continue;
               } else if(topY == -1) {
                  if(Math.Abs(selectedRectangle.Height - selectedRectangle.Width) > 5) {
                     if(!isTopRectPresent || !isMidRectPresent ||
                        !isTopRectPresent || !isBottomRectPresent ||
                        !isMidRectPresent || !isBottomRectPresent
                     )
                        continue;
                  }
               }

               DoAddControl(CurrentPage, ref selectedRectangle, false);

               Refresh();
            }
         }

         MessageBox.Show(this, "Auto-detection complete!");
         LogSys.LogInfo(LogPrefix + "DetectAllFields() end");
      }

      public void DetectAllFieldsNew(int pageNumber) {
         LogSys.LogInfo(LogPrefix + "DetectAllFieldsNew(" + pageNumber.ToString() + ") start");

         int rowScannedNumber = 8;
         int columnScannedNumber = 41;
         int offsetFromBorder = 41;
         ushort startPixelValue = ushort.MaxValue;
         ushort curPixelValue = ushort.MaxValue;
         ushort prevPixelValue = ushort.MaxValue;
         int borderOffset = 5;

         int consecutivePixelsCount;

         Rectangle selectedRectangle = new Rectangle();

         var alreadyFoundControls = new List<Rectangle>();
         var controls = ca.PageControlList(pageNumber);
         foreach(IPDFControlInterface control in controls) {
            Rectangle rect = new Rectangle(control.NonScaledPos, control.NonScaledSize);

            rect.X += 5;
            rect.Y += 5;
            rect.Height -= 10;
            rect.Width -= 10;

            alreadyFoundControls.Add(rect);
         }

         consecutivePixelsCount = 0;

         Bitmap pageBitmap = new Bitmap(imageCache[pageNumber - 1]);

         if(maxHeight == 0) {
            maxHeight = pageBitmap.Height / 2;
            maxWidth = pageBitmap.Width;
         }

         BitmapData bmd = pageBitmap.LockBits(new Rectangle(0, 0, pageBitmap.Width, pageBitmap.Height), ImageLockMode.ReadOnly, pageBitmap.PixelFormat);

         // The page is scanned along diagonals.
         for(int y = offsetFromBorder - pageBitmap.Width;
            y < pageBitmap.Height - offsetFromBorder;
            y += rowScannedNumber
         ) {
            int i = Math.Max(y, columnScannedNumber);
            int j = (y + columnScannedNumber) < 0 ? Math.Abs(y) : columnScannedNumber;

            startPixelValue = ushort.MaxValue;
            prevPixelValue = ushort.MaxValue;

            consecutivePixelsCount = 0;

            while(j < pageBitmap.Width - columnScannedNumber && i < pageBitmap.Height - offsetFromBorder)
            {
               curPixelValue = GetGrayscaleBMDPixel(j, i, bmd);

               if(startPixelValue == ushort.MaxValue)
               {
                  startPixelValue = curPixelValue;
                  prevPixelValue = curPixelValue;
                  consecutivePixelsCount = 0;
               }
               else
               {
                  if(IsSameColorByThresholdRelative(curPixelValue, startPixelValue))
                  {
                     consecutivePixelsCount++;
                  }
                  else
                  {
                     int leftX = ushort.MaxValue;
                     int bottomY = ushort.MaxValue;

                     if(consecutivePixelsCount > 8 && consecutivePixelsCount < 40)
                     {
                        bool bFound = false;
                        do
                        { // This is for breaking out of the checks below.
                           int scanX, scanY;
                           ushort pixelValue;

                           // The row above the run must have the previous color.
                           scanY = i - consecutivePixelsCount - 1;
                           for(scanX = j - consecutivePixelsCount - 1;
                              scanX < j - borderOffset;
                              scanX++
                           ) {
                              pixelValue = GetGrayscaleBMDPixel(scanX, scanY, bmd);

                              if(!IsSameColorByThresholdRelative(pixelValue, prevPixelValue))
                              {
                                 bFound = true;
                                 break;
                              }
                           }

                           if(bFound)
                              break;

                           // The column at the end of the run must have the current color.
                           scanX = j;
                           for(scanY = i - 1;
                              scanY > i - consecutivePixelsCount + borderOffset;
                              scanY--
                           ) {
                              pixelValue = GetGrayscaleBMDPixel(scanX, scanY, bmd);

                              if(!IsSameColorByThresholdRelative(pixelValue, curPixelValue))
                              {
                                 bFound = true;
                                 break;
                              }
                           }

                           if(bFound)
                              break;

                           // Now we search for a left edge for the selected rectangle.
                           ushort leftPixelValue = ushort.MaxValue;
                           scanY = i - consecutivePixelsCount + borderOffset;
                           for(scanX = j - consecutivePixelsCount - 1;
                              scanX > columnScannedNumber;
                              scanX--
                           ) {
                              pixelValue = GetGrayscaleBMDPixel(scanX, scanY, bmd);

                              if(!IsSameColorByThresholdRelative(pixelValue, startPixelValue))
                              {
                                 leftX = scanX;
                                 leftPixelValue = pixelValue;
                                 break;
                              }
                           }

                           if(leftX == ushort.MaxValue)
                              break;

                           // Now we search for a bottom edge for the selected rectangle.
                           ushort bottomPixelValue = ushort.MaxValue;
                           scanX = j - borderOffset;
                           for(scanY = i + 1;
                              scanY < pageBitmap.Height - offsetFromBorder;
                              scanY++
                           ) {
                              pixelValue = GetGrayscaleBMDPixel(scanX, scanY, bmd);

                              if(!IsSameColorByThresholdRelative(pixelValue, startPixelValue))
                              {
                                 bottomY = scanY;
                                 bottomPixelValue = pixelValue;
                                 break;
                              }
                           }

                           if(bottomY == ushort.MaxValue)
                              break;

                           // The left edge must be continuous.
                           scanX = leftX;
                           for(scanY = bottomY - borderOffset;
                              scanY > i - consecutivePixelsCount + borderOffset;
                              scanY--
                           ) {
                              pixelValue = GetGrayscaleBMDPixel(scanX, scanY, bmd);

                              if(!IsSameColorByThresholdRelative(pixelValue, leftPixelValue))
                              {
                                 bFound = true;
                                 break;
                              }
                           }

                           if(bFound)
                              break;

                           // The bottom edge must be continuous.
                           scanY = bottomY;
                           for(scanX = leftX + borderOffset;
                              scanX < j - borderOffset;
                              scanX++
                           ) {
                              pixelValue = GetGrayscaleBMDPixel(scanX, scanY, bmd);

                              if(!IsSameColorByThresholdAbsolute(pixelValue, bottomPixelValue))
                              {
                                 bFound = true;
                                 break;
                              }
                           }

                           if(bFound)
                              break;

                           selectedRectangle = new Rectangle(
                              leftX,
                              i - consecutivePixelsCount - 1,
                              j - leftX + 1,
                              bottomY - (i - consecutivePixelsCount) + 1
                           );

                           if(selectedRectangle.Height < minHeight ||
                              selectedRectangle.Width < minWidth
                           ) {
                              break;
                           }

                           bFound = false;
                           foreach(Rectangle foundRect in alreadyFoundControls) {
                              if(foundRect.IntersectsWith(selectedRectangle)) {
                                 bFound = true;
                                 break;
                              }
                           }

                           if(bFound) {
                              break;
                           }

                           bool isTopRectPresent = false;
                           bool isMidRectPresent = false;
                           bool isBottomRectPresent = false;

                           int topRowY, midRowY, bottomRowY;
                           if(selectedRectangle.Height < 4 * 8) {
                              topRowY = -1;
                              midRowY = selectedRectangle.Y + selectedRectangle.Height / 2;
                              bottomRowY = -1;
                           } else {
                              topRowY = selectedRectangle.Y + 8;
                              midRowY = selectedRectangle.Y + selectedRectangle.Height / 2;
                              bottomRowY = selectedRectangle.Y + selectedRectangle.Height - 8;
                           }
                           for(int k = selectedRectangle.X + 1;
                              k < selectedRectangle.X + selectedRectangle.Width - 1;
                              k++
                           ) {
                              if(!isTopRectPresent && topRowY != -1 && !IsSameColorByThresholdRelative(GetGrayscaleBMDPixel(k, topRowY, bmd), startPixelValue)) {
                                 isTopRectPresent = true;
                              }
                              if(!isMidRectPresent && midRowY != -1 && !IsSameColorByThresholdRelative(GetGrayscaleBMDPixel(k, midRowY, bmd), startPixelValue)) {
                                 isMidRectPresent = true;
                              }
                              if(!isBottomRectPresent && bottomRowY != -1 && !IsSameColorByThresholdRelative(GetGrayscaleBMDPixel(k, bottomRowY, bmd), startPixelValue)) {
                                 isBottomRectPresent = true;
                              }

                              if(isTopRectPresent && isMidRectPresent && isBottomRectPresent) {
                                 break;
                              }

                              if(topRowY == -1 && bottomRowY == -1 && isMidRectPresent) {
                                 break;
                              }
                           }

                           if(topRowY == -1 && isMidRectPresent) {
                              if(Math.Abs(selectedRectangle.Height - selectedRectangle.Width) > 5)
                                 break;
                           } else if(topRowY != -1) {
                              if(Math.Abs(selectedRectangle.Height - selectedRectangle.Width) > 5) {
                                 if((isTopRectPresent && isMidRectPresent) ||
                                    (isTopRectPresent && isBottomRectPresent) ||
                                    (isMidRectPresent && isBottomRectPresent)
                                   )
                                    break;
                              }
                           }

                           main.autoDetectedControls.Add(new ControlInfo(selectedRectangle, pageNumber));
                           Rectangle foundRectangle = new Rectangle(selectedRectangle.Location, selectedRectangle.Size);

                           foundRectangle.X += 5;
                           foundRectangle.Y += 5;
                           foundRectangle.Height -= 10;
                           foundRectangle.Width -= 10;
                           alreadyFoundControls.Add(foundRectangle);
                        } while(bFound);
                     }

                     consecutivePixelsCount = 1;
                     prevPixelValue = startPixelValue;
                  }
                  startPixelValue = curPixelValue;
               }

               j++;
               i++;
            }
         }
         pageBitmap.UnlockBits(bmd);
         pageBitmap.Dispose();

         LogSys.LogInfo(LogPrefix + "DetectAllFields() end");
      }

      public void DetectAllFieldsAllPages() {
         main.SetProgressText("Checking for fields");
         Thread.Sleep(100);
         for(int i = 1; i <= PageCount; i++) {
            main.SetProgressText("Checking for fields for page " + i + " of " + PageCount + "...");
            Thread.Sleep(1);
            // Render pages
            if(imageCache != null && imageCache[i - 1] == null) {
               byte[] image = qp.RenderPageToVariant(150, i, 5);
               if(bStopRendering)
                  return;
               lock(imageCache) {
                  quickPDFImagesCache[i - 1] = image;
                  imageCache[i - 1] = System.Drawing.Image.FromStream(new MemoryStream(image));
               }
            }

            DetectAllFieldsNew(i);

            if(main.progress.bCancelled) {
               main.autoDetectedControls.Clear();
               break;
            }
         }
         Thread.Sleep(1);
         main.HideProgress();
      }

      private ushort GetGrayscalePixel(Color c) {
         return (ushort) ((((int) c.R) * 3) + (c.G * 6) + c.B);
      }

      private ushort GetGrayscaleBMDPixel(int x, int y, BitmapData bmd) {
         ushort val = 0;

         unsafe {
            byte* imagePointer1 = (byte*) bmd.Scan0 + (y * bmd.Stride);

            val = (ushort) (*(imagePointer1 + (x * PixelSize + 2)) * 3
               + *(imagePointer1 + (x * PixelSize + 1)) * 6
               + *(imagePointer1 + (x * PixelSize + 0)));
         }

         return val;
      }

      private const ushort PixelSize = 4;

      private bool IsSameColorByThresholdAbsolute(ushort val1, ushort val2) {
         if(val1 == val2)
            return true;

         return Math.Abs(val1 - val2) * mult < thresholdAbsolute;
      }

      private bool IsSameColorByThresholdRelative(ushort val1, ushort val2) {
         if(val1 == val2)
            return true;

         ushort diff = (ushort)Math.Abs(val1 - val2);
         if(diff < 400)
            return true;

         return (float) (diff * 100) / Math.Max(val1, val2) < thresholdRelative;
      }

      private const int maxCode = 2550;
      private float mult = 100f / maxCode;
      private const int thresholdAbsolute = 20;
      private const int thresholdRelative = 8;
      private const int maxBorderWidth = 5;

      Point GetScaledPos(Point pos) {
         Point retPos = pos;
         retPos.Y = (int) (retPos.Y * ((float) pbPDFImage.ClientSize.Height / pbPDFImage.Image.Size.Height));
         retPos.X = (int) (retPos.X * ((float) pbPDFImage.ClientSize.Width / pbPDFImage.Image.Size.Width));
         return retPos;
      }

      Size GetScaledSize(Size pos) {
         Size retSize = pos;
         retSize.Height = (int) (retSize.Height * ((float) pbPDFImage.ClientSize.Height / pbPDFImage.Image.Size.Height));
         retSize.Width = (int) (retSize.Width * ((float) pbPDFImage.ClientSize.Width / pbPDFImage.Image.Size.Width));
         return retSize;
      }

      int GetScaledPosX(int X) {
         return (int) (X * ((float) pbPDFImage.ClientSize.Width / pbPDFImage.Image.Size.Width));
      }

      int GetScaledPosY(int Y) {
         return (int) (Y * ((float) pbPDFImage.ClientSize.Height / pbPDFImage.Image.Size.Height));
      }

      Point GetRealPos(Point pos) {
         Point retPos = pos;
         retPos.Y = (int) (retPos.Y * ((float) pbPDFImage.Image.Size.Height / pbPDFImage.ClientSize.Height));
         retPos.X = (int) (retPos.X * ((float) pbPDFImage.Image.Size.Width / pbPDFImage.ClientSize.Width));
         return retPos;
      }

      Size GetRealSize(Size size) {
         Size retSize = size;
         retSize.Height = (int) (retSize.Height * ((float) pbPDFImage.Image.Size.Height / pbPDFImage.ClientSize.Height));
         retSize.Width = (int) (retSize.Width * ((float) pbPDFImage.Image.Size.Width / pbPDFImage.ClientSize.Width));
         return retSize;
      }

      int GetRealPosX(int X) {
         return (int) (X * ((float) pbPDFImage.Image.Size.Width / pbPDFImage.ClientSize.Width));
      }

      int GetRealPosY(int Y) {
         return (int) (Y * ((float) pbPDFImage.Image.Size.Height / pbPDFImage.ClientSize.Height));
      }

      private void lbPages_KeyDown(object sender, KeyEventArgs e) {
         LogSys.LogInfo(LogPrefix + "lbPages_KeyDown() start");
         if(e.KeyCode == Keys.Prior || e.KeyCode == Keys.Next) {
            LogSys.LogInfo(LogPrefix + "Skip page up/down");
            e.Handled = true;
         }
         LogSys.LogInfo(LogPrefix + "lbPages_KeyDown() end");
      }

      private void PDFDocument_Activated(object sender, EventArgs e) {
         LogSys.LogInfo(LogPrefix + "PDFDocument_Activated() start");
         main.lbPages_SelectedIndexChanged(null, null);
         LogSys.LogInfo(LogPrefix + "PDFDocument_Activated() end");
      }

      private void PDFDocument_Shown(object sender, EventArgs e) {
         LogSys.LogInfo(LogPrefix + "PDFDocument_Shown() start");
         main.lbPages_SelectedIndexChanged(null, null);
         LogSys.LogInfo(LogPrefix + "PDFDocument_Shown() end");
      }

      private const int baseYPos = 5000;

      private void SetCorrectTabOrder() {
         LogSys.LogInfo(LogPrefix + "SetCorrectTabOrder() start");

         IEnumerable<IPDFControlInterface> controls = ca.listControls;

         foreach(Control currControl in controls) {
            int index = baseYPos * currControl.Top + currControl.Left;

            if(index < 0) {

               index = 0;
            }

            currControl.TabIndex = index;
         }

         LogSys.LogInfo(LogPrefix + "SetCorrectTabOrder() end");
      }

      public void SetFocus(Control control) {
         LogSys.LogInfo(LogPrefix + "SetFocus() start");

         if(control == null)
            return;

         IEnumerable<IPDFControlInterface> controls = ca.PageControlList(CurrentPage);
         foreach(IPDFControlInterface currentControl in controls) {

            Control c = currentControl as Control;
            if(control == c) {
               continue;
            }
         }
         SelectedControl.BringToFront();

         LogSys.LogInfo(LogPrefix + "SetFocus() end");
      }

      public void SelectFirstControl() {
         LogSys.LogInfo(LogPrefix + "SelectFirstControl() called");

         try {
            int inCurrentPage = CurrentPage;
         } catch {
            return;
         }

         IEnumerable<IPDFControlInterface> controls = ca.PageControlList(CurrentPage);
         Control firstControl = null;
         foreach(IPDFControlInterface currentControl in controls) {
            Control c = currentControl as Control;

            if(firstControl == null) {
               firstControl = c;
            } else if(c.TabIndex < firstControl.TabIndex) {
               firstControl = c;
            }

         }
         SelectedControl = firstControl;
      }

      public void ResetSize(Control control) {
         LogSys.LogInfo(LogPrefix + "ResetSize() start");
         SelectedControl = control;
         ResetSize();

         LogSys.LogInfo(LogPrefix + "ResetSize() end");
      }

      public void ResetSize() {
         LogSys.LogInfo(LogPrefix + "ResetSize() start");

         if(SelectedControl != null) {
            PDFSelectedControl.Size = GetScaledSize(PDFSelectedControl.OriginalSize);
            UpdateNonScaledInfo(PDFSelectedControl);
            pbPDFImage.Invalidate();
            main.ChangeControlDependentButtonsState(PDFSelectedControl);
            DocumentWasModified = true;
         }

         LogSys.LogInfo(LogPrefix + "ResetSize() end");
      }

      public void ResetPosition(Control control) {
         LogSys.LogInfo(LogPrefix + "ResetPosition() start");
         SelectedControl = control;
         ResetPosition();
         LogSys.LogInfo(LogPrefix + "ResetPosition() end");
      }

      public void ResetPosition() {
         LogSys.LogInfo(LogPrefix + "ResetPosition() start");

         if(SelectedControl != null) {
            SelectedControl.Location = GetScaledPos(PDFSelectedControl.OriginalPos);
            UpdateNonScaledInfo(PDFSelectedControl);
            pbPDFImage.Invalidate();
            main.ChangeControlDependentButtonsState(PDFSelectedControl);
            DocumentWasModified = true;
         }

         LogSys.LogInfo(LogPrefix + "ResetPosition() end");
      }

      public void LockField(IPDFControlInterface control) {
         LogSys.LogInfo(LogPrefix + "LockField() start");
         PDFSelectedControl = control;
         LockField(!control.Locked);
         LogSys.LogInfo(LogPrefix + "LockField() end");
      }

      public void LockField(bool bLocked) {
         LogSys.LogInfo(LogPrefix + "LockField() start");

         if(PDFSelectedControl != null) {
            PDFSelectedControl.Locked = bLocked;
            main.ChangeControlDependentButtonsState(PDFSelectedControl);
            DocumentWasModified = true;
         }

         LogSys.LogInfo(LogPrefix + "LockField() end");
      }

      private void DisplayRightClickMenu(Control control, MouseEventArgs e) {
         LogSys.LogInfo(LogPrefix + "DisplayRightClickMenu() start");

         if(control == null) {
            LogSys.LogInfo(LogPrefix + "DisplayRightClickMenu(control is null) exit");
            return;
         }

         ToolStripMenuItem toolStripMenuItem = null;

         contextMenu.Items.Clear();

         if(control is PDFCheckBox) {
            PDFCheckBox checkBox = control as PDFCheckBox;

            if(checkBox.Checked) {
               toolStripMenuItem = new ToolStripMenuItem("Uncheck", null, new EventHandler(control_ContextMenuClicked));
            } else {
               toolStripMenuItem = new ToolStripMenuItem("Check", null, new EventHandler(control_ContextMenuClicked));
            }
            toolStripMenuItem.Tag = control;
            contextMenu.Items.Add(toolStripMenuItem);
         }

         if(control is PDFTextBox) {
            PDFTextBox textBox = control as PDFTextBox;

            toolStripMenuItem = new ToolStripMenuItem("Font Size", null, new EventHandler(control_ContextMenuClicked));
            toolStripMenuItem.Tag = control;
            contextMenu.Items.Add(toolStripMenuItem);

            ToolStripMenuItem childToolStripItem = new ToolStripMenuItem("Default", null, new EventHandler(control_ContextMenuClicked));
            childToolStripItem.Tag = control;
            childToolStripItem.Checked = textBox.UseDefaultFont;
            toolStripMenuItem.DropDownItems.Add(childToolStripItem);
            toolStripMenuItem.DropDownItems.Add(new ToolStripSeparator());

            foreach(TextFont simpleFont in PDFTextBox.GetPossibleFontSizes(control as PDFTextBox)) {
               childToolStripItem = new ToolStripMenuItem(simpleFont.ToString(), null, new EventHandler(control_ContextMenuClicked));
               childToolStripItem.Name = simpleFont.Size.ToString();
               childToolStripItem.Tag = control;
               toolStripMenuItem.DropDownItems.Add(childToolStripItem);
            }

            // Select the font size closest to the current one.
            float originalFontSize = (control as PDFTextBox).Font.Size;
            int closeSize = PDFTextBox.possibleFontSizes.FirstOrDefault(f => f == originalFontSize);
            if(closeSize == 0) {
               int lessSize = PDFTextBox.possibleFontSizes.LastOrDefault(f => f < originalFontSize);
               int moreSize = PDFTextBox.possibleFontSizes.FirstOrDefault(f => f > originalFontSize);

               closeSize = Math.Abs(lessSize - originalFontSize) > Math.Abs(moreSize - originalFontSize)
                  ? moreSize
                  : lessSize;
            }

            ToolStripMenuItem selectedFontSize = toolStripMenuItem.DropDownItems.Find(closeSize.ToString(), false).FirstOrDefault() as ToolStripMenuItem;
            selectedFontSize.Checked = true;

            contextMenu.Items.Add(new ToolStripSeparator());

            toolStripMenuItem = new ToolStripMenuItem("Type", null, new EventHandler(control_ContextMenuClicked));
            toolStripMenuItem.Tag = control;
            contextMenu.Items.Add(toolStripMenuItem);

            ToolStripMenuItem singleLineItem = new ToolStripMenuItem("Single Line", null, new EventHandler(control_ContextMenuClicked));
            singleLineItem.Tag = control;
            toolStripMenuItem.DropDownItems.Add(singleLineItem);

            ToolStripMenuItem multilineItem = new ToolStripMenuItem("Multi Line", null, new EventHandler(control_ContextMenuClicked));
            multilineItem.Tag = control;
            toolStripMenuItem.DropDownItems.Add(multilineItem);

            ToolStripMenuItem autoItem = new ToolStripMenuItem("Auto", null, new EventHandler(control_ContextMenuClicked));
            autoItem.Tag = control;
            toolStripMenuItem.DropDownItems.Add(autoItem);

            if(textBox.DefaultMultiline != null)
            {
               if (textBox.Multiline)
                  multilineItem.Checked = true;
               else
                  singleLineItem.Checked = true;
            }
            else
            {
               autoItem.Checked = true;
            }
         }

         if(control is IPDFControlInterface) {
            contextMenu.Items.Add(new ToolStripSeparator());
            toolStripMenuItem = new ToolStripMenuItem("Delete", null, new EventHandler(control_ContextMenuClicked));
            toolStripMenuItem.Tag = control;
            contextMenu.Items.Add(toolStripMenuItem);

            contextMenu.Items.Add(new ToolStripSeparator());

            toolStripMenuItem = new ToolStripMenuItem("Reset Size", null, new EventHandler(control_ContextMenuClicked));
            toolStripMenuItem.Tag = control;
            toolStripMenuItem.Enabled = (control as IPDFControlInterface).OriginalSize != control.Size;
            contextMenu.Items.Add(toolStripMenuItem);

            toolStripMenuItem = new ToolStripMenuItem("Reset Position", null, new EventHandler(control_ContextMenuClicked));
            toolStripMenuItem.Tag = control;
            toolStripMenuItem.Enabled = (control as IPDFControlInterface).OriginalPos != control.Location;
            contextMenu.Items.Add(toolStripMenuItem);

            contextMenu.Show(control, e.Location);
         } else {
            SelectedControl = null;
         }

         LogSys.LogInfo(LogPrefix + "DisplayRightClickMenu() end");
      }

      void control_ContextMenuClicked(object sender, EventArgs e) {
         LogSys.LogInfo(LogPrefix + "control_ContextMenuClicked() start");
         ToolStripMenuItem toolStripItem = sender as ToolStripMenuItem;

         LogSys.LogInfo(LogPrefix + "Selected item is " + toolStripItem.Text);

         switch(toolStripItem.Text) {
            case "Delete":
               DeleteControl(toolStripItem.Tag as IPDFControlInterface);
               break;
            case "Reset Position":
               ResetPosition(toolStripItem.Tag as Control);
               break;
            case "Reset Size":
               ResetSize(toolStripItem.Tag as Control);
               break;
            case "Check":
            case "Uncheck":
               PDFCheckBox pCb = toolStripItem.Tag as PDFCheckBox;
               bool wasReadOnly = pCb.ReadOnly;
               pCb.ReadOnly = false;
               pCb.Checked = !pCb.Checked;
               pCb.ReadOnly = wasReadOnly;
               pCb.Invalidate();
               break;
            case "Single Line":
            case "Multi Line":
            case "Auto":
               this.main.SetTypeByText(toolStripItem.Text);
               break;
            default:
               PDFTextBox tBox = null;

               if(toolStripItem.Text.IndexOf("Default") != -1) {
                  tBox = toolStripItem.Tag as PDFTextBox;
                  tBox.UseDefaultFont = true;
                  tBox.SetFontSize(PDFTextBox.DefaultFontSize);
               }
               else if(toolStripItem.Text.IndexOf(" pt") != -1) {
                  tBox = toolStripItem.Tag as PDFTextBox;
                  int sz = (int) tBox.Font.Size;
                  int.TryParse(toolStripItem.Name, out sz);

                  if(sz != 0) {
                     tBox.UseDefaultFont = false;
                     tBox.SetFontSize(sz);
                  }
               }
               break;
         }

         main.ChangeControlDependentButtonsState(PDFSelectedControl);

         LogSys.LogInfo(LogPrefix + "control_ContextMenuClicked() end");
      }

      public void CancelAddControl() {
         LogSys.LogInfo(LogPrefix + "CancelAddControl() start");
         SelectedControl = null;
         Cursor = Cursors.Default;
         bAddingControl = false;

         timerSuggestControl.Stop();

         currentSuggestedRect = Rectangle.Empty;

         SetCorrectTabOrder();
         pbPDFImage.Invalidate();
         main.UncheckAllTemplateButtons();
         LogSys.LogInfo(LogPrefix + "CancelAddControl() end");
      }

      public void SetTextBoxSize(TextFont font) {
         LogSys.LogInfo(LogPrefix + "SetTextBoxSize(" + font.Name + ", " + font.Size.ToString() + ") start");
         PDFTextBox TextBox;
         if(PDFSelectedControl != null && PDFSelectedControl is PDFTextBox) {
            TextBox = PDFSelectedControl as PDFTextBox;
            TextBox.SetFontSize(font.Size);
            DocumentWasModified = true;
         }

         LogSys.LogInfo(LogPrefix + "SetTextBoxSize() end");
      }

      public void SetDefaultFontSize(float fNewFontSize) {
         LogSys.LogInfo(LogPrefix + "SetDefaultFontSize(" + fNewFontSize.ToString() + ") start");

         bool bUseForAll = false;  // Only for the current page

         if(PageCount > 1) {
            DialogResult dr = MessageBox.Show(this, "You’ve changed the font size for this page.\nDo you want to make this change to all pages in the document?", "PDF Form Filler", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
            if(dr == DialogResult.Cancel) {
               this.main.ChangeControlDependentButtonsState(PDFSelectedControl);
               LogSys.LogInfo(LogPrefix + "SetDefaultFontSize(user cancelled) exit");
               return;
            }

            bUseForAll = dr == DialogResult.Yes; // Apply to all pages
         }
         for(int i = 1; i <= PageCount; i++)
         {
            if(i == CurrentPage || bUseForAll && i != CurrentPage)
            {
               foreach(IPDFControlInterface pCtrl in ca.PageControlList(i))
               {
                  if(pCtrl is PDFTextBox && (pCtrl as PDFTextBox).UseDefaultFont)
                  {
                     (pCtrl as PDFTextBox).SetFontSize(fNewFontSize);
                     (pCtrl as PDFTextBox).SetVAlignment((pCtrl as PDFTextBox).vAlignment);
                  }
               }
               PagesDefaultFontSize[i - 1] = fNewFontSize;
               DocumentWasModified = true;
            }
         }

         LogSys.LogInfo(LogPrefix + "SetDefaultFontSize() end");
      }

      public void InvalidatePDFImageRect(Point location, Size size, bool bRedrawBorder) {
         LogSys.LogInfo(LogPrefix + "InvalidatePDFImageRect(" + location.ToString() + ", " + size.ToString() + ", " + bRedrawBorder.ToString() + ") start");
         Rectangle rect = new Rectangle(location, size);
         if(bRedrawBorder) {
            rect.X -= 8;
            rect.Y -= 8;
            rect.Height += 16;
            rect.Width += 16;
         }
         pbPDFImage.Invalidate(rect);
         LogSys.LogInfo(LogPrefix + "InvalidatePDFImageRect() end");
      }

      void UpdateNonScaledInfo(IPDFControlInterface control) {
         LogSys.LogInfo(LogPrefix + "UpdateNonScaledInfo() start");
         Control c = control as Control;
         control.NonScaledPos = GetRealPos(c.Location);
         control.NonScaledSize = GetRealSize(c.Size);
         LogSys.LogInfo(LogPrefix + "UpdateNonScaledInfo() end");
      }


      public void SetTextBoxVAlignment(PDFTextBox.VerticalAlignment alignment) {
         LogSys.LogInfo(LogPrefix + "SetTextBoxVAlignment(" + alignment.ToString() + ") start");
         if(PDFSelectedControl is PDFTextBox) {
            (PDFSelectedControl as PDFTextBox).vAlignment = alignment;
            main.ChangeControlDependentButtonsState(PDFSelectedControl);
         }
         LogSys.LogInfo(LogPrefix + "SetTextBoxVAlignment() end");
      }

      public void SetTextBoxHAlignment(HorizontalAlignment alignment) {
         LogSys.LogInfo(LogPrefix + "SetTextBoxHAlignment(" + alignment.ToString() + ") start");
         if(PDFSelectedControl is PDFTextBox) {
            (PDFSelectedControl as PDFTextBox).SelectionAlignment = alignment;
            main.ChangeControlDependentButtonsState(PDFSelectedControl);
         }
         LogSys.LogInfo(LogPrefix + "SetTextBoxHAlignment() end");
      }

      public void SetTextBoxType(bool? bMultiline) {
         LogSys.LogInfo(LogPrefix + "SetTextBoxType() start");
         if(PDFSelectedControl is PDFTextBox) {
            (PDFSelectedControl as PDFTextBox).DefaultMultiline = bMultiline;
            (PDFSelectedControl as PDFTextBox).SetType(bMultiline);
            main.ChangeControlDependentButtonsState(PDFSelectedControl);
         }
         LogSys.LogInfo(LogPrefix + "SetTextBoxType() end");
      }

      public PictureBox pbPDFImage;
      private System.Windows.Forms.Timer timerResizeHandles;
      private System.Windows.Forms.Timer timerSuggestControl;
      public Panel pnlPage;
      private System.Windows.Forms.Timer timerCheckBoxClick;
      private ImageList imageList1;
      private Panel mainPanel;
      private BackgroundWorker backgroundWorkerPageRenderThread;
      private IContainer components = null;

      protected override void Dispose(bool disposing) {
         if(disposing && (components != null)) {
            components.Dispose();
         }
         base.Dispose(disposing);
      }

      private void InitializeComponent() {
         this.components = new Container();
         ComponentResourceManager resources = new ComponentResourceManager(typeof(PDFDocument));
         this.imageList1 = new ImageList(this.components);
         this.pnlPage = new Panel();
         this.pbPDFImage = new PictureBox();
         this.timerResizeHandles = new System.Windows.Forms.Timer(this.components);
         this.timerSuggestControl = new System.Windows.Forms.Timer(this.components);
         this.timerCheckBoxClick = new System.Windows.Forms.Timer(this.components);
         this.mainPanel = new Panel();
         this.backgroundWorkerPageRenderThread = new BackgroundWorker();
         this.pnlPage.SuspendLayout();
         ((ISupportInitialize)(this.pbPDFImage)).BeginInit();
         this.mainPanel.SuspendLayout();
         this.SuspendLayout();
         //
         // imageList1
         //
         this.imageList1.ImageStream = ((ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
         this.imageList1.TransparentColor = Color.FromArgb(255, 210, 210);
         this.imageList1.Images.SetKeyName(0, "page.bmp");
         //
         // pnlPage
         //
         this.pnlPage.AutoScroll = true;
         this.pnlPage.Controls.Add(this.pbPDFImage);
         this.pnlPage.Dock = DockStyle.Fill;
         this.pnlPage.Location = new Point(0, 0);
         this.pnlPage.Name = "pnlPage";
         this.pnlPage.Size = new Size(1126, 496);
         this.pnlPage.TabIndex = 0;
         this.pnlPage.TabStop = true;
         //
         // pbPDFImage
         //
         this.pbPDFImage.Location = new Point(0, 0);
         this.pbPDFImage.Name = "pbPDFImage";
         this.pbPDFImage.Size = new Size(1126, 496);
         this.pbPDFImage.SizeMode = PictureBoxSizeMode.Zoom;
         this.pbPDFImage.TabIndex = 0;
         this.pbPDFImage.TabStop = false;
         this.pbPDFImage.MouseMove += new MouseEventHandler(this.pbPDFImage_MouseMove);
         this.pbPDFImage.Paint += new PaintEventHandler(this.pbPDFImage_Paint);
         this.pbPDFImage.MouseUp += new MouseEventHandler(this.pbPDFImage_MouseUp);
         //
         // timerResizeHandles
         //
         this.timerResizeHandles.Enabled = true;
         this.timerResizeHandles.Interval = 500;
         this.timerResizeHandles.Tick += new EventHandler(this.timerResizeHandles_Tick);
         //
         // timerSuggestControl
         //
         this.timerSuggestControl.Tick += new EventHandler(this.timerSuggestControl_Tick);
         //
         // timerCheckBoxClick
         //
         this.timerCheckBoxClick.Interval = 10;
         this.timerCheckBoxClick.Tick += new EventHandler(this.timerCheckBoxClick_Tick);
         //
         // mainPanel
         //
         this.mainPanel.Controls.Add(this.pnlPage);
         this.mainPanel.Dock = DockStyle.Fill;
         this.mainPanel.Location = new Point(0, 0);
         this.mainPanel.Name = "mainPanel";
         this.mainPanel.Size = new Size(1126, 496);
         this.mainPanel.TabIndex = 1;
         //
         // PDFDocument
         //
         this.AutoScaleDimensions = new SizeF(6F, 13F);
         this.AutoScaleMode = AutoScaleMode.Font;
         this.ClientSize = new Size(1126, 496);
         this.ControlBox = false;
         this.Controls.Add(this.mainPanel);
         this.DoubleBuffered = true;
         this.FormBorderStyle = FormBorderStyle.None;
         this.KeyPreview = true;
         this.Name = "PDFDocument";
         this.ShowInTaskbar = false;
         this.Text = "PDFDocument";
         this.WindowState = FormWindowState.Maximized;
         this.Load += new EventHandler(this.PDFDocument_Load);
         this.Shown += new EventHandler(this.PDFDocument_Shown);
         this.Activated += new EventHandler(this.PDFDocument_Activated);
         this.pnlPage.ResumeLayout(false);
         ((ISupportInitialize)(this.pbPDFImage)).EndInit();
         this.mainPanel.ResumeLayout(false);
         this.ResumeLayout(false);
      }
   }
}
