/*
 * Marks rows as deleted by writing a code into each table's SMAZAT column for the rows whose given
 * ID column equals the id. The id is bound through Parameters to the {0} placeholder, while the
 * table and column names are built into the SQL text. Archive writes 'X', and Fell writes 'Y' only
 * in the four special tables. Because Archive never overwrites a 'Y' in those tables, a felled row
 * keeps its 'Y' when it is archived later.
 */
using System;
using System.Linq;
using BriviMex.classes.data;

namespace BriviMex.classes
{
    static class Common
    {
        public static void Archive(string[] tables, string idColumn, object id)
        {
          string [] exceptTables = new string[] { "T_STROM_SKUPINA", "T_SIA", "T_NEMECKA", "T_STROM" };
          foreach (string t in tables)
          {
              // In the special tables an existing 'Y' is kept. The IS NULL test is needed because
              // NULL <> 'Y' is unknown in SQL, so without it rows with a null SMAZAT would be
              // skipped: null becomes 'X', and 'Y' stays 'Y'.
              if (exceptTables.Contains(t))
              {
                  string query = "UPDATE " + t + " SET SMAZAT = N'X' WHERE " + idColumn + " = {0} AND (SMAZAT <> N'Y' OR SMAZAT IS NULL)";
                  MSCE_DAL.RunNonQuery(query,  new Parameters(new object[] { id }));
              }
              else
              {
                  string query = "UPDATE " + t + " SET SMAZAT = N'X' WHERE " + idColumn + " = {0}";
                  MSCE_DAL.RunNonQuery(query,  new Parameters(new object[] { id }));
              }
          }                
        }

        public static void Fell(string[] tables, string idColumn, object id)
        {
            string[] exceptTables = new string[] { "T_STROM_SKUPINA", "T_SIA", "T_NEMECKA", "T_STROM" };
            foreach (string t in tables)
            {
                // Tables outside the special list are passed over without any query.
                if (exceptTables.Contains(t))
                {
                    string query = "UPDATE " + t + " SET SMAZAT = N'Y' WHERE " + idColumn + " = {0}";
                    MSCE_DAL.RunNonQuery(query, new Parameters(new object[] { id }));
                }
            }
        }
    }
}
