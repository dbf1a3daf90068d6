/*
 * Keeps the list of form controls placed on a PDF and saves and restores them, with one default
 * font size per page, as an XML string kept in the PDF's custom information under the key
 * "WelsaRel". BuildXMLTemplate writes a root holding a Pages element, with one child per page,
 * followed by one element per control named after the control's type. LoadPagesDefaultFonts reads
 * the Pages children back by position. LoadControls recreates each root child whose name resolves
 * to a type implementing IPDFControlInterface. LoadControls and AddControl both append to
 * listControls without clearing it, so calling LoadControls twice duplicates the controls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace WelsaRel
{
    public class ControlsAggregator
    {
        private string formTemplate;
        public string FormTemplate { get => formTemplate; set => formTemplate = value; }

        /// <summary>
        /// The list order is the order in which controls are written to the XML, and therefore the
        /// order in which they are read back.
        /// </summary>
        public List<IPDFControlInterface> listControls = new List<IPDFControlInterface>();

        public ControlsAggregator()
        {
        }

        /// <summary>
        /// Returns one entry per page of the open document, each set to PDFTextBox.DefaultFontSize;
        /// a document with zero pages gives an empty array.
        /// </summary>
        public float[] DefaultFonts(QuickPDFAX0714.PDFLibrary qpdf)
        {
            float[] pdDefaultFontSize = new float[qpdf.PageCount()];
            for (int i = 0; i < pdDefaultFontSize.Count(); i++)
            {
                pdDefaultFontSize[i] = PDFTextBox.DefaultFontSize;
            }
            return pdDefaultFontSize;
        }

        /// <summary>
        /// Entries are matched to pages by their order in the XML, not by the number in the "PageN"
        /// name. For a 3-page PDF whose XML holds Page1 to Page5, only the first three sizes are
        /// used. If the XML holds only two, the third entry stays 0.0f, as does any entry whose
        /// value fails to parse.
        /// </summary>
        public float[] LoadPagesDefaultFonts(QuickPDFAX0714.PDFLibrary qpdf)
        {
            string tmpCustomInformationTxt = qpdf.GetCustomInformation("WelsaRel");

            if (tmpCustomInformationTxt == null)
                return DefaultFonts(qpdf);

            System.IO.StringReader tmpSR = new System.IO.StringReader(tmpCustomInformationTxt);
            XElement form = XElement.Load(tmpSR);


            if (form == null)
            {
                return DefaultFonts(qpdf);
            }

            // Only the children of Pages are read here; control elements are siblings of Pages and
            // are ignored.
            IEnumerable<XElement> ControlsList = from el in form.Elements("Pages").Elements() select el;

            if (ControlsList.Count() == 0)
            {
                return DefaultFonts(qpdf);
            }
            else
            {
                // Entries for pages the document no longer has (deleted after the XML was saved) are
                // left out.
                float[] arFonts = new float[qpdf.PageCount()];
                int k = 0;
                float tmpValue = 0;
                foreach (XElement ctrl in ControlsList)
                {
                    if (k >= arFonts.Length)
                        break;
                    tmpValue = 0.0f;
                    // The XML holds sizes in the invariant format, whatever the culture.
                    if (float.TryParse(ctrl.Attribute("PageFontSize").Value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out tmpValue))
                    {
                        arFonts[k] = tmpValue;
                    }
                    k++;
                }

                return arFonts;
            }
        }


        /// <summary>
        /// Returns false only when there is no stored XML or no root. It returns true otherwise,
        /// including after an outer error has been shown in a message box.
        /// </summary>
        public bool LoadControls(QuickPDFAX0714.PDFLibrary qpdf, PDFDocument pdfDoc)
        {
            try
            {
                string tmpCustomInformationTxt = qpdf.GetCustomInformation("WelsaRel");

                if (tmpCustomInformationTxt == null)
                    return false;

                System.IO.StringReader tmpSR = new System.IO.StringReader(tmpCustomInformationTxt);
                XElement form = XElement.Load(tmpSR);

                if (form == null)
                {
                    return false;
                }

                // The Pages element is also enumerated; Type.GetType finds no type named "Pages",
                // so the check below skips it.
                IEnumerable<XElement> ControlsList = from el in form.Elements() select el;

                foreach (XElement ctrl in ControlsList)
                {
                    try
                    {
                        // The element name is the full type name written by BuildControlXML, for
                        // example "WelsaRel.PDFCheckBox".
                        Type tctrl = Type.GetType(ctrl.Name.LocalName);
                        if (tctrl == null || !typeof(IPDFControlInterface).IsAssignableFrom(tctrl))
                            continue;
                        Object ctrlObject = Activator.CreateInstance(tctrl);
                        if (ctrlObject != null)
                        {
                            (ctrlObject as IPDFControlInterface).InitControl(ctrl);
                            if (ctrlObject is PDFTextBox)
                            {
                                (ctrlObject as PDFTextBox).parentPdfDoc = pdfDoc;
                            }
                            listControls.Add(ctrlObject as IPDFControlInterface);
                        }
                    }
                    catch (System.Exception e)
                    {

                    }

                }
            }
            catch (System.Exception e)
            {
                // LoadControls ERROR
                System.Windows.Forms.MessageBox.Show(e.ToString());
            }

            return true;
        }


        /// <summary>
        /// The query is deferred, so it reflects listControls at the time it is enumerated. Adding
        /// to the list during enumeration throws InvalidOperationException.
        /// </summary>
        public IEnumerable<IPDFControlInterface> PageControlList(int iPageNumber)
        {
            return from lc in listControls
                   where lc.PageNumber == iPageNumber
                   select lc;
        }


        public void AddControl(IPDFControlInterface ctrl)
        {
            listControls.Add(ctrl);
        }

        /// <summary>
        /// Page elements are numbered from 1, so {10, 12.5} gives Page1 with PageFontSize "10" and
        /// Page2 with "12.5". XAttribute formats floats culture-invariantly, which matches the
        /// invariant parse on load.
        /// </summary>
        public string BuildXMLTemplate(float[] PagesDefaultFontSizes)
        {
            XElement form = new XElement("WelsaRel");
            XElement formpages = new XElement("Pages");
            
            //save pages fonts size
            int i = 1;
            foreach (float ft in PagesDefaultFontSizes)
            {
                XElement page = new XElement("Page" + i, new XAttribute("PageFontSize", ft));
                formpages.Add(page);
                i++;
            }
            form.Add(formpages);

            foreach (IPDFControlInterface lc in listControls)
            {
                XElement xCtrl = lc.BuildControlXML();

                form.Add(xCtrl);
            }

            return form.ToString();
        }
    }
}
