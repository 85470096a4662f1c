/*
 * Brings an Access database up to date by opening one OLE DB connection with the connection string
 * from Connection and checking, in a fixed order, for each expected table, column, index and view.
 * It creates or adds only what the schema lookups report as missing. Every check reads a GetSchema
 * collection on the shared open connection, so a run on a database that already holds every object
 * sends no DDL. Later steps rely on earlier ones: the view created last joins tables and a column
 * added above. A failure in a step that does not catch its own exception ends the run, and the
 * steps after it are skipped.
 */
using Customexecution.Classes;
using System;
using System.Data.OleDb;

namespace Customexecution
{
    public class Program
    {
        /// <summary>
        /// Set once when the Program type is initialised, so the ApplicationData path inside the
        /// string is resolved a single time and shared by every method that opens a connection.
        /// </summary>
        private static string strkccautomation = Connection.ELVELIAAutomationConnectionString;
        /// <summary>
        /// The success message is printed only when DBModificationExecute returns normally, because
        /// that method rethrows any exception it catches.
        /// </summary>
        static void Main(string[] args)
        {
            new Program().DBModificationExecute();
            Console.WriteLine("Tables checked and created successfully.");
        }

        public void DBModificationExecute()
        {
            // The using block disposes the connection both on normal exit and when the catch below
            // rethrows.
            using (OleDbConnection c = new OleDbConnection(strkccautomation))
            {
                try
                {
                    // GetSchema and every command below need an open connection, and each helper
                    // receives this same instance rather than opening its own.
                    c.Open();
                   
                    // TableExists filters on type TABLE, so a view with the same name does not
                    // count as the table existing.
                    if (!TableExists(c, "tbl_ERPRecovery"))
                    {
                        CreateTableERPRecovery(c);
                    }

                    if (!TableExists(c, "tbl_ERPShares"))
                    {
                        CreateTableERPShares(c);
                    }

                    if (!TableExists(c, "tbl_ERPThrift"))
                    {
                        CreateTableERPThrift(c);
                    }

                    if (!TableExists(c, "tbl_ERPLandDeclaration"))
                    {
                        CreateTableERPlandDeclaration(c);
                    }

                    // If tbl_ERPKindDisbursment is itself absent, the Columns lookup returns no
                    // rows, so the ALTER still runs and its exception ends the run here.
                    if (!ColumnExists(c, "tbl_ERPKindDisbursment", "SaleRate"))
                    {
                        AddRateColumn_KindDistribution(c);
                    }

                    // tbl_ERPMemberMaster and tbl_ERPTransactions must exist before
                    // View_FarmerInfoISP is created at the end, because the view's SELECT joins
                    // both of them.
                    if (!TableExists(c, "tbl_ERPMemberMaster"))
                    {
                        CreateTableERPMemberMaster(c);
                    }
                    if (!TableExists(c, "tbl_ERPTransactions"))
                    {
                        CreateTableERPMemberTransactions(c);
                    }
                    if (!TableExists(c, "tbl_FarmerPlaceInfo"))
                    {
                        CreateTableFarmerPlaceInfo(c);
                    }
                    if (!ColumnExists(c, "View_MainCalculationInfo", "PlaceId"))
                    {
                        AddPlaceIdColumn_View_MainCalculationInfo(c);
                    }
                    if (!TableExists(c, "tbl_FarmerInfo"))
                    {
                        CreateTableFarmerInfo(c);
                    }
                    // FishriesAllied is added last, so it is still missing after a run that stopped
                    // partway through the columns, and the method adds just what is absent.
                    if (!ColumnExists(c, "tbl_LoanApplication", "PrimaryActivity") || !ColumnExists(c, "tbl_LoanApplication", "FishriesAllied"))
                    {
                        AddColumns_tbl_LoanApplication(c);
                    }

                    // Both checks call the same method, which adds each column only if it is
                    // absent. If ActivityType is missing, the first call adds both columns and the
                    // second check then finds LoanName and skips. If only LoanName is missing, the
                    // first check skips and the second call adds it.
                    if (!ColumnExists(c, "tbl_ISPRIClaimData", "ActivityType"))
                    {
                        AddColumns_tbl_ISPRIClaimData(c);
                    }
                    if (!ColumnExists(c, "tbl_ISPRIClaimData", "LoanName"))
                    {
                        AddColumns_tbl_ISPRIClaimData(c);
                    }
                    // Table creation comes before the index check at idx_ledger, because CREATE
                    // INDEX needs tbl_ISPTransaction to exist.
                    if (!TableExists(c, "tbl_ISPTransaction"))
                    {
                        CreateTableISPTransactions(c);
                    }
                    if (!TableExists(c, "tbl_ISPTransaction_Temp"))
                    {
                        CreateTableISPTransactions_Temp(c);
                    }
                    if (!IndexExists(c, "tbl_ISPTransaction", "idx_ledger"))
                    {
                        CreateIndexISPTransactions(c);
                    }
                    // The CREATE TABLE for this table has no LoanType column, so a freshly created
                    // table always receives it from the check that follows.
                    if (!TableExists(c, "tbl_InterestSubventionClaimData"))
                    {
                        CreateTableInterestSubventionClaimData(c);
                    }
                    if (!ColumnExists(c, "tbl_InterestSubventionClaimData", "LoanType"))
                    {
                        AddColumns_tbl_InterestSubventionClaimData(c);
                    }
                    // Same pattern as tbl_ISPRIClaimData: whichever of Season or FinancialYear is
                    // missing triggers a call that adds only the absent ones, and the second check
                    // then finds both present.
                    if (!ColumnExists(c, "tbl_ClaimApplicationReport", "Season"))
                    {
                        AddColumns_tbl_ClaimApplicationReport(c);
                    }

                    if (!ColumnExists(c, "tbl_ClaimApplicationReport", "FinancialYear"))
                    {
                        AddColumns_tbl_ClaimApplicationReport(c);
                    }
                    // Runs last because the view's SELECT reads tbl_FarmerPlaceInfo,
                    // tbl_ERPMemberMaster, tbl_ERPTransactions and the PlaceId column added to
                    // View_MainCalculationInfo earlier in this method.
                    if (!ViewExists(c, "View_FarmerInfoISP"))
                    {
                        CreateViewISPFarmer(c);
                    }
                }
                catch (Exception ex)
                {
                    // The message is printed and the exception rethrown, so the caller can tell a
                    // partial run from a full one.
                    Console.WriteLine("Error: " + ex.Message);
                    // A bare throw keeps the original stack trace for the caller.
                    throw;
                }
            }
        }
        /// <summary>
        /// Each of the seven columns is checked and added by a separate ALTER statement, so a table
        /// that already has some of them gets only the rest. MEMO is Access long text, and
        /// TEXT(255) caps values at 255 characters.
        /// </summary>
        private static void AddColumns_tbl_LoanApplication(OleDbConnection connection)
        {
            AddColumnIfNotExists(connection, "tbl_LoanApplication", "PrimaryActivity", "TEXT(255)");
            AddColumnIfNotExists(connection, "tbl_LoanApplication", "SurveyNumber", "MEMO");
            AddColumnIfNotExists(connection, "tbl_LoanApplication", "KhataNumber", "MEMO");
            AddColumnIfNotExists(connection, "tbl_LoanApplication", "LandArea", "MEMO");
            AddColumnIfNotExists(connection, "tbl_LoanApplication", "DairyStockName", "MEMO");
            AddColumnIfNotExists(connection, "tbl_LoanApplication", "Unit", "TEXT(255)");
            AddColumnIfNotExists(connection, "tbl_LoanApplication", "FishriesAllied", "MEMO");
        }

