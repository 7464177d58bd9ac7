/*
 * Holds raw SQL helpers for the tests, built on MySqlConnector. Each call opens its own connection
 * from the "ConnectionString" entry and binds its values by position as @p0, @p1 and so on. The
 * seeding helpers insert lookup rows and return their new IDs. The assembly attribute turns off
 * parallel test runs, because all tests share one database and some read its MAX or full lists.
 */
using System;
using System.Configuration;
using MySqlConnector;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Plain SQL for the rows that no library code writes, and for reading back what it wrote.
    /// </summary>
    static class Db
    {
        static MySqlConnection Open()
        {
            MySqlConnection connection = new MySqlConnection(ConfigurationManager.ConnectionStrings["ConnectionString"].ConnectionString);
            connection.Open();
            return connection;
        }

        public static object Scalar(string sql, params object[] values)
        {
            using (MySqlConnection connection = Open())
            using (MySqlCommand command = new MySqlCommand(sql, connection))
            {
                for (int i = 0; i < values.Length; i++)
                    command.Parameters.AddWithValue("@p" + i, values[i]);
                object result = command.ExecuteScalar();
                // Both null and DBNull become null, so Int on an empty result yields 0 through
                // Convert.ToInt32.
                return result == null || result is DBNull ? null : result;
            }
        }

        /// <summary>Runs an INSERT and returns the new row's ID.</summary>
        public static int Insert(string sql, params object[] values)
        {
            // Both statements run on one connection, where LAST_INSERT_ID returns the ID generated
            // by this insert.
            return Convert.ToInt32(Scalar(sql + "; SELECT LAST_INSERT_ID()", values));
        }

        public static int Int(string sql, params object[] values)
        {
            return Convert.ToInt32(Scalar(sql, values));
        }

        public static int City(string name)
        {
            return Insert("INSERT INTO City (CityName) VALUES (@p0)", name);
        }

        public static int Province(string name, int cityID)
        {
            return Insert("INSERT INTO Province (ProvinceName, CityID) VALUES (@p0, @p1)", name, cityID);
        }

        public static int District(string name, int provinceID)
        {
            return Insert("INSERT INTO District (DistrictName, ProvinceID) VALUES (@p0, @p1)", name, provinceID);
        }

        public static int InstitutionType(string name)
        {
            return Insert("INSERT INTO InstitutionType (InstitutionTypeName) VALUES (@p0)", name);
        }

        public static int Institution(string name, int districtID, int institutionTypeID)
        {
            return Insert("INSERT INTO Institution (InstitutionName, DistrictID, InstitutionTypeID) VALUES (@p0, @p1, @p2)", name, districtID, institutionTypeID);
        }

        public static int Department(string name)
        {
            return Insert("INSERT INTO Department (DepartmentName) VALUES (@p0)", name);
        }

        public static string Unique(string prefix)
        {
            // Appends the first 10 hex characters of a new GUID to the prefix. An empty prefix
            // gives a bare tag, which the tests use as a suffix.
            return prefix + Guid.NewGuid().ToString("N").Substring(0, 10);
        }
    }
}
