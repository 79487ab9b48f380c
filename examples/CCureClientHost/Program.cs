// Stands in for the platform's administration client: loads the client plug-ins beside it by their
// attributes and edits the objects of a store file (the one examples/ServerComponentHost reads).
// Lines on standard input drive the windows: "pick <list> <item>", "type <box> <text>",
// "click <button or check box>"; the window closes at end of input.
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using LanneDex.CrossFire.Common.ClientInterfaceLayer;

namespace CCureClientHost
{
    static class Program
    {
        [STAThread]
        static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("usage: CCureClientHost.exe <store.xml>");
                return 2;
            }

            ClientServerConnection.Instance.Open(Path.GetFullPath(args[0]));
            MainForm form = new MainForm(ClientComponents.Load(AppDomain.CurrentDomain.BaseDirectory));
            form.Shown += delegate { new Thread(() => ReadCommands(form)) { IsBackground = true }.Start(); };
            Application.Run(form);
            return 0;
        }

        private static void ReadCommands(MainForm form)
        {
            string line;
            while ((line = Console.In.ReadLine()) != null)
            {
                string[] words = line.Split(new[] { ' ' }, 3);
                form.Invoke((MethodInvoker)delegate
                {
                    try
                    {
                        Run(words);
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine(e.Message);
                    }
                });
            }
            form.Invoke((MethodInvoker)form.Close);
        }

        private static void Run(string[] words)
        {
            Control control = Application.OpenForms.Cast<Form>().Reverse()
                .Select(f => f.Controls.Find(words[1], true).FirstOrDefault()).FirstOrDefault(c => c != null);
            Console.WriteLine("> {0}", string.Join(" ", words));
            if (control is ListBox)
            {
                ListBox list = (ListBox)control;
                list.SelectedIndex = list.Items.Cast<object>().Select(list.GetItemText).ToList().IndexOf(words.Length > 2 ? words[2] : "");
            }
            else if (control is CheckBox)
            {
                ((CheckBox)control).Checked = !((CheckBox)control).Checked;
            }
            else if (words[0] == "click")
            {
                ((Button)control).PerformClick();
            }
            else
            {
                control.Text = words.Length > 2 ? words[2] : "";
            }
        }
    }
}
