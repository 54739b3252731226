// Stand-in for a running Autodesk Inventor (a CAD system these machines lack). Loaded into the
// program with DOTNET_STARTUP_HOOKS, it adds its Application to InventorApplicationsService as
// COM would find Inventor on Windows, and opens the files named by INVENTOR_STANDIN_OPEN (several
// are separated as on PATH). Other
// processes that inherit the variable (dotnet run itself) are left alone.
using System.Runtime.CompilerServices;

internal class StartupHook
{
    public static void Initialize()
    {
        if (System.Reflection.Assembly.GetEntryAssembly()?.GetName().Name == "GalsaVan")
            Start(Environment.GetEnvironmentVariable("INVENTOR_STANDIN_OPEN"));
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    static void Start(string? open)
    {
        InventorStandIn.Application.Start(open);
        Console.WriteLine("[Inventor stand-in] running" + (string.IsNullOrEmpty(open) ? "" : ", " + open + " open"));
    }
}
