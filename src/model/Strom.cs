/*
 * Looks up the largest RFID, CISLO, ID and STROM_ID values in T_STROM. The RFID and CISLO lookups
 * are limited to one PLOCHA_ID and skip rows that Common.Archive or Common.Fell marked 'X' or 'Y'.
 * Any exception is swallowed, and the method returns its fallback of 0 or -1.
 */
using System;
using BriviMex.classes.data;

namespace BriviMex.classes.model
{
    static class Strom
    {
        public static int MaxArboTag(int plocha_id)
        {
            int max = 0;            
            try
            {
                // RFID is converted to int so that the maximum is numeric: "10" beats "9", where
                // comparing text would pick "9". If no rows match, the null MAX fails the cast and
                // 0 is returned.
                max = (Int32)MSCE_DAL.RunScalarQuery("SELECT MAX(CONVERT(int, RFID)) AS rfid FROM T_STROM WHERE (PLOCHA_ID = " + plocha_id + ") AND ((SMAZAT <> N'X' AND SMAZAT <> N'Y' ) OR SMAZAT IS NULL)");
            }
            catch (Exception) { }
            return max;
        }

        public static int MaxCislo(int plocha_id)
        {
            int max = 0;           
            try
            {
                max = (Int32)MSCE_DAL.RunScalarQuery("SELECT MAX(CISLO) AS cislo FROM T_STROM WHERE(PLOCHA_ID = " + plocha_id + ")  AND  ((SMAZAT <> N'X' AND SMAZAT <> N'Y' ) OR SMAZAT IS NULL)");
            }
            catch (Exception) { }
            return max;
        }

        public static int MaxId()
        {
            // The -1 fallback lets a failure or an empty table be told apart from a real ID of 0.
            int max = -1;
            try
            {
                max = (Int32)MSCE_DAL.RunScalarQuery("SELECT MAX(ID) AS ID FROM T_STROM");
            }
            catch (Exception) { }
            return max;
        }

        public static int MaxStromId()
        {
            int max = -1;
            try
            {
                max = (Int32)MSCE_DAL.RunScalarQuery("SELECT MAX(STROM_ID) AS ID FROM T_STROM");
            }
            catch (Exception) { }
            return max;
        }
    }
}
