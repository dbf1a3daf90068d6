/* Stand-in for the user32.dll caret calls that PDFTextBox imports. Mono's Windows Forms draws its own
   caret, so there is no native caret to hide or show: both calls only answer TRUE. */
int HideCaret(void *hWnd) { (void)hWnd; return 1; }
int ShowCaret(void *hWnd) { (void)hWnd; return 1; }
