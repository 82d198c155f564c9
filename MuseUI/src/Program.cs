/*
 * Loads saved user settings, hands them to the main presenter and runs its view as the main
 * window.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace MuseUI
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // The path is relative, so the file is looked up in the working directory.
            var userContext = File.Exists("usercontext.xml") ? UserContext.Load() : new UserContext();
            var presenter = new MainPresenter(userContext);
            Application.Run(presenter.View);
        }
    }
}
