using System.Drawing;
using System.Xml.Linq;

namespace WelsaRel
{
    /// <summary>
    /// Shared contract for the field controls that are placed on pages and saved to the document
    /// XML.
    /// </summary>
    public interface IPDFControlInterface
    {
        //our common properties
        int PageNumber { get; set; }
        /// <summary>
        /// Declared separately so a Control subclass can expose its own Size through an explicit
        /// implementation.
        /// </summary>
        Size Size { get; set; }
        bool ReadOnly { get; set; }
        Point OriginalPos { get; set; }
        Size OriginalSize { get; set; }
        Point NonScaledPos { get; set; }
        Size NonScaledSize { get; set; }
        bool Locked { get; set; }

        //methods.....

        //return our custom XML ctrl description
        XElement BuildControlXML();

        //sets our control values from custom XML ctrl description
        void InitControl(XElement xmlControlDescription);

        //called when our control is rendered in preview mode
        void SetPreviewView();

        //called when our control is rendered in edit mode,
        //this is the mode where we add controls to the pdf document
        //that will be passed to designer mode
        void SetEditView();
    }
}
