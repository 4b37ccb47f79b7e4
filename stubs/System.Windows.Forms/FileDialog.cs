// Stand-in for the Windows Forms file dialogs (Windows Forms does not exist for .NET on Linux): a plain replacement
// written from the game's calls. ShowDialog prints the dialog's title and folder on the console and reads a file path
// from standard input; an empty line or the end of input is Cancel.
using System;
using System.IO;

namespace System.Windows.Forms
{
    public enum DialogResult
    {
        None,
        OK,
        Cancel,
    }

    public abstract class FileDialog
    {
        public string FileName { get; set; }
        public string Title { get; set; }
        public string InitialDirectory { get; set; }
        public string Filter { get; set; }

        protected FileDialog(string title)
        {
            FileName = "";
            Title = title;
            InitialDirectory = "";
            Filter = "";
        }

        /// <summary>
        /// A relative path is taken from InitialDirectory, or from the working directory when that is empty.
        /// </summary>
        public DialogResult ShowDialog()
        {
            string folder = InitialDirectory == "" ? Directory.GetCurrentDirectory() : InitialDirectory;
            Console.WriteLine(Title + ": " + folder + (FileName == "" ? "" : " (suggested: " + FileName + ")"));
            Console.Write("File path, or an empty line to cancel: ");
            string line = Console.ReadLine();
            if (string.IsNullOrWhiteSpace(line))
                return DialogResult.Cancel;
            FileName = Path.Combine(folder, line.Trim());
            return DialogResult.OK;
        }
    }

    public class OpenFileDialog : FileDialog
    {
        public OpenFileDialog() : base("Open") { }
    }

    public class SaveFileDialog : FileDialog
    {
        public SaveFileDialog() : base("Save As") { }
    }
}
