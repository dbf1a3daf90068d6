// Stand-in for the QuickPDF 7.14 PDF library, which can't be had: the members the program calls, doing
// the work with PDFsharp (open, edit, save) and Debian's pdftoppm (render a page as the document now
// stands). A layer is one content stream of a page. UnlockKey is the library's licence call: no key is
// made and it always refuses.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using PdfSharp;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;

namespace QuickPDFAX0714
{
    public class PDFLibrary
    {
        private const string DefaultFontFile = "/usr/share/fonts/truetype/dejavu/DejaVuSans.ttf";
        private const double DefaultTextSize = 12;
        private readonly object sync = new object();
        private readonly List<byte[]> images = new List<byte[]>();
        private PdfDocument document;
        private int selectedPage = 1;
        private int selectedLayer;
        private int selectedImage;
        private int measurementUnits;
        private int origin;
        private int textAlign;
        private XSize newPageSize = PageSizeConverter.ToSize(PageSize.A4);
        private XGraphics graphics;

        static PDFLibrary()
        {
            if (GlobalFontSettings.FontResolver == null)
                GlobalFontSettings.FontResolver = new SingleFontResolver();
        }

        /// <summary>The library starts with a new blank document, as NewDocument makes.</summary>
        public PDFLibrary()
        {
            NewDocument();
        }

        public int UnlockKey(string licenseKey)
        {
            return 0;
        }

        public int LoadFromFile(string fileName)
        {
            lock (sync)
            {
                PdfDocument loaded;
                try
                {
                    loaded = PdfReader.Open(new MemoryStream(File.ReadAllBytes(fileName)), PdfDocumentOpenMode.Modify);
                }
                catch (Exception)
                {
                    // A file that can't be read fails by the result; work goes on in the document there was.
                    return 0;
                }
                CloseGraphics();
                document = loaded;
                selectedPage = 1;
                return 1;
            }
        }

        public int NewDocument()
        {
            lock (sync)
            {
                CloseGraphics();
                document = new PdfDocument();
                document.AddPage().Size = PageSize.A4;
                selectedPage = 1;
                return 1;
            }
        }

        public int SaveToFile(string fileName)
        {
            lock (sync)
            {
                File.WriteAllBytes(fileName, Save());
                return 1;
            }
        }

        public int PageCount()
        {
            lock (sync)
                return document.PageCount;
        }

        public int SelectPage(int pageNumber)
        {
            lock (sync)
            {
                if (pageNumber < 1 || pageNumber > document.PageCount)
                    return 0;
                CloseGraphics();
                selectedPage = pageNumber;
                selectedLayer = 0;
                return 1;
            }
        }

        public int NewPages(int count)
        {
            lock (sync)
            {
                CloseGraphics();
                for (int i = 0; i < count; i++)
                {
                    PdfPage page = document.AddPage();
                    page.Width = XUnit.FromPoint(newPageSize.Width);
                    page.Height = XUnit.FromPoint(newPageSize.Height);
                }
                selectedPage = document.PageCount;
                return 1;
            }
        }

        /// <summary>Sizes the selected page by name (A4, Letter, ...); later new pages take it too.</summary>
        public int SetPageSize(string name)
        {
            PageSize size;
            if (!Enum.TryParse(name, true, out size))
                return 0;
            lock (sync)
            {
                newPageSize = PageSizeConverter.ToSize(size);
                Page.Width = XUnit.FromPoint(newPageSize.Width);
                Page.Height = XUnit.FromPoint(newPageSize.Height);
                return 1;
            }
        }

        /// <summary>0: points, 1: millimetres, 2: inches.</summary>
        public int SetMeasurementUnits(int units)
        {
            measurementUnits = units;
            return 1;
        }

        /// <summary>0: bottom-left corner, 1: top-left corner.</summary>
        public int SetOrigin(int newOrigin)
        {
            origin = newOrigin;
            return 1;
        }

        public double PageWidth()
        {
            lock (sync)
                return Page.Width.Point / UnitSize;
        }

        public double PageHeight()
        {
            lock (sync)
                return Page.Height.Point / UnitSize;
        }

        public int LayerCount()
        {
            lock (sync)
            {
                CloseGraphics();
                return Page.Contents.Elements.Count;
            }
        }

        public int SelectLayer(int layer)
        {
            lock (sync)
            {
                if (layer < 1 || layer > Page.Contents.Elements.Count + 1)
                    return 0;
                CloseGraphics();
                selectedLayer = layer;
                return 1;
            }
        }

        /// <summary>The new layer's content stream is made by the first drawing on it.</summary>
        public int NewLayer()
        {
            lock (sync)
            {
                CloseGraphics();
                return Page.Contents.Elements.Count + 1;
            }
        }

        public int DeleteLayer()
        {
            lock (sync)
            {
                CloseGraphics();
                if (selectedLayer < 1 || selectedLayer > Page.Contents.Elements.Count)
                    return 0;
                Page.Contents.Elements.RemoveAt(selectedLayer - 1);
                selectedLayer = 0;
                return 1;
            }
        }

        public string GetCustomInformation(string key)
        {
            lock (sync)
                return document.Info.Elements.ContainsKey("/" + key) ? document.Info.Elements.GetString("/" + key) : null;
        }

        public int SetCustomInformation(string key, string value)
        {
            lock (sync)
            {
                document.Info.Elements.SetString("/" + key, value);
                return 1;
            }
        }

        public int AddImageFromVariant(byte[] data, int options)
        {
            lock (sync)
            {
                images.Add((byte[])data.Clone());
                return images.Count;
            }
        }

