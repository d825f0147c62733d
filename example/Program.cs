/*
 * Runs the dialog from the command line and prints its answer. Main checks the argument count and
 * builds a kernel. It registers a ParametersManagerBrick under a path made from the kernel's
 * domain id. With four arguments it fills the named group of the "DeviceParameters" model with the
 * given ids. It then passes the supported names, the names in use and, if given, the group name to
 * the dialog as user data. After the modal form closes, it reads Result[0], which is the slot the
 * dialog writes.
 */
namespace Example
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Forms;
    using ATV12OperatePanel;
    using GUILibraryInterfaces;
    using ParametersManager.Architecture;
    using ParametersManager.Valorizations.Parameters;

    /// <summary>
    /// Plays the dialog's caller: Example.exe "supported;names" "names;in;use" [group "ids;in;group"]
    /// opens the dialog and prints Result[0] once it closes.
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static int Main(string[] args)
        {
            // Only two or four arguments are allowed, because a group name is useless without its
            // id list; any other count exits with code 2.
            if (args.Length != 2 && args.Length != 4)
            {
                Console.Error.WriteLine("usage: Example.exe \"supported;names\" \"names;in;use\" [group \"ids;in;group\"]");
                return 2;
            }

            Kernel kernel = new Kernel("Domain1");
            ParametersManagerBrick brick = new ParametersManagerBrick();
            // For domain "Domain1" the path is "Domain1#DEV#Drive#DeviceModule.CD.ParameterModel".
            kernel.ElementsProvider.Register(string.Format("{0}#DEV#Drive#DeviceModule.CD.ParameterModel", kernel.DomainId), brick);
            // The user data keeps this order: supported names, then names in use, then the
            // optional group name.
            List<object> userData = new List<object> { Split(args[0]), Split(args[1]) };
            if (args.Length == 4)
            {
                foreach (string id in Split(args[3]))
                {
                    // GetModel and GetGroup create their entry on the first call, so every id
                    // lands in the same group. For example, "g" "A;B" adds A and then B.
                    brick.GetModel("DeviceParameters").GetGroup(args[2]).AddParameter(new Parameter(id));
                }

                userData.Add(args[2]);
            }

            ParamSelectParameterDialog dialog = new ParamSelectParameterDialog();
            dialog.SetKernel(kernel);
            dialog.SetUserData(userData.ToArray());
            using (Form form = new Form())
            {
                form.Text = "Select parameters";
                form.ClientSize = dialog.Size;
                form.Controls.Add(dialog);
                form.ShowDialog();
            }

            // Result[0] stays null if the form is closed without the dialog writing an answer.
            object[] result = (object[])dialog.Result[0];
            if (result == null)
            {
                Console.WriteLine("Closed without a result");
            }
            else if (result.Length == 2)
            {
                // A two-element result is the list of chosen names plus "OK".
                Console.WriteLine("OK: " + string.Join(";", (List<string>)result[0]));
            }
            else
            {
                Console.WriteLine(result[0]);
            }

            return 0;
        }

        private static List<string> Split(string names)
        {
            // Empty entries are dropped, so "A;;B;" gives [A, B] and "" gives an empty list.
            return names.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).ToList();
        }
    }
}
