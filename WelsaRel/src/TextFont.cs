/*
 * Pairs a point size with its display label, as built by PDFTextBox.GetPossibleFontSizes. ToString
 * returns the label, so controls that show items through ToString display it.
 */
namespace WelsaRel
{
    public class TextFont
    {
        private string name;
        private int size;

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public int Size
        {
            get { return size; }
            set { size = value; }
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