        private static void AddColumns_tbl_InterestSubventionClaimData(OleDbConnection connection)
        {
            AddColumnIfNotExists(connection, "tbl_InterestSubventionClaimData", "LoanType", "TEXT(255)");
        }
        private static void AddColumns_tbl_ClaimApplicationReport(OleDbConnection connection)
        {
            AddColumnIfNotExists(connection, "tbl_ClaimApplicationReport", "Season", "TEXT(255)");
            AddColumnIfNotExists(connection, "tbl_ClaimApplicationReport", "FinancialYear", "TEXT(255)");
        }

        private static void AddColumns_tbl_ISPRIClaimData(OleDbConnection connection)
        {
            AddColumnIfNotExists(connection, "tbl_ISPRIClaimData", "ActivityType", "TEXT(255)");
            AddColumnIfNotExists(connection, "tbl_ISPRIClaimData", "LoanName", "TEXT(255)");
        }

        /// <summary>
        /// Table, column and type are interpolated straight into the SQL because OLE DB parameters
        /// cannot stand for identifiers. Every shown caller passes fixed literals. For example
        /// ("tbl_ClaimApplicationReport", "Season", "TEXT(255)") runs "ALTER TABLE
        /// tbl_ClaimApplicationReport ADD COLUMN Season TEXT(255)".
        /// </summary>
        private static void AddColumnIfNotExists(OleDbConnection connection, string tableName, string columnName, string dataType)
        {
            if (!ColumnExists(connection, tableName, columnName))
            {
                using (OleDbCommand command = new OleDbCommand($"ALTER TABLE {tableName} ADD COLUMN {columnName} {dataType}", connection))
                {
                    command.ExecuteNonQuery();
                }
            }
        }
        private static bool TableExists(OleDbConnection connection, string tableName)
        {
            // The Tables restriction array is catalog, schema, table name and table type, and null
            // means no filter on that position. Any returned row means a table of that name
            // exists.
            System.Data.DataTable schema = connection.GetSchema("Tables", new string[] { null, null, tableName, "TABLE" });
            return schema.Rows.Count > 0;
        }
        private static bool ViewExists(OleDbConnection connection, string ViewName)
        {
            // Same lookup as TableExists, except that the type restriction is VIEW, so only Access
            // queries exposed as views match.
            System.Data.DataTable schema = connection.GetSchema("Tables", new string[] { null, null, ViewName, "VIEW" });
            return schema.Rows.Count > 0;
        }
        private static bool ColumnExists(OleDbConnection connection, string tableName, string columnName)
        {
            // The Columns restrictions are catalog, schema, table and column, so a row comes back
            // only when that exact column exists on that object.
            System.Data.DataTable schema = connection.GetSchema("Columns", new string[] { null, null, tableName, columnName });
            return schema.Rows.Count > 0;
        }

