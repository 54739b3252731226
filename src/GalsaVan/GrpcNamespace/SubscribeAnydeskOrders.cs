/*
 * Launches AnyDesk from a fixed install path to connect to an ID, feeding the password through
 * standard input instead of the command line, and prints the tool's output to the console.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading.Tasks;
using static GalsaVan.GrpcNamespace.MyGrpcClient;
using GrpcServiceCalbetoInventor;

namespace GalsaVan.GrpcNamespace
{
    public class SubscribeAnydeskOrders
    {
        public static readonly string anydeskPath = "C:\\Program Files (x86)\\AnyDesk\\AnyDesk.exe";
        private static void ExecuteCommand(string fileName, IEnumerable<string> arguments, string input)
        {
            Process process = new Process();
            process.StartInfo.FileName = fileName;
            // ArgumentList passes each item as its own argument, so values with spaces need no
            // quoting.
            foreach (var argument in arguments)
                process.StartInfo.ArgumentList.Add(argument);
            process.StartInfo.RedirectStandardInput = true;
            process.StartInfo.RedirectStandardOutput = true;
            process.StartInfo.UseShellExecute = false;
            process.StartInfo.CreateNoWindow = true;

            try
            {
                process.Start();
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return;
            }
            process.StandardInput.WriteLine(input); // Ввод пароля
            process.StandardInput.Flush();
            // Closing stdin signals the end of input after the single password line.
            process.StandardInput.Close();
            // Output is read to the end before WaitForExit so the child cannot block on a full
            // output pipe.
            string output = process.StandardOutput.ReadToEnd(); // Чтение вывода команды

            process.WaitForExit(); // Ожидание завершения процесса
            process.Close();

            Console.WriteLine(output);
        }

        public static async void openAnydesk(string id, string password, bool fullscreen = false)
        {
            // The blocking process work runs on a thread-pool thread; because the method is async
            // void, callers cannot await it.
            await Task.Run(() =>
            {
                var arguments = new List<string> { "--with-password" };
                if (fullscreen) arguments.Add("--fullscreen");
                if (!string.IsNullOrEmpty(id)) arguments.Add(id);
                ExecuteCommand(anydeskPath, arguments, password);
            });
        }
    }
}
