// Does the engine's part: opens the flow, shows each popup and presses the buttons typed in.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Ext.Unity3D.Cdn.WWWFile;
using Ext.Unity3D.Sample;

using com.quaretra.project.app.control;
using com.quaretra.project.app.scene;
using com.quaretra.project.server;

namespace com.quaretra.project.example
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            // Defaults to entry 1; a non-numeric argument makes int.Parse throw.
            int selectCardCode = args.Length > 0 ? int.Parse(args[0]) : 1;
            // The flow reads this entry without a null check, so an unknown code exits with 1
            // before it starts.
            if (SelectCardControl.Find(selectCardCode) == null)
            {
                Console.Error.WriteLine("No select-card entry " + selectCardCode);
                return 1;
            }

            // Root must be set before the flow preloads textures from it.
            WWWFileLoader.Root = Path.Combine(AppContext.BaseDirectory, "cdn");
            // Gift message 1, matching the ID passed to Open below.
            GameServer.Messages.Add(1, new GameServer.Message { selectCardCode = selectCardCode });

            bool? result = null;
            SelectGroupAssist.Open(1, selectCardCode, isOk => result = isOk);

            // Presses run the flow synchronously, so result stays null until one of them ends it;
            // Last throws if no shown popup remains while it is still null.
            while (result == null)
            {
                var pop = Popup.Opened.Last(p => p.gameObject.activeSelf);
                var buttons = pop.gameObject.GetComponentsInChildren<Button>();

                Console.WriteLine("== " + pop.gameObject.name);
                foreach (var child in pop.gameObject.children)
                {
                    // Buttons print as their 1-based place in the popup-wide array, so typing 2
                    // presses buttons[1].
                    var shown = child.GetComponentsInChildren<Component>().Select(c => c is Button b
                        ? "[" + (Array.IndexOf(buttons, b) + 1) + "]" + (b.enabled ? "" : " (disabled)")
                        : c.ToString());
                    Console.WriteLine(string.Join(" ", shown.Where(s => !string.IsNullOrEmpty(s))));
                }

                int number;
                string line;
                Console.Write("> ");
                // Asks again until the number is from 1 to the button count; end of input exits
                // with 0.
                while (!int.TryParse(line = Console.ReadLine(), out number) || number < 1 || number > buttons.Length)
                {
                    if (line == null)
                        return 0;
                    Console.Write("No button " + line + "\n> ");
                }
                // A disabled button ignores the press, so the same popup shows again.
                buttons[number - 1].Press();
            }

            Console.WriteLine("Flow result: " + result);
            return 0;
        }
    }
}