        public int SelectImage(int imageId)
        {
            if (imageId < 1 || imageId > images.Count)
                return 0;
            selectedImage = imageId;
            return imageId;
        }

        public int DrawImage(double left, double top, double width, double height)
        {
            lock (sync)
            {
                if (selectedImage == 0)
                    return 0;
                using (XImage image = XImage.FromStream(new MemoryStream(images[selectedImage - 1])))
                    Graphics.DrawImage(image, ToRect(left, top, width, height));
                return 1;
            }
        }

        /// <summary>0: left, 1: centre, 2: right.</summary>
        public int SetTextAlign(int align)
        {
            textAlign = align;
            return 1;
        }

        /// <summary>
        /// Draws the text wrapped into the box; options give the vertical place: 0 middle, 1 top, 2 bottom.
        /// </summary>
        public int DrawTextBox(double left, double top, double width, double height, string text, int options)
        {
            lock (sync)
            {
                XRect box = ToRect(left, top, width, height);
                XFont font = new XFont("DejaVu Sans", DefaultTextSize);
                XGraphics gfx = Graphics;
                List<string> lines = new List<string>();
                foreach (string paragraph in text.Replace("\r\n", "\n").Split('\n'))
                {
                    string line = "";
                    foreach (string word in paragraph.Split(' '))
                    {
                        string candidate = line.Length == 0 ? word : line + " " + word;
                        if (line.Length > 0 && gfx.MeasureString(candidate, font).Width > box.Width)
                        {
                            lines.Add(line);
                            line = word;
                        }
                        else
                            line = candidate;
                    }
                    lines.Add(line);
                }
                double lineHeight = font.GetHeight();
                double y = box.Top;
                if (options == 0)
                    y += (box.Height - lineHeight * lines.Count) / 2;
                else if (options == 2)
                    y += box.Height - lineHeight * lines.Count;
                XStringFormat format = textAlign == 1 ? XStringFormats.TopCenter : textAlign == 2 ? XStringFormats.TopRight : XStringFormats.TopLeft;
                foreach (string line in lines)
                {
                    gfx.DrawString(line, font, XBrushes.Black, new XRect(box.Left, y, box.Width, lineHeight), format);
                    y += lineHeight;
                }
                return 1;
            }
        }

        /// <summary>Renders a page of the document as it now stands; the result is always PNG.</summary>
        public byte[] RenderPageToVariant(int dpi, int pageNumber, int options)
        {
            string folder = Path.Combine(Path.GetTempPath(), "qpdf-render-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                string pdf = Path.Combine(folder, "page.pdf");
                lock (sync)
                    File.WriteAllBytes(pdf, Save());
                ProcessStartInfo psi = new ProcessStartInfo("pdftoppm", string.Format("-png -r {0} -f {1} -l {1} -singlefile \"{2}\" \"{3}\"", dpi, pageNumber, pdf, Path.Combine(folder, "page")));
                psi.UseShellExecute = false;
                psi.RedirectStandardError = true;
                using (Process p = Process.Start(psi))
                {
                    string error = p.StandardError.ReadToEnd();
                    p.WaitForExit();
                    if (p.ExitCode != 0)
                        throw new InvalidOperationException("pdftoppm failed: " + error);
                }
                // The program reads the pixels as 32-bit, so the page comes back in that format.
                using (Bitmap rendered = new Bitmap(Path.Combine(folder, "page.png")))
                using (Bitmap argb = new Bitmap(rendered.Width, rendered.Height, PixelFormat.Format32bppArgb))
                using (MemoryStream ms = new MemoryStream())
                {
                    using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(argb))
                        g.DrawImage(rendered, 0, 0, rendered.Width, rendered.Height);
                    argb.Save(ms, ImageFormat.Png);
                    return ms.ToArray();
                }
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        private PdfPage Page
        {
            get { return document.Pages[selectedPage - 1]; }
        }

        private double UnitSize
        {
            get { return measurementUnits == 1 ? 72 / 25.4 : measurementUnits == 2 ? 72 : 1; }
        }

        private XRect ToRect(double left, double top, double width, double height)
        {
            double f = UnitSize;
            double y = origin == 1 ? top * f : Page.Height.Point - top * f;
            return new XRect(left * f, y, width * f, height * f);
        }

        /// <summary>Drawing goes into one new content stream (layer) of the selected page until it changes.</summary>
        private XGraphics Graphics
        {
            get
            {
                if (graphics == null)
                    graphics = XGraphics.FromPdfPage(Page, XGraphicsPdfPageOptions.Append);
                return graphics;
            }
        }

        private void CloseGraphics()
        {
            if (graphics != null)
            {
                graphics.Dispose();
                graphics = null;
            }
        }

        /// <summary>
        /// A PDFsharp document can be written only once, so work goes on in the document read back from
        /// what was written.
        /// </summary>
        private byte[] Save()
        {
            CloseGraphics();
            using (MemoryStream ms = new MemoryStream())
            {
                document.Save(ms, false);
                byte[] bytes = ms.ToArray();
                document = PdfReader.Open(new MemoryStream(bytes), PdfDocumentOpenMode.Modify);
                return bytes;
            }
        }

        private class SingleFontResolver : IFontResolver
        {
            public FontResolverInfo ResolveTypeface(string familyName, bool isBold, bool isItalic)
            {
                return new FontResolverInfo("DejaVuSans");
            }

            public byte[] GetFont(string faceName)
            {
                return File.ReadAllBytes(DefaultFontFile);
            }
        }
    }
}
