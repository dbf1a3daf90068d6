/*
 * Wraps a rich text box as a text field positioned on a PDF page. The field has read-only and
 * editable modes, single- or multi-line layout, zoom and vertical alignment. Horizontal alignment
 * and zoom are kept in fields and reassigned to the base control after font, mode, focus or RTF
 * changes. SetVAlignment imitates vertical alignment in single-line mode by writing a space-before
 * value into the control's RTF. InitControl reads the same attribute set that BuildControlXML
 * writes. SetPreviewView hides the box behind a Label copy of it, and SetEditView reverses that.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Xml.Linq;

namespace WelsaRel
{
    public partial class PDFTextBox: RichTextBox, IPDFControlInterface
    {
        /// <summary>
        /// Both functions act on the caret of the window whose handle is passed. ReadOnly, the
        /// constructor, OnMouseClick and OnGotFocus call them so that a caret appears only while
        /// the box is editable.
        /// </summary>
        [DllImport("user32")]
        static extern bool HideCaret(IntPtr hWnd);
        [DllImport("user32")]
        static extern bool ShowCaret(IntPtr hWnd);

        /// <summary>
        /// SetPreviewView treats a box whose text equals either placeholder as empty and gives its
        /// label no text.
        /// </summary>
        private const string TypeHereTextSingle = "Type here (single line)";
        private const string TypeHereTextMulti = "Type here (multiple lines)";

        /// <summary>
        /// Every log line written by this class starts with the type name and a space, for example
        /// "PDFTextBox SetType() start".
        /// </summary>
        private static string LogPrefix
        {
            get { return typeof(PDFTextBox).Name + " "; }
        }

        /// <summary>
        /// Use this or system wide font size
        /// </summary>
        public bool UseDefaultFont = true;

        //Parent PDF document
        public PDFDocument parentPdfDoc = null;

        #region Defaults

        /// <summary>
        /// Default font size for system (not user)
        /// </summary>
        public static float DefaultFontSize = 16;

        /// <summary>
        /// Default system (not user) vertical alignment
        /// </summary>
        public static VerticalAlignment DefaultVAlignment = VerticalAlignment.Top;
        #endregion

        #region PDF-export variables
        /// <summary>
        /// Number of page in PDF file
        /// </summary>
        public int PageNumber { get; set; }
        /// <summary>
        /// Location in PDF file original size (for detection of position in PDF file)
        /// </summary>
        public Point OriginalPos { get; set; }
        /// <summary>
        /// Actual size in PDF file original size (for detection actual size in PDF file)
        /// </summary>
        public Size OriginalSize { get; set; }
        /// <summary>
        /// Non scaled position (position of control not considering scaling)
        /// </summary>
        public Point NonScaledPos { get; set; }
        /// <summary>
        /// NOn scaled size (size of control not considering scaling)
        /// </summary>
        public Size NonScaledSize { get; set; }
        /// <summary>
        /// Non scailed font size
        /// </summary>
        public float NonScaledFontSize { get; set; }
        #endregion

        #region Multimode
        /// <summary>
        /// Max font size for current mode
        /// </summary>
        private float MaxFontSize
        {
            // Upper clamp for emSize in GetFontForTextBoxHeight: 50 in multi-line mode and 500 in
            // single-line mode.
            get { return Multiline ? 50 : 500; }
        }

        /// <summary>
        /// Multiline property (sets text box in multiline mode or vice versa depending bool value)
        /// </summary>
        public new bool Multiline
        {
            get
            {
                return base.Multiline;
            }
            set
            {
                LogSys.LogInfo(LogPrefix + "Multiline is set");

                // The text is saved before base.Multiline changes and written back afterwards. On
                // a switch to single line, each "\n" becomes a space, so "a\nb" becomes "a b".
                String oldTxt = Text;

                //Set the control to multiline
                base.Multiline = value;

                if (!value)
                    oldTxt = oldTxt.Replace("\n", " ");

                Text = oldTxt;
                // Every mode change, in either direction, ends by resetting the font to black
                // regular and reapplying the stored alignment and zoom.
                ChangeTextFontForMode();
            }
        }
        #endregion

        #region Zoom related
        /// <summary>
        /// Zoom factor
        /// </summary>
        private float zoomFactor = 1;

        /// <summary>
        /// Zoom factor
        /// </summary>
        public new float ZoomFactor
        {
            // The getter returns the field, not base.ZoomFactor. SetType, SetVAlignment and
            // ChangeTextFontForMode reassign the stored value through "ZoomFactor = zoomFactor".
            get { return zoomFactor; }
            set
            {
                LogSys.LogInfo(LogPrefix + "ZoomFactor is set");

                base.ZoomFactor = value;
                zoomFactor = value;
                // Mono's rich text box ignores ZoomFactor, so there the text is drawn in the font
                // scaled by it; Font, which the field stores, keeps its size.
                if (Type.GetType("Mono.Runtime") != null)
                {
                    // The selection is saved and restored so that the scaled font covers all text
                    // without moving the caret. For example, Font.Size 12 with value 1.5 gives a
                    // selection font of size 18 in Font's unit.
                    int start = SelectionStart, length = SelectionLength;
                    SelectAll();
                    SelectionFont = new Font(Font.FontFamily, Font.Size * value, Font.Style, Font.Unit);
                    Select(start, length);
                }
            }
        }
        #endregion

        #region Alignment
        //Current horisontal alignment
        private HorizontalAlignment selectionAlignment = HorizontalAlignment.Left;

        /// <summary>
        /// Alignment in given selection
        /// </summary>
        public new HorizontalAlignment SelectionAlignment
        {
            // Backed by a field like ZoomFactor, so ChangeTextFontForMode can reassign the last
            // value set after the font is replaced. The getter never reads the base control.
            get { return selectionAlignment; }
            set
            {
                LogSys.LogInfo(LogPrefix + "SelectionAlignment is set");

                base.SelectionAlignment = value;
                selectionAlignment = value;
            }
        }

        /// <summary>
        /// Vertical alignment (only for single line mode)
        /// </summary>
        public VerticalAlignment vAlignment
        {
            get { return valignment; }
            set
            {
                LogSys.LogInfo(LogPrefix + "vAlignment is set");

                // The value is stored even in multi-line mode, where SetVAlignment does nothing.
                // It is still used by the preview label, and it is reapplied on focus and after
                // font changes.
                valignment = value;
                SetVAlignment(value);

            }

        }

        /// <summary>
        /// Vertical alignment
        /// </summary>
        public enum VerticalAlignment
        {
            Top, Center, Bottom
        }
        #endregion

        //Current vertical alignment
        private VerticalAlignment valignment = VerticalAlignment.Top;

        /// <summary>
        /// With null, the mode is inferred from height. The height is divided by zoom, two 3D
        /// border heights are subtracted, and the box becomes multi-line when twice the measured
        /// height of "TEST" is smaller. Example: Height 100, zoom 2 and border 2 give 46; a "TEST"
        /// height of 20 gives 40 &lt; 46, so the box is multi-line. A non-null value sets the mode
        /// directly.
        /// </summary>
        public void SetType(bool? bMultiline)
        {
            LogSys.LogInfo(LogPrefix + "SetType() start");

            if (!bMultiline.HasValue)
            {
                //Get height in normalized scale (independent from zoom)
                int iHeight = (int)((double)Height / ZoomFactor) - SystemInformation.Border3DSize.Height * 2;
                // The Graphics object only measures text and is disposed right after.
                Graphics g = this.CreateGraphics();
                float iSingleLineHeight = g.MeasureString("TEST", Font).Height;
                g.Dispose();
                Multiline = iSingleLineHeight*2 < iHeight;
            }
            else
            {
                Multiline = bMultiline.Value;
            }

            // Zoom is reassigned after the mode change so the base control and, on Mono, the
            // selection font match the stored zoom again.
            ZoomFactor = zoomFactor;

            LogSys.LogInfo(LogPrefix + "SetType() end");
        }

        /// <summary>
        /// Only single-line boxes are changed. The top margin is computed in pixels from the free
        /// height. The RTF is then rewritten: the first "\sb" control word is removed and a new one
        /// is inserted after the first "\pard". Zoom is reapplied afterwards. Multi-line boxes keep
        /// their RTF untouched.
        /// </summary>
        public void SetVAlignment(VerticalAlignment alignment)
        {
            LogSys.LogInfo(LogPrefix + "SetVAlignment(" + alignment.ToString() + ") start");

            //If the textbox is on a single-line vertical alignment will be applied
            if (!Multiline)
            {
                //Get height in normalized scale (independent from zoom)
                int iHeight = (int)((double)Height / ZoomFactor) - SystemInformation.Border3DSize.Height * 2;
                Graphics g = this.CreateGraphics();

                // An empty box is measured as "TEST", so it still gets a real line height to
                // centre or bottom-align.
                string sText = base.Text;

                if (sText == "")
                {
                    sText = "TEST";
                }

                //Get height of the text line
                float iSingleLineHeight = g.MeasureString(sText, Font).Height;

                //Get font line spacing
                int iLinespacing = Font.FontFamily.GetLineSpacing(FontStyle.Regular);
                //Get font line height 
                float iLineHeight = Font.FontFamily.GetEmHeight(FontStyle.Regular);
                //Calculate width of the line of the inserted font in pixels according to Gdi methods
                float iLineSpacingPx = (Font.Size * iLinespacing / iLineHeight) * g.DpiY / 72;

                //Autoscale metod 
                int iTextTopMargin = 0;
                // When the lines already fill the height, no margin is added, whatever the
                // alignment.
                if (iLineSpacingPx * Lines.Count() >= iHeight)
                {
                    iTextTopMargin = 0;
                }
                else
                {
                    // Zero lines count as one, so an empty box is still placed like a single line
                    // of text.
                    int iWeight = Lines.Count();
                    if (iWeight == 0)
                        iWeight = 1;

                    switch (alignment)
                    {
                        case VerticalAlignment.Top:
                            iTextTopMargin = 0;
                            break;
                        case VerticalAlignment.Center:
                            // The cast applies before the division, so the halving is integer
                            // division. Example: free height 47 and line height 20 give (int)27 /
                            // 2 = 13 for Center, and 27 for Bottom.
                            iTextTopMargin = (int)(iHeight - iSingleLineHeight * iWeight) / 2;
                            break;
                        case VerticalAlignment.Bottom:
                            iTextTopMargin = (int)(iHeight - iSingleLineHeight * iWeight);
                            break;
                    }
                }

                // Any earlier margin is cut from "\sb" up to the next backslash. Without this,
                // repeated calls would leave several "\sb" words in the RTF.
                int indx = Rtf.IndexOf("\\sb");
                if (indx >= 0)
                {
                    int indx2 = Rtf.IndexOf("\\", indx + 1);
                    Rtf = Rtf.Remove(indx, indx2 - indx);
                }

                //Insert \sb to set top margin (it is specified in points)
                indx = Rtf.IndexOf("\\pard");
                if (indx >= 0)
                {
                    // "\pard" is five characters long, so the new word goes directly after it. For
                    // example, a margin of 13 inserts "\sb182".
                    Rtf = Rtf.Insert(indx + 5, "\\sb" + (iTextTopMargin * 14).ToString());
                }

                // Mono's rich text box ends text read from Rtf with a paragraph mark, which a single
                // line does not hold.
                while (base.Text.EndsWith("\n"))
                {
                    // Trailing newlines are deleted one character at a time by replacing the last
                    // character with nothing, until none remains.
                    Select(TextLength - 1, 1);
                    SelectedText = "";
                }

                g.Dispose();
                // Zoom is reapplied because assigning Rtf replaces the content that the zoom had
                // been applied to.
                ZoomFactor = zoomFactor;
            }

            LogSys.LogInfo(LogPrefix + "SetVAlignment() end");
        }

        //Use this to make the control read-only / editable
        private bool bReadOnly = true;

        /// <summary>
        /// Set readonly / editable mode
        /// </summary>
        public bool ReadOnly
        {
            // Hides the base ReadOnly rather than setting it, so the base control stays editable.
            // Input is blocked instead by the key handlers, which check this property. The field
            // starts true, and every assignment also sets a single-line border.
            get { return bReadOnly; }
            set
            {
                LogSys.LogInfo(LogPrefix + "Readonly is set");

                BorderStyle = BorderStyle.FixedSingle;
                //Set editable flag
                bReadOnly = value;

                //Control readonly
                if (value)
                {
                    // Reading Handle creates the window if it does not exist yet, so the caret
                    // call always has a window to act on.
                    HideCaret(this.Handle);
                }
                else
                {
                    ShowCaret(this.Handle);
                }

                //Update cursor
                UpdateCursor();

                //Apply fonts for text 
                ChangeTextFontForMode();
            }
        }

        /// <summary>
        /// In read-only mode the cursor shows whether the field can be moved. It is the default
        /// arrow when this box or the whole parent document is locked, and the four-way SizeAll
        /// arrow otherwise. Editable boxes get the I-beam.
        /// </summary>
        public void UpdateCursor()
        {
            LogSys.LogInfo(LogPrefix + "UpdateCursor() start");

            //Custom cursor
            if (bReadOnly)
            {
                if (Locked || (parentPdfDoc != null && parentPdfDoc.LockedAllFields))
                    Cursor = Cursors.Default;
                else
                    Cursor = Cursors.SizeAll;
            }
            else
            {
                Cursor = Cursors.IBeam;
            }

            LogSys.LogInfo(LogPrefix + "UpdateCursor() end");
        }

        /// <summary>
        /// Called after mode, read-only and focus changes. It resets the font to black regular,
        /// then reassigns the stored horizontal alignment and zoom, in that order.
        /// </summary>
        public void ChangeTextFontForMode()
        {
            LogSys.LogInfo(LogPrefix + "ChangeTextFontForMode(" + this.ToString() + ") start");

            BlackRegularFont();
            
            //Not sure about this
            SelectionAlignment = selectionAlignment;
            ZoomFactor = zoomFactor;

            LogSys.LogInfo(LogPrefix + "ChangeTextFontForMode(" + this.ToString() + ") end");
        }

        /// <summary>
        /// Keeps the family and the size converted to points, and drops bold, underline and other
        /// styles. The new Font uses the point unit, so a pixel-sized font keeps its visible size.
        /// </summary>
        private void BlackRegularFont()
        {
            LogSys.LogInfo(LogPrefix + "BlackRegularFont() start");

            //Main font is black and regular
            ForeColor = Color.Black;
            float fontSize = Font.SizeInPoints;
            FontFamily fontFamily = Font.FontFamily;
            Font fnt = new Font(fontFamily, fontSize, FontStyle.Regular);
            Font = fnt;

            LogSys.LogInfo(LogPrefix + "BlackRegularFont() end");
        }

        /// <summary>
        /// The counterpart of BlackRegularFont for placeholder text: the same family and point
        /// size, but gray and italic.
        /// </summary>
        private void GrayItalicFont()
        {
            LogSys.LogInfo(LogPrefix + "GrayItalicFont() start");

            //Sample font is gray and italic
            ForeColor = Color.Gray;
            float fontSize = Font.SizeInPoints;
            FontFamily fontFamily = Font.FontFamily;
            Font fnt = new Font(fontFamily, fontSize, FontStyle.Italic);
            Font = fnt;

            LogSys.LogInfo(LogPrefix + "GrayItalicFont() end");
        }

        /// <summary>
        /// Starts gray on the system tooltip-yellow background. The vAlignment setter already runs
        /// SetVAlignment here. The read-only field starts true without its setter running, so the
        /// caret is hidden directly. SetEditView then makes the box visible with no preview label.
        /// </summary>
        public PDFTextBox()
        {
            LogSys.LogInfo(LogPrefix + "PDFTextBox() start");

            //Sample font is gray and italic
            ForeColor = Color.Gray;
            BackColor = SystemColors.Info;
            //Apply default vertical alignment
            vAlignment = DefaultVAlignment;
            //Caret hiding
            HideCaret(this.Handle);
            //Show preview view
            SetEditView();

            LogSys.LogInfo(LogPrefix + "PDFTextBox() end");
        }

        /// <summary>
        /// Control must be visible on screen
        /// </summary>
        public void SetEditView()
        {
            LogSys.LogInfo(LogPrefix + "SetEditView() start");
            // Shows the box again and disposes any preview label, so editing and preview never
            // appear together.
            Visible = true;
            // The preview label, if any, goes away with the preview.
            if (previewControl != null)
                previewControl.Dispose();
            previewControl = null;
            LogSys.LogInfo(LogPrefix + "SetEditView() end");
        }

        private Label previewControl;

        /// <summary>
        /// Creates preview element (it is simple label) with the same parameters. 
        /// </summary>
        public void SetPreviewView()
        {
            LogSys.LogInfo(LogPrefix + "SetPreviewView() start");
            
            //Disable visibility
            Visible = false;
            // A Label with the same bounds, font, text and alignment is added to the parent; the
            // text box itself is hidden. It replaces the label of an earlier preview.
            if (previewControl != null)
                previewControl.Dispose();
            // The label copies the box's bounds and font and sits on a transparent background, so
            // the page underneath stays visible.
            previewControl = new Label();
            //Copy necessary parameters
            previewControl.Left = Left;
            previewControl.BackColor = Color.Transparent;
            previewControl.Width = Width;

            //Apply font
            previewControl.Font = new Font(Font.FontFamily, Font.SizeInPoints, FontStyle.Regular);
            previewControl.Font = Font;

            //Copy text
            previewControl.Text = ((Text == TypeHereTextSingle) || (Text == TypeHereTextMulti)) ? "" : Text;

            //Copy top and height
            previewControl.Top = Top;
            previewControl.Height = Height;

            //Set label alignment
            switch (vAlignment)
            {
                case VerticalAlignment.Top:
                    switch (SelectionAlignment)
                    {
                        case HorizontalAlignment.Center:
                            previewControl.TextAlign = ContentAlignment.TopCenter;
                            break;
                        case HorizontalAlignment.Left:
                            previewControl.TextAlign = ContentAlignment.TopLeft;
                            break;
                        case HorizontalAlignment.Right:
                            previewControl.TextAlign = ContentAlignment.TopRight;
                            break;
                    }
                    break;
                case VerticalAlignment.Center:
                    switch (SelectionAlignment)
                    {
                        case HorizontalAlignment.Center:
                            previewControl.TextAlign = ContentAlignment.MiddleCenter;
                            break;
                        case HorizontalAlignment.Left:
                            previewControl.TextAlign = ContentAlignment.MiddleLeft;
                            break;
                        case HorizontalAlignment.Right:
                            previewControl.TextAlign = ContentAlignment.MiddleRight;
                            break;
                    }
                    break;
                case VerticalAlignment.Bottom:
                    switch (SelectionAlignment)
                    {
                        case HorizontalAlignment.Center:
                            previewControl.TextAlign = ContentAlignment.BottomCenter;
                            break;
                        case HorizontalAlignment.Left:
                            previewControl.TextAlign = ContentAlignment.BottomLeft;
                            break;
                        case HorizontalAlignment.Right:
                            previewControl.TextAlign = ContentAlignment.BottomRight;
                            break;
                    }
                    break;
            }

            // The box must already have a Parent. The label is added to the parent's controls,
            // beside the hidden box.
            Parent.Controls.Add(previewControl);
            LogSys.LogInfo(LogPrefix + "SetPreviewView() end");
        }

        /// <summary>
        /// Every attribute except Locked must be present, because .Value is read directly. An
        /// attribute that fails to parse leaves its property unchanged. FontSize goes through
        /// SetFontSize, which ends with SetType(DefaultMultiline). When DefaultMultiline is null,
        /// the mode is then inferred from the height just read, replacing the Multiline attribute.
        /// </summary>
        public void InitControl(XElement ctrl)
        {
            LogSys.LogInfo(LogPrefix + "InitControl(" + ctrl.ToString() + ") start");

            int iValue = 0;
            int iValue2 = 0;
            bool bValue = false;
            float singleValue = 0;

            Name = ctrl.Attribute("Name").Value;
            if (int.TryParse(ctrl.Attribute("PageNumber").Value, out iValue))
            {
                PageNumber = iValue;
            }

            if (bool.TryParse(ctrl.Attribute("Multiline").Value, out bValue))
            {
                Multiline = bValue;
            }

            if (int.TryParse(ctrl.Attribute("Top").Value, out iValue))
            {
                Top = iValue;
            }

            if (int.TryParse(ctrl.Attribute("Left").Value, out iValue))
            {
                Left = iValue;
            }

            if (int.TryParse(ctrl.Attribute("Height").Value, out iValue))
            {
                Height = iValue;
            }

            if (int.TryParse(ctrl.Attribute("Width").Value, out iValue))
            {
                Width = iValue;
            }

            // Both attributes of a pair must parse, or neither is used. Points take (left, top)
            // and sizes take (width, height), which is why iValue2 comes first.
            if (int.TryParse(ctrl.Attribute("OriginalTop").Value, out iValue) && int.TryParse(ctrl.Attribute("OriginalLeft").Value, out iValue2))
            {
                OriginalPos = new Point(iValue2, iValue);
            }

            if (int.TryParse(ctrl.Attribute("OriginalHeight").Value, out iValue) && int.TryParse(ctrl.Attribute("OriginalWidth").Value, out iValue2))
            {
                OriginalSize = new Size(iValue2, iValue);
            }

            if (int.TryParse(ctrl.Attribute("NonScaledTop").Value, out iValue) && int.TryParse(ctrl.Attribute("NonScaledLeft").Value, out iValue2))
            {
                NonScaledPos = new Point(iValue2, iValue);
            }

            if (int.TryParse(ctrl.Attribute("NonScaledHeight").Value, out iValue) && int.TryParse(ctrl.Attribute("NonScaledWidth").Value, out iValue2))
            {
                NonScaledSize = new Size(iValue2, iValue);
            }

            // The XML holds the size in the invariant format, whatever the culture.
            if (float.TryParse(ctrl.Attribute("FontSize").Value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out singleValue))
            {
                SetFontSize(singleValue);
            }

            if ((ctrl.Attribute("Locked") != null) && bool.TryParse(ctrl.Attribute("Locked").Value, out bValue))
            {
                Locked = bValue;
            }

            // The box always ends editable, and the text is assigned last, after mode and font are
            // in place.
            ReadOnly = false;
            Text = ctrl.Attribute("Text").Value;

            LogSys.LogInfo(LogPrefix + "InitControl() end");
        }

        /// <summary>
        /// The element is named after the full type name. Each attribute matches one that
        /// InitControl reads. XAttribute formats the float and bool values in XML form, so the
        /// invariant-culture parse in InitControl and bool.TryParse read them back. FontSize is
        /// written in Font's own unit.
        /// </summary>
        public XElement BuildControlXML()
        {
            LogSys.LogInfo(LogPrefix + "BuildControlXML() start");

            // The Original* attributes hold OriginalPos and OriginalSize, unscaled like NonScaled*.
            var ctrlXML = new XElement(GetType().ToString(),
                new XAttribute("Name", Name),
                new XAttribute("PageNumber", PageNumber),
                new XAttribute("Multiline", Multiline),

                new XAttribute("Top", Top),
                new XAttribute("Left", Left),
                new XAttribute("Height", Height),
                new XAttribute("Width", Width),

                new XAttribute("OriginalTop", OriginalPos.Y),
                new XAttribute("OriginalLeft", OriginalPos.X),
                new XAttribute("OriginalHeight", OriginalSize.Height),
                new XAttribute("OriginalWidth", OriginalSize.Width),

                new XAttribute("NonScaledTop", NonScaledPos.Y),
                new XAttribute("NonScaledLeft", NonScaledPos.X),
                new XAttribute("NonScaledHeight", NonScaledSize.Height),
                new XAttribute("NonScaledWidth", NonScaledSize.Width),

                new XAttribute("Locked", Locked),

                new XAttribute("FontSize", Font.Size),

                new XAttribute("Text", Text));

            LogSys.LogInfo(LogPrefix + "BuildControlXML() end");

            return ctrlXML;
        }
        
        /// <summary>
        /// While ReadOnly is true, key events are marked handled and not passed to the base
        /// control. This is what makes the box non-editable, since the base ReadOnly is never set.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (ReadOnly)
            {
                e.Handled = true;
            }
            else
            {
                base.OnKeyDown(e);
            }
        }

        /// <summary>
        /// A click can give the control a new caret, so its visibility is resynchronised with the
        /// read-only flag before the base handling.
        /// </summary>
        protected override void OnMouseClick(MouseEventArgs e)
        {
            LogSys.LogInfo(LogPrefix + "OnMouseClick() start");

            //Control readonly
            if (!bReadOnly)
            {
                ShowCaret(this.Handle);
            }
            else
            {
                HideCaret(this.Handle);
            }

            base.OnMouseClick(e);
          
            LogSys.LogInfo(LogPrefix + "OnMouseClick() end");
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            if (ReadOnly)
            {
                e.Handled = true;
            }
            else
            {
                base.OnKeyUp(e);
            }
        }

        /// <summary>
        /// Only editable boxes pass characters on, and each typed character marks the parent
        /// document as modified before the base control inserts it.
        /// </summary>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            if (ReadOnly)
            {
                e.Handled = true;
            }
            else
            {
                if (parentPdfDoc != null)
                    parentPdfDoc.DocumentWasModified = true;
                
                base.OnKeyPress(e);
            }
        }

        /// <summary>
        /// Locked and the document-wide lock can change at any time, so the cursor is recomputed
        /// each time the mouse enters.
        /// </summary>
        protected override void OnMouseEnter(EventArgs e)
        {
            UpdateCursor();
            base.OnMouseEnter(e);
        }

        /// <summary>
        /// On focus, the caret is matched to the mode, vertical alignment is recomputed for the
        /// current text, and the font, alignment and zoom are reset.
        /// </summary>
        protected override void OnGotFocus(EventArgs e)
        {
            LogSys.LogInfo(LogPrefix + "OnGotFocus() start");

            //Control readonly
            if (bReadOnly)
                HideCaret(this.Handle);
            else
                ShowCaret(this.Handle);

            //Set vertical alignment
            SetVAlignment(vAlignment);
            ChangeTextFontForMode();

            base.OnGotFocus(e);

            LogSys.LogInfo(LogPrefix + "OnGotFocus() end");
        }

        protected override void OnLostFocus(EventArgs e)
        {
            LogSys.LogInfo(LogPrefix + "OnLostFocus() start");

            ChangeTextFontForMode();
            base.OnLostFocus(e);

            LogSys.LogInfo(LogPrefix + "OnLostFocus() end");
        }

        /// <summary>
        /// Resets the style to regular at the same point size. Vertical alignment is recomputed
        /// because the line height may have changed.
        /// </summary>
        public void UpdateFontSize()
        {
            LogSys.LogInfo(LogPrefix + "UpdateFontSize() start");

            Font = new Font(Font.FontFamily, Font.SizeInPoints, FontStyle.Regular);
            SetVAlignment(vAlignment);

            LogSys.LogInfo(LogPrefix + "UpdateFontSize() end");
        }
        
        /// <summary>
        /// Calculate font size
        /// </summary>
        /// <returns></returns>
        private Font GetFontForTextBoxHeight()
        {
            LogSys.LogInfo(LogPrefix + "GetFontForTextBoxHeight() start");

            // An empty box counts as one line, which keeps the divisor non-zero.
            int iLines = Lines.Count() > 0  ? Lines.Count() : 1;
            float height = Height / ZoomFactor;
            Font fnt = new Font(Font.FontFamily, Font.Size, Font.Style, GraphicsUnit.Pixel);

            float iHeight = fnt.FontFamily.GetEmHeight(fnt.Style);
            float iLinespacing = fnt.FontFamily.GetLineSpacing(fnt.Style);
            
            float emSize = 0;
            if (Multiline)
            {
                emSize = ((height - 7) / iLines) * iHeight / (iLinespacing * 1.2f);
            }
            else
            {
                emSize = ((height - 7)) * iHeight / (iLinespacing * 1.2f);
            }
               
            var g = CreateGraphics();
            if (emSize < constMinFontSize)
            {
                emSize = constMinFontSize;
            }
            
            if (emSize > MaxFontSize)
            {
                emSize = MaxFontSize;
            }

            //Adaptation for wide lines
            while ((Multiline) && (Lines.Count() !=0 ) && (Lines.Max((line) => { using (Font trial = new Font(fnt.FontFamily, emSize, fnt.Style, GraphicsUnit.Pixel)) return g.MeasureString(line, trial).Width; }) > Width / ZoomFactor))
            {
                emSize /= 1.05f;
            } 
            
            fnt = new Font(fnt.FontFamily, emSize, fnt.Style, GraphicsUnit.Pixel);

            g.Dispose();

            LogSys.LogInfo(LogPrefix + "GetFontForTextBoxHeight() end");
            return fnt;
        }

        private const int constMinHight = 17;
        /// <summary>
        /// Lower clamp, in pixels, for the size computed by GetFontForTextBoxHeight.
        /// </summary>
        private const float constMinFontSize = 8.5f;


        /// <summary>
        /// fSize is taken in points, the default unit of this Font constructor. Family and style
        /// are kept. Vertical alignment is recomputed, then SetType re-decides the mode from
        /// DefaultMultiline, where null means inferred from height.
        /// </summary>
        public void SetFontSize(float fSize)
        {
            LogSys.LogInfo(LogPrefix + "SetFontSize(" + fSize.ToString() + ") start");
            Font = new Font(Font.FontFamily, fSize, Font.Style);
            //Set allobed vertical alignment
            SetVAlignment(vAlignment);

            SetType(DefaultMultiline);
            LogSys.LogInfo(LogPrefix + "SetFontSize() end");
        }

        /// <summary>
        /// Measures "TEST" at fSize scaled by the zoom, and returns how many such lines fit in the
        /// height minus 5 px, truncated. Example: Height 105 with a line height of 25 gives 4.
        /// </summary>
        public int GetNumberOfLinesByFontSize(float fSize)
        {
            LogSys.LogInfo(LogPrefix + "GetNumberOfLinesByFontSize(" + fSize.ToString() + ") start");

            //CreateFont based on Size in points
            Font fnt = new Font(Font.FontFamily, fSize*ZoomFactor, Font.Style, GraphicsUnit.Point);
            //And measure string
            var g = CreateGraphics();
            SizeF sz = g.MeasureString("TEST", fnt);
            g.Dispose();

            LogSys.LogInfo(LogPrefix + "GetNumberOfLinesByFontSize() end");
            return (int)((Height - 5)/sz.Height);
        }

        /// <summary>
        /// Passed to SetType by SetFontSize: true or false forces the mode, and null lets the box
        /// height decide.
        /// </summary>
        public bool? DefaultMultiline;

        /// <summary>
        /// Builds one entry per size in possibleFontSizes, in the same order. Multi-line boxes add
        /// the number of lines that fit, with a singular form for one, for example "12 pt (4
        /// lines)" or "72 pt (1 line)". Single-line boxes show just "12 pt".
        /// </summary>
        public static List<TextFont> GetPossibleFontSizes(PDFTextBox tb)
        {
            LogSys.LogInfo(LogPrefix + "GetPossibleFontSizes(" + tb.ToString() + ") start");
            List<TextFont> tFonts = new List<TextFont>();

            foreach (int fSize in possibleFontSizes)
            {
                TextFont tf = new TextFont();
                tf.Size = fSize;
                if (tb.Multiline)
                {
                    int numberOfLines = tb.GetNumberOfLinesByFontSize(fSize);
                    if (numberOfLines == 1)
                    {
                        tf.Name = String.Format("{0} pt ({1} line)", fSize, numberOfLines);
                    }
                    else
                    {
                        tf.Name = String.Format("{0} pt ({1} lines)", fSize, numberOfLines);
                    }
                }
                else
                {
                    tf.Name = String.Format("{0} pt", fSize);
                }
                tFonts.Add(tf);
            }

            LogSys.LogInfo(LogPrefix + "GetPossibleFontSizes() end");

            return tFonts;
        }

        /// <summary>
        /// Point sizes offered by GetPossibleFontSizes, ascending.
        /// </summary>
        public static int[] possibleFontSizes = new int[] { 8, 9, 10, 11, 12, 14, 16, 18, 20, 24, 28, 32, 36, 40, 48, 72 };

        protected override void OnPaint(PaintEventArgs pe)
        {
            base.OnPaint(pe);
        }
    }

    /// <summary>
    /// Implementation of IPDFControl
    /// </summary>
    partial class PDFTextBox : IPDFControlInterface
    {
        /// <summary>
        /// Explicit interface member that reads and writes the control's own Size.
        /// </summary>
        Size IPDFControlInterface.Size
        {
            get
            {
                return this.Size;
            }
            set
            {
                this.Size = value;
            }
        }

        /// <summary>
        /// When true, UpdateCursor shows the default arrow instead of the move cursor in read-only
        /// mode. The value is saved and loaded as the optional "Locked" attribute.
        /// </summary>
        public bool Locked { get; set; }
    }
}
