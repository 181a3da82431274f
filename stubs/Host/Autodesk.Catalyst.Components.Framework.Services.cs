// Stand-in for the platform's services: the service registry, the application service the host
// asks about documents and support, the licence service (no licence type unless one is set) and the
// command line.
using System.Collections.Generic;
using System;
using Autodesk.Catalyst.Components.Interfaces.Framework.Services;

namespace Autodesk.Catalyst.Components.Framework.Services
{
    public partial class Service
    {
    }

    public partial class ServiceManager
    {
        private readonly Dictionary<Type, Service> mServices = new Dictionary<Type, Service>();

        public ApplicationService ApplicationService { get; } = new ApplicationService();

        public void AddService(Type serviceType, Service service)
        {
            mServices[serviceType] = service;
        }

        public Service GetService(Type serviceType)
        {
            Service service;
            mServices.TryGetValue(serviceType, out service);
            return service;
        }
    }

    public partial class ApplicationService
    {
        public DateTime TimeoutDate { get; set; }
        public bool DocumentNavigationEnabled { get; set; }
        public bool DocumentDropEnabled { get; set; }
        public ISupportForToolboxPanels SupportForToolboxPanels { get; private set; }

        public bool EnableDocumentNavigation()
        {
            return DocumentNavigationEnabled;
        }

        public bool EnableDocumentDrop()
        {
            return DocumentDropEnabled;
        }

        public void SetSupportForToolboxPanels(ISupportForToolboxPanels support)
        {
            SupportForToolboxPanels = support;
        }

        public void UpdateToolboxPanels()
        {
        }
    }

    public partial class LicenseService : Service
    {
        public enum EnumUsageType
        {
            None,
            Student,
            Trial
        }

        public static readonly Type LicenseServiceType = typeof(LicenseService);

        public EnumUsageType UsageTypeEnum { get; set; }
    }

    public partial class CommandLineManager
    {
        public bool HideSplashScreen { get; set; }
    }
}
