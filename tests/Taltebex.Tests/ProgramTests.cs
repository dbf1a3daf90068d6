/*
 * Drives the program's main window inside the test process, by clicking its menu items and toolbar
 * buttons or calling its private handlers through Priv. Results are checked on the PDFDocument
 * exposed by the PdfForm property. Forms come from Files.FormPdf, so detection is expected to find
 * two text boxes and one check box per page. Start records each window so Dispose can close it,
 * and Ui.Answer answers the dialogs met on the way while asserts search its Seen list. A few tests
 * instead run WelsaRel.exe under mono and watch it through xdotool, its log or its output files,
 * reading the PDFs with pdftoppm, pdftotext and pdfinfo.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using WelsaRel;
using Xunit;

namespace Taltebex.Tests
{
    public class ProgramTests : IDisposable
    {
        /// <summary>
        /// Holds every window a test opens through Start, including second windows, so Dispose can
        /// close them all.
        /// </summary>
        private readonly List<Main> windows = new List<Main>();

        /// <summary>
        /// xUnit builds a new instance for each test and disposes it afterwards. Save prompts are
        /// answered No so closing never waits for input, and DoEvents runs the close messages while
        /// the timer is still active.
        /// </summary>
        public void Dispose()
        {
            using (Ui.Answer(DialogResult.No))
            {
                foreach (Main m in windows)
                {
                    // Windows the test already closed, for example through Exit, are skipped,
                    // because closing a disposed form throws.
                    if (!m.IsDisposed)
                        m.Close();
                }
                Application.DoEvents();
            }
        }

        private Main Start()
        {
            Main main = new Main();
            windows.Add(main);
            // Shown without a modal loop so the test keeps control; WaitFor pumps messages until
            // the window is visible.
            main.Show();
            Ui.WaitFor(() => main.Visible);
            return main;
        }

        private static PDFDocument Doc(Main main)
        {
            // PdfForm is non-public, so it is read by reflection.
            return (PDFDocument)typeof(Main).GetProperty("PdfForm", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(main);
        }

        private static T Item<T>(Main main, string name)
        {
            // Menu and toolbar items are private fields of the window, reached by their field
            // names.
            return Priv.Get<T>(main, name);
        }

        /// <summary>Opens a file the way File > Open does once the dialog answered, and waits for detection.</summary>
        private static PDFDocument Open(Main main, string path)
        {
            // OK dismisses the completion or error message boxes that loading may show. The wait
            // ends once the window is enabled and the progress window is hidden, which the tests
            // take as loading and any detection being finished.
            using (Ui.Answer(DialogResult.OK))
            {
                Priv.Call(main, "LoadFile", path);
                Ui.WaitFor(() => main.Enabled && !main.progress.Visible);
            }
            return Doc(main);
        }

        private static int Count<T>(PDFDocument doc)
        {
            // Counts fields of one type; after detecting a two-page form that is 4 PDFTextBox and
            // 2 PDFCheckBox.
            return doc.ca.listControls.OfType<T>().Count();
        }

        [Fact]
        public void OpenWithAutoDetect_ListsPagesAndFindsTheTextBoxesAndTheCheckBox()
        {
            Main main = Start();
            PDFDocument doc = Open(main, Files.FormPdf(2));

            // One list entry per page.
            Assert.Equal(2, main.lbPages.Items.Count);
            Assert.NotNull(doc.pbPDFImage.Image);
            Assert.Equal(4, Count<PDFTextBox>(doc));
            Assert.Equal(2, Count<PDFCheckBox>(doc));
            Assert.Contains(Ui.Seen, s => s.Contains("Auto-detection complete!"));
        }

        [Fact]
        public void OpenAFileThatIsNotAPdf_LeavesTheProgramRunning_AndAGoodPdfOpensAfterIt()
        {
            Main main = Start();
            string bad = Path.Combine(Files.TempDir(), "bad.pdf");
            File.WriteAllText(bad, "this is not a PDF");
            // A file holding plain text instead of PDF content leaves a document with no fields,
            // and the window stays up for the next open.
            Assert.Empty(Open(main, bad).ca.listControls);
            Assert.True(main.Visible);

            PDFDocument doc = Open(main, Files.FormPdf());
            // One page gives 2 text boxes and 1 check box.
            Assert.Equal(3, doc.ca.listControls.Count);
            Assert.Contains(Ui.Seen, s => s.Contains("Auto-detection complete!"));
        }

        [Fact]
        public void DetectionOnLoad_CancelledFromTheProgressWindow_AddsNothing()
        {
            Main main = Start();
            using (Ui.Answer(DialogResult.OK))
            {
                // The test relies on LoadFile returning while detection still runs in the progress
                // window, so the cancel click lands before detection completes.
                Priv.Call(main, "LoadFile", Files.FormPdf(3));
                Ui.Find<Button>(main.progress, "btnCancel").PerformClick();
                Ui.WaitFor(() => main.Enabled && !main.progress.Visible);
            }
            // No fields and no completion message mean cancelling stopped detection before
            // anything was added.
            Assert.Empty(Doc(main).ca.listControls);
            Assert.DoesNotContain(Ui.Seen, s => s.Contains("Auto-detection complete!"));
        }

        /// <summary>Opens without detection on load, as with Options > Auto Detect On Load unchecked.</summary>
        private PDFDocument OpenPlain(Main main, string path)
        {
            // PerformClick toggles the option, so this must run only once per window. Every caller
            // passes a freshly started window, where the option starts out on.
            Item<ToolStripMenuItem>(main, "autoDetectOnLoadToolStripMenuItem").PerformClick();
            return Open(main, path);
        }

        private PDFDocument OpenDetected(Main main, int pages = 1)
        {
            PDFDocument doc = OpenPlain(main, Files.FormPdf(pages));
            // OK answers the completion message. Toolbar detection covers only the page on screen.
            using (Ui.Answer(DialogResult.OK))
                Item<ToolStripButton>(main, "toolStripButtonAutoDetectAllFields").PerformClick();
            return doc;
        }

        private static T First<T>(PDFDocument doc) where T : Control
        {
            // Returns the topmost field of that type: on a FormPdf page that is the text box at 66
            // pt, or the only check box.
            return doc.ca.listControls.OfType<T>().OrderBy(c => c.Top).First();
        }

        [Fact]
        public void ToolbarDetection_FindsTheCurrentPagesFields_AndAddBoxAddsATextBox()
        {
            Main main = Start();
            PDFDocument doc = OpenDetected(main, 2);
            Assert.Equal(2, Count<PDFTextBox>(doc));
            Assert.Equal(1, Count<PDFCheckBox>(doc));
            // Only page 1 was on screen, so nothing from page 2 was added.
            Assert.All(doc.ca.listControls, c => Assert.Equal(1, c.PageNumber));

            // Add Box adds a text box, selects it as the last list entry and marks the document as
            // changed.
            Item<ToolStripButton>(main, "toolAddBox").PerformClick();
            Assert.Equal(3, Count<PDFTextBox>(doc));
            Assert.Same(doc.ca.listControls.Last(), doc.PDFSelectedControl);
            Assert.True(doc.DocumentWasModified);
        }

        [Fact]
        public void HoverSuggestion_UnderTheMouse_IsAddedOnClick()
        {
            Main main = Start();
            PDFDocument doc = OpenPlain(main, Files.FormPdf());
            // Turns on suggestions under the mouse, then fits the page height so the display scale
            // differs from the rendering.
            Item<ToolStripButton>(main, "toolLookForControlsUnderMouse").PerformClick();
            Item<ToolStripMenuItem>(main, "toolStripMenuItemfitHeight").PerformClick();
            // Ratio of displayed width to rendered width. Page points become 150-dpi pixels by x /
            // 72 * 150, then screen pixels by this scale.
            float scale = (float)doc.pbPDFImage.ClientSize.Width / doc.pbPDFImage.Image.Width;
            // Near the foot of the page, with nothing below, nothing is suggested and no error comes up.
            using (Ui.Answer(DialogResult.OK))
            {
                // 832 pt is 10 pt above the foot of the 842 pt page, below all three shapes. At
                // scale 0.5 it maps to 832 / 72 * 150 * 0.5, which is 866 pixels down.
                Cursor.Position = doc.pbPDFImage.PointToScreen(new Point((int)(300 / 72f * 150 * scale), (int)(832 / 72f * 150 * scale)));
                // One second of pumped messages gives the hover logic time to run, and any error
                // box would be caught in Seen.
                DateTime until = DateTime.Now.AddSeconds(1);
                Ui.WaitFor(() => DateTime.Now > until);
            }
            Assert.Empty(Ui.Seen);
            // An empty currentSuggestedRect means nothing is suggested.
            Assert.Equal(Rectangle.Empty, Priv.Get<Rectangle>(doc, "currentSuggestedRect"));
            // Inside the second box: 150-dpi pixels of (200 pt, 128 pt), scaled to the screen.
            Cursor.Position = doc.pbPDFImage.PointToScreen(new Point((int)(200 / 72f * 150 * scale), (int)(128 / 72f * 150 * scale)));
            // (200, 128) pt lies in the second box, which spans 120 to 370 pt across and 116 to
            // 140 pt down. 128 pt is 266.7 pixels at 150 dpi.
            Ui.WaitFor(() => Priv.Get<Rectangle>(doc, "currentSuggestedRect") != Rectangle.Empty, 10);

            // The handler is called directly. The zero coordinates in the event show the new text
            // box comes from the current suggestion, not from the click point.
            Priv.Call(doc, "pbPDFImage_MouseUp", doc.pbPDFImage, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
            PDFTextBox added = (PDFTextBox)doc.ca.listControls.Single();
            // Unscaled values are in 150-dpi pixels: 116 pt gives 241.7 with 3 px of slack, and
            // the 250 pt width gives 520.8 with 6 px of slack.
            Assert.InRange(added.NonScaledPos.Y, 116 / 72f * 150 - 3, 116 / 72f * 150 + 3);
            Assert.InRange(added.NonScaledSize.Width, 250 / 72f * 150 - 6, 250 / 72f * 150 + 6);
        }

        [Fact]
        public void Fill_TextAndCheckBoxes_ByKeysAndContextMenu()
        {
            Main main = Start();
            PDFDocument doc = OpenDetected(main);
            PDFTextBox box = First<PDFTextBox>(doc);
            box.Text = "Jane Doe";
            PDFCheckBox check = First<PDFCheckBox>(doc);

            // OnKeyDown is protected, so it is reached by reflection; Space toggles the check box.
            Priv.Call(check, "OnKeyDown", new KeyEventArgs(Keys.Space));
            Assert.True(check.Checked);
            // Opens the field's context menu as a right click at (2, 2) would. Its Uncheck entry
            // clears the box, and Close then hides the menu.
            Priv.Call(doc, "DisplayRightClickMenu", check, new MouseEventArgs(MouseButtons.Right, 1, 2, 2, 0));
            ContextMenuStrip menu = Priv.Get<ContextMenuStrip>(doc, "contextMenu");
            menu.Items.Cast<ToolStripItem>().Single(i => i.Text == "Uncheck").PerformClick();
            menu.Close();
            Assert.False(check.Checked);

            // A read-only text box swallows keys.
            box.ReadOnly = true;
            KeyEventArgs key = new KeyEventArgs(Keys.A);
            // Handled, set on the same args object, is how the box reports that it swallowed the
            // key.
            Priv.Call(box, "OnKeyDown", key);
            Assert.True(key.Handled);
        }

        [Fact]
        public void EditFields_LockedOnesStayPut_ResetPositionBringsThemBack_DeleteAndClearAll()
        {
            Main main = Start();
            PDFDocument doc = OpenDetected(main);
            PDFTextBox box = First<PDFTextBox>(doc);
            // Toolbar lock, reset and delete act on the selected field.
            doc.SelectedControl = box;
            Point start = box.Location;
            // Moves the real cursor 40 px right of and 30 px below the box's start and waits until
            // the system reports it there. It then sends two moves with the left button held. The
            // events carry zero coordinates, so the box moves only if the handler reads the cursor
            // itself.
            Action drag = () =>
            {
                Point target = doc.pbPDFImage.PointToScreen(new Point(start.X + 40, start.Y + 30));
                Cursor.Position = target;
                Ui.WaitFor(() => Control.MousePosition == target, 10);
                Priv.Call(doc, "control_MouseMove", box, new MouseEventArgs(MouseButtons.Left, 0, 0, 0, 0));
                Priv.Call(doc, "control_MouseMove", box, new MouseEventArgs(MouseButtons.Left, 0, 0, 0, 0));
            };

            // A document opens with all its fields locked; Lock All toggles that.
            Assert.True(doc.LockedAllFields);
            // Lock All starts on and would keep every field still, so it is turned off before the
            // single lock is tried.
            Item<ToolStripButton>(main, "toolStripButtonLockAll").PerformClick();
            Assert.False(doc.LockedAllFields);

            // Lock toggles only the selected box: this click locks it and the next one below
            // unlocks it.
            Item<ToolStripButton>(main, "toolStripButtonLock").PerformClick();
            Assert.True(box.Locked);
            drag();
            Assert.Equal(start, box.Location);

            Item<ToolStripButton>(main, "toolStripButtonLock").PerformClick();
            drag();
            Assert.NotEqual(start, box.Location);
            // Moving the box enables Reset Position, and the menu entry puts the box back at
            // start.
            Assert.True(Item<ToolStripButton>(main, "toolStripButtonResetPosition").Enabled);
            Item<ToolStripMenuItem>(main, "resetPositionToolStripMenuItem").PerformClick();
            Assert.Equal(start, box.Location);

            box.Text = "to be cleared";
            // Clear All empties the text of every field.
            Item<ToolStripMenuItem>(main, "clearAllToolStripMenuItem").PerformClick();
            Assert.Equal("", box.Text);

            // Delete removes the selected box, leaving the second text box and the check box of
            // the original three.
            Item<ToolStripButton>(main, "toolStripButtonDelete").PerformClick();
            Assert.DoesNotContain(box, doc.ca.listControls.Cast<object>());
            Assert.Equal(2, doc.ca.listControls.Count);
        }

        [Fact]
        public void Tab_MovesTheSelectionInReadingOrder_AndShiftTabBack()
        {
            Main main = Start();
            PDFDocument doc = OpenDetected(main);
            // Reading order is top to bottom: text boxes at 66 and 116 pt, then the check box at
            // 172 pt.
            Control[] order = doc.ca.listControls.Cast<Control>().OrderBy(c => c.Top).ToArray();
            doc.SelectedControl = order[0];
            // Main_KeyUp is called directly. Tab goes from 0 to 1, the next two go from 1 to 2 and
            // wrap from 2 to 0, and Shift+Tab from 0 wraps back to 2.
            Priv.Call(main, "Main_KeyUp", main, new KeyEventArgs(Keys.Tab));
            Assert.Same(order[1], doc.SelectedControl);
            Priv.Call(main, "Main_KeyUp", main, new KeyEventArgs(Keys.Tab));
            Priv.Call(main, "Main_KeyUp", main, new KeyEventArgs(Keys.Tab));
            Assert.Same(order[0], doc.SelectedControl);
            Priv.Call(main, "Main_KeyUp", main, new KeyEventArgs(Keys.Tab | Keys.Shift));
            Assert.Same(order[2], doc.SelectedControl);
        }

        [Fact]
        public void Format_FontSizeTypeAndAlignmentOfATextBox_AndTheDefaultSizeOfAllPages()
        {
            Main main = Start();
            PDFDocument doc = OpenDetected(main, 2);
            PDFTextBox box = First<PDFTextBox>(doc);
            doc.SelectedControl = box;

            // Font size of the selected field. Choosing an entry applies it at once, and the field
            // stops using the page default.
            ToolStripComboBox size = Item<ToolStripComboBox>(main, "toolStripComboBoxFontSizeOfControlNew");
            size.SelectedIndex = size.FindStringExact("20 pt");
            Assert.Equal(20f, box.Font.SizeInPoints);
            Assert.False(box.UseDefaultFont);

            ToolStripComboBox type = Item<ToolStripComboBox>(main, "toolStripComboBoxTextBoxTypeNew");
            // Multi Line sets Multiline and records true in DefaultMultiline; Single Line turns
            // Multiline off again.
            type.SelectedIndex = type.FindStringExact("Multi Line");
            Assert.True(box.Multiline);
            Assert.Equal(true, box.DefaultMultiline);
            type.SelectedIndex = type.FindStringExact("Single Line");
            Assert.False(box.Multiline);

            // The right and bottom buttons set the horizontal and vertical alignment of the
            // selected box.
            Item<ToolStripButton>(main, "toolStripButtonRightNew").PerformClick();
            Assert.Equal(HorizontalAlignment.Right, box.SelectionAlignment);
            Item<ToolStripButton>(main, "toolStripButtonVAlignBottom").PerformClick();
            Assert.Equal(PDFTextBox.VerticalAlignment.Bottom, box.vAlignment);

            // The default size asks whether it is for all pages; Yes applies it to both.
            using (Ui.Answer(DialogResult.Yes))
            {
                // Page default size. Yes to the all-pages question applies it to both pages of the
                // form.
                ToolStripComboBox pageSize = Item<ToolStripComboBox>(main, "toolStripComboBoxFontSizeNew");
                pageSize.SelectedIndex = pageSize.FindStringExact("12 pt");
            }
            Assert.Equal(new[] { 12f, 12f }, doc.PagesDefaultFontSize);
            // The other page-1 text box follows the default, while the selected box keeps the 20
            // pt set above. Page 2 has no fields, since detection ran on page 1 only.
            Assert.Equal(12f, doc.ca.listControls.OfType<PDFTextBox>().Single(b => b.PageNumber == 1 && b != box).Font.SizeInPoints);
            Assert.Equal(20f, box.Font.SizeInPoints);
        }

        [Fact]
        public void Zoom_ScalesThePageItsFieldsAndTheirText()
        {
            Main main = Start();
            PDFDocument doc = OpenDetected(main);
            PDFTextBox box = First<PDFTextBox>(doc);
            box.Text = "Jane Doe";
            ToolStripComboBox zoom = Item<ToolStripComboBox>(main, "toolStripComboBoxZoom");
            // The text's ink width is measured at 150% to compare with 50% at the end.
            zoom.SelectedIndex = zoom.FindStringExact("150%");
            int textAt150 = InkWidth(box);
            zoom.SelectedIndex = zoom.FindStringExact("100%");
            int full = box.Width;
            // At 100% the image is shown at its rendered width.
            Assert.Equal(doc.pbPDFImage.Image.Width, doc.pbPDFImage.Width);
            // The 50% menu entry zooms like the combo box and updates ZoomText. Widths get 2 px of
            // slack for rounding: a 521 px box may measure 258 to 262.
            Item<ToolStripMenuItem>(main, "toolStripMenuItem50").PerformClick();
            Assert.Equal("50%", main.ZoomText);
            Assert.InRange(box.Width, full / 2 - 2, full / 2 + 2);
            Assert.InRange(doc.pbPDFImage.Width, doc.pbPDFImage.Image.Width / 2 - 2, doc.pbPDFImage.Image.Width / 2 + 2);
            // The text follows: three times as wide at 150 % as at 50 %.
            Assert.InRange(InkWidth(box) * 2, 1, textAt150);
        }

        /// <summary>How wide the text drawn inside a field's border is.</summary>
        private static int InkWidth(Control field)
        {
            // Draws the field into a bitmap and keeps the columns that have a pixel darker than
            // half brightness. Only pixels 3 px in from each edge count, so the border is left
            // out. The result spans the first to the last such column: columns 10 and 49 give 40,
            // and no such column gives 0.
            using (Bitmap image = new Bitmap(field.Width, field.Height))
            {
                field.DrawToBitmap(image, new Rectangle(0, 0, field.Width, field.Height));
                // A field exactly 6 px wide or high leaves an empty inner range; below 6 px,
                // Enumerable.Range gets a negative count and throws.
                int[] columns = Enumerable.Range(3, field.Width - 6)
                    .Where(x => Enumerable.Range(3, field.Height - 6).Any(y => image.GetPixel(x, y).GetBrightness() < 0.5f)).ToArray();
                return columns.Length == 0 ? 0 : columns.Max() - columns.Min() + 1;
            }
        }

        [Fact]
        public void ToolbarComboBoxes_AreOnTheToolStrip_AndTheirEntriesSetTheZoomAndThePagesDefaultSize()
        {
            Main main = Start();
            PDFDocument doc = OpenDetected(main);
            ToolStrip strip = Item<ToolStrip>(main, "toolStripMain");
            ComboBox zoom = Item<ToolStripComboBox>(main, "toolStripComboBoxZoom").ComboBox;
            ComboBox pageSize = Item<ToolStripComboBox>(main, "toolStripComboBoxFontSizeNew").ComboBox;
            // A ToolStripComboBox hosts a ComboBox whose Parent is the strip. Entries are selected
            // directly on that ComboBox here.
            Assert.Same(strip, zoom.Parent);
            Assert.Same(strip, pageSize.Parent);

            zoom.SelectedIndex = zoom.FindStringExact("50%");
            Assert.InRange(doc.pbPDFImage.Width, doc.pbPDFImage.Image.Width / 2 - 2, doc.pbPDFImage.Image.Width / 2 + 2);
            // With one page, the array of page default sizes has one entry. The first text box has
            // no size of its own, so it takes 24 pt.
            pageSize.SelectedIndex = pageSize.FindStringExact("24 pt");
            Assert.Equal(new[] { 24f }, doc.PagesDefaultFontSize);
            Assert.Equal(24f, First<PDFTextBox>(doc).Font.SizeInPoints);
        }

        [Fact]
        public void Toolbar_KeepsItsRowBelowTheMenu_WhenTheWindowIsResizedFromOutside()
        {
            Main main = Start();
            string path = Files.FormPdf();
            OpenPlain(main, path);
            ToolStripPanel top = Item<ToolStripContainer>(main, "mainContainer").TopToolStripPanel;
            ToolStrip strip = Item<ToolStrip>(main, "toolStripMain");

            // As a window manager does when it maximizes or resizes the window.
            Size before = main.Size;
            // The window is found by a title containing the file path, and xdotool resizes it to
            // 1380 x 880 from outside the program.
            string window = Shell("xdotool", "search --name \"" + path + "\"").Trim();
            Shell("xdotool", "windowsize " + window + " 1380 880");
            // Waits until the new size arrives, then one more pump lets the layout run before the
            // toolbar's position is checked.
            Ui.WaitFor(() => main.Size != before);
            Application.DoEvents();

            Assert.Same(top, strip.Parent);
            Assert.True(strip.Top >= Item<MenuStrip>(main, "menuMainMenu").Bottom);
            Assert.True(top.Height >= strip.Bottom, "top panel " + top.Height + " px, toolbar row ends at " + strip.Bottom);
        }

        [Fact]
        public void Pages_PageDownAndToolbarArrows_ChangeTheCurrentPage()
        {
            Main main = Start();
            PDFDocument doc = OpenPlain(main, Files.FormPdf(2));
            // A field on page 1 gives the later redraw of that page something to check.
            Item<ToolStripButton>(main, "toolAddBox").PerformClick();
            // Keys.Next is Page Down: it goes to page 2, and a second press stays there because
            // the form has 2 pages.
            Priv.Call(main, "Main_KeyUp", main, new KeyEventArgs(Keys.Next));
            Assert.Equal(2, doc.CurrentPage);
            Priv.Call(main, "Main_KeyUp", main, new KeyEventArgs(Keys.Next));
            Assert.Equal(2, doc.CurrentPage);
            // The toolbar arrow goes back to page 1, which renders it again.
            Item<ToolStripButton>(main, "toolStripButtonPageUp").PerformClick();
            Assert.Equal(1, doc.CurrentPage);
            // Page 1 was rendered again with its field, which still has each mouse handler once.
            Assert.Equal(1, Handlers((Control)doc.ca.listControls.Single(), "MouseDown", "control_MouseDown"));
        }

        /// <summary>How often a method handles an event of a control; Mono keeps each event under a static key named after it.</summary>
        private static int Handlers(Control control, string eventName, string method)
        {
            // The static key object, such as Control's MouseDownEvent field, indexes the
            // component's Events list.
            object key = typeof(Control).GetField(eventName + "Event", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            // The list gives the combined delegate for that key, or null when nothing is attached.
            Delegate handlers = ((System.ComponentModel.EventHandlerList)typeof(System.ComponentModel.Component)
                .GetProperty("Events", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(control))[key];
            // Counts invocation entries whose method has the given name: 1 when control_MouseDown
            // is attached once, 2 when it is attached twice.
            return handlers == null ? 0 : handlers.GetInvocationList().Count(h => h.Method.Name == method);
        }

        [Fact]
        public void SaveAndReopen_DrawsTheFilledTextOnThePage_AndRestoresTheFields()
        {
            Main main = Start();
            PDFDocument doc = OpenDetected(main);
            First<PDFTextBox>(doc).Text = "Hello Saved";
            First<PDFCheckBox>(doc).Checked = true;
            // Saved while zoomed: the field's original place is kept unscaled.
            Item<ToolStripMenuItem>(main, "toolStripMenuItem50").PerformClick();
            // OriginalPos is read at 50% zoom and must come back unchanged after reopening.
            Point original = First<PDFTextBox>(doc).OriginalPos;
            string saved = Path.Combine(Files.TempDir(), "filled.pdf");
            // The form is copied and the document pointed at the copy, so Save writes filled.pdf
            // and leaves the generated form alone.
            File.Copy(doc.strPDFPath, saved);
            doc.strPDFPath = saved;
            Item<ToolStripMenuItem>(main, "saveToolStripMenuItem1").PerformClick();
            // Saving clears the modified flag, and pdftotext finds the filled text in the saved
            // file.
            Assert.False(doc.DocumentWasModified);
            Assert.Contains("Hello Saved", PdfText(saved));

            Main again = Start();
            // A second window reopens the file with detection on load. Three fields mean the
            // stored ones came back and none were added twice.
            PDFDocument reopened = Open(again, saved);
            Assert.Equal("Hello Saved", First<PDFTextBox>(reopened).Text);
            Assert.Equal(original, First<PDFTextBox>(reopened).OriginalPos);
            Assert.True(First<PDFCheckBox>(reopened).Checked);
            Assert.Equal(3, reopened.ca.listControls.Count);
            // The drawn text layer is taken off again while the fields are edited.
            QuickPDFAX0714.PDFLibrary pdf = Priv.Get<QuickPDFAX0714.PDFLibrary>(reopened, "qp");
            pdf.SelectPage(1);
            Assert.Equal(1, pdf.LayerCount());
        }

        [Fact]
        public void StoredFields_ComeBack_WhenTheXmlListsDeletedPages_AndInACommaCulture()
        {
            // Saved from two pages, one deleted since; sizes as the XML writes them, read in German.
            string xml = "<WelsaRel><Pages><Page1 PageFontSize=\"12.5\" /><Page2 PageFontSize=\"16\" /></Pages>" +
                "<WelsaRel.PDFTextBox Name=\"a\" PageNumber=\"1\" Multiline=\"false\" Top=\"63\" Left=\"114\" Height=\"22\" Width=\"239\" OriginalTop=\"138\" OriginalLeft=\"250\" " +
                "OriginalHeight=\"48\" OriginalWidth=\"521\" NonScaledTop=\"138\" NonScaledLeft=\"250\" NonScaledHeight=\"48\" NonScaledWidth=\"521\" Locked=\"false\" FontSize=\"12.5\" Text=\"Kept\" /></WelsaRel>";
            // The culture changes for this thread only and is restored in finally, so later tests
            // parse numbers as before.
            System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            // German uses a comma for decimals, so expecting 12.5 checks that the dot-written
            // stored sizes are read without regard to culture.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try
            {
                // Detection on load is off, so the single text box comes from the XML. The
                // one-page form drops the size listed for Page2.
                PDFDocument doc = OpenPlain(Start(), Files.FormPdf(1, xml));
                Assert.Equal(new[] { 12.5f }, doc.PagesDefaultFontSize);
                PDFTextBox box = doc.ca.listControls.OfType<PDFTextBox>().Single();
                Assert.Equal("Kept", box.Text);
                Assert.Equal(12.5f, box.Font.SizeInPoints);
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void Save_KeepsPagesThatWereNeverShown()
        {
            Main main = Start();
            PDFDocument doc = OpenPlain(main, Files.FormPdf(2));
            string saved = Path.Combine(Files.TempDir(), "saved.pdf");
            // Only page 1 was ever displayed; saving to a new path must still write both pages.
            doc.strPDFPath = saved;
            Item<ToolStripMenuItem>(main, "saveToolStripMenuItem1").PerformClick();
            // The boxes drawn on page 2 must still be in the saved file.
            Assert.True(HasInk(saved, 2));
        }

        /// <summary>Whether a page of a PDF shows anything dark.</summary>
        private static bool HasInk(string pdf, int page, RectangleF? part = null)
        {
            // pdftoppm renders one page at 60 dpi into page.png in a new folder; -singlefile
            // leaves the page number out of the name. An A4 page comes out at about 496 x 702
            // pixels.
            string png = Path.Combine(Files.TempDir(), "page");
            Shell("pdftoppm", "-png -r 60 -f " + page + " -l " + page + " -singlefile \"" + pdf + "\" \"" + png + "\"");
            using (Bitmap image = new Bitmap(png + ".png"))
            {
                // part is a fraction of the page, 0 to 1 on each axis; without it the whole page
                // is checked.
                RectangleF r = part ?? new RectangleF(0, 0, 1, 1);
                Rectangle area = Rectangle.Round(new RectangleF(r.X * image.Width, r.Y * image.Height, r.Width * image.Width, r.Height * image.Height));
                // Any pixel darker than 0.8 brightness counts as ink.
                return Enumerable.Range(area.Left, area.Width).Any(x => Enumerable.Range(area.Top, area.Height).Any(y => image.GetPixel(x, y).GetBrightness() < 0.8f));
            }
        }

        private static string PdfText(string path)
        {
            // The "-" output name makes pdftotext write to stdout, which Shell returns.
            return Shell("pdftotext", "\"" + path + "\" -");
        }

        [Fact]
        public void Print_SendsEveryPageWithItsFieldsToThePrinter()
        {
            // CUPS's PDF printer stands in for the host's printer and writes to ~/PDF.
            string output = Path.Combine(Environment.GetEnvironmentVariable("HOME"), "PDF");
            Directory.CreateDirectory(output);
            // Files already in the folder are recorded so only the new printout is picked up.
            string[] before = Directory.GetFiles(output);
            Main main = Start();
            PDFDocument doc = OpenDetected(main, 2);
            First<PDFCheckBox>(doc).Checked = true;
            // Printed as shown: the page and its fields fill the sheet at any zoom.
            ToolStripComboBox zoom = Item<ToolStripComboBox>(main, "toolStripComboBoxZoom");
            zoom.SelectedIndex = zoom.FindStringExact("Fit Height");
            using (Ui.Answer(DialogResult.OK, f =>
            {
                // Clicks the OK button of the print dialog once, leaving the main window out. The
                // Tag marks the form so later timer ticks skip it. BeginInvoke posts the click so
                // it runs after the tick returns.
                foreach (Button b in All(f).OfType<Button>())
                    if (b.Text == "OK" && f.Tag == null && !(f is Main))
                    {
                        f.Tag = "printing";
                        f.BeginInvoke(new MethodInvoker(b.PerformClick));
                    }
            }))
            {
                // The print menu entry opens the dialog while the Answer timer is running.
                Item<ToolStripMenuItem>(main, "printToolStripMenuItem").PerformClick();
            }
            // Printing must leave the zoom setting as it was.
            Assert.Equal("Fit Height", main.ZoomText);
            string printed = null;
            // Waits for a new, non-empty file in the output folder.
            Ui.WaitFor(() => (printed = Directory.GetFiles(output).Except(before).FirstOrDefault(f => new FileInfo(f).Length > 0)) != null, 60);
            long size = -1;
            // The printout counts as complete when its size is the same on two polls in a row and
            // pdfinfo can read a page count. The left side is read before the assignment, so -1
            // against 10240 fails and 10240 against 10240 passes.
            Ui.WaitFor(() => size == (size = new FileInfo(printed).Length) && Shell("pdfinfo", "\"" + printed + "\"").Contains("Pages:"), 30);
            Assert.Matches(@"Pages:\s+2\b", Shell("pdfinfo", "\"" + printed + "\""));
            // Page 1 must show ink, and so must a 6 x 6 pt patch 4 pt inside the check box square,
            // which at 60 dpi is about 5 x 5 pixels from (103, 147).
            Assert.True(HasInk(printed, 1));
            // The checked box's cross, drawn by the field, is in the middle of the square at (120, 172) pt.
            Assert.True(HasInk(printed, 1, new RectangleF(124 / 595f, 176 / 842f, 6 / 595f, 6 / 842f)));
        }

        private static IEnumerable<Control> All(Control parent)
        {
            // Depth first, each control before its children, so buttons nested inside a dialog are
            // found.
            foreach (Control c in parent.Controls)
            {
                yield return c;
                foreach (Control child in All(c))
                    yield return child;
            }
        }

        [Fact]
        public void CloseAsksToSaveChanges_CancelKeepsTheDocument_NoClosesIt_ThenExit()
        {
            Main main = Start();
            PDFDocument doc = OpenDetected(main);
            // Detection changed the document, so closing asks whether to save.
            Assert.True(doc.DocumentWasModified);
            using (Ui.Answer(DialogResult.Cancel))
                Item<ToolStripMenuItem>(main, "closeToolStripMenuItem").PerformClick();
            Assert.Contains(Ui.Seen, t => t.Contains("Do you want to save changes?"));
            Assert.False(doc.IsDisposed);
            using (Ui.Answer(DialogResult.No))
                Item<ToolStripMenuItem>(main, "closeToolStripMenuItem").PerformClick();
            Assert.True(doc.IsDisposed);
            Assert.False(Item<SplitContainer>(main, "splitContainerMainWindow").Visible);

            // Exit closes and disposes the main window.
            Item<ToolStripMenuItem>(main, "exitToolStripMenuItem").PerformClick();
            Assert.True(main.IsDisposed);
        }

        [Fact]
        public void RecentFiles_DroppedFileIsKeptAcrossRuns_AndAMissingOneIsDropped()
        {
            string path = Files.FormPdf();
            Main main = Start();
            // Calls the drop handler with a file-drop data object holding one path, as dropping a
            // file on the window would.
            Action<string> drop = file => Priv.Call(main, "Main_DragDrop", main, new DragEventArgs(new DataObject(DataFormats.FileDrop, new[] { file }), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy));
            using (Ui.Answer(DialogResult.OK))
            {
                drop(path);
                Ui.WaitFor(() => main.Enabled && !main.progress.Visible);
            }
            PDFDocument dropped = Doc(main);
            Assert.Equal(3, dropped.ca.listControls.Count);
            // The detected fields changed it: dropping another file offers to save first; Cancel keeps it.
            using (Ui.Answer(DialogResult.Cancel))
                drop(Files.FormPdf(2));
            Assert.Contains(Ui.Seen, t => t.Contains("Do you want to save changes?"));
            Assert.Same(dropped, Doc(main));
            using (Ui.Answer(DialogResult.No))
                main.Close();

            Main next = Start();
            ToolStripMenuItem file = Item<ToolStripMenuItem>(next, "fileToolStripMenuItem");
            // Recent entries are numbered with an access key, so the first one reads "&1 "
            // followed by the path.
            ToolStripItem entry = file.DropDownItems.Cast<ToolStripItem>().Single(i => i.Text == "&1 " + path);
            // Deleting the file before its entry is clicked makes the program report it missing
            // and remove the entry.
            File.Delete(path);
            using (Ui.Answer(DialogResult.OK))
                entry.PerformClick();
            Assert.Contains(Ui.Seen, t => t.Contains("does not exist"));
            Assert.DoesNotContain(file.DropDownItems.Cast<ToolStripItem>(), i => i.Text.EndsWith(path));
        }

        [Fact]
        public void About_ShowsTheAboutDialog()
        {
            Main main = Start();
            Form shown = null;
            // The handler keeps the About form it sees and closes it.
            using (Ui.Answer(DialogResult.OK, f => { if (f is About) { shown = f; f.Close(); } }))
                Item<ToolStripMenuItem>(main, "aboutToolStripMenuItem").PerformClick();
            Assert.NotNull(shown);
        }

        [Fact]
        public void LoggingMenu_TurnsLoggingOnAndOff_AndTheNextStartShowsIt()
        {
            bool before = LogSys.GetEnableLogging();
            try
            {
                LogSys.SetEnableLogging(false);
                Main main = Start();
                ToolStripMenuItem logging = Item<ToolStripMenuItem>(main, "enableLoggingToolStripMenuItem");
                // With logging off, the menu offers to enable it, and clicking turns logging on.
                Assert.Equal("&Enable Logging", logging.Text);
                logging.PerformClick();
                Assert.True(LogSys.GetEnableLogging());
                // A new window reads the setting and offers to disable logging.
                Assert.Equal("&Disable Logging", Item<ToolStripMenuItem>(Start(), "enableLoggingToolStripMenuItem").Text);
            }
            finally
            {
                // The earlier setting is restored whatever the outcome.
                LogSys.SetEnableLogging(before);
            }
        }

        [Fact]
        public void ReportProblem_FromTheHelpMenu_StartsTheReportToolBesideTheProgram()
        {
            // Set one second back, so a report written in the same second as the launch still
            // counts as new.
            DateTime started = DateTime.Now.AddSeconds(-1);
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "WelsaRel.exe");
            // The report tool is started beside the program, so here the program runs as its own
            // mono process.
            System.Diagnostics.Process p = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("mono", "\"" + exe + "\"") { UseShellExecute = false });
            try
            {
                string window = "";
                // Polls until a window with the program's title exists; when several match, only
                // the first id is used.
                Ui.WaitFor(() => (window = Shell("xdotool", "search --name \"Taltebex PDF Form Filler\"").Trim()) != "", 60);
                window = window.Split('\n')[0];
                // Help > Problem Reporting > Report Problem, by the menus' access keys.
                Shell("xdotool", "windowfocus --sync " + window);
                // Alt+H opens Help, then P and R pick Problem Reporting and Report Problem. The
                // pauses give each menu time to open.
                Shell("xdotool", "key --window " + window + " alt+h");
                System.Threading.Thread.Sleep(500);
                Shell("xdotool", "key p");
                System.Threading.Thread.Sleep(500);
                Shell("xdotool", "key r");
                // The report is a WelsaRel_report_*.txt file in the temp folder, written after the
                // launch.
                Func<string> report = () => Directory.GetFiles(Path.GetTempPath(), "WelsaRel_report_*.txt")
                    .FirstOrDefault(f => File.GetLastWriteTime(f) >= started);
                Ui.WaitFor(() => report() != null, 30);
                Assert.StartsWith("Problem report for " + exe, File.ReadAllText(report()));
            }
            finally
            {
                // The program is killed whatever the outcome.
                p.Kill();
            }
        }

        private static string Shell(string program, string args)
        {
            // Runs a tool and returns its standard output. Stderr is not captured and the exit
            // code is not checked.
            System.Diagnostics.ProcessStartInfo psi = new System.Diagnostics.ProcessStartInfo(program, args) { UseShellExecute = false, RedirectStandardOutput = true };
            using (System.Diagnostics.Process p = System.Diagnostics.Process.Start(psi))
            {
                // Reading to the end before waiting keeps a full output pipe from blocking the
                // tool.
                string output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                return output;
            }
        }

        [Fact]
        public void Start_WithAPdfPathArgument_OpensThatFile()
        {
            bool before = LogSys.GetEnableLogging();
            string path = Files.FormPdf();
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "WelsaRel.exe");
            // The log path for the launched program is derived from its exe, and the old log is
            // deleted so only this run's lines are read.
            string log = LogSys.GetLogFilePath(exe);
            File.Delete(log);
            // Logging is turned on for the child, which reads the stored setting when it starts.
            LogSys.SetEnableLogging(true);
            System.Diagnostics.Process p = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("mono", "\"" + exe + "\" \"" + path + "\"") { UseShellExecute = false });
            try
            {
                // The wait ends once the child has logged the end of LoadFile.
                Ui.WaitFor(() => File.Exists(log) && File.ReadAllText(log).Contains("PFF.Main LoadFile() end"), 60);
                string text = File.ReadAllText(log);
                Assert.Contains("LoadFile(" + path + ") start", text);
                Assert.Contains("Page count is 1", text);
            }
            finally
            {
                // The setting is restored and the child killed whatever the outcome.
                LogSys.SetEnableLogging(before);
                p.Kill();
            }
        }
    }
}
