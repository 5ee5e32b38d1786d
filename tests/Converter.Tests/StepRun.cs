using BradeLix;
using Microsoft.Exchange.WebServices.Data;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using WizardFX;
using Xunit;

// The step shares a temp folder between runs and every run shows a form, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Converter.Tests
{
    /// <summary>
    /// Runs the real conversion step inside the wizard, joined as the start joins them, and pumps the
    /// wizard's events until the step has stored SavedItems (file modes) or the wizard has closed
    /// (server modes).
    /// </summary>
    class StepRun
    {
        public Args Values;
        public bool Closed;
        // The text of each of the step's controls, by name, as the wizard closed.
        public Dictionary<string, string> Labels;
        public Step4_ConversionProcess Step;
        // The message boxes the step showed; each is closed as soon as it is seen.
        public List<Form> Errors = new List<Form>();

        public static StepRun Start(DataTable table, DataTable mapping, string type, string mode, string dest, string extra = "")
        {
            Wizard wizard = new Wizard();
            StepRun run = new StepRun { Step = new Step4_ConversionProcess(), Values = wizard.Args };
            wizard.AddStep(run.Step);
            run.Values["table"] = table;
            run.Values["tableMapping"] = mapping;
            run.Values["SetExportType"] = type;
            run.Values["export_mode"] = mode;
            run.Values["SoftwareAs"] = "Demo";
            bool server = mode == "LIVEEXCHANGE" || mode == "OFFICE365";
            if (server)
            {
                run.Values["exchservices"] = new ExchangeService { Url = new Uri(dest) };
                run.Values["usermailbox"] = extra;
            }
            else
            {
                run.Values["destinationPath"] = dest;
                run.Values["mergeItems"] = extra == "merge";
            }
            wizard.FormClosing += delegate { run.Labels = run.Step.Controls.Cast<Control>().ToDictionary(c => c.Name, c => c.Text); };
            wizard.FormClosed += delegate { run.Closed = true; };
            wizard.Show();
            DateTime end = DateTime.Now.AddSeconds(60);
            while (!run.Closed && DateTime.Now < end && !(run.Values["SavedItems"] != null && !server))
            {
                Application.DoEvents();
                Form[] forms;
                try
                {
                    forms = Application.OpenForms.Cast<Form>().ToArray();
                }
                catch (InvalidOperationException)
                {
                    // The worker opened or closed a box meanwhile: look again on the next turn.
                    forms = new Form[0];
                }
                foreach (Form box in forms.Where(f => f.GetType().Name == "MessageBoxForm" && f.Visible && !run.Errors.Contains(f)))
                {
                    run.Errors.Add(box);
                    box.BeginInvoke((MethodInvoker)box.Close);
                }
                Thread.Sleep(5);
            }
            bool closed = run.Closed;
            if (!closed)
            {
                wizard.Close();
            }
            run.Closed = closed;
            return run;
        }

        /// <summary>
        /// A table with the columns named in the first text and one row per further text, fields
        /// separated by "|".
        /// </summary>
        public static DataTable Table(string columns, params string[] rows)
        {
            DataTable table = new DataTable();
            foreach (string name in columns.Split('|'))
            {
                table.Columns.Add(name);
            }
            foreach (string row in rows)
            {
                table.Rows.Add(row.Split('|'));
            }
            return table;
        }

        /// <summary>
        /// A mapping table from pairs such as "First=FirstName".
        /// </summary>
        public static DataTable Mapping(params string[] pairs)
        {
            return Table("ExcelColumn|OutlookColumn", pairs.Select(p => p.Replace('=', '|')).ToArray());
        }

        public static string NewFolder()
        {
            string path = Path.Combine(Path.GetTempPath(), "conversion-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(path);
            return path;
        }

        /// <summary>
        /// The entry names of the PST stand-in's zip file.
        /// </summary>
        public static string[] Entries(string pst)
        {
            using (ZipArchive zip = ZipFile.OpenRead(pst))
            {
                return zip.Entries.Select(e => e.FullName).ToArray();
            }
        }

        public static MsgReader.Outlook.Storage.Message ReadMsg(string pst, string entry)
        {
            using (ZipArchive zip = ZipFile.OpenRead(pst))
            {
                MemoryStream msg = new MemoryStream();
                zip.GetEntry(entry).Open().CopyTo(msg);
                msg.Position = 0;
                return new MsgReader.Outlook.Storage.Message(msg, FileAccess.Read, true);
            }
        }
    }
}
