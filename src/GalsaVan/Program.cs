/*
 * Acts as the application entry point. It first handles command-line switches, which can stop
 * startup before any UI exists. Otherwise it initializes settings and service singletons in a
 * fixed sequence, kills other processes sharing this executable's name, and runs the shared main
 * form. CloseProgram saves the form's current page path and settings, then ends the process.
 */
using GalsaVan.GrpcNamespace;
using GalsaVan.InventorWorker;
using GalsaVan.LocalServer;
using GalsaVan.LongStorage;
using GalsaVan.RestApi;
using static GalsaVan.RestApi.Services;
using GalsaVan.Version;
using System.Collections.Specialized;
using System.Diagnostics;

namespace GalsaVan
{
    public class Program
    {
        public static Form1 form1 = new Form1();

        [STAThread]
        private static void Main(string[] args)
        {
            // Switches can be combined. For example, "CreateVersionJson ExitBeforeFormLoad" runs
            // the version step and then returns before any initialization.
            var exitAfterCommandArgument = false;
            foreach (var arg in args)
            {
                // string.Equals here is ordinal and case-sensitive, so "createversionjson" is
                // ignored.
                if (arg.Equals("CreateVersionJson"))
                    MyAppVersion.checkVersionFile();
                if (arg.Equals("PackFolderToZip"))
                    MyAppVersion.packToZip();
                if (arg.Equals("ExitBeforeFormLoad"))
                    exitAfterCommandArgument = true;
            }
            Environment.ExitCode = 0;

            if (exitAfterCommandArgument)
            {
                Console.WriteLine($"{nameof(GalsaVan)} exit because argument ExitBeforeFormLoad in command line");
                Environment.ExitCode = 0;
                return;
            }

            // Each setup call runs once, in this order, before the form starts. The event handlers
            // below are attached only after their services have been set up.
            Startup.Init();
            ApplicationConfiguration.Initialize();

            SettingsRegistry.Setup();
            RemoteSessionStorage.setup();
            SettingsService.setup();
            MyGrpcClient.setup();
            CalbetoComHttpsClient.setup();
            ListenerLocalPort.setup();
            Query_vba1.setup();
            query_vba1_service.setup();
            LiveData.setup();
            ServiceOccurrenceReader.setup();
            GetSessionFunc.setup();
            AskAnydeskOrdersFunc.setup();
            InventorApplicationsService.inventorApplications.CollectionChanged += InventorApplications_CollectionChanged;
            Query_vba1.eventCoincidencesChange += Query_vba1_eventCoincidencesChange;
            ServiceFindReplaceAssembles.setup();
            HistorySaveService.OrderSavingHistoryDocumentsToServer = true;

            // Other instances are terminated rather than deferred to, so the newest launch always
            // becomes the running one.
            RunningInstance();
            Application.Run(form1);
        }


        private static void InventorApplications_CollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
        {
        }


        private static void Query_vba1_eventCoincidencesChange(Query_vba1.CoincidencesChangedEventArgs e)
        {
        }


        /// <summary>
        /// Processes are matched by process name only, so any process with the same executable name
        /// is killed. The method always returns null.
        /// </summary>
        public static Process? RunningInstance()
        {
            Process current = Process.GetCurrentProcess();
            Process[] processes = Process.GetProcessesByName(current.ProcessName);

            foreach (Process process in processes)
            {
                if (process.Id != current.Id)
                {
                    process.Kill();
                }
            }

            return null;
        }

        public static void CloseProgram()
        {
            var uri = form1.blazorWebView.WebView.Source;
            Settings.lastTabUri.Value = uri.LocalPath;
            SettingsService.writeToHdd();
            Application.Exit();
            // Application.Exit only asks the message loops to end. Kill then terminates the
            // process at once.
            Process.GetCurrentProcess().Kill();
        }
    }
}
