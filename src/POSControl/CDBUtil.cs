using System.Configuration;
using System.Data;
using MySql.Data.MySqlClient;

namespace POSMySQL.POSControl
{
    /// <summary>
    /// The back office's data access: one open connection per request, read through List and
    /// written through sqlExecute.
    /// </summary>
    public class CDBUtil
    {
        /// <summary>
        /// Opens a connection from the "POSMySQL" connection string in Web.config.
        /// </summary>
        public MySqlConnection EstablishConnection()
        {
            MySqlConnection con = new MySqlConnection(ConfigurationManager.ConnectionStrings["POSMySQL"].ConnectionString);
            con.Open();
            return con;
        }

        public DataTable List(string sql, MySqlConnection con)
        {
            DataTable dt = new DataTable();
            new MySqlDataAdapter(sql, con).Fill(dt);
            return dt;
        }

        public int sqlExecute(string sql, MySqlConnection con)
        {
            return new MySqlCommand(sql, con).ExecuteNonQuery();
        }
    }
}
