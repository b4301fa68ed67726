/*
 * Starts the program. It first checks the licence key stored beside the program. Only if the key
 * passes does it point MSCE_DAL at Stromy.sdf in the same folder and open the tree form for the
 * area given as the first argument, or for area 1 when there is none.
 */
using System;
using System.IO;
using System.Net;
using System.Windows.Forms;
using BriviMex.classes;
using BriviMex.classes.data;
using BriviMex.classes.licenser;

namespace BriviMex
{
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            string keyFile = Path.Combine(dir, "license.key");
            // A missing file gives an empty key, which goes through the same check.
            string key = File.Exists(keyFile) ? File.ReadAllText(keyFile).Trim() : "";
            if (!Licenser.isValid(key))
            {
                MessageBox.Show("The licence key in " + keyFile + " is missing, not valid or expired.", "Stromy");
                return;
            }
            ServicePointManager.CertificatePolicy = new TrustAllCertificatePolicy();
            // The database must be set before FormMain is built, because its constructor already
            // loads trees.
            MSCE_DAL.UseDatabase(Path.Combine(dir, "Stromy.sdf"));
            // int.Parse throws when the first argument is not a number.
            Application.Run(new FormMain(args.Length > 0 ? int.Parse(args[0]) : 1));
        }
    }
}
