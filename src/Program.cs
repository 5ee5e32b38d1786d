using Microsoft.Exchange.WebServices.Data;
using Microsoft.VisualBasic.FileIO;
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using WizardFX;

namespace BradeLix
{
    /// <summary>
    /// The start: runs the conversion step in a wizard on rows and a mapping read from CSV files.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            if (args.Length < 5)
            {
                Console.WriteLine("Usage: Converter.exe ROWS.csv MAPPING.csv CONTACT|CALENDAR MODE DEST [merge|MAILBOX]");
                return;
            }
            string mode = args[3].ToUpper();
            string extra = args.Length > 5 ? args[5] : "";
            Wizard wizard = new Wizard();
            wizard.AddStep(new Step4_ConversionProcess());
            Args values = wizard.Args;
            values["table"] = ReadCsv(args[0]);
            values["tableMapping"] = ReadCsv(args[1]);
            values["SetExportType"] = args[2];
            values["export_mode"] = mode;
            // The trial limit of the step stays in force: nothing here changes it.
            values["SoftwareAs"] = "Demo";
            if (mode == "LIVEEXCHANGE" || mode == "OFFICE365")
            {
                values["exchservices"] = new ExchangeService { Url = new Uri(Path.GetFullPath(args[4])) };
                values["usermailbox"] = extra;
            }
            else
            {
                values["destinationPath"] = args[4];
                values["mergeItems"] = extra == "merge";
            }
            Application.Run(wizard);
            Console.WriteLine("Saved items: " + values["SavedItems"]);
        }

        /// <summary>
        /// Reads a CSV file into a table whose columns are named by its first line.
        /// </summary>
        static DataTable ReadCsv(string path)
        {
            DataTable table = new DataTable();
            using (TextFieldParser parser = new TextFieldParser(path))
            {
                parser.SetDelimiters(",");
                parser.HasFieldsEnclosedInQuotes = true;
                foreach (string name in parser.ReadFields())
                {
                    table.Columns.Add(name);
                }
                while (!parser.EndOfData)
                {
                    table.Rows.Add(parser.ReadFields());
                }
            }
            return table;
        }
    }
}
