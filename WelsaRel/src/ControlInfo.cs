using System.Drawing;

namespace WelsaRel
{
    /// <summary>
    /// A field found by auto-detection: its rectangle in page pixels (150 dpi) and its page number.
    /// A class, so that the rectangle can be passed on by reference from the list.
    /// </summary>
    public class ControlInfo
    {
        public Rectangle rect;
        public int pageNumber;

        public ControlInfo(Rectangle rect, int pageNumber)
        {
            this.rect = rect;
            this.pageNumber = pageNumber;
        }
    }
}
