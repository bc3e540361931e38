/*
 * Opens a SQL Server connection from the WebshopConnection connection string, ready for use, and
 * closes a connection a caller passes back; null is ignored.
 */
using System.Configuration;
using System.Data.SqlClient;

namespace DataLayer
{
    public class BaseClass
    {
        public SqlConnection OpenConnection()
        {
            SqlConnection connection = new SqlConnection(ConfigurationManager.ConnectionStrings["WebshopConnection"].ConnectionString);
            connection.Open();
            return connection;
        }

        public void CloseConnection(SqlConnection connection)
        {
            if (connection != null)
                connection.Close();
        }
    }
}
