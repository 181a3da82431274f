// Stand-in for the platform's application contract; not the real API.
namespace Autodesk.Catalyst.Components.Interfaces.Framework
{
    public partial interface IApplication
    {
    }

    public partial class TranslatorOpenOptions
    { }
    public partial class TranslatorImportOptions
    { }
    public partial class TranslatorOpenResults
    { }
    public partial class TranslatorImportResults
    { }
    public partial class TranslatorExportOptions
    { }
    public partial class TranslatorSaveOptions
    { }
}
