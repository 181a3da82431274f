// Stand-in for the platform's table annotation traits (the layout of a table, which tells whether it is
// a visual parts list), compiled into part 004 beside that part's other annotation traits; not the real
// API.
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Interfaces.Types;

namespace Autodesk.Catalyst.Components.Annotations.Traits
{
    public partial class TableAnnotationTraits
    {
        /// <summary>The layout of a table.</summary>
        public partial class TableAnnotationLayout
        {
            public bool VisualPartsList { get; set; }
        }

        public partial class TableAnnotationLayoutTraitType : TraitType
        {
            public static readonly TableAnnotationLayoutTraitType Instance = new TableAnnotationLayoutTraitType();

            private TableAnnotationLayoutTraitType() : base("Components-Annotations-TableAnnotation-Layout", "Layout") { }
        }

        public partial class TableAnnotationLayoutTrait : Trait<TableAnnotationLayout>
        {
            public TableAnnotationLayoutTrait(ITraitOwner owner, TableAnnotationLayout value) : base(owner, value) { }

            public override ITraitType Type { get { return TableAnnotationLayoutTraitType.Instance; } }

            protected override Trait<TableAnnotationLayout> newInstance() { return new TableAnnotationLayoutTrait(Owner, Value); }
        }
    }
}