        private static bool IndexExists(OleDbConnection connection, string tableName, string indexName)
        {
            // In the OLE DB Indexes collection the table name is the fifth restriction, and the
            // index name is left unfiltered. The loop therefore compares INDEX_NAME on each row,
            // case-insensitively, and returns at the first match. The collection can list a
            // multi-column index once per column.
            var indexes = connection.GetSchema("Indexes", new string[] { null, null, null, null, tableName });
            foreach (System.Data.DataRow row in indexes.Rows)
            {
                if (row["INDEX_NAME"].ToString().Equals(indexName, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// ID is an Access counter used as the primary key, and every other field, amounts and
        /// dates included, is stored as TEXT(255). VaucharType takes 'Cash' when an INSERT leaves
        /// it out.
        /// </summary>
        private static void CreateTableERPRecovery(OleDbConnection connection)
        {
            string createTableQuery = @"
    CREATE TABLE tbl_ERPRecovery (
        ID AUTOINCREMENT PRIMARY KEY,
        AdmissionNumber TEXT(255),
        LoanAccount TEXT(255),
        FarmerName TEXT(255),
        LoanType TEXT(255),
        Purpose TEXT(255),
        AcitivityType TEXT(255),
        VaucharType TEXT(255) DEFAULT 'Cash',
        Amount TEXT(255),
        PacsVauchar TEXT(255),
        LedgerFolio TEXT(255),
        BatchDate TEXT(255),
        Remark TEXT(255)
    );
";
            using (OleDbCommand command = new OleDbCommand(createTableQuery, connection))
            {
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Same layout as tbl_ERPThrift except that Products has no default here.
        /// </summary>
        private static void CreateTableERPShares(OleDbConnection connection)
        {
            string createTableQuery = @"
        CREATE TABLE tbl_ERPShares (
        ID AUTOINCREMENT PRIMARY KEY,
        AdmissionNumber TEXT(255),
        AccountNo TEXT(255),
        FarmerName TEXT(255),
        Products TEXT(255),
        Activity TEXT(255),     
        VaucharType TEXT(255) DEFAULT 'Cash',
        PacsVauchar TEXT(255),
        LedgerFolio TEXT(255),
        Amount TEXT(255),      
        BatchDate TEXT(255),
        Remark TEXT(255)
    );
";
            using (OleDbCommand command = new OleDbCommand(createTableQuery, connection))
            {
                command.ExecuteNonQuery();
            }
        }
        /// <summary>
        /// Products defaults to 'Thrift Deposits' and VaucharType to 'Cash' when an INSERT omits
        /// them.
        /// </summary>
        private static void CreateTableERPThrift(OleDbConnection connection)
        {
            string createTableQuery = @"
        CREATE TABLE tbl_ERPThrift (
        ID AUTOINCREMENT PRIMARY KEY,
        AdmissionNumber TEXT(255),
        AccountNo TEXT(255),
        FarmerName TEXT(255),
        Products TEXT(255) DEFAULT 'Thrift Deposits',
        Activity TEXT(255),     
        VaucharType TEXT(255) DEFAULT 'Cash',
        PacsVauchar TEXT(255),
        LedgerFolio TEXT(255),
        Amount TEXT(255),      
        BatchDate TEXT(255),
        Remark TEXT(255)
    );
";
            using (OleDbCommand command = new OleDbCommand(createTableQuery, connection))
            {
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Holds land, credit-limit and drawal-sanction remarks per admission number. All values
        /// are TEXT(255), including LandValue.
        /// </summary>
        private static void CreateTableERPlandDeclaration(OleDbConnection connection)
        {
            string createTableQuery = @"
        CREATE TABLE tbl_ERPLandDeclaration (
        ID AUTOINCREMENT PRIMARY KEY,
        AdmissionNumber TEXT(255),    
        FarmerName TEXT(255),
        Product TEXT(255),
        Crop TEXT(255),          
        LandDeclare TEXT(255),
        LandValue TEXT(255),   
        BatchDate TEXT(255),
        LandRemark TEXT(255),
 CreditLimitRemark TEXT(255),
 DrawalSanctionRemark TEXT(255)
    );
";
            using (OleDbCommand command = new OleDbCommand(createTableQuery, connection))
            {
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Member details, including DateofBirth and Age, are stored as TEXT(255). The view built
        /// at the end groups by AdmissionNumber, MemberName, FatherName, Gender and CastCatogary
        /// from this table.
        /// </summary>
        private static void CreateTableERPMemberMaster(OleDbConnection connection)
        {
            string createTableQuery = @"
        CREATE TABLE tbl_ERPMemberMaster (
        ID AUTOINCREMENT PRIMARY KEY,
        AdmissionNumber TEXT(255),
        MemberName TEXT(255),
        FatherName TEXT(255),
        DateofBirth TEXT(255),
        Age TEXT(255),     
        Gender TEXT(255),
        MaritalStatus TEXT(255),
        CastCatogary TEXT(255),
        Village TEXT(255),      
        MobileNo TEXT(255),
        AadharCard TEXT(255),
        SavingAccount TEXT(255),
        Remark TEXT(255)

    );
";
            using (OleDbCommand command = new OleDbCommand(createTableQuery, connection))
            {
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// PlaceId is the key that View_FarmerInfoISP matches against
        /// View_MainCalculationInfo.PlaceId.
        /// </summary>
        private static void CreateTableFarmerPlaceInfo(OleDbConnection connection)
        {
            string createTableQuery = @"
        CREATE TABLE tbl_FarmerPlaceInfo (
        ID AUTOINCREMENT PRIMARY KEY,
        PlaceId TEXT(255),
        Village_Id TEXT(255),
        SocId TEXT(255),
        PlaceNameEng TEXT(255),
        PlaceNameHnd TEXT(255),
        District_Name TEXT(255),     
        Tehsil_Name TEXT(255),
        Tehsil_Id TEXT(255),
        District_Id TEXT(255)  
    );
";
            using (OleDbCommand command = new OleDbCommand(createTableQuery, connection))
            {
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// The columns mirror those that View_FarmerInfoISP outputs, such as DMRAc, NameAsPerAadhar
        /// and FarmerType.
        /// </summary>
        private static void CreateTableFarmerInfo(OleDbConnection connection)
        {
            string createTableQuery = @"
        CREATE TABLE tbl_FarmerInfo (
        ID AUTOINCREMENT PRIMARY KEY,
        FarmId TEXT(255),
        AdmissionNumber TEXT(255),
        AadharCard TEXT(255),
        SavingAccount TEXT(255),
        DMRAc TEXT(255),
        MobileNo TEXT(255),     
        MemberName TEXT(255),
        NameAsPerAadhar TEXT(255),
        FatherName TEXT(255),
        Gender TEXT(255),
        CastCatogary TEXT(255),
        FarmerType TEXT(255),
        District_Name TEXT(255),
        Tehsil_Name TEXT(255),
        PlaceNamehnd TEXT(255),
        Remark TEXT(255)
    );
";
            using (OleDbCommand command = new OleDbCommand(createTableQuery, connection))
            {
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// DebitAmount is TEXT(255), so View_FarmerInfoISP converts it with CCur before comparing
        /// it with zero.
        /// </summary>
        private static void CreateTableERPMemberTransactions(OleDbConnection connection)
        {
            string createTableQuery = @"
        CREATE TABLE tbl_ERPTransactions (
        ID AUTOINCREMENT PRIMARY KEY,
        SerialNo TEXT(255),
        AdmissionNumber TEXT(255),
        Crop TEXT(255),
        FarmerName TEXT(255),
        FatherName TEXT(255),
        LoanNumber TEXT(255),     
        TransactionType TEXT(255),
        TransactionDate TEXT(255),
        DebitAmount TEXT(255),
        CreditAmount TEXT(255),      
        Balance TEXT(255),
        LoanType TEXT(255),
        SeasonType TEXT(255),
        Remark TEXT(255)

    );
";
            using (OleDbCommand command = new OleDbCommand(createTableQuery, connection))
            {
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Runs only when DBModificationExecute found SaleRate absent, so the ALTER is not repeated
        /// on later runs.
        /// </summary>
        private static void AddRateColumn_KindDistribution(OleDbConnection connection)
        {
            string alterQuery = @"ALTER TABLE tbl_ERPKindDisbursment ADD COLUMN SaleRate TEXT(255);";
            using (OleDbCommand command = new OleDbCommand(alterQuery, connection))
            {
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// View_FarmerInfoISP joins tbl_FarmerPlaceInfo on this PlaceId column.
        /// </summary>
        private static void AddPlaceIdColumn_View_MainCalculationInfo(OleDbConnection connection)
        {
            string alterQuery = @"ALTER TABLE View_MainCalculationInfo ADD COLUMN PlaceId TEXT(255);";
            using (OleDbCommand command = new OleDbCommand(alterQuery, connection))
            {
                command.ExecuteNonQuery();
            }
        }

        private static void AddColumns_LoanApplication(OleDbConnection connection)
        {
            string alterQuery = @"
        ALTER TABLE tbl_LoanApplication 
 ADD COLUMN PrimaryActivity TEXT(255),
 ADD COLUMN SurveyNumber MEMO,
 ADD COLUMN KhataNumber MEMO,
 ADD COLUMN LandArea MEMO,
 ADD COLUMN DairyStockName MEMO,
 ADD COLUMN Unit TEXT(255),
 ADD COLUMN FishriesAllied MEMO;
    ";
            using (OleDbCommand command = new OleDbCommand(alterQuery, connection))
            {
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Starts from tbl_ERPMemberMaster. It left-joins View_MainCalculationInfo on both Aadhar
        /// and savings account, tbl_LoanApplicationReport on savings account, and
        /// tbl_FarmerPlaceInfo through VM.PlaceId. The inner join to tbl_ERPTransactions keeps only
        /// members with a transaction whose CCur(DebitAmount) is above zero. NZ takes the second
        /// value when the member's own field is Null. GROUP BY folds the joined rows into one per
        /// member and place, and FIRST picks one value for the ungrouped columns. For example, a
        /// member with three transactions, two of them debits above zero, gives two joined rows and
        /// one view row.
        /// </summary>
        private static void CreateViewISPFarmer(OleDbConnection connection)
        {
            string createViewQuery = @"
    CREATE VIEW View_FarmerInfoISP AS
   SELECT EM.AdmissionNumber, NZ(EM.AadharCard, VM.FarmerAdhar) AS AadharCard, NZ(EM.SavingAccount, VM.SAccNumber) AS SavingAccount, FIRST(VM.OtherDetails) AS DMRAc, First(VM.MobileNo) AS MobileNo, EM.MemberName, FIRST(ALBETEC.BeneficiaryName) AS NameAsPerAadhar, EM.FatherName, EM.Gender, EM.CastCatogary, FIRST(VM.FTypehnd) AS FarmerType, FP.District_Id, FP.District_Name, FP.Tehsil_Id, FP.Tehsil_Name, FP.PlaceId, VM.PlaceNamehnd
FROM (((tbl_ERPMemberMaster AS EM LEFT JOIN View_MainCalculationInfo AS VM ON (EM.AadharCard = VM.FarmerAdhar) AND (EM.SavingAccount = VM.SAccNumber)) LEFT JOIN tbl_LoanApplicationReport AS ALBETEC ON EM.SavingAccount = ALBETEC.AccountNumber) LEFT JOIN tbl_FarmerPlaceInfo AS FP ON FP.PlaceId = VM.PlaceId) INNER JOIN tbl_ERPTransactions AS TR ON EM.AdmissionNumber = TR.AdmissionNumber
WHERE CCur(TR.DebitAmount) > 0
GROUP BY EM.AdmissionNumber, EM.MemberName, EM.FatherName, EM.Gender, EM.CastCatogary, FP.District_Id, FP.District_Name, FP.Tehsil_Id, FP.Tehsil_Name, FP.PlaceId, VM.PlaceNamehnd, NZ(EM.AadharCard, VM.FarmerAdhar), NZ(EM.SavingAccount, VM.SAccNumber);";
            using (OleDbCommand command = new OleDbCommand(createViewQuery, connection))
            {
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Unlike tbl_ERPTransactions, the amount columns here use the numeric type Number instead
        /// of TEXT(255).
        /// </summary>
        private static void CreateTableISPTransactions(OleDbConnection connection)
        {
            string createTableQuery = @"
        CREATE TABLE tbl_ISPTransaction (
        ID AUTOINCREMENT PRIMARY KEY,
        FarmId TEXT(255),
        AdmissionNumber TEXT(255),   
        FarmerName TEXT(255),
        FatherName TEXT(255),     
        TransactionDate TEXT(255),
        DebitAmount Number,
        CreditAmount Number,      
        Balance Number,
        CashKindType TEXT(255),
        LoanType TEXT(255),
        SeasonType TEXT(255),
        RefrenceNumber TEXT(255),
        Remark TEXT(255)

    );
";
            using (OleDbCommand command = new OleDbCommand(createTableQuery, connection))
            {
                command.ExecuteNonQuery();
            }
        }
        /// <summary>
        /// Has the same column list as tbl_ISPTransaction, but idx_ledger is created only on
        /// tbl_ISPTransaction.
        /// </summary>
        private static void CreateTableISPTransactions_Temp(OleDbConnection connection)
        {
            string createTableQuery = @"
        CREATE TABLE tbl_ISPTransaction_Temp (
        ID AUTOINCREMENT PRIMARY KEY,
        FarmId TEXT(255),
        AdmissionNumber TEXT(255),   
        FarmerName TEXT(255),
        FatherName TEXT(255),     
        TransactionDate TEXT(255),
        DebitAmount Number,
        CreditAmount Number,      
        Balance Number,
        CashKindType TEXT(255),
        LoanType TEXT(255),
        SeasonType TEXT(255),
        RefrenceNumber TEXT(255),
        Remark TEXT(255)

    );
";
            using (OleDbCommand command = new OleDbCommand(createTableQuery, connection))
            {
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// The composite key order, AdmissionNumber, LoanType, TransactionDate and then ID, lets
        /// lookups by admission number, or by admission number and loan type, use the index, with
        /// rows ordered by date and then ID.
        /// </summary>
        private static void CreateIndexISPTransactions(OleDbConnection connection)
        {
            string createIndexQuery = @"
    CREATE INDEX idx_ledger
    ON tbl_ISPTransaction
    (AdmissionNumber, LoanType, TransactionDate, ID);";
            using (OleDbCommand command = new OleDbCommand(createIndexQuery, connection))
            {
                command.ExecuteNonQuery();
            }
        }
        /// <summary>
        /// Opens its own connection instead of the shared one. The type restriction is null, so a
        /// view named tbl_ERPRecovery would also count as present. Errors are printed and not
        /// rethrown, so a caller cannot tell a failed run from a successful one.
        /// </summary>
        public static void CheckAndCreateTable()
        {
            using (OleDbConnection c = new OleDbConnection(strkccautomation))
            {
                try
                {
                    c.Open();
                    string tableName = "tbl_ERPRecovery";
                    System.Data.DataTable schema = c.GetSchema("Tables", new string[] { null, null, tableName, null });
                    if (schema.Rows.Count == 0)
                    {
                        // CreateTableERP opens a second connection of its own while c is still
                        // open.
                        CreateTableERP();
                    }
                    c.Close();
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                }
                finally
                {
                    // Covers the case where an exception skipped the Close inside the try.
                    if (c.State == System.Data.ConnectionState.Open)
                    {
                        c.Close();
                        c.Dispose();
                    }
                }
            }
        }


        /// <summary>
        /// Creates tbl_ERPRecovery without the ID counter column that CreateTableERPRecovery adds.
        /// Both paths create the table only when it is absent, so whichever path runs first fixes
        /// its layout.
        /// </summary>
        private static void CreateTableERP()
        {
            using (OleDbConnection c = new OleDbConnection(strkccautomation))
            {
                try
                {
                    string createTableQuery = @"
    CREATE TABLE tbl_ERPRecovery (
        AdmissionNumber TEXT(255),
        LoanAccount TEXT(255),
        FarmerName TEXT(255),
        LoanType TEXT(255),
        Purpose TEXT(255),
        AcitivityType TEXT(255),
        VaucharType TEXT(255) DEFAULT 'Cash',
        Amount TEXT(255),
        PacsVauchar TEXT(255),
        LedgerFolio TEXT(255),
        BatchDate TEXT(255),
        Remark TEXT(255)
    );
";
                    // The command is bound to c before c is opened, which is allowed because the
                    // connection only has to be open when ExecuteNonQuery runs.
                    OleDbCommand command = new OleDbCommand(createTableQuery, c);
                    c.Open();
                    command.ExecuteNonQuery();
                    c.Close();
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                }
                finally
                {
                    if (c.State == System.Data.ConnectionState.Open)
                    {
                        c.Close();
                        c.Dispose();
                    }
                }
            }
        }


        /// <summary>
        /// The exception is caught and printed here without being rethrown, so a failed CREATE lets
        /// DBModificationExecute go on to its next step. The table has no ID column, and LoanType
        /// is added separately afterwards.
        /// </summary>
        private static void CreateTableInterestSubventionClaimData(OleDbConnection connection)
        {
            try
            {
                string createTableQuery = @"
        CREATE TABLE tbl_InterestSubventionClaimData (
        SerialNo TEXT(255),
        FarmerName TEXT(255),
        FatherName TEXT(255),
        Gender TEXT(255),
        Aadhar TEXT(255),
        SavingAccount TEXT(255),
        Catogary TEXT(255),
        PrincipalAmount TEXT(255),
        First_Disbursment_Date TEXT(255),
        CY_RolloverDate TEXT(255),
        CY_SubmissionType TEXT(255),
        CY_Interest TEXT(255),
        NY_RolloverDate TEXT(255),
        NY_SubmissionType TEXT(255),
        NY_Interest TEXT(255),
        SeasonType TEXT(255),
        ClaimType TEXT(255)

    );
";
                using (OleDbCommand command = new OleDbCommand(createTableQuery, connection))
                {
                    command.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error: " + ex.Message);
            }
        }




    }

}
