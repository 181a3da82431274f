// Stand-in for the platform's translator option and result types (Autodesk.Catalyst.Components.Interfaces.Framework),
// as named by folder 012 (DWF translator).
namespace Autodesk.Catalyst.Components.Interfaces.Framework
{
    public partial class TranslatorOpenOptions { }
    public partial class TranslatorImportOptions { }
    public partial class TranslatorOpenResults { }
    public partial class TranslatorImportResults { }
    public partial class TranslatorExportOptions { }
    public partial class TranslatorSaveOptions { }
}
