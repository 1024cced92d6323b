// Plays the till host's part: a till log on the console, host data from the command line
// (terminal, terminals group, restaurant, department code, company; a host object whose name is
// not given is null), then the plug-in is created and disposed.
using System;
using Resto.Front.Api;

internal sealed class ConsoleLog : ILog
{
    public void Error(string message) => Console.WriteLine("ERROR " + message);
    public void Error(string message, Exception exception) => Console.WriteLine("ERROR " + message + " " + exception);
    public void Info(string message) => Console.WriteLine("INFO " + message);
    public void Warn(string message) => Console.WriteLine("WARN " + message);
}

internal static class Host
{
    private static void Main(string[] args)
    {
        string Arg(int i) => i < args.Length ? args[i] : null;
        PluginContext.Log = new ConsoleLog();
        PluginContext.Operations = new Operations
        {
            Terminal = Arg(0) == null ? null : new Terminal { Id = Guid.NewGuid(), Name = Arg(0) },
            TerminalsGroup = Arg(1) == null ? null : new TerminalsGroup { Id = Guid.NewGuid(), Name = Arg(1) },
            Restaurant = Arg(2) == null ? null : new Restaurant
                { Name = Arg(2), DepartmentCode = Arg(3), CompanyName = Arg(4), DepartmentId = Guid.NewGuid() }
        };

        new Plugin.EntryPoint().Dispose();
    }
}
