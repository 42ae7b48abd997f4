/*
 * Starts the Windows Forms message loop with Form1 as the main window.
 */
using System;
using System.Windows.Forms;

namespace WhichSide
{
    static class Program
    {
        // アプリケーションのメイン エントリ ポイント
        [STAThread]
        static void Main()
        {
            Application.Run(new Form1());
        }
    }
}
