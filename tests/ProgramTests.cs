using Microsoft.Data.Sqlite;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Customexecution.Tests
{
    public class ProgramTests
    {
        /// <summary>
        /// The program's trimmed output must equal this exactly after a full run, and a failed run
        /// must not contain it.
        /// </summary>
        private const string Done = "Tables checked and created successfully.";

        /// <summary>
        /// Objects the starting database holds; each expected object set is built up from these
        /// names.
        /// </summary>
        private static readonly string[] ExistingObjects =
        {
            "tbl_ERPKindDisbursment", "View_MainCalculationInfo", "tbl_LoanApplication",
            "tbl_LoanApplicationReport", "tbl_ISPRIClaimData", "tbl_ClaimApplicationReport"
        };

        /// <summary>
        /// Tables expected to stand even after a run that fails at the tbl_ERPKindDisbursment step,
        /// so they must be made before it.
        /// </summary>
        private static readonly string[] FirstFourTables = { "tbl_ERPRecovery", "tbl_ERPShares", "tbl_ERPThrift", "tbl_ERPLandDeclaration" };

        /// <summary>
        /// A fresh folder for ApplicationData, which .NET reads from XDG_CONFIG_HOME on Linux.
        /// </summary>
        private static string NewConfigHome()
        {
            // Each call yields a new unique folder, so no two tests share a database file.
            return Directory.CreateTempSubdirectory("customexecution").FullName;
        }

        private static string DbPath(string configHome)
        {
            // The .mdb name is kept even though the file holds SQLite.
            return Path.Combine(configHome, "ELVELIAConnect", "ELVELIAAutomationdb.mdb");
        }

        /// <summary>
        /// The database that the program upgrades, made from stubs/existing-db.sql, then changed by
        /// extraSql.
        /// </summary>
        private static void CreateExistingDb(string configHome, string extraSql = "")
        {
            // SQLite creates a missing file when it opens, but not the folders above it.
            Directory.CreateDirectory(Path.GetDirectoryName(DbPath(configHome)));
            // The file is read from the working directory, and extraSql runs after the base script
            // in the same command text.
            Query(configHome, File.ReadAllText("existing-db.sql") + extraSql);
        }

        /// <summary>
        /// Runs sql, with table as $table, and returns its first column.
        /// </summary>
        private static SortedSet<string> Query(string configHome, string sql, string table = null)
        {
            // The ordinal order matches the expected sets, which Assert.Equal compares item by
            // item.
            SortedSet<string> values = new SortedSet<string>(StringComparer.Ordinal);
            // With pooling off, disposal truly closes the file, so nothing stays open when the
            // program process runs next.
            using (SqliteConnection connection = new SqliteConnection("Pooling=False;Data Source=" + DbPath(configHome)))
            {
                connection.Open();
                using (SqliteCommand command = new SqliteCommand(sql, connection))
                {
                    // A null table becomes DBNull.Value, which ADO.NET takes as SQL NULL, so
                    // queries that never use $table still work.
                    command.Parameters.AddWithValue("$table", (object)table ?? DBNull.Value);
                    using (SqliteDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // Each row's first column must be non-null text, and duplicates
                            // collapse into one entry.
                            values.Add(reader.GetString(0));
                        }
                    }
                }
            }
            return values;
        }

        private static SortedSet<string> Objects(string configHome)
        {
            // This drops SQLite's own entries, such as sqlite_sequence (which AUTOINCREMENT tables
            // add) and automatic indexes, but keeps named indexes like idx_ledger.
            return Query(configHome, "SELECT name FROM sqlite_master WHERE name NOT LIKE 'sqlite%'");
        }

        private static SortedSet<string> Columns(string configHome, string table)
        {
            return Query(configHome, "SELECT name FROM pragma_table_info($table)", table);
        }

        /// <summary>
        /// Starts the built program as its users do, and returns what it printed.
        /// </summary>
        private static string RunProgram(string configHome)
        {
            // A separate process fixes its database path from this environment rather than from
            // any earlier use of Program in this one.
            ProcessStartInfo start = new ProcessStartInfo("dotnet", typeof(Program).Assembly.Location) { RedirectStandardOutput = true };
            // This sets the variable only for the child process.
            start.Environment["XDG_CONFIG_HOME"] = configHome;
            using (Process process = Process.Start(start))
            {
                // Reading to the end before waiting keeps a full output pipe from blocking the
                // child.
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return output.Trim();
            }
        }

        [Fact]
        public void CheckAndCreateTable_MakesOlderRecoveryLayoutOnlyWhereNoTableOrViewOfThatNameStands()
        {
            string configHome = NewConfigHome();
            // Program fixes its database path when first used.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", configHome);
            CreateExistingDb(configHome);
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            // Any message the program prints, such as a failed CREATE, ends up in output for the
            // final check.
            Console.SetOut(output);
            try
            {
                Program.CheckAndCreateTable();
                Assert.Equal(new SortedSet<string>(StringComparer.Ordinal)
                {
                    "AdmissionNumber", "LoanAccount", "FarmerName", "LoanType", "Purpose", "AcitivityType",
                    "VaucharType", "Amount", "PacsVauchar", "LedgerFolio", "BatchDate", "Remark"
                }, Columns(configHome, "tbl_ERPRecovery"));

                // The second call finds the table and must not make it again, and the third must
                // leave a same-named view alone.
                Program.CheckAndCreateTable();
                Query(configHome, "DROP TABLE tbl_ERPRecovery; CREATE VIEW tbl_ERPRecovery AS SELECT ID FROM tbl_LoanApplication;");
                Program.CheckAndCreateTable();
                Assert.Equal(new[] { "view" }, Query(configHome, "SELECT type FROM sqlite_master WHERE name = 'tbl_ERPRecovery'"));
            }
            finally
            {
                // This restores the console even when an assertion above throws.
                Console.SetOut(console);
            }
            // A second CREATE TABLE would have failed and printed its message.
            Assert.Equal("", output.ToString());
        }

        [Fact]
        public void Main_UpgradesTheDatabaseAndASecondRunChangesNothing()
        {
            string configHome = NewConfigHome();
            CreateExistingDb(configHome);

            Assert.Equal(Done, RunProgram(configHome));

            // Expected after the run: the starting objects, new tables, the index idx_ledger and
            // the view View_FarmerInfoISP.
            SortedSet<string> expected = new SortedSet<string>(ExistingObjects, StringComparer.Ordinal)
            {
                "tbl_ERPMemberMaster", "tbl_ERPTransactions", "tbl_FarmerPlaceInfo", "tbl_FarmerInfo",
                "tbl_ISPTransaction", "tbl_ISPTransaction_Temp", "idx_ledger", "tbl_InterestSubventionClaimData",
                "View_FarmerInfoISP"
            };
            expected.UnionWith(FirstFourTables);
            Assert.Equal(expected, Objects(configHome));
            Assert.Contains("SaleRate", Columns(configHome, "tbl_ERPKindDisbursment"));
            Assert.Contains("PlaceId", Columns(configHome, "View_MainCalculationInfo"));
            Assert.Superset(new SortedSet<string> { "PrimaryActivity", "SurveyNumber", "KhataNumber", "LandArea", "DairyStockName", "Unit", "FishriesAllied" },
                Columns(configHome, "tbl_LoanApplication"));
            Assert.Superset(new SortedSet<string> { "ActivityType", "LoanName" }, Columns(configHome, "tbl_ISPRIClaimData"));
            Assert.Contains("LoanType", Columns(configHome, "tbl_InterestSubventionClaimData"));
            Assert.Superset(new SortedSet<string> { "Season", "FinancialYear" }, Columns(configHome, "tbl_ClaimApplicationReport"));

            // ADD COLUMN rewrites the stored CREATE text, so equal snapshots show that the second
            // run neither re-created objects nor added columns.
            SortedSet<string> schema = Query(configHome, "SELECT sql FROM sqlite_master WHERE sql IS NOT NULL");
            Assert.Equal(Done, RunProgram(configHome));
            Assert.Equal(schema, Query(configHome, "SELECT sql FROM sqlite_master WHERE sql IS NOT NULL"));
        }

        [Fact]
        public void Main_StopsAtTheFirstFailedStepAndKeepsTheStepsBefore()
        {
            string configHome = NewConfigHome();
            // With this table gone, adding SaleRate to it fails.
            CreateExistingDb(configHome, "DROP TABLE tbl_ERPKindDisbursment;");

            string output = RunProgram(configHome);
            Assert.Contains("Error: ", output);
            Assert.DoesNotContain(Done, output);

            // Only the first four tables are added, so no object from a later step may appear.
            SortedSet<string> expected = new SortedSet<string>(ExistingObjects, StringComparer.Ordinal);
            expected.Remove("tbl_ERPKindDisbursment");
            expected.UnionWith(FirstFourTables);
            Assert.Equal(expected, Objects(configHome));
        }

        [Fact]
        public void Main_ReportsAMissingDatabaseFileAndMakesNone()
        {
            string configHome = NewConfigHome();
            // The folder exists but the file does not, and the connection opens read-write without
            // create, so Open fails.
            Directory.CreateDirectory(Path.GetDirectoryName(DbPath(configHome)));

            Assert.Contains("Error: ", RunProgram(configHome));
            Assert.False(File.Exists(DbPath(configHome)));
        }

        [Fact]
        public void Main_AddsTheColumnsStillMissingWhereTheFirstOfTheirStepAlreadyStands()
        {
            string configHome = NewConfigHome();
            // The first column of each step already stands, yet the test expects the rest of that
            // step's columns to be added.
            CreateExistingDb(configHome, "ALTER TABLE tbl_ISPRIClaimData ADD COLUMN ActivityType TEXT(255);"
                + "ALTER TABLE tbl_LoanApplication ADD COLUMN PrimaryActivity TEXT(255);");

            Assert.Equal(Done, RunProgram(configHome));
            Assert.Contains("LoanName", Columns(configHome, "tbl_ISPRIClaimData"));
            Assert.Superset(new SortedSet<string> { "SurveyNumber", "KhataNumber", "LandArea", "DairyStockName", "Unit", "FishriesAllied" },
                Columns(configHome, "tbl_LoanApplication"));
        }
    }
}
