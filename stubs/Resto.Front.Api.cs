// Stand-in for the till host's plug-in API. The host program is not rebuilt: this holds only the
// members the plug-in calls, and the host (or a test) sets PluginContext.Log and Operations.
using System;

namespace Resto.Front.Api
{
    public interface IFrontPlugin : IDisposable
    {
    }

    /// <summary>The till's log.</summary>
    public interface ILog
    {
        void Error(string message);
        void Error(string message, Exception exception);
        void Info(string message);
        void Warn(string message);
    }

    public sealed class Terminal
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
    }

    public sealed class TerminalsGroup
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
    }

    public sealed class Restaurant
    {
        public string Name { get; set; }
        public string DepartmentCode { get; set; }
        public string CompanyName { get; set; }
        public Guid DepartmentId { get; set; }
    }

    /// <summary>The host's data, as the host sets it; a missing object is null.</summary>
    public sealed class Operations
    {
        public Terminal Terminal { get; set; }
        public TerminalsGroup TerminalsGroup { get; set; }
        public Restaurant Restaurant { get; set; }

        public Terminal GetHostTerminal() => Terminal;
        public TerminalsGroup GetHostTerminalsGroup() => TerminalsGroup;
        public Restaurant GetHostRestaurant() => Restaurant;
    }

    public static class PluginContext
    {
        public static ILog Log { get; set; }
        public static Operations Operations { get; set; }
    }
}

namespace Resto.Front.Api.Attributes
{
    /// <summary>Carries the plug-in's licence module id; the licence check is the host's.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class PluginLicenseModuleIdAttribute : Attribute
    {
        public PluginLicenseModuleIdAttribute(int moduleId)
        {
            ModuleId = moduleId;
        }

        public int ModuleId { get; }
    }
}
