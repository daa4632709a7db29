/*
 * Rebuilds a local MySQL test database from the shipped schema and seed scripts and hands back
 * settings aimed at it. Reset drops and recreates the database, then calls Config, which copies
 * the shipped config into a temp work folder with the database name, output paths and cooling wait
 * rewritten, then applies the caller's edits. Execute opens a new connection per call.
 */
using LANVAFEN.Service.Common.ReadXML;
using MySqlConnector;
using System;
using System.IO;

namespace LANVAFEN.Tests
{
    /// <summary>
    /// Loads the shipped schema and seed into the lanvafen_test database (made by db/setup.sh's
    /// grants) and writes a copy of the shipped settings that points at it.
    /// </summary>
    public static class TestDatabase
    {
        public const string Name = "lanvafen_test";
        private static readonly string Base = AppDomain.CurrentDomain.BaseDirectory;
        public static readonly string Work = Path.Combine(Path.GetTempPath(), "lanvafen-tests");

        public static ReadConfigUtil Reset(params (string from, string to)[] edits)
        {
            // Passing null connects without a default database, since the one being dropped may
            // not exist; USE then points the appended scripts at the new one.
            Execute($"DROP DATABASE IF EXISTS {Name}; CREATE DATABASE {Name} CHARACTER SET utf8mb4; USE {Name};"
                    + File.ReadAllText(Path.Combine(Base, "db", "schema.sql")) + File.ReadAllText(Path.Combine(Base, "db", "seed.sql")), null);
            return Config(edits);
        }

        /// <summary>
        /// A copy of the shipped settings for the test database, with the given text replaced.
        /// </summary>
        public static ReadConfigUtil Config(params (string from, string to)[] edits)
        {
            Directory.CreateDirectory(Work);
            var path = Path.Combine(Work, "LANVAFEN.config.xml");
            // Each Replace needs exact text, including the closing '<'; if the shipped file
            // differs, that value silently stays.
            File.WriteAllText(path, File.ReadAllText(Path.Combine(Base, "LANVAFEN.config.xml"))
                .Replace("Database=lanvafen;", $"Database={Name};")
                .Replace("<ResultWordFilePath>Result<", $"<ResultWordFilePath>{Path.Combine(Work, "Result")}<")
                .Replace("<TemplateFilePath>Template/Template.xlsx<", $"<TemplateFilePath>{Path.Combine(Work, "Template.xlsx")}<")
                .Replace("<CoolingPipeWatingTime>5<", "<CoolingPipeWatingTime>0<"));
            // Edits run in order on the already rewritten file, so a later edit can match text an
            // earlier one produced.
            foreach (var (from, to) in edits) File.WriteAllText(path, File.ReadAllText(path).Replace(from, to));
            return new ReadConfigUtil(path);
        }

        public static void Execute(string sql, string database = Name)
        {
            var builder = new MySqlConnectionStringBuilder("Server=127.0.0.1;User ID=lanvafen;Password=lanvafen;SslMode=None;CharSet=utf8mb4") { Database = database ?? "" };
            using (var connection = new MySqlConnection(builder.ConnectionString))
            {
                connection.Open();
                using (var command = new MySqlCommand(sql, connection)) command.ExecuteNonQuery();
            }
        }
    }
}
