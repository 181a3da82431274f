extern alias DWFTranslator;
// Joins folder 012 (DWF translator) to the start: the host hands the translator a W3D line record, as the stream
// toolkit would after reading it, and prints the geometry the import hands to the document.
using System;
using System.Globalization;
using System.Linq;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Model.Objects;
using CHoopsImporterContext = DWFTranslator::CHoopsImporterContext;
using CHoopsTKLineHandler = DWFTranslator::CHoopsTKLineHandler;
using Module1 = DWFTranslator::Module1;

namespace Example
{
    public static unsafe class DwfTranslatorJoin
    {
        /// <summary>args: dwf-import-line x1 y1 z1 x2 y2 z2</summary>
        public static int ImportLine(string[] coordinates)
        {
            float number;
            if (coordinates.Length != 7 || !coordinates.Skip(1).All(c => float.TryParse(c, NumberStyles.Float, CultureInfo.InvariantCulture, out number)))
            {
                Console.WriteLine("usage: Example dwf-import-line x1 y1 z1 x2 y2 z2");
                return 1;
            }
            CHoopsImporterContext* context = (CHoopsImporterContext*)Module1.AllocateMemory((uint)sizeof(CHoopsImporterContext));
            Module1.initImporterContext(context, new ModelDocument());
            Module1.setActiveImporterContext(context);
            CHoopsTKLineHandler* line = Module1.constructLineHandler((CHoopsTKLineHandler*)Module1.AllocateMemory((uint)sizeof(CHoopsTKLineHandler)));
            for (int i = 0; i < 6; i++)
                line->m_record.m_points[i] = float.Parse(coordinates[i + 1], CultureInfo.InvariantCulture);
            Module1.ImportLine(line, null);
            foreach (object geometry in Module1.GetGeometryList(context))
            {
                LineSeg3d segment = (LineSeg3d)geometry;
                Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "line ({0} {1} {2}) - ({3} {4} {5})",
                    segment.start.x, segment.start.y, segment.start.z, segment.end.x, segment.end.y, segment.end.z));
            }
            return 0;
        }
    }
}
