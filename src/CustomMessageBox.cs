using System.Windows.Forms;

namespace WhichSide
{
    // Modal message box shown over its owner window
    public static class CustomMessageBox
    {
        public static DialogResult Show(IWin32Window owner, string text, string caption,
                                        MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return MessageBox.Show(owner, text, caption, buttons, icon);
        }
    }
}
