/*
 * Shows a Label as a tick box that keeps a checked flag and saves itself to, and restores itself
 * from, one XML element. Pressing space flips the flag and invalidates the control. OnPaint then
 * fills the box, outlines it and crosses it when checked, before the Label draws its text on top.
 * BuildControlXML names the element after the runtime type and writes the same attribute names
 * that InitControl reads back. The cursor reflects this control's Locked flag and, when a parent
 * document is set, its LockedAllFields flag; it is refreshed each time the mouse enters.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Xml.Linq;

namespace WelsaRel
{
    public class PDFCheckBox : Label, IPDFControlInterface
    {
        private int pageNumber;
        private bool locked;
        private Point originalPos;
        private Size originalSize;
        private Point nonScaledPos;
        private Size nonScaledSize;
        private bool readOnly;
        public int PageNumber { get => pageNumber; set => pageNumber = value; }
        public bool Locked { get => locked; set => locked = value; }
        /// <summary>
        /// Setting Checked from code does not repaint; only the space-key path below calls
        /// Invalidate.
        /// </summary>
        public bool Checked { get => isChecked; set => isChecked = value; }
        public Point OriginalPos { get => originalPos; set => originalPos = value; }
        public Size OriginalSize { get => originalSize; set => originalSize = value; }
        public Point NonScaledPos { get => nonScaledPos; set => nonScaledPos = value; }
        public Size NonScaledSize { get => nonScaledSize; set => nonScaledSize = value; }
        public bool ReadOnly { get => readOnly; set => readOnly = value; }

        /// <summary>
        /// While this is null, only the control's own Locked flag decides the cursor.
        /// </summary>
        public PDFDocument parentPdfDoc = null;

        bool isChecked = false;


        public PDFCheckBox() : base()
        {
            SetEditView();
        }

        /// <summary>
        /// The edit and preview views are identical here: both only make the control visible.
        /// </summary>
        public void SetEditView()
        {
            this.Visible = true;
        }

        public void SetPreviewView()
        {
            this.Visible = true;
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Space)
            {
                // Invalidate is required because Checked does not trigger a repaint on its own.
                Checked = !Checked;
                this.Invalidate();
            }

            base.OnKeyDown(e);
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            // Both GDI objects are created on every paint and disposed once it is drawn.
            SolidBrush brush1 = new SolidBrush(SystemColors.Info);
            Pen pen1 = new Pen(Color.Black, 2.0f);

            // The outline is centred on the control's edges, so part of the 2-pixel pen falls
            // outside the client area.
            pe.Graphics.FillRectangle(brush1, 0, 0, this.Size.Width, this.Size.Height);
            pe.Graphics.DrawRectangle(pen1, 0, 0, this.Size.Width, this.Size.Height);

            if(Checked)
            {
                // The two diagonals run corner to corner and form an X across the whole box.
                pe.Graphics.DrawLine(pen1, 0, 0, this.Size.Width, this.Size.Height);
                pe.Graphics.DrawLine(pen1, 0, this.Size.Height, this.Size.Width, 0);
            }
            brush1.Dispose();
            pen1.Dispose();

            // The base Label paint runs last, so any Text is drawn over the box.
            base.OnPaint(pe);
        }

        public void UpdateCursor()
        {
            if (Locked || (parentPdfDoc != null && parentPdfDoc.LockedAllFields))
                this.Cursor = Cursors.Default;
            else
                this.Cursor = Cursors.SizeAll;
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            UpdateCursor();
            
            base.OnMouseEnter(e);          
        }


        /// <summary>
        /// Text is cleared first and set again only at the end, after every other attribute has
        /// been read. Each of Top, Left, Height and Width is kept only if it parses; otherwise the
        /// current value stays. A missing attribute makes .Value throw, and LoadControls'
        /// per-element catch then drops the control.
        /// </summary>
        public void InitControl(XElement ctrl)
        {
            int n = 0;
            int nx = 0;
            bool bValue = false;

            this.Name = ctrl.Attribute("Name").Value;
            this.Text = "";

            if (int.TryParse(ctrl.Attribute("PageNumber").Value, out n))
            {
                PageNumber = n;
            }

            if (int.TryParse(ctrl.Attribute("Top").Value, out n))
            {
                this.Top = n;
            }

            if (int.TryParse(ctrl.Attribute("Left").Value, out n))
            {
                this.Left = n;
            }

            if (int.TryParse(ctrl.Attribute("Height").Value, out n))
            {
                this.Height = n;
            }

            if (int.TryParse(ctrl.Attribute("Width").Value, out n))
            {
                this.Width = n;
            }

            // bool.TryParse ignores case, so the "true" and "false" that XAttribute writes parse
            // back.
            if(bool.TryParse(ctrl.Attribute("Checked").Value, out bValue))
            {
                Checked = bValue;
            }

            // Both attributes of a pair must parse, or the stored value is left unchanged. For
            // example, OriginalTop="40" with OriginalLeft="15" gives Point(15, 40), because Left
            // becomes X and Top becomes Y.
            if (int.TryParse(ctrl.Attribute("OriginalTop").Value, out n)
                && int.TryParse(ctrl.Attribute("OriginalLeft").Value, out nx))
            {
                OriginalPos = new Point(nx, n);
            }

            if (int.TryParse(ctrl.Attribute("OriginalHeight").Value, out n)
                && int.TryParse(ctrl.Attribute("OriginalWidth").Value, out nx))
            {
                OriginalSize = new Size(nx, n);
            }

            if (int.TryParse(ctrl.Attribute("NonScaledTop").Value, out n)
                && int.TryParse(ctrl.Attribute("NonScaledLeft").Value, out nx))
            {
                NonScaledPos = new Point(nx, n);
            }

            if (int.TryParse(ctrl.Attribute("NonScaledHeight").Value, out n)
                && int.TryParse(ctrl.Attribute("NonScaledWidth").Value, out nx))
            {
                NonScaledSize = new Size(nx, n);
            }

            this.Text = ctrl.Attribute("Text").Value;
        }

        public XElement BuildControlXML()
        {
            // GetType().ToString() gives the namespace-qualified name, for example
            // "WelsaRel.PDFCheckBox", which LoadControls passes to Type.GetType to recreate the
            // control.
            XElement xCtrl = new XElement(this.GetType().ToString(),
                       new XAttribute("Name", this.Name),
                       new XAttribute("PageNumber", PageNumber),
                       new XAttribute("Top", this.Top),
                       new XAttribute("Left", this.Left),
                       new XAttribute("Height", this.Height),
                       new XAttribute("Width", this.Width),
                       new XAttribute("Checked", this.Checked),
                       new XAttribute("OriginalTop", this.OriginalPos.Y),
                       new XAttribute("OriginalLeft", this.OriginalPos.X),
                       new XAttribute("OriginalHeight", this.OriginalSize.Height),
                       new XAttribute("OriginalWidth", this.OriginalSize.Width),
                       new XAttribute("NonScaledTop", this.NonScaledPos.Y),
                       new XAttribute("NonScaledLeft", this.NonScaledPos.X),
                       new XAttribute("NonScaledHeight", this.NonScaledSize.Height),
                       new XAttribute("NonScaledWidth", this.NonScaledSize.Width),
                       new XAttribute("Text", this.Text)
                       );
            return xCtrl;
        }

        /// <summary>
        /// The interface's Size maps to the Label's own Size, so setting it through the interface
        /// resizes the control.
        /// </summary>
        Size IPDFControlInterface.Size { get => this.Size; set => this.Size = value; }
    }
}
