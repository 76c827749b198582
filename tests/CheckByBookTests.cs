/*
 * Drives CheckByBook.exe under mono through its window, with Reader reading the expected answers
 * and control positions and Desktop sending clicks and keys. One test gives a wrong answer first,
 * checks that the notice leaves the program running, then answers correctly and expects exit code
 * 1. The other test runs a temporary copy whose Publisher.xml names series 99 and expects a notice
 * and exit code 0. Dispose calls Desktop.EndCheckByBook after each test.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Backend.Tests
{
    /// <summary>CheckByBook.exe run as the grading program runs it, answered through its window.</summary>
    public class CheckByBookTests : IDisposable
    {
        public void Dispose()
        {
            Desktop.EndCheckByBook();
        }

        static Process Start(string Folder)
        {
            // UseShellExecute is false, so mono starts directly, with the given folder, and the
            // Publisher.xml in it, as the working directory.
            return Process.Start(new ProcessStartInfo("mono", "CheckByBook.exe") { WorkingDirectory = Folder, UseShellExecute = false });
        }

        [Theory]
        [InlineData("ISBN")]
        [InlineData("Word")]
        public void AWrongAnswerIsShownAndFocused_ThenTheRightAnswersEndWithExitCode1(string WrongField)
        {
            using (Process CheckByBook = Start(AppDomain.CurrentDomain.BaseDirectory))
            {
                Reader.ReadTheWindow();
                Desktop.Click(Reader.IsbnBox);
                Desktop.Key("ctrl+a");
                // The right ISBN goes in without dashes and padded with spaces, and the word below
                // gets an inner space. Only the field under test is really wrong, so these altered
                // forms must still be accepted.
                Desktop.Type(WrongField == "ISBN" ? "978-0-00-000000-0" : " " + Reader.Isbn.Replace("-", "") + " ");
                Desktop.Key("Tab");
                Desktop.Paste(WrongField == "Word" ? Reader.Word + "x" : " " + Reader.Word.Insert(1, " "));
                Desktop.Click(Reader.OkButton);

                // The notice window is found by its title. The program must still be running while
                // the notice is shown.
                Desktop.WaitFor(N => N == "알림");
                Assert.False(CheckByBook.HasExited);
                Desktop.Click(Desktop.WaitFor(N => N == "OK"));

                // the focus is back in the wrong box, so the right answer goes there without a click
                Desktop.Key("ctrl+a");
                if (WrongField == "ISBN")
                    Desktop.Type(Reader.Isbn);
                else
                    Desktop.Paste(Reader.Word);
                Desktop.Click(Reader.OkButton);

                // Exit code 1 is what Program.Main returns when the dialog closes with OK.
                Assert.True(CheckByBook.WaitForExit(20000));
                Assert.Equal(1, CheckByBook.ExitCode);
            }
        }

        [Fact]
        public void AnUnknownSeriesAsksForAnUpdateAndCloses()
        {
            // A new folder for each run holds copies of the executable and the DLLs, next to a
            // Publisher.xml that names series 99, which no ComhwalWpSeriesKind member has.
            string Folder = Path.Combine(Path.GetTempPath(), "CheckByBook_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Folder);
            foreach (string File in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory))
            {
                if (File.EndsWith(".dll") || File.EndsWith("CheckByBook.exe"))
                    System.IO.File.Copy(File, Path.Combine(Folder, Path.GetFileName(File)));
            }
            System.IO.File.WriteAllText(Path.Combine(Folder, "Publisher.xml"), "<Publisher><SeriesSeq>99</SeriesSeq></Publisher>");

            try
            {
                using (Process CheckByBook = Start(Folder))
                {
                    Desktop.WaitFor(N => N == "알림");
                    Desktop.Click(Desktop.WaitFor(N => N == "OK"));
                    Assert.True(CheckByBook.WaitForExit(20000));
                    // Exit code 0 means the dialog closed without OK.
                    Assert.Equal(0, CheckByBook.ExitCode);
                }
            }
            finally
            {
                // The cleanup runs in finally, so the copied folder is deleted even when an
                // assertion fails.
                Desktop.EndCheckByBook();
                Directory.Delete(Folder, true);
            }
        }
    }
}
