// Plug-in host example: does the host's part for the plug-in and no more. It loads the plug-in assembly, lists the
// plug-in functions the user may use, and opens the form that replaces a host module.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using PluginManager;
using Regent.Common;
using Torvoza.Common;

namespace HostExample
{
    public static class Program
    {
        [STAThread]
        public static int Main(string[] args)
        {
            if (args.Length != 2 && args.Length != 3 && args.Length != 6)
            {
                Console.WriteLine("HostExample.exe PLUGIN USER [MODULE [SHOP MEMBER POINTS-USED-BY-EXCHANGE]]");
                return 2;
            }
            // The plug-in's own libraries are looked up beside it, whatever version it names.
            AppDomain.CurrentDomain.AssemblyResolve += (sender, e) =>
            {
                string path = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(args[0])), new AssemblyName(e.Name).Name + ".dll");
                return File.Exists(path) ? Assembly.LoadFrom(path) : null;
            };
            Assembly plugin = Assembly.LoadFrom(args[0]);
            GlobalObject.UserID = args[1];
            foreach (string text in Menu(plugin))
            {
                Console.WriteLine("menu: " + text);
            }
            if (args.Length == 2)
            {
                return 0;
            }
            Type formType = FindForm(plugin, args[2]);
            if (formType == null)
            {
                Console.WriteLine("no plug-in replaces " + args[2]);
                return 1;
            }
            if (args.Length == 3)
            {
                Application.Run((Form)Activator.CreateInstance(formType));
                return 0;
            }
            dynamic form = OpenReduceIntegral(formType, args[3], args[4], decimal.Parse(args[5]));
            if (form.ShowDialog() == DialogResult.OK)
            {
                Console.WriteLine("Integral={0} Amount={1}", form.Integral, form.Amount);
            }
            else
            {
                Console.WriteLine("cancelled");
            }
            return 0;
        }

        /// <summary>
        /// The menu texts of the plug-in functions that the signed-in user has the right to.
        /// </summary>
        public static List<string> Menu(Assembly plugin)
        {
            return Plugins<IPluginEx>(plugin).Where(p => p.IsHaveRight()).Select(p => p.GetText()).ToList();
        }

        /// <summary>
        /// The form type that a plug-in puts in place of the host module; null where none does.
        /// </summary>
        public static Type FindForm(Assembly plugin, string module)
        {
            return Plugins<IPluginEx2>(plugin).Where(p => p.ReplaceModule() == module).Select(p => p.MappingType()).FirstOrDefault();
        }

        /// <summary>
        /// The points deduction dialog as the point of sale creates it: for the shop's session, a member, and the
        /// points the member already used by exchange.
        /// </summary>
        public static Form OpenReduceIntegral(Type formType, string shopID, string vip, decimal integralUsedByExchange)
        {
            GlobalRegent.GlobalRegentObject = new GlobalRegent { LanguageID = "CN", ShopID = shopID };
            dynamic form = Activator.CreateInstance(formType, vip, GlobalRegent.GlobalRegentObject);
            form.IntegralUsedByExchange = integralUsedByExchange;
            return form;
        }

        private static IEnumerable<T> Plugins<T>(Assembly plugin)
        {
            return plugin.GetTypes().Where(t => typeof(T).IsAssignableFrom(t) && !t.IsAbstract).Select(t => (T)Activator.CreateInstance(t));
        }
    }
}
