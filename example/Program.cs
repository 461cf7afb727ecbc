/*
 * Hosts the plugin as a console program: checks EntryPoint's licence module with the licence
 * server, builds the terminal and restaurant from the arguments, registers itself as
 * PluginContext's log and operation service before EntryPoint is created, and disposes EntryPoint
 * once a line is read.
 */
using System;
using System.Reflection;
using Resto.Front.Api;
using Resto.Front.Api.Attributes;

namespace Plugin.Example
{
    /// <summary>
    /// Does iikoFront's part: checks the licence module, gives the plugin its context, creates and disposes it.
    /// </summary>
    public sealed class Program : ILog, IOperationService
    {
        private static Terminal terminal;
        private static Restaurant restaurant;

        public static void Main(string[] args)
        {
            // GetCustomAttribute gives null when EntryPoint lacks the attribute, and reading
            // ModuleId then throws.
            var moduleId = typeof(EntryPoint).GetCustomAttribute<PluginLicenseModuleIdAttribute>().ModuleId;
            if (!LicenseServer.IsLicensed(moduleId))
            {
                Console.WriteLine($"Module {moduleId} is not licensed.");
                return;
            }

            // Needs at least three arguments (terminal name, restaurant name, department code);
            // with fewer, indexing args throws IndexOutOfRangeException.
            terminal = new Terminal { Id = Guid.NewGuid(), Name = args[0] };
            restaurant = new Restaurant { Name = args[1], DepartmentCode = args[2] };
            var host = new Program();
            PluginContext.Log = host;
            PluginContext.Operations = host;
            using (new EntryPoint())
            {
                Console.ReadLine();
            }
        }

        public void Info(string message) => Console.WriteLine("INFO " + message);

        public void Warn(string message) => Console.WriteLine("WARN " + message);

        public void Error(string message) => Console.WriteLine("ERROR " + message);

        public void Error(string message, Exception exception) => Console.WriteLine($"ERROR {message} {exception}");

        public Terminal GetHostTerminal() => terminal;

        public Restaurant GetHostRestaurant() => restaurant;
    }
}
