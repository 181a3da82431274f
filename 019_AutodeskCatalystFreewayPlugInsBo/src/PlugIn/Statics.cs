using Autodesk.Catalyst.Freeway.Properties;
using Autodesk.Catalyst.Freeway.UI.Controls.Glyph.Controls;

namespace Autodesk.Catalyst.Freeway.UI.BodyModificationCommands.PlugIn
{
   /// <summary>
   /// Values shared by the body modification commands: the ranked priorities their temporary
   /// graphics are drawn with, and the glyph menu entries of their option states.
   /// </summary>
   internal static class Statics
   {
      /// <summary>
      /// Priority of attributes that sit below the components' own.
      /// </summary>
      internal const int RANKED_PRIORITY_BELOW_COMPONENTS = 80;

      /// <summary>
      /// Priority of the graphics an interactive command draws.
      /// </summary>
      internal const int RANKED_PRIORITY_INTERACTIVE_COMMAND = 117;

      /// <summary>
      /// Priority of the graphics drawn over those of the other interactive commands.
      /// </summary>
      internal const int RANKED_PRIORITY_TOP_LEVEL_INTERACTIVE_COMMAND = 127;

      /// <summary>
      /// The glyph menu entry of an option: the option's name, shown at the given place of the
      /// glyph on the selection glyph's backgrounds.
      /// </summary>
      internal static FreewayOptionGlyphMenuStruct GlyphMenuStruct(string optionName, GlyphPositionEnum position)
      {
         FreewayOptionGlyphMenuStruct menuStruct = new FreewayOptionGlyphMenuStruct();
         menuStruct.mUniqueID = optionName;
         menuStruct.mPosition = position;
         menuStruct.mHdlDefault = FreewayResource.SelGlyphBkgDef;
         menuStruct.mHdlHighlight = FreewayResource.SelGlyphBkgHilite;
         return menuStruct;
      }
   }
}
